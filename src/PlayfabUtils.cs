/*
 * Logs a player into PlayFab by Android device id and creates the account when it is absent.
 * GetPlayfabWithMobileRequest builds the request and reads the id through Java interop.
 * LoginPlayfabWithMobileRequest passes that request to the client API together with the caller's
 * callbacks.
 */
using PlayFab;
using PlayFab.ClientModels;
using System;
using UnityEngine;
public class PlayfabUtils
{
    /// <summary>
    /// The login also asks for the player's statistics and profile, limited to avatar URL, display
    /// name and locations.
    /// </summary>
    public static PlayFab.SharedModels.PlayFabRequestCommon GetPlayfabWithMobileRequest ()
    {
        return new LoginWithAndroidDeviceIDRequest
        {
            AndroidDeviceId = GetDeviceId (),
            OS = SystemInfo.operatingSystem,
            AndroidDevice = SystemInfo.deviceModel,
            CreateAccount = true,
            InfoRequestParameters = new GetPlayerCombinedInfoRequestParams
            {
                GetPlayerStatistics = true,
                GetPlayerProfile = true,
                ProfileConstraints = new PlayerProfileViewConstraints
                {
                    ShowAvatarUrl = true,
                    ShowDisplayName = true,
                    ShowLocations = true
                }
            }
        };
    }

    public static void LoginPlayfabWithMobileRequest(PlayFab.SharedModels.PlayFabRequestCommon request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback )
    {
        // The request is cast with as, so any type other than LoginWithAndroidDeviceIDRequest
        // reaches the API as null.
        PlayFabClientAPI.LoginWithAndroidDeviceID (request as LoginWithAndroidDeviceIDRequest, resultCallback, errorCallback);
    } 

    private static string GetDeviceId ()
    {
        // AndroidJavaClass works only in an Android player, so this lookup must run on a device.
        AndroidJavaClass javaClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
        AndroidJavaObject javaObject = javaClass.GetStatic<AndroidJavaObject> ("currentActivity");
        AndroidJavaObject contentResolver = javaObject.Call<AndroidJavaObject> ("getContentResolver");
        AndroidJavaClass secureClass = new AndroidJavaClass ("android.provider.Settings$Secure");
        string android_id = secureClass.CallStatic<string> ("getString", contentResolver, "android_id");
        return android_id;
    }
    public static void CheckPlayfabTimeWithAction(Action<DateTime> checkAction, Action<PlayFabError> errorAction = null)
    {
    }
}
