/*
 * Starts the game's third-party services and reports purchases. OnAwake fills the remote config
 * defaults. Start subscribes to attribution data, requests the advertising id and, when Firebase
 * dependencies are available, sets up messaging, analytics user properties and remote config.
 * Attribution data from didReceiveConversionData goes through MessageBroker into myObject, which
 * VerifyInapp fills with purchase and player state and posts for verification; a parsed reply is
 * logged as a Facebook purchase. Push messages carrying a gift open the gift code panel in the
 * main menu, or else wait on GameManager.
 */
using UnityEngine;

using System;
using System.Collections;
using Facebook.Unity;
using Firebase.Analytics;
using Firebase.Messaging;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using UniRx;
public class SpaceXServices : Singleton<SpaceXServices>
{

	/// <summary>
	/// Calls CheckDependencies on every read rather than caching, so it reflects the status at that
	/// moment.
	/// </summary>
	public bool firebaseInitialized {
		get {
			if (Firebase.FirebaseApp.CheckDependencies() == Firebase.DependencyStatus.Available)
				return true;
			return false;
		}
	}

    #region Appsflyer

    /// <summary>
    /// Holds the latest attribution data from Start's subscription. VerifyInapp reuses it, or
    /// creates an empty one, and overwrites its purchase fields.
    /// </summary>
    AppsflyerIAP myObject;

    /// <summary>
    /// Filled asynchronously by Start's advertising id request, so it stays null if VerifyInapp
    /// runs before that callback.
    /// </summary>
    string advertisingId;

    #endregion

    #region Unity Function

    protected override void OnAwake()
    {
        base.OnAwake();
        name = nameof(SpaceXServices);
        // Built before Start because InitializeFirebase hands this dictionary to
        // RocketRemoteConfig.RemoteConfigFirebaseInit. Values mix JSON strings, product id
        // strings, ints and bools, so readers must know each key's type. Add throws on a repeated
        // key, so each key may appear only once.
        defaults = new Dictionary<string, object>();
        defaults.Add("user_ads_config", "{\"config\":[1,1,1,1,1]}");
        defaults.Add("star_unlock_zone", "{\"config\":[ 7, 14, 21, 44, 65, 93, 128, 170, 212, 254, 296]}");
        defaults.Add("star_unlock_zone2", 10);
        defaults.Add("star_unlock_zone3", 30);
        defaults.Add("price_pack_one", "com.rocket.sky.shooter.one");
        defaults.Add("price_pack_heap", "com.rocket.sky.shooter.heap");
        defaults.Add("price_pack_pack", "com.rocket.sky.shooter.pack");
        defaults.Add("price_pack_clothsack", "com.rocket.sky.shooter.clothsack");
        defaults.Add("price_pack_ironcase", "com.rocket.sky.shooter.ironcase");
        defaults.Add("price_pack_goldenchest", "com.rocket.sky.shooter.goldenchest");
        defaults.Add("price_pack_permanent", "com.rocket.sky.shooter.permanentpack");
        defaults.Add("price_flaming_pack", "com.rocket.sky.shooter.flamingpack");
        defaults.Add("price_blue_tern_pack", "com.rocket.sky.shooter.blueternpack");
        defaults.Add("price_dark_bat_pack", "com.rocket.sky.shooter.darkbatpack");
        defaults.Add("price_scarlet_pack", "com.rocket.sky.shooter.scarletpack");
        defaults.Add("price_rocket_pack", "com.rocket.sky.shooter.rocketpack");
        defaults.Add("price_ocean_pack", "com.rocket.sky.shooter.oceanpack1");
        defaults.Add("price_dark_pack", "com.rocket.sky.shooter.darkpack");
        defaults.Add("price_supply_pack", "com.rocket.sky.shooter.supplypack");
        defaults.Add("price_premium_pack", "com.rocket.sky.shooter.premium");
        defaults.Add("price_golden_pack", "com.rocket.sky.shooter.goldenpack");
        defaults.Add("price_xfile_pack", "com.rocket.sky.shooter.xfile");
        defaults.Add("price_fantastic_pack", "com.rocket.sky.shooter.fantastic3");
        defaults.Add("price_starter_pack", "com.rocket.sky.shooter.starterpack");
        defaults.Add("price_phoenix_pack", "com.rocket.sky.shooter.phoenixpack");
        defaults.Add("price_skin_linnet_pack", "com.rocket.sky.shooter.skinlinnet1");
        defaults.Add("price_skin_lark_pack", "com.rocket.sky.shooter.skinlark1");
        defaults.Add("on_off_permanent", false);
        defaults.Add("lvl_show_Ads", 3);
        defaults.Add("show_txt_dame", false);
        defaults.Add("show_luckywheel", false);
        defaults.Add("show_StartBox", false);
        defaults.Add("show_NewLevel", false);
        defaults.Add("show_NewLevel_HungP", false);
        
        defaults.Add("show_leaderboard_coin", true);
        defaults.Add("show_leaderboard_diamond", true);
        defaults.Add("show_shop_iap_new", true);
        defaults.Add("show_first_purchase", true);
        defaults.Add("show_popupsale_lose", true);
        
        defaults.Add("show_Starter_Pack_Discount", true);
      
    }

