using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Firebase.RemoteConfig;
using UniRx;

// The studio's remote-config wrapper over Firebase Remote Config: values are the fetched ones, else the defaults the game set.
public static class RocketRemoteConfig
{
    public class ConfigModel
    {
        private readonly ConfigValue value;

        public ConfigModel(ConfigValue value) { this.value = value; }

        public string StringValue { get { return value.StringValue; } }
        public bool BooleanValue { get { return value.BooleanValue; } }
        public long LongValue { get { return value.LongValue; } }
    }

    public static ConfigModel GetConfig(string key)
    {
        return new ConfigModel(FirebaseRemoteConfig.DefaultInstance.GetValue(key));
    }

    public static void RemoteConfigFirebaseInit(Dictionary<string, object> defaults)
    {
        FirebaseRemoteConfig.DefaultInstance.SetDefaultsAsync(defaults);
    }

    // Fetches and activates; when new values are activated, ReloadConfig is published so that users of the config re-read it.
    public static void FetchData()
    {
        FirebaseRemoteConfig config = FirebaseRemoteConfig.DefaultInstance;
        config.FetchAsync(TimeSpan.Zero).ContinueWith(fetch =>
        {
            if (fetch.IsFaulted || fetch.IsCanceled)
            {
                RocketDebug.LogError("Remote config fetch failed: " + fetch.Exception);
                return;
            }
            config.ActivateAsync().ContinueWith(activate =>
            {
                if (activate.Status == TaskStatus.RanToCompletion && activate.Result)
                    MessageBroker.Default.Publish(new ReloadConfig());
            }, TaskContinuationOptions.ExecuteSynchronously);
        }, TaskContinuationOptions.ExecuteSynchronously);
    }
}

// Published when new remote config values are active.
public class ReloadConfig
{
}
