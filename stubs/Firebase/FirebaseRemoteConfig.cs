// Stand-in for Firebase Remote Config (game server): answers the defaults the game sets; fetch reaches no server and completes with nothing new.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
    public struct ConfigValue
    {
        private readonly string value;

        internal ConfigValue(string value) { this.value = value; }

        public string StringValue { get { return value ?? ""; } }

        public bool BooleanValue
        {
            get
            {
                switch (StringValue.Trim().ToLowerInvariant())
                {
                    case "1": case "true": case "t": case "yes": case "y": case "on": return true;
                    default: return false;
                }
            }
        }

        public long LongValue
        {
            get
            {
                if (long.TryParse(StringValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out long l)) return l;
                return double.TryParse(StringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? (long)d : 0L;
            }
        }
    }

    public sealed class FirebaseRemoteConfig
    {
        private static FirebaseRemoteConfig instance;
        private readonly Dictionary<string, string> defaults = new Dictionary<string, string>();

        public static FirebaseRemoteConfig DefaultInstance { get { return instance ?? (instance = new FirebaseRemoteConfig()); } }

        public Task SetDefaultsAsync(IDictionary<string, object> defaultValues)
        {
            foreach (var kv in defaultValues)
                defaults[kv.Key] = kv.Value is bool b ? (b ? "true" : "false") : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
            return Task.CompletedTask;
        }

        /// <summary>
        /// cacheExpiration is ignored here; in Firebase it sets how old cached values may be before
        /// a fetch goes to the server.
        /// </summary>
        public Task FetchAsync(TimeSpan cacheExpiration) { return Task.CompletedTask; }

        // Nothing was fetched, so nothing new is activated.
        public Task<bool> ActivateAsync() { return Task.FromResult(false); }

        public ConfigValue GetValue(string key)
        {
            defaults.TryGetValue(key, out string v);
            return new ConfigValue(v);
        }
    }
}