    public void Start()
    {
        // Each ConversionMessage replaces myObject entirely, so fields from an earlier message do
        // not carry over.
        MessageBroker.Default.Receive<ConversionMessage>().Subscribe(x =>
        {
            myObject = JsonUtility.FromJson<AppsflyerIAP>(x.Data);
            RocketDebug.LogError(" MessageBroker" + x.Data);
        });

        // Runs asynchronously. Until its callback fires, advertisingId is null and VerifyInapp
        // sends null ids.
        Application.RequestAdvertisingIdentifierAsync((string advertisingId, bool trackingEnabled, string error) =>
        {
            RocketDebug.Log("advertisingId " + advertisingId + " " + trackingEnabled + " " + error);
            this.advertisingId = advertisingId;
        });

        // When dependencies are unavailable, messaging, analytics properties and remote config are
        // all skipped, since Start runs once.
        if (firebaseInitialized) {
            InitializeFirebase ();
        }
    }
    #endregion

    #region Firebase

    void InitializeFirebase() {
        // Any exception is caught and logged, so the remaining setup steps are skipped but the
        // game continues.
        try {
            // install_version is written only when empty, so it keeps the value from the first run
            // that got here.
            if (string.IsNullOrEmpty (PlayerPrefs.GetString("install_version")))
                PlayerPrefs.SetString("install_version", 82.ToString());

            FirebaseMessaging.TokenReceived += OnTokenReceived;
            FirebaseMessaging.MessageReceived += OnMessageReceived;
            // last_login is the day-of-year number from 1 to 366 as text, so it repeats each year.
            Analytics.SetUserProperty("last_login", DateTime.Now.DayOfYear.ToString());
            Analytics.SetUserProperty("login_day", Singleton<PlayerDataManager>.Instance.GetTimeLogin());
            Analytics.SetUserProperty("install_version", PlayerPrefs.GetString("install_version"));
            FirebaseAnalytics.SetUserId(AppsFlyer.getAppsFlyerId());
            // current_level is set to -1 only while the reached level is 1.
            if (Singleton<PlayerDataManager>.Instance.GetLevelReached() == 1)
                Analytics.SetUserProperty("current_level", "-1");

            FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
            // Sessions count after 10 seconds of use and end after 30 idle minutes.
            FirebaseAnalytics.SetMinimumSessionDuration(new TimeSpan(0, 0, 10));
            FirebaseAnalytics.SetSessionTimeoutDuration(new TimeSpan(0, 30, 0));
            // Remote config is initialized with the OnAwake defaults before the fetch starts.
            RocketRemoteConfig.RemoteConfigFirebaseInit(defaults);
            RocketRemoteConfig.FetchData();
        } catch(Exception e) {
            Debug.LogError("Init Firebase: " + e);
        }
    }
    
    void OnTokenReceived(object sender, TokenReceivedEventArgs token) {
        RocketDebug.Log("Received Registration Token: " + token.Token);
        AppsFlyer.updateServerUninstallToken(token.Token);
    }

    private Dictionary<string, object> defaults;

    void OnMessageReceived(object sender, MessageReceivedEventArgs e) {
        var notification = e.Message.Notification;
        // Only notification messages with a sender and at least one data entry are handled;
        // data-only messages are ignored.
        if (notification != null && e.Message.From.Length > 0 && e.Message.Data.Count > 0) {
            var mess = JsonUtility.ToJson(e.Message.Data);
            // A missing data or url key leaves gift or url null, and the null is passed on as is.
            e.Message.Data.TryGetValue("data", out var gift);
            e.Message.Data.TryGetValue("url", out var url);
            // Outside the MainMenu scene, the gift, body and url are stored on GameManager instead
            // of opening a panel.
            if (SceneManager.GetActiveScene().name.Equals("MainMenu")) { 
                Singleton<UIMainMenuController>.Instance.OpenPanelGiftCode(gift, notification.Body, url);
            } else {
                Singleton<GameManager>.Instance.YourGiftQueue = gift;
                Singleton<GameManager>.Instance.YourGiftMessage = notification.Body;
                Singleton<GameManager>.Instance.YourGiftUrl = url;
            }
        }
    }

