/*
 * Sends gameplay, economy, purchase and screen events to Firebase Analytics, and many of them also
 * to the Facebook SDK and AppsFlyer, through static methods that callers invoke directly. Each
 * method builds an event name, often by joining a key field below with an id, level or item text,
 * then passes it with optional parameters to the services. Two shared gates decide whether
 * anything is sent: SpaceXServices.Instance.firebaseInitialized, and DataManager.InstallVersion
 * being exactly 82. Methods apply one gate, both or neither, so read each method on its own.
 * Facebook calls happen only when FB.IsInitialized is true; Firebase and AppsFlyer calls have no
 * such check. Purchases are not logged here but packed into a payload and handed to
 * SpaceXServices.Instance.VerifyInapp.
 */
using Firebase.Analytics;
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every member is static, so the class keeps no instance state; its only shared state is the
/// public key fields, and any caller may reassign the non-const ones at runtime.
/// </summary>
public class Analytics
{
    #region KEY_COMMON_FIREBASE

    /// <summary>
    /// Keys ending in an underscore are prefixes that a method extends with an id, level or item
    /// text, so LEVEL_PLAY with level "12" becomes level_play_12. The other keys are whole event
    /// names, or parameter names and values.
    /// </summary>
    public static string PLAY_CAMPAIGN = "play_campaign";
    public static string EVOLE_SHIP = "evole_ship";
    public static string LEVEL_PLAY = "level_play_";
    public static string I_BUYITEM = "buy_item_";
    public static string I_UPGRADE_SHIP = "upgrade_ship_";
    public static string BUY_SHIP = "buy_ship";
    public static string DAILY_QUEST = "daily_quest";
    public static string PROGRESS_QUEST = "progress_quest";
    public static string MISSION = "mission";
    public static string POPUP = "popup";
    public static string COMBINE = "combine_device";
    public static string UPGRADE_DEVICE = "upgrade_device";
    public static string WIN = "win";
    public static string LOSE = "lose";
    /// <summary>
    /// LogBossMode sends this text as a complete event name, trailing underscore and capitals
    /// included, with nothing appended.
    /// </summary>
    public static string BOSS_MODE = "Boss_Mode_";

    public static string SHOW_POPUP_SALE_GAMEOVER = "sale_gameover";
    public static string BUY_SHOP = "buy_shop";
    public static string DSHOP = "dshop";
    public static string CSHOP = "cshop";
    public static string BOMB = "bomb";
    public static string STARSBOX = "stars_box";
    public static string SHIELD = "shield";
    public static string POW = "pow";
    public static string BOOSTER_HP = "boosterHP";
    public static string GEAR = "gear";
    public static string NUT = "nut";
    public static string GAS = "gas";
    public static string DEFENCE = "defence";
    public static string ENERGY = "energy";
    public static string RESET_SHOP = "reset_shop";
    public static string SPENT_COIN = "spent_coin_";
    public static string SPENT_DIAMOND = "spent_damond_";
    public static string COLLECT_COIN = "collect_coin_";
    public static string COLLECT_DIAMOND = "collect_diamond_";
    public static string SELL_DEVICE = "sell_device";
    public static string LEVEL_WIN = "level_win_";
    public static string LEVEL_LOSE = "level_lose_";
    /// <summary>
    /// LogEndGameWin and LogEndGameLose index this by their mode argument, so mode must be 0, 1 or
    /// 2. Any other value throws IndexOutOfRangeException before any service is called. Mode 2 with
    /// level 7 gives level_win_heroic_7.
    /// </summary>
    public static string[] listMode = new string[] {"easy_", "normal_", "heroic_"};
    public static string LEVEL_WIN_MODE_BOSS = "level_win_mode_boss_";
    public static string UP_AIRCRAFT = "up_aircraft";
    public static string UNLOCK_AIRCRAFT = "unlock_aircraft";
    public static string UP_SKILL_AIRCRAFT = "up_skill_aircraft";
    public static string UP_AE = "up_ae";
    public static string UNLOCK_AE = "unlock_ae";
    public static string UP_SE = "up_se";
    public static string UNLOCK_SE = "unlock_se";
    public static string UP_SATELLITE = "up_satellite";
    public static string UNLOCK_SATELLITE = "unlock_satellite";
    public static string UP_SKILL_SATELLITE = "up_skill_satellite";
    public static string TREASURE_RARE = "treasure_rare";
    public static string TREASURE_EPIC = "treasure_epic";
    public static string TREASURE = "treasure";
    public static string DAILY_GIFT = "daily_gift";
    public static string PURCHASE = "purchase";
    public static string TUT = "tutorial_done";
    /// <summary>
    /// These keys are const, so their text is compiled into each caller, while the static fields
    /// are read on every call. LEVEL_PLAY_PVP has the same text as PLAY_PVP, so LogGamePlayPVP and
    /// LogPlayPvP_1vs1 send the same Firebase event name.
    /// </summary>
    public const string LEVEL_PLAY_PVP = "play_pvp";
    public const string LEVEL_PLAY_WB = "play_wb";
    public const string LEVEL_PLAY_TRIAL = "play_trial";
    public const string LEVEL_PLAY_ENDLESS = "play_endless";
    public const string LEVEL_PLAY_MISSION = "play_mission";
    public const string LEVEL_PLAY_EVENT = "play_event";
    public const string RESPAWN = "respawn_";
    /// <summary>
    /// COIN is the parameter name in the coin collect and spend events, and also the type value
    /// that LogBuyShop and LogResetShop send for coin prices.
    /// </summary>
    public const string COIN = "coin";
    public const string VIDEO = "video";
    public const string SKIN_SHIP = "skin_ship";
    public const string HEARTH = "hearth";
    #endregion

