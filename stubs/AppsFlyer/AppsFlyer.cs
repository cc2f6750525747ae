// Stand-in for the AppsFlyer SDK (game server): attribution and events are taken and dropped; the install id is made once per install and kept in PlayerPrefs.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
    private const string IdKey = "AppsFlyer.Id";

    public static string getAppsFlyerId()
    {
        string id = PlayerPrefs.GetString(IdKey, "");
        if (string.IsNullOrEmpty(id))
        {
            id = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + "-" + new System.Random().Next(1000000000).ToString("D9");
            PlayerPrefs.SetString(IdKey, id);
        }
        return id;
    }

    public static void setAppsFlyerKey(string key) { }
    public static void setAppID(string appleAppId) { }
    public static void init(string devKey, string callbackObjectName) { }
    public static void createValidateInAppListener(string callbackObjectName, string successCallback, string failureCallback) { }
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues) { }
    public static void updateServerUninstallToken(string token) { }
    public static void validateReceipt(string publicKey, string purchaseData, string signature, string price, string currency, Dictionary<string, string> extraParams) { }
}

// Receives the SDK's callbacks by object name; the purchase data to verify is parked here.
public class AppsFlyerTrackerCallbacks : MonoBehaviour
{
    public static Dictionary<string, string> dataVerify;
}
