using UnityEngine;

public static class RocketConfig
{
    // The store and attribution keys are not part of this build: without the in-app key no receipt can be verified.
    public const string Appflyer_Dev_Key = "YOUR_APPSFLYER_DEV_KEY";
    public const string inappAndroidKeyHash = "";
}

public static class RocketDebug
{
    public static void Log(string message) { Debug.Log(message); }
    public static void LogError(string message) { Debug.LogError(message); }
}

public static class DataManager
{
    private const string InstallVersionKey = "DataManager.InstallVersion";

    // The version code the game was installed with; -1 until it is set.
    public static int InstallVersion
    {
        get { return PlayerPrefs.GetInt(InstallVersionKey, -1); }
        set { PlayerPrefs.SetInt(InstallVersionKey, value); PlayerPrefs.Save(); }
    }
}