    #endregion
    #region Appsflyer

    /// <summary>
    /// Publishing through MessageBroker hands the raw string to Start's subscription, which parses
    /// it into myObject.
    /// </summary>
    public void didReceiveConversionData(string conversionData) { 
        MessageBroker.Default.Publish(new ConversionMessage(){ Data = conversionData});
    }

    public void didReceiveConversionDataWithError(string error) { }

    public void didFinishValidateReceipt(string validateResult) { }

    public void didFinishValidateReceiptWithError(string error) { }

    public void onAppOpenAttribution(string validateResult) { }

    public void onAppOpenAttributionFailure(string error) { }

    public void onInAppBillingSuccess() { }

    public void onInAppBillingFailure(string error) { }

    void printCallback(string str)
    {
        Debug.Log(str + "\n");
    }
    #endregion

    #region Verify Inapp

    /// <summary>
    /// Fills myObject with purchase, device and player state, serializes it with JsonUtility and
    /// posts it without waiting. The reply is handled only in PostRequest.
    /// </summary>
    public void VerifyInapp(string purchase_token, string receipt_data, string productName, float price, string eventValue, string eventCurrency, string bundle_id)
    {
        if(myObject == null)
        {
            myObject = new AppsflyerIAP();
        }
        myObject.appsflyer_id = AppsFlyer.getAppsFlyerId();
        myObject.eventName = "af_purchase";
        myObject.af_events_api = "true";
        myObject.idfa = advertisingId;
        myObject.ip = Network.player.ipAddress;
        // ToLongDateString gives the date alone, in the device culture's format, with no time of
        // day.
        myObject.eventTime = System.DateTime.Now.ToLongDateString();
        myObject.eventValue = eventValue;
        myObject.eventCurrency = eventCurrency;
        myObject.bundle_id = "com.rocket.sky.shooter";
        myObject.advertising_id = advertisingId;
        myObject.price = price;
        myObject.product_name = productName;
        myObject.coin = Singleton<GameManager>.Instance.profileUser.GetCoin();
        myObject.gem = Singleton<GameManager>.Instance.profileUser.GetDiamond();
        myObject.login_day = Singleton<PlayerDataManager>.Instance.GetDailyBonusCount();
        myObject.level_easy = Singleton<PlayerDataManager>.Instance.GetLevelReached();
        myObject.level_normal = Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect();
        myObject.level_hard = -1;
        myObject.screen = SceneManagerHelper.ActiveSceneName;
        myObject.version_code = 82;
        // The bundle_id parameter goes into product_id, while the bundle_id field above gets a
        // fixed package string.
        myObject.product_id = bundle_id;
        myObject.playfab_id = Singleton<GameManager>.Instance.profileUser.idPlayer;
        myObject.purchase_token = purchase_token;
        myObject.receipt_data = receipt_data;
        var jsonString = JsonUtility.ToJson(myObject);
        var url = "http://api.example:8080/Rocket/Inapp_purchase/verifyInapp";
        StartCoroutine(PostRequest(url, jsonString));
    }

    /// <summary>
    /// Unlike the gift code request, this one does not check the status code, so any reply text is
    /// parsed.
    /// </summary>
    IEnumerator PostRequest(string url, string bodyJsonString) {
        var request = new UnityEngine.Networking.UnityWebRequest(url, "POST");
        byte[] bodyRaw = new System.Text.UTF8Encoding().GetBytes(bodyJsonString);
        request.uploadHandler = new UnityEngine.Networking.UploadHandlerRaw(bodyRaw);
        request.downloadHandler = new UnityEngine.Networking.DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");
        yield return request.SendWebRequest();
        var response = request.downloadHandler.text;
        try
        {
            Debug.LogError(response);
            // A reply that is not valid JSON makes FromJson throw into the catch, so no purchase
            // is logged.
            var data = JsonUtility.FromJson<VerifyData>(response);
            if (data != null)
            {
                // The purchase event uses the price, currency and product id returned by the
                // server, not the values that were sent.
                FB.LogPurchase(data.price, data.currency, new Dictionary<string, object>() { { "product_id", data.product_id } });
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
    }

    #endregion

}