    #region KEY_VIDEO

    /// <summary>
    /// Several video keys have the same text as common keys above (gear, nut, gas, energy, coin,
    /// daily_quest), so an event or parameter built from either one produces the same string.
    /// </summary>
    public static string show_hotgirl = "show_hotgirl";
    public static string watch_hotgirl = "watch_hotgirl";
    public static string click_video = "click_video";
    public static string video_gear = "gear";
    public static string video_nut = "nut";
    public static string video_gas = "gas";
    public static string video_popup_coin = "coin";
    public static string video_energy = "energy";
    public static string video_girl = "girl";
    public static string video_endgame = "endgamex2";
    public static string video_daily_quest = "daily_quest";
    public static string video_lucky_wheel = "lucky_wheel";
    public static string video_chest_epic = "chest_epic";
    public static string video_chest_rare = "chest_rare";
    public static string video_respawn = "respawn";
    /// <summary>
    /// Prefix for LogVIP, which appends the VIP level.
    /// </summary>
    public static string VIP = "VIP_";
    public static string MONEY_PVP = "money_pvp";
    #endregion

	#region PVP
	/// <summary>
	/// LogPlayPvP_1vs1, LogPlayPvP_1vs3 and LogPlayPvP_War send these as they are, gated by the
	/// Firebase flag only.
	/// </summary>
	public static string PLAY_PVP = "play_pvp";
	public static string PLAY_PVP_1VS3 = "play_pvp_1vs3";
	public static string PLAY_PVP_WAR = "play_pvp_war";
	#endregion

	#region EVENT_HALLOWEEN
	public static string BUY_TURN_HALLOWEEN = "buyTurnHalloween";
	public static string BUY_PUMKIN_HALLOWEEN = "buyPumpkin";
    #endregion

    /// <summary>
    /// Sets a Firebase user property after the init check only; the install-version gate does not
    /// apply here.
    /// </summary>
    public static void SetUserProperty(string key, string value)
    {
        // Returns without sending when Firebase is not ready, so a call made before initialization
        // is dropped, not held for later.
        if (!SpaceXServices.Instance.firebaseInitialized)
            return;
        Firebase.Analytics.FirebaseAnalytics.SetUserProperty(key, value);
    }

    #region LOG_COIN
    /// <summary>
    /// Collect and spend events append the item text to a prefix and put the amount in one numeric
    /// parameter. LogCollectCoin("chest", 250) sends collect_coin_chest with coin = 250; the
    /// diamond variants use the parameter name diamond.
    /// </summary>
    public static void LogCollectCoin(string storeItem, int value)
    {
        if (!SpaceXServices.Instance.firebaseInitialized)
            return;
        // Second gate: the event goes out only when DataManager.InstallVersion equals 82; any
        // other value, lower or higher, drops it.
        if (DataManager.InstallVersion != 82)
        {
            return;
        }
        Firebase.Analytics.FirebaseAnalytics.LogEvent(COLLECT_COIN + storeItem, COIN, value);
    }

    public static void LogCollectDiamond(string storeItem, int value)
    {
        if (!SpaceXServices.Instance.firebaseInitialized)
            return;
        if (DataManager.InstallVersion != 82)
        {
            return;
        }

        Firebase.Analytics.FirebaseAnalytics.LogEvent(COLLECT_DIAMOND + storeItem, "diamond", value);
    }

    /// <summary>
    /// The item text is appended as given, so LogSpentCoin("upgrade", 40) sends spent_coin_upgrade
    /// with coin = 40. LogSpentCredit uses the same spent_coin_ prefix but replaces spaces with
    /// underscores first.
    /// </summary>
    public static void LogSpentCoin(string storeItem, int value)
    {
        if (!SpaceXServices.Instance.firebaseInitialized)
            return;
        if (DataManager.InstallVersion != 82)
        {
            return;
        }

        Firebase.Analytics.FirebaseAnalytics.LogEvent(SPENT_COIN + storeItem, COIN, value);
    }

