using UnityEngine;
using UnityEngine.Events;
using System;
using UnityEngine.SceneManagement;
#if UNITY_IOS
using UnityEngine.iOS;
#endif
using Facebook.Unity;

public class Context
{
    static bool IsInit;

    static Action<bool> onHideUnity;
    static InitDelegate onInitComplete;
    static Action<bool> onAuthenticate;

    public static void Init()
    {
        if (IsInit)
            return;

        Social.localUser.Authenticate(delegate (bool state)
        {
            
        });

        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            FB.Init(() =>
            {
                FB.ActivateApp();
            });
        }
        
        AppsFlyer.setAppsFlyerKey(RocketConfig.Appflyer_Dev_Key);
        AppsFlyer.setAppID("YOUR_APPSFLYER_APP_ID");
        AppsFlyer.init(RocketConfig.Appflyer_Dev_Key, "AppsFlyerTrackerCallbacks");
        AppsFlyer.createValidateInAppListener("AppsFlyerTrackerCallbacks",
            "onInAppBillingSuccess",
            "onInAppBillingFailure");

        if (DataManager.InstallVersion < 0)
            DataManager.InstallVersion = 82;

        IsInit = true;
    }

    public static void LoadLevelAsyn(string scene, bool showLoading = true)
    {
        if (showLoading)
        {
        }

        SceneManager.LoadScene(scene.Trim());
    }
    public static void ShowLeaderBoard()
    {
        DialogAttentionController.Instance.ShowDialog(TypeTitlePopup.Attention, TypeContentPopup.CommingSoon, TypeButtonPopup.Blue, 99);
    }

    public static void PostScoreToLeaderboard(int score)
    {
        Social.ReportScore(score, "YOUR_LEADERBOARD_ID", (bool success) => { });
    }
}