    /// <summary>
    /// LogSpentDiamond("shop", 5) sends spent_damond_shop with diamond = 5, using the prefix text
    /// exactly as it stands in SPENT_DIAMOND.
    /// </summary>
    public static void LogSpentDiamond(string storeItem, int value)
    {
        if (!SpaceXServices.Instance.firebaseInitialized)
            return;
        if (DataManager.InstallVersion != 82)
        {
            return;
        }

        Firebase.Analytics.FirebaseAnalytics.LogEvent(SPENT_DIAMOND + storeItem, "diamond", value);
    }
    #endregion

    //=========================AIRCRAFT=======================================

    public static void LogUnlockAircraft(int aircraftID)
    {
    }

    public static void LogUpAircraft(int aircraftID, int level)
    {
    }

    public static void LogUpSkillAircraft(int aircraftID, int level)
    {
    }

    //=========================AE=======================================
    public static void LogUnlockAE(int aeID)
    {
    }

    public static void LogUpAE(int aeID, int level)
    {
    }

    public static void LogUnlockSE(int seID)
    {
    }


    public static void LogUpSE(int seID, int level)
    {
    }

    //=========================SATELLITE=======================================
    public static void LogUnlockSatellite(int satelliteID)
    {
    }

    public static void LogUpSatellite(int satelliteID, int level)
    {
    }

    public static void LogUpSkillSatellite(int satelliteID, int level)
    {
    }

    /// <summary>
    /// Sends show_hotgirl with no parameters, gated by the Firebase flag only.
    /// </summary>
    public static void LogShow_hotgirl()
    {
        if (!SpaceXServices.Instance.firebaseInitialized)
            return;
        Firebase.Analytics.FirebaseAnalytics.LogEvent(show_hotgirl);
    }

    public static void LogWatch_hotgirl()
    {
        if (!SpaceXServices.Instance.firebaseInitialized)
            return;
        Firebase.Analytics.FirebaseAnalytics.LogEvent(watch_hotgirl);
    }

    /// <summary>
    /// Prefixes the argument with Test_, so "boy" gives the event Test_boy.
    /// </summary>
    public static void LogWatch_girlorboy(string str)
    {
        if (!SpaceXServices.Instance.firebaseInitialized)
            return;
        Firebase.Analytics.FirebaseAnalytics.LogEvent("Test_" + str);
    }

    /// <summary>
    /// Reports a shop purchase as buy_shop with four parameters. Neither the Firebase flag nor the
    /// install version is checked, so Firebase is called on every invocation. data must be
    /// non-null, or reading its fields throws NullReferenceException.
    /// </summary>
    public static void LogBuyShop(ElementShopCoinConfig data)
    {
        // The type stays "none" for any TypeMoney value other than Coin, Diamond and Pvp_Coin.
        string type = "none";
        string product = data.type.ToString();
        // Price and quantity are kept as long so they reach Parameter as integer values, not as
        // text.
        long price = data.price;
        long quantity = data.quantity;

        if (data.typeMoney == SkyForce.TypeMoney.Coin)
        {
            type = COIN;
        }
        else if (data.typeMoney == SkyForce.TypeMoney.Diamond)
        {
            type = "diamond";
        }
        else if (data.typeMoney == SkyForce.TypeMoney.Pvp_Coin)
        {
            type = "pvpCoin";
        }

        // For a Diamond item priced 30 with quantity 2, this sends type = diamond, product = the
        // text of data.type, price = 30 and quantity = 2.
        Parameter p0 = new Parameter("type", type);
        Parameter p1 = new Parameter("product", product);
        Parameter p2 = new Parameter("price", price);
        Parameter p3 = new Parameter("quantity", quantity);

        Firebase.Analytics.FirebaseAnalytics.LogEvent(BUY_SHOP, p0, p1, p2, p3);
    }

    /// <summary>
    /// Uses the same currency mapping as LogBuyShop, sent as the single type parameter of
    /// reset_shop. Like LogBuyShop, it runs with neither gate.
    /// </summary>
    public static void LogResetShop(SkyForce.TypeMoney typeMoney)
    {
        string type = "none";
        if (typeMoney == SkyForce.TypeMoney.Coin)
        {
            type = COIN;
        }
        else if (typeMoney == SkyForce.TypeMoney.Diamond)
        {
            type = "diamond";
        }
        else if (typeMoney == SkyForce.TypeMoney.Pvp_Coin)
        {
            type = "pvpCoin";
        }

        Firebase.Analytics.FirebaseAnalytics.LogEvent(RESET_SHOP, "type", type);
    }

    public static void LogShow_Popup_Sale_Gameover()
    {
        if (!SpaceXServices.Instance.firebaseInitialized)
            return;
        Firebase.Analytics.FirebaseAnalytics.LogEvent(SHOW_POPUP_SALE_GAMEOVER);
    }

    /// <summary>
    /// Shared AppsFlyer sender for the level win and lose events. Every event carries the same two
    /// fixed parameters, af_quantity and a_rocket, both "1", so only the event name differs between
    /// calls.
    /// </summary>
    private static void SendEventAppsflyer(string event_name)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("af_quantity", "1");
        dic.Add("a_rocket", "1");
        AppsFlyer.trackRichEvent(event_name, dic);
    }

    /// <summary>
    /// Sends one name to three services: Firebase, Facebook when it is ready, and AppsFlyer.
    /// LogEndGameWin(10, 0) builds level_win_easy_10 for each of them.
    /// </summary>
    public static void LogEndGameWin(int level, int mode)
    {
        if (!SpaceXServices.Instance.firebaseInitialized)
            return;

	    if (DataManager.InstallVersion != 82)
	    {
	    	return;
	    }

	    Firebase.Analytics.FirebaseAnalytics.LogEvent(LEVEL_WIN + listMode[mode] + level);
	    // Facebook is skipped while its SDK has not finished initializing; the Firebase and
	    // AppsFlyer calls still run.
	    if (FB.IsInitialized)
	    {
	        FB.LogAppEvent(LEVEL_WIN + listMode[mode] + level);
	    }
	    SendEventAppsflyer(LEVEL_WIN + listMode[mode] + level);
    }

    /// <summary>
    /// Mirrors LogEndGameWin with the level_lose_ prefix: LogEndGameLose(3, 1) gives
    /// level_lose_normal_3 for all three services.
    /// </summary>
    public static void LogEndGameLose(int level, int mode)
    {
        if (!SpaceXServices.Instance.firebaseInitialized)
            return;

	    if (DataManager.InstallVersion != 82)
	    {
	        return;
	    }

	    Firebase.Analytics.FirebaseAnalytics.LogEvent(LEVEL_LOSE + listMode[mode] + level);
	    if(FB.IsInitialized){
	        FB.LogAppEvent(LEVEL_LOSE + listMode[mode] + level);
	    }
	    SendEventAppsflyer(LEVEL_LOSE + listMode[mode] + level);
    }

    /// <summary>
    /// Respawn events use literal names: respawn_video here, and respawn_hearth and respawn_coin
    /// below, not the RESPAWN key. None of them call AppsFlyer.
    /// </summary>
    public static void LogVideoRespawn()
    {
        if (!SpaceXServices.Instance.firebaseInitialized)
            return;

	    if (DataManager.InstallVersion != 82)
	    {
	        return;
	    }

	    Firebase.Analytics.FirebaseAnalytics.LogEvent("respawn_video");
	    if(FB.IsInitialized){
    		FB.LogAppEvent("respawn_video");
	    }
    }

    public static void LogQuest()
    {

    }

    /// <summary>
    /// Treasure events append a literal suffix to the rare or epic key, giving
    /// treasure_rare1_video, treasure_rare1_coin and treasure_rare10, and the same pattern for
    /// treasure_epic. Only the Firebase flag gates them.
    /// </summary>
    public static void LogOpenTreasureOneRareByVideo()
    {
        if (!SpaceXServices.Instance.firebaseInitialized)
            return;
        Firebase.Analytics.FirebaseAnalytics.LogEvent(TREASURE_RARE + "1_video");
    }

    public static void LogOpenTreasureOneRareByCoin()
    {
        if (!SpaceXServices.Instance.firebaseInitialized)
            return;
        Firebase.Analytics.FirebaseAnalytics.LogEvent(TREASURE_RARE + "1_coin");
    }
    public static void LogOpenTreasureTenRareByCoin()
    {
        if (!SpaceXServices.Instance.firebaseInitialized)
            return;
        Firebase.Analytics.FirebaseAnalytics.LogEvent(TREASURE_RARE + "10");
    }
    public static void LogOpenTreasureOneEpicByVideo()
    {
        if (!SpaceXServices.Instance.firebaseInitialized)
            return;
        Firebase.Analytics.FirebaseAnalytics.LogEvent(TREASURE_EPIC + "1_video");
    }


    public static void LogOpenTreasureOneEpicByDiamond()
    {
        if (!SpaceXServices.Instance.firebaseInitialized)
            return;
        Firebase.Analytics.FirebaseAnalytics.LogEvent(TREASURE_EPIC + "1_diamond");
    }
    public static void LogOpenTreasureTenEpicByDiamond()
    {
        if (!SpaceXServices.Instance.firebaseInitialized)
            return;
        Firebase.Analytics.FirebaseAnalytics.LogEvent(TREASURE_EPIC + "10");
    }

    /// <summary>
    /// Logs no event of its own. It forwards to LogDailyLogin, which repeats the Firebase check and
    /// adds the install-version gate, so a gift on day 4 is sent as daily_login with day = 4.
    /// </summary>
    public static void LogDailyGift(int day)
    {
        if (!SpaceXServices.Instance.firebaseInitialized)
            return;
        LogDailyLogin(day);
    }

    /// <summary>
    /// LogTutorial("move") sends tutorial_done_move, with the underscore added between the key and
    /// the name.
    /// </summary>
    public static void LogTutorial(string nameTut)
    {
        if (!SpaceXServices.Instance.firebaseInitialized)
            return;

        Firebase.Analytics.FirebaseAnalytics.LogEvent(TUT + "_" + nameTut);
    }

    /// <summary>
    /// A single string parameter, type, carries the exchanged item name under the fixed event
    /// exchangeHalloween.
    /// </summary>
    public static void LogExchangeHalloween(string name)
    {
        if (!SpaceXServices.Instance.firebaseInitialized)
            return;

        Firebase.Analytics.FirebaseAnalytics.LogEvent("exchangeHalloween", new Parameter("type", name));
    }

    public static void LogPlayPvP_1vs1()
	{
		if (!SpaceXServices.Instance.firebaseInitialized)
			return;

		Firebase.Analytics.FirebaseAnalytics.LogEvent(PLAY_PVP);
	}

	public static void LogPlayPvP_1vs3()
	{
		if (!SpaceXServices.Instance.firebaseInitialized)
			return;

		Firebase.Analytics.FirebaseAnalytics.LogEvent(PLAY_PVP_1VS3);
	}

	public static void LogPlayPvP_War()
	{
		if (!SpaceXServices.Instance.firebaseInitialized)
			return;

		Firebase.Analytics.FirebaseAnalytics.LogEvent(PLAY_PVP_WAR);
	}

    /// <summary>
    /// Casts the int to SkyForce.TypeMode and puts its name after play_campaign_. An int that
    /// matches no named member prints as its digits, for example play_campaign_9. Level, ship type
    /// and ship level go in three integer parameters.
    /// </summary>
    public static void LogPlayCampaign(int typeModeCampaign, int level, int shipType, int levelShip)
    {
        if (!SpaceXServices.Instance.firebaseInitialized)
            return;

        Firebase.Analytics.FirebaseAnalytics.LogEvent(PLAY_CAMPAIGN + "_" + ((SkyForce.TypeMode)typeModeCampaign).ToString(),
            new Parameter("level", level),new Parameter("shipType", shipType),new Parameter("levelShip", levelShip));
    }

    /// <summary>
    /// Sends the fixed event playHalloween with ship type and ship level as integer parameters,
    /// gated by the Firebase flag only.
    /// </summary>
    public static void LogPlayHalloween(int shipType, int levelShip)
    {
        if (!SpaceXServices.Instance.firebaseInitialized)
            return;

        Firebase.Analytics.FirebaseAnalytics.LogEvent("playHalloween",new Parameter("shipType", shipType),new Parameter("levelShip", levelShip));
    }

    /// <summary>
    /// Records a rewarded-video click twice. Firebase gets click_video with src set to the caller's
    /// video type. AppsFlyer gets video_reward with the same two fixed parameters
    /// SendEventAppsflyer uses, so the AppsFlyer event carries no video type.
    /// </summary>
    public static void LogClickVideo(string typeVideo)
    {
        if (!SpaceXServices.Instance.firebaseInitialized)
            return;
        if (DataManager.InstallVersion != 82)
        {
            return;
        }
        Firebase.Analytics.FirebaseAnalytics.LogEvent(click_video, "src", typeVideo);
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("af_quantity", "1");
        dic.Add("a_rocket", "1");
        AppsFlyer.trackRichEvent("video_reward", dic);
    }

    /// <summary>
    /// Gated by install version only; the Firebase flag is not checked before the Firebase call.
    /// </summary>
    public static void LogHearthRespawn()
    {
        if (DataManager.InstallVersion != 82)
        {
            return;
        }
        Firebase.Analytics.FirebaseAnalytics.LogEvent("respawn_hearth");
        if (FB.IsInitialized)
        {
            FB.LogAppEvent("respawn_hearth");

        }
    }

    public static void LogCoinRespawn()
    {
        if (DataManager.InstallVersion != 82)
        {
            return;
        }
        Firebase.Analytics.FirebaseAnalytics.LogEvent("respawn_coin");
        if (FB.IsInitialized)
        {
            FB.LogAppEvent("respawn_coin");

        }
    }

    /// <summary>
    /// Firebase and Facebook receive different names. LogBuyShip("5") sends buy_ship5 to Firebase
    /// and buy_ship_5 to Facebook, because only the Facebook name inserts an underscore.
    /// </summary>
    public static void LogBuyShip(string itemID)
    {        
        if (DataManager.InstallVersion != 82)
        {
            return;
        }
        Firebase.Analytics.FirebaseAnalytics.LogEvent(BUY_SHIP + itemID);
        if (FB.IsInitialized)
        {
            FB.LogAppEvent(BUY_SHIP + "_" + itemID);
        }
    }
    /// <summary>
    /// The prefix already ends in an underscore, so the Facebook name gets two. LogBuyItem("7")
    /// sends buy_item_7 to Firebase and buy_item__7 to Facebook.
    /// </summary>
    public static void LogBuyItem(string itemID)
    {
        if (DataManager.InstallVersion != 82)
        {
            return;
        }
        Firebase.Analytics.FirebaseAnalytics.LogEvent(I_BUYITEM + itemID);
        if (FB.IsInitialized)
        {
            FB.LogAppEvent(I_BUYITEM + "_" + itemID);
        }
    }

    /// <summary>
    /// Same naming split as LogBuyItem: shipID 4 gives upgrade_ship_4 in Firebase and
    /// upgrade_ship__4 in Facebook.
    /// </summary>
    public static void LogUpgradeShip(int shipID)
    {
        if (DataManager.InstallVersion != 82)
        {
            return;
        }
        Firebase.Analytics.FirebaseAnalytics.LogEvent(I_UPGRADE_SHIP + shipID.ToString());
        if (FB.IsInitialized)
        {
            FB.LogAppEvent(I_UPGRADE_SHIP + "_" + shipID);
        }
    }
    /// <summary>
    /// Firebase gets the level appended (level_play_12 for "12"), while Facebook always gets the
    /// bare level_play_ prefix, so its counts do not separate levels.
    /// </summary>
    public static void LogGamePlay(string level)
    {
        if (DataManager.InstallVersion != 82)
        {
            return;
        }
        Firebase.Analytics.FirebaseAnalytics.LogEvent(LEVEL_PLAY + level);
        if (FB.IsInitialized)
        {
            FB.LogAppEvent(LEVEL_PLAY);
        }
    }

    /// <summary>
    /// The mode-start events share one shape: the version gate, then the same constant name to
    /// Firebase and, when ready, to Facebook. Of these, only LogGameEndless and LogBossMode also
    /// check the Firebase flag.
    /// </summary>
    public static void LogGamePlayPVP()
    {
        if (DataManager.InstallVersion != 82)
        {
            return;
        }
        Firebase.Analytics.FirebaseAnalytics.LogEvent(LEVEL_PLAY_PVP);
        if (FB.IsInitialized)
        {
            FB.LogAppEvent(LEVEL_PLAY_PVP);
        }
    }

    public static void LogGamePlayWorldBoss()
    {
        if (DataManager.InstallVersion != 82)
        {
            return;
        }
        Firebase.Analytics.FirebaseAnalytics.LogEvent(LEVEL_PLAY_WB);
        if (FB.IsInitialized)
        {
            FB.LogAppEvent(LEVEL_PLAY_WB);
        }
    }

    public static void LogGamePlayTrial()
    {
        if (DataManager.InstallVersion != 82)
        {
            return;
        }
        Firebase.Analytics.FirebaseAnalytics.LogEvent(LEVEL_PLAY_TRIAL);
        if (FB.IsInitialized)
        {
            FB.LogAppEvent(LEVEL_PLAY_TRIAL);
        }
    }

    public static void LogGameEndless()
    {
        if (!SpaceXServices.Instance.firebaseInitialized)
            return;

        if (DataManager.InstallVersion != 82)
        {
            return;
        }
        Firebase.Analytics.FirebaseAnalytics.LogEvent(LEVEL_PLAY_ENDLESS);
        if (FB.IsInitialized)
        {
            FB.LogAppEvent(LEVEL_PLAY_ENDLESS);
        }
    }

    public static void LogBossMode()
    {
        if (!SpaceXServices.Instance.firebaseInitialized)
            return;
        if (DataManager.InstallVersion != 82)
        {
            return;
        }
        
        Firebase.Analytics.FirebaseAnalytics.LogEvent(BOSS_MODE);
        if (FB.IsInitialized)
        {
            FB.LogAppEvent(BOSS_MODE);
        }
    }

    /// <summary>
    /// Sends play_mission through the LEVEL_PLAY_MISSION key.
    /// </summary>
    public static void LogPlayLevel()
    {
        if (DataManager.InstallVersion != 82)
        {
            return;
        }

        Firebase.Analytics.FirebaseAnalytics.LogEvent(LEVEL_PLAY_MISSION);
        if (FB.IsInitialized)
        {
            FB.LogAppEvent(LEVEL_PLAY_MISSION);
        }
    }

    public static void LogPlayEvent()
    {
        if (DataManager.InstallVersion != 82)
        {
            return;
        }

        Firebase.Analytics.FirebaseAnalytics.LogEvent(LEVEL_PLAY_EVENT);
        if (FB.IsInitialized)
        {
            FB.LogAppEvent(LEVEL_PLAY_EVENT);
        }
    }

    //=========================FIREBASE COMMON================================
    public static void LogAppOpen()
    {
        // Only the install version is checked. The event name is Firebase's predefined
        // EventAppOpen constant, not a key from this class.
        if (DataManager.InstallVersion != 82)
        {
            return;
        }

        Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventAppOpen);
    }

    /// <summary>
    /// Sets Firebase's current screen, passing the scene name as both the screen name and the
    /// screen class.
    /// </summary>
    public static void LogSceneName(string sceneName)
    {
        if (!SpaceXServices.Instance.firebaseInitialized)
            return;

        if (DataManager.InstallVersion != 82)
        {
            return;
        }

        Firebase.Analytics.FirebaseAnalytics.SetCurrentScreen(sceneName, sceneName);
    }

    /// <summary>
    /// Facebook gets fb_mobile_click_cross_promotion with value 1 and the package name in a
    /// parameter dictionary. Firebase gets mobile_click_cross_promotion with the package name as a
    /// string parameter.
    /// </summary>
    public static void LogClickCrossPromotion(string package_name)
    {
        if (!SpaceXServices.Instance.firebaseInitialized)
            return;

        if (DataManager.InstallVersion != 82)
        {
            return;
        }

        var parameters = new Dictionary<string, object>();
        parameters["package_name"] = package_name;
        if (FB.IsInitialized)
        {
            FB.LogAppEvent("fb_mobile_click_cross_promotion", 1, parameters);
        }
        Firebase.Analytics.FirebaseAnalytics.LogEvent("mobile_click_cross_promotion", "package_name", package_name);
    }

    /// <summary>
    /// Firebase logs rate and Facebook logs fb_mobile_rate, both gated by install version only.
    /// </summary>
    public static void LogRate()
    {
        if (DataManager.InstallVersion != 82)
        {
            return;
        }
        Firebase.Analytics.FirebaseAnalytics.LogEvent("rate");
        if (FB.IsInitialized)
        {
            FB.LogAppEvent("fb_mobile_rate");
        }
    }

    /// <summary>
    /// Sends no Firebase event itself. It builds the purchase details and hands them, with the
    /// purchase token and an empty receipt, to SpaceXServices.Instance.VerifyInapp. The Firebase
    /// flag gates it; the install version does not.
    /// </summary>
    public static void LogPurchase(string purchase_token, string productName, float priceAmount, string priceCurrency, string packageName)
    {
        if (!SpaceXServices.Instance.firebaseInitialized)
            return;

        // The keys use AppsFlyer's af_ naming, and quantity is fixed at "1" for every purchase.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("af_content_type", "inapp");
        dic.Add("af_quantity", "1");
        dic.Add("af_currency", priceCurrency);
        // float.ToString formats with the current culture, so on some devices the revenue text
        // uses a comma as the decimal separator, for example 0,99 instead of 0.99.
        dic.Add("af_revenue", priceAmount.ToString());
        var scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
        // The screen name is normalized: spaces removed, ends trimmed, then lowercased, so a scene
        // named "Main Menu" becomes mainmenu.
        dic.Add("screen", scene.name.Replace(" ", string.Empty).Trim().ToLower());
        // The token fills the first argument and the receipt argument is empty; LogPurchaseApple
        // fills them the other way round.
        SpaceXServices.Instance.VerifyInapp(purchase_token, string.Empty, productName, priceAmount, Helper.FromDictionaryToJson(dic), priceCurrency, packageName);
    }

    /// <summary>
    /// Apple counterpart of LogPurchase: the payload is built the same way, but the receipt data
    /// goes in the second argument of VerifyInapp and the first is empty.
    /// </summary>
    public static void LogPurchaseApple(string receipt_data, string productName, float priceAmount, string priceCurrency, string packageName)
    {
        if (!SpaceXServices.Instance.firebaseInitialized)
            return;

        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("af_content_type", "inapp");
        dic.Add("af_quantity", "1");
        dic.Add("af_currency", priceCurrency);
        dic.Add("af_revenue", priceAmount.ToString());
        var scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
        dic.Add("screen", scene.name.Replace(" ", string.Empty).Trim().ToLower());
        SpaceXServices.Instance.VerifyInapp(string.Empty, receipt_data, productName, priceAmount, Helper.FromDictionaryToJson(dic), priceCurrency, packageName);
    }

    /// <summary>
    /// Spaces in the item text become underscores in both the event name and the parameter name.
    /// ("gold pack", 50) sends spent_coin_gold_pack with gold_pack = 50 to Firebase, and the same
    /// name with value 50 to Facebook.
    /// </summary>
    public static void LogSpentCredit(string storeItem, int value)
    {
        if (DataManager.InstallVersion != 82)
        {
            return;
        }
        Firebase.Analytics.FirebaseAnalytics.LogEvent("spent_coin_" + storeItem.Replace(" ", "_"), storeItem.Replace(" ", "_"), value);
        if (FB.IsInitialized)
        {
            FB.LogAppEvent("spent_coin_" + storeItem.Replace(" ", "_"), value);
        }
    }

    /// <summary>
    /// Same shape as LogSpentCredit with the earn_coin_ prefix: ("daily reward", 20) gives
    /// earn_coin_daily_reward with daily_reward = 20.
    /// </summary>
    public static void LogEarnCredit(string storeItem, int value)
    {
        if (DataManager.InstallVersion != 82)
        {
            return;
        }
        Firebase.Analytics.FirebaseAnalytics.LogEvent("earn_coin_" + storeItem.Replace(" ", "_"), storeItem.Replace(" ", "_"), value);
        if (FB.IsInitialized)
        {
            FB.LogAppEvent("earn_coin_" + storeItem.Replace(" ", "_"), value);
        }
    }


    public static void LogHack()
    {
        // Sends Hack_CustomAPK with the profile's username as the id parameter, under no gate.
        // GameManager.Instance.profileUser must be non-null, or reading it throws
        // NullReferenceException.
        Firebase.Analytics.FirebaseAnalytics.LogEvent("Hack_CustomAPK", "id", GameManager.Instance.profileUser.username);
    }

    public static void LogDailyLogin(int day)
    {
        // Both gates apply here, and LogDailyGift reaches Firebase only through this method.
        if (!SpaceXServices.Instance.firebaseInitialized)
            return;
        if (DataManager.InstallVersion != 82)
        {
            return;
        }
        Firebase.Analytics.FirebaseAnalytics.LogEvent("daily_login", "day", day);
    }

    public static void LogPlay3Minute()
    {
        if (DataManager.InstallVersion != 82)
        {
            return;
        }
        // Facebook is called before Firebase here, and both receive the same name,
        // fb_mobile_play_3_minute.
        if (FB.IsInitialized)
        {
            FB.LogAppEvent("fb_mobile_play_3_minute");
        }

        Firebase.Analytics.FirebaseAnalytics.LogEvent("fb_mobile_play_3_minute");
    }

    public static void LogPlayTwicePerDay()
    {
        if (DataManager.InstallVersion != 82)
        {
            return;
        }
        // The names differ: Facebook gets fb_mobile_play_twice_per_day and Firebase gets
        // play_twice_per_day. LogClaimFriend follows the same split, while LogConnectFacebook and
        // LogSyncData send one name to both.
        if (FB.IsInitialized)
        {
            FB.LogAppEvent("fb_mobile_play_twice_per_day");
        }

        Firebase.Analytics.FirebaseAnalytics.LogEvent("play_twice_per_day");
    }

    public static void LogClaimFriend()
    {
        if (DataManager.InstallVersion != 82)
        {
            return;
        }
        if (FB.IsInitialized)
        {
            FB.LogAppEvent("fb_mobile_claim_friend");
        }

        Firebase.Analytics.FirebaseAnalytics.LogEvent("claim_friend");
    }

    public static void LogConnectFacebook()
    {
        if (DataManager.InstallVersion != 82)
        {
            return;
        }
        if (FB.IsInitialized)
        {
            FB.LogAppEvent("connect_facebook");
        }

        Firebase.Analytics.FirebaseAnalytics.LogEvent("connect_facebook");
    }

    public static void LogSyncData()
    {
        if (DataManager.InstallVersion != 82)
        {
            return;
        }
        if (FB.IsInitialized)
        {
            FB.LogAppEvent("sync_data");
        }

        Firebase.Analytics.FirebaseAnalytics.LogEvent("sync_data");
    }

    public static void LogVIP(int vip)
    {
        if (DataManager.InstallVersion != 82)
        {
            return;
        }
        // LogVIP(3) sends VIP_3 to Firebase and VIP__3 to Facebook, because the Facebook call adds
        // an underscore after a prefix that already ends in one.
        Firebase.Analytics.FirebaseAnalytics.LogEvent(VIP + vip.ToString());
        if (FB.IsInitialized)
        {
            FB.LogAppEvent(VIP + "_" + vip);
        }
    }
}
