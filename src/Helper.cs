/*
 * Holds the game's shared string constants, animator parameter hashes and static helper methods:
 * reward rolls and grants, ship/device/equipment stat and upgrade-cost math, calendar checks,
 * Photon room and player properties, 2D geometry, and coroutine and timer utilities. Many helpers
 * take no state as arguments and instead read live data from the GameManager, PlayerDataManager
 * and ServerConfigManager singletons, so those must be set up before calling them. The random
 * rollers build a Gift whose typeGift and quantity are the same kind of values SaveGift accepts
 * and turns into profile Add calls. Stat and cost methods share one pattern: a 1-based level
 * indexes a configured table, levels past its end extend the last value linearly, and each evolve
 * (rare) step above a ship's base rare adds the bonuses summed by GetIndexEvolveBonus. The
 * notification checks combine those costs with current currency and selection state to decide
 * whether to flag an upgrade or equip option.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using DG.Tweening;
using ExitGames.Client.Photon;
using Facebook.Unity;
using Firebase.Analytics;
using Newtonsoft.Json;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using SkyForce;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using SMath = System.Math;
using System.Globalization;
using UnityEngine.Purchasing;

public static class Helper
{
    /// <summary>
    /// The code that uses these constants compares them as literal strings, so renaming a constant
    /// is harmless but changing its string value changes what gets looked up wherever it is used.
    /// </summary>
    public const string PackIapNew = "PackIapNew";
    public const string PackIapNewOneTimeOffer = "PackIapNewOneTimeOffer";
    public const string CheckBuyIAP = "CheckBuyIAP";
    public const string CheckBuyIAPOneTime = "CheckBuyIAPOneTime";
    public const string IdPackX2 = "IdPackX2";
    public const string TimeResetShopIAPNoBuy = "TimeResetShopIAPNoBuy";
    public const string TimeResetShopIAPBought = "TimeResetShopIAPBought";
    public const string UIShopPurchaseNew = "UI/UIShop/UIShopPurchase/CanvasShopPurchase2";
    public const string NumberBuyIAPNew = "NumberIAPNew";
    public const string CheckTimeLoginIapNew = "CheckTimeLoginIapNew";
    public const string CheckResetOneTimeOffer = "CheckResetOneTimeOffer";
    public const string CheckChangeX2Offer = "CheckChangeX2Offer";
    public const string Language = "Language";
    public const string AvatarFB = "AvatarFB";
    public const string DataSync = "DataSync";
    public const string BigEventData = "BigEventData";
    public const string Path_LevelMapEditor = "PrefabEditor/Level";
    public const string Path_Path = "PrefabEditor/Path";
    public const string Path_LevelMap = "LevelMap/Level_";
    public const string Path_NewLevelMap = "LevelMap_Alt/Level_";
    public const string Path_NewLevelMap_LorraNix = "LevelMap_LorraNix/Level_";
    public const string Path_LevelModeBoss = "LevelBoss/LevelBoss_";
    public const string Path_levelHalloween = "LevelHalloween/LevelHalloween";
    public const string FirstLoginPlayfab = "FirstLoginPlayfab";
    public const string StarReward = "StarReward";
    public const string RestoreSuccess = "RestoreSuccess";
    public const string Honor = "Honor";
    public const string HonorSelected = "HonorSelected";
    public const string numLose = "NumLose";
    public const string Avatar = "Avatar";
    public const string QuanlityGraphic = "QuanlityGraphic";
    public const string FreeChangeName = "FreeChangeName";
    public const string UseName = "UseName";
    public const string Coin = "Coin";
    public const string PvPCoin = "PvPCoin";
    public const string couponShipPvpOwned = "couponShipPvpOwned";
    public const string couponAEPvpOwned = "couponAEPvpOwned";
    public const string couponSEPvpOwned = "couponSEPvpOwned";
    public const string couponSatellitePvpOwned = "couponSatellitePvpOwned";
    public const string RankReward = "RankReward";
    public const string WarWin = "WarWin";
    public const string AvaFbLink = "AvaFbLink";
    public const string PvpPoint = "PvpPoint";
    public const string PvpMedal = "PvpMedal";
    public const string PvpReceveivedGiftRank = "PvpReceveivedGiftRank";
    public const string PvpTotalTurn = "PvpTotalTurn";
    public const string PvpWinTurn = "PvpWinTurn";
    public const string PvpSession = "PvpSession";
    public const string PvpFirstTimePlay = "PvpFirstTimePlay";
    public const string PvpIsBonusFirstTime = "PvpIsBonusFirstTime";
    public const string WarMedal = "WarMedal";
    public const string WarSession = "WarSession";
    public const string WarTurns = "WarTurns";
    public const string Punkin = "Punkin";
    public const string Diamond = "Diamond";
    public const string Bomb = "Bomb";
    public const string Nut = "Nut";
    public const string Gas = "Gas";
    public const string Shield = "Shield";
    public const string MaterialGear = "MaterialGear";
    public const string BoosterPow = "BoosterPow";
    public const string BoosterHP = "BoosterHP";
    public const string Star = "Star";
    public const string StarEasy = "StarEasy";
    public const string StarNormal = "StarNormal";
    public const string StarHeroic = "StarHeroic";
    public const string MissonEasy = "MissonEasy";
    public const string MissonNormal = "MissonNormal";
    public const string MissonHeroic = "MissonHeroic";
    public const string ReachedLevel = "ReachedLevel";
    public const string Energy = "Energy";
    public const string CurrentPlayer = "Player";
    public const string DailyBonusCount = "DailyBonusCount";
    public const string Ship = "ship";
    public const string SoundOn = "SoundOn";
    public const string MusicOn = "MusicOn";
    public const string Control = "Control";
    public const string PositionSkill = "PositionSkill";
    public const string ConditionUnlock = "ConditionUnlock";
    public const string ConditionUnlockSkill = "ConditionUnlockSkill";
    public const string SkillPassive = "skillPassive";
    public const string SkinShip = "SkinShip";
    public const string SkinCardShip = "SkinCardShip";
    public const string LevelSE = "LevelSE";
    public const string LevelAE = "LevelAE";
    public const string ConditionUnlockSE = "ConditionUnlockSE";
    public const string ConditionUnlockAE = "ConditionUnlockAE";
    public const string TimeLogin = "TimeLogin";
    public const string TimeEnergy = "TimeEnergy";
    public const string ConditionUnlockSatellite = "ConditionUnlockSatellite";
    public const string NumberRemainingShipCallBack = "NumberRemainingShipCallBack";
    public const string TimeResetCountShipCallback = "TimeResetCountShipCallback";
    public const string TimeResetShop = "TimeResetShop";
    public const string TimeResetDailyQuest = "TimeResetDailyQuest";
    public const string TimeResetDailyQuestVideo = "TimeResetDailyQuestVideo";
    public const string NumEnergyPucharse = "NumberEnergyPucharse";
    public const string StatusProductShopCoin = "StatusProductShopCoin";
    public const string StatusProductShopDiamond = "StatusProductShopDiamond";
    public const string TimeShowVideoOpenChestRare = "TimeShowVideoOpenChestRare";
    public const string TimeShowVideoOpenChestEpic = "TimeShowVideoOpenChestEpic";
    public const string CountShowVideo = "CountShowVideo";
    public const string CurrentSE = "CurrentSE";
    public const string CurrentAELeft = "CurrentAELeft";
    public const string CurrentAERight = "CurrentAERight";
    public const string CurrentSatellite = "CurrentSatellite";
    public const string CurrentLevelSatellite = "CurrentLevelSatellite";
    public const string CurrentLevlSkillStatellite = "CurrentLevlSkillStatellite";
    public const string ProgressQuest = "ProgressQuest";
    public const string DailyQuest = "DailyQuest";
    public const string ProgressDailyQuest = "ProgressDailyQuest";
    public const string ClaimedProgressQuest = "ClaimedProgressQuest";
    public const string ClaimedDailyQuest = "ClaimedDailyQuest";
    public const string ClaimedGiftDailyQuest = "ClaimedGiftDailyQuest";
    /// <summary>
    /// Unlike most neighbours, UpgradeMax, NotNetwork, ShareFaild, IdPackBuySuccess and
    /// purchaseSuccess hold English display text rather than identifier-style keys.
    /// </summary>
    public const string UpgradeMax = "Upgrade Finished";
    public const string BestScore = "BestScore";
    public const string InfoLevel = "InforLevel";
    public const string ClambDiamondFriend = "ClambDiamondFriend";
    public const string NotNetwork = "Please connect to the Internet!";
    public const string ShareFaild = "Share Failed";
    public const string IdPackBuySuccess = "Buy Success";
    public const string NumPackBuy = "Num_Pack_Buy_Success";
    public const string Tutorial = "Tutorial";
    public const string RemoveAds = "RemoveAds";
    public const string Check30Day = "Check30Day";
    public const string RateGame = "RateGame";
    public const string RateGameLvl4 = "RateGameLvl4";
    public const string RateGameLvl7 = "RateGameLvl7";
    public const string ShowNotiPassZone = "ShowNotiPassZone";
    public const string LevelEndlessSelect = "LevelEndlessSelect";
    public const string ModeLevelEndless = "ModeLevelEndless";
    public const string SavePointEndless = "SavePointEndless";
    public const string SaveScoreEndless = "SaveScoreEndless";
    public const string SaveCoinEndless = "SaveCoinEndless";
    public const string NumberBombIngameEndless = "NumberBombIngameEndless";
    public const string RemainingBombCanBuyEndless = "RemainingBombCanBuyEndless";
    public const string RemainingsShieldCanBuyEndless = "RemainingsShieldCanBuyEndless";
    public const string NumberShieldIngameEndless = "NumberShieldIngameEndless";
    public const string numberBackupEndless = "numberBackupEndless";
    public const string ShipbackupEndless = "ShipbackupEndless";
    public const string IsBackupEndless = "IsBackupEndless";
    public const string CheckNewDayModeBoss = "CheckNewDayModeBoss";
    public const string CheckNewDayModeEndless = "CheckNewDayModeEndless";
    public const string CheckNewDayReceiveFragShip = "CheckNewDayReceiveFragShip";
    public const string numSpinByCoin = "NumSpinByCoin";
    public const string numSpinByDiamod = "numSpinByDiamod";
    public const string TimeLastSpinByVideo = "TimeLastSpinByVideo";
    public const string TimeLastSpinByFree = "TimeLastSpinByFree";
    public const string AtkBonusDevice = "AtkBonusDevice";
    public const string HpBonusDevice = "HpBonusDevice";
    public const string ProbabilityHackT2 = "ProbabilityHackT2";
    public const string FirtPlayOpenBoxDevice = "FirtPlayOpenBoxDevice";
    public const string RewardEndlessRecive = "RewardEndlessRecive";
    public const string TotalTimeEndless = "TotalTimeEndless";
    public const string WatchVideoReward = "WatchVideoReward";
    public const string CouponDevicesGun = "CouponDevicesGun";
    public const string CouponDevicesAmor = "CouponDevicesAmor";
    public const string CouponDevicesWing = "CouponDevicesWing";
    public const string NumberExpandUpgrade = "NumberExpandUpgrade";
    public const string CurrentRareShip = "CurrentRareShip";
    public const string NumberReceiveFragShip = "NumberReceiveFragShip";
    public const string StrTypeVip = "TypeVip";
    public const string TotalDiamondsBuy = "TotalDiamondsBuy";
    public const string ReceiveGiftVip = "ReceiveGiftVip";
    public const string TotolFreeOpenChest = "TotolFreeOpenChest";
    public const string PercentLuckyCombie = "PercentLuckyCombie";
    public const string statisticRankCoin = "coin1";
    public const string functionRankCoin = "UpdateCoin_LeaderBoard";
    public const string statisticRankDiamond = "diamond1";
    public const string functionRankDiamond = "UpdateDiamond_LeaderBoard";
    public const string statisticRankEndless = "endless";
    public const string statisticRankWarZone = "warzone1";
    public const string functionRankWarZone = "UpdateWarZone_LeaderBoard";
    public const string TimeLastBuyItem = "TimeLastBuyItem";
    public const string numTurnBuyItemEventInDay = "numTurnBuyItemEventInDay";
    /// <summary>
    /// Hex strings in the #RRGGBBAA layout that the ToColor extension further down parses, with the
    /// leading '#' and an explicit alpha byte.
    /// </summary>
    public const string ColorPurple = "#CF3CFFFF";
    public const string ColorYellow = "#FFBF4AFF";
    public const string NumberPumpkin = "NumberPumpkin";
    public const string OnlineRewardAniIdle = "idle";
    public const string OnlineRewardAniNoti = "jump";
    /// <summary>
    /// Music_ and FxSound_ values are audio clip names; AddListenerWithSound passes FxSound_Button
    /// to SoundManager.PlayFxSound. Some pairs share one literal (Music_Win and FxSound_Win are
    /// both "win"), so both constants resolve to the same clip.
    /// </summary>
    public const string Music_MainMenu1 = "main menu 1";
    public const string Music_MainMenu2 = "main menu 2";
    public const string Music_GamePlay_Start1 = "Start Game BG 1";
    public const string Music_GamePlay_Loop1 = "Game BG 1 Loop";
    public const string Music_GamePlay_Start2 = "Star Game BG 2";
    public const string Music_GamePlay_Loop2 = "Game BG 2 Loop";
    public const string Music_GamePlay_Halloween = "bg_haloween";
    public const string Music_ChooseLevelMap = "Scene ChooseMap";
    public const string Music_Warning = "warning";
    public const string Music_Win = "win";
    public const string Music_Lose = "lose";
    public const string Music_GamePlay_Endless = "BG Endless";
    public const string Music_GamePlay_PVP = "BG PVP";
    public const string FxSound_Button = "button-click 1";
    public const string FxSound_Spin = "vong quay_mixdown";
    public const string FxSound_GetCoin = "get-coin";
    public const string FxSound_GetItem = "getitem";
    public const string FxSound_Equip = "equip";
    public const string FxSound_Upgrade = "Upgrade";
    public const string FxSound_Shoot = "shoot";
    public const string FxSound_Shoot1 = "shoot1";
    public const string FxSound_Exploision = "boom";
    public const string FxSound_ExploisionBattleShip = "soundBattleExplosion";
    public const string FxSound_ExploisionBoss = "soundBossExplosion";
    public const string FxSound_Lose = "lose";
    public const string FxSound_Win = "win";
    public const string FxSound_ChangeTap1 = "trandision_mixdown_1";
    public const string FxSound_ChangeTap2 = "trandision_mixdown_2";
    public const string SpecialSound_Repare_Station = "station";
    public const string FxSound_Sound_Stat = "Sound_Stat";
    public const string FxSound_Rocket_Player = "Laser-Ricochet-Player";
    public const string FxSound_Rocket_Enemy = "Laser-Ricochet-Enemy";
    public const string FxSound_Healing = "Healing";
    public const string FxSound_Level_Plus = "Level Plus";
    public const string FxSound_Magnet = "Magnet";
    public const string FxSound_PowerUp = "PowerUp";
    public const string FxSound_Shield = "Shield";
    public const string FxSound_Cool = "Cool";
    public const string FxSound_Excellent = "Excellent";
    public const string FxSound_Great = "Great";
    public const string FxSound_Incredible = "Incredible";
    public const string FxSound_Perfect = "Perfect";
    public const string FxSound_Protect = "Protect";
    public const string FxSound_Victory = "Victory";
    public const string FxSound_Warning = "Warning";
    public const string PathShieldTimeCountDown = "Prefabs/FX/ShieldTimeCountDown";
    public const string PathShield = "Prefabs/FX/Shield";
    public const string PathShieldImmortal = "Prefabs/FX/ImmortalShield";
    /// <summary>
    /// Slash-separated asset paths for UI canvases; each must match the asset location character
    /// for character, including spellings such as CanvasUpgrdePassiveSkill and CanvasLuckyWheld as
    /// they stand.
    /// </summary>
    public const string UIGiftCodePanel = "UI/UIGiftCode/CanvasGiftCode";
    public const string UIGiftPanel = "UI/UIGiftCode/CanvasGift";
    public const string UIChest = "UI/UIChest/CanvasChest";
    public const string UIOpenChest = "UI/UIChest/CanvasOpenChest";
    public const string UIChooseLevel = "UI/UIChooseMap/CanvasSelectLevel";
    public const string UIChooseLevelBoss = "UI/UIChooseMap/CanvasSelectBossMode";
    public const string UIChooseMode = "UI/UIChooseMap/CanvasPreStartGame";
    public const string UIChooseModeBoss = "UI/UIChooseMap/CanvasPreStartModeBoss";
    public const string UIVictoryModeBoss = "UI/Victory/CanvasVictoryModeBoss";
    public const string UIDailyBonus = "UI/UIDailyBonus/CanvasDailyBonus";
    public const string UIProfile = "UI/UIProfile/CanvasProfile";
    public const string UIProfile_ChangeName = "UI/UIProfile/CanvasChangeName";
    public const string UIProfile_ChangeAvatar = "UI/UIProfile/CanvasChangeAvatar";
    public const string UIQuest = "UI/UIQuest/CanvasQuest";
    public const string UIDailyQuest = "UI/UIQuest/CanvasDailyQuest";
    public const string UIGiftDailyQuest = "UI/UIQuest/CanvasGiftDailyQuest";
    public const string UIProgressQuest = "UI/UIQuest/CanvasProgressQuest";
    public const string UIShopEnergy = "UI/UIShop/UIShopEnergy/CanvasShopEnergy";
    public const string UIShopIngame = "UI/UIShop/UIShopIngame/CanvasShop";
    public const string UIShopCoin = "UI/UIShop/UIShopIngame/CanvasShopCoin";
    public const string UIShopCoinTop = "UI/UIShop/CanvasBuyResourcePopup";
    public const string UIShopDiamond = "UI/UIShop/UIShopIngame/CanvasShopDiamond";
    public const string UIShopPack = "UI/UIShop/UIShopIngame/CanvasShopPack";
    public const string UIShopPurchase = "UI/UIShop/UIShopPurchase/CanvasShopPurchase";
    public const string UIShopPvP = "UI/UIShop/UIShopIngame/CanvasShopPvp";
    public const string UIShopWar = "UI/UIShop/UIShopIngame/CanvasShopWasZone";
    public const string UISetting = "UI/UISetting/CanvasSetting";
    public const string UIPopup = "UI/CanvasPopup";
    public const string UISelectSE = "UI/UISE/CanvasSelectSE";
    public const string UIUnlockSE = "UI/UISE/CanvasUnlockSE";
    public const string UISelectAE = "UI/UIAE/CanvasSelectAE";
    public const string UIUnlockAE = "UI/UIAE/CanvasUnlockAE";
    public const string UISelectSatellite = "UI/UISatellite/CanvasSelectSatellite";
    public const string UIUnlockSatellite = "UI/UISatellite/CanvasUnlockSatellite";
    public const string UISelectShip = "UI/UIShip/CanvasSelectAircraft";
    public const string UIUnlockShip = "UI/UIShip/CanvasUnlockShip";
    public const string UIPopupInfoEvoleShip = "UI/UIShip/PopupInfoEvolveShip";
    public const string UIUpgradeSkillPassive = "UI/UIUpgradeSkill/CanvasUpgrdePassiveSkill";
    public const string UIUpgrdeSkillSatellite = "UI/UIUpgradeSkill/CanvasUpgrdeSkillSatellite";
    public const string UIRateGame = "UI/UIRateGame/CanvasRateGame";
    public const string UIDailyPremium = "UI/UIPremium/CanvasPremium";
    public const string UIOnlineReward = "UI/OnlineReward/CanvasOnlineReward";
    public const string UILuckyWhell = "UI/UISpin/CanvasLuckyWheld";
    public const string UIRewardSpin = "UI/UISpinReward/CanvasRewardSpin";
    public const string UISkinShip = "UI/UISkinShip/CanvasSkinShip";
    public const string UIMainDevices = "UI/UIDevices/CanvasDevices";
    public const string UIUpgradeDevices = "UI/UIDevices/CanvasUpgradeDevices";
    public const string UICombineDevices = "UI/UIDevices/CanvasCombine";
    public const string UIResultCombine = "UI/UIDevices/CanvasResultCombine";
    public const string UISellDevice = "UI/UIDevices/CanvasSellDevice";
    public const string UIDetailDeviceCombo = "UI/UIDevices/CanvasDetailDeviceCombine";
    public const string UIInfoBoxDevice = "UI/UIDevices/PopupInfoBoxDevice";
    public const string UIDetailSetDevices = "UI/UIDevices/CanvasDetailDevices";
    public const string UIPrestartEndless = "UI/UIChooseMap/CanvasPreStartEndless";
    public const string UIClaimRewardEndless = "UI/UIChooseMap/CanvasRewardEndless";
    public const string NotDieLevel1 = "NotDieLevel1";
    public const string NotDieLevel2 = "NotDieLevel2";
    public const string PopUpRecieveSHipPVP = "Pvp/Popup_Recieve_ShipPvP";
    public const string PopUpStatrPvp = "Pvp/PopUpBeginPvP";
    public const string OnlineReward = "OnlineReward";
    public const string TimeOnline = "TimeOnline";
    public const string DateTimeLogin = "DateTimeLogin";
    public const string PopupInfoFragShip = "UI/UIChooseMap/PopupInfoFragShip";
    public const string PopupInfoRewardShip = "UI/UIChooseMap/PopupInfoShip";
    public const string UIBigEventGame = "UI/UIEventGame/CanvasBigEvent";
    public const string UIPopupBuyItemEvent = "UI/UIEventGame/PopupBuyItemEvent";
    public const string PopupBuyTurnEvent = "UI/UIEventGame/PopupBuyTurn";
    public const string WarZoneReward = "WarZoneReward";
    public const string UIGiftWarZone = "War/CanvasRewardWarZone";
    /// <summary>
    /// Keys for Photon room and player custom properties. RoomProperties writes the four PVPRoom
    /// keys other than level and mode, while SyncPvpInfo, SyncWarInfo and UpdateWinRateAndRank
    /// write the PVPPlayer keys.
    /// </summary>
    public const string PVPRoom_Leve = "level";
    public const string PVPRoom_Mod = "mode";
    public const string PVPRoom_Random = "random";
    public const string PVPRoom_Type = "type";
    public const string PVPRoom_N = "n";
    public const string PVPRoom_LevelShip = "C0";
    public const string PVPPlayer_Avatar = "avatar";
    public const string PVPPlayer_AvatarUrl = "avatarUrl";
    public const string PVPPlayer_Rank = "rank";
    public const string PVPPlayer_WinRate = "winRate";
    public const string PVPPlayer_ShipType = "shipType";
    public const string PVPPlayer_ShipLevel = "shipLevel";
    public const string PVPPlayer_CountryCode = "countryCode";
    public const string PVPPlayer_Skin = "skin";
    public const string FIRST_SE = "FIRST_SE";
    public const string FIRST_AE_LEFT = "FIRST_AE_LEFT";
    public const string FIRST_AE_RIGHT = "FIRST_AE_RIGHT";
    public const string FIRST_Satellite = "FIRST_Satellite";
    public const string purchaseSuccess = "Your purchase has completed successfully";
    public const string dailyPremium = "Dailypremium";
    public const string dailyPermanent = "DailyPermanent";
    public const string IsFirstPurchaseDiamond = "IsFirstPurchaseDiamond";
    public const string IsFirstPurchase = "IsFirstPurchase";
    public const string TimeDailyPurchase = "TimeDailyPurchase";
    public const string TimePremiumDaily = "TimePremiumDaily";
    public const string TimePermanentDaily = "TimePermanentDaily";
    public const string ModeBoss = "ModeBoss";
    public const string DevicesGun = "DevicesGun";
    public const string DevicesWing = "DevicesWing";
    public const string DevicesArmor = "DevicesArmor";
    public const string IndexDeviceGunEquip = "IndexDeviceGunEquip";
    public const string DeviceEquipped = "DeviceEquipped";

    /// <summary>
    /// Animator.StringToHash runs once, when the static class is first initialised, so animator
    /// calls can pass an int instead of hashing a name every frame; each literal must equal the
    /// parameter name in the animator controller exactly.
    /// </summary>
    public static int ANI_ATTACK = Animator.StringToHash("isAttack");

    public static int ANI_SKEW_LEFT = Animator.StringToHash("isSkewLeft");

    public static int ANI_SKEW_RIGHT = Animator.StringToHash("isSkewRight");

    public static int ANI_START = Animator.StringToHash("isStart");

    public static int ANI_ATTACK_TRIGGER = Animator.StringToHash("attack");

    public static int shaking = Animator.StringToHash("isShaking");

    public static int SpawnEnemy = Animator.StringToHash("isSpawnEnemy");

    public static int Shoot = Animator.StringToHash("isShoot");

    /// <summary>
    /// Contains the same literals as PVPRoom_Random and PVPRoom_LevelShip, while
    /// LobbyProperties_CustomRoom repeats PVPRoom_Type, PVPRoom_N and PVPRoom_Random. The arrays
    /// hold copies of the strings rather than references to the constants, so changing one of those
    /// constants also requires changing these entries.
    /// </summary>
    public static string[] LobbyProperties = new string[2]
    {
        "random",
        "C0",
    };

    public static string[] LobbyProperties_CustomRoom = new string[3]
    {
        "type",
        "n",
        "random",
    };

    /// <summary>
    /// Result of GetLevelMode and GetLevelMode_War: a campaign level number paired with a
    /// difficulty.
    /// </summary>
    public class Level_Mode
    {
        public int level;

        public TypeMode mode;
    }

    #region sho war
    private static WarConfig _warConfig;
    #endregion

    /// <summary>
    /// First-clear coin reward is (coinBase + (level - 1) * coinBonus) * ratioCoinMode[mode],
    /// rounded; any numPass above 1 pays a tenth of it. Example: coinBase 100, coinBonus 10, level
    /// 5, ratio 1.5 gives 140 * 1.5 = 210 on the first pass and RoundToInt(21.0) = 21 on later
    /// passes. _idMode must be a valid index into ratioCoinMode.
    /// </summary>
    public static int GetCoinReward(int numPass, int _level, int _idMode)
    {
        float _coinBase = 0f;
        float _ratio = 0f;
        int _coinBonus = 0;
        _ratio = GameManager.Instance.rewardCompletelevel.ratioCoinMode[_idMode];

        _coinBonus = GameManager.Instance.rewardCompletelevel.coinBonus;
        _coinBase = (float)((GameManager.Instance.rewardCompletelevel.coinBase + (_level - 1) * _coinBonus)) * _ratio;

        // A numPass of 0 or below is treated like a first pass and pays the full amount.
        if (numPass <= 1)
        {
            return Mathf.RoundToInt(_coinBase);
        }
        else
        {
            return Mathf.RoundToInt((float)_coinBase / 10f);
        }
    }

    /// <summary>
    /// numPass is 1-based and selects a row of listRewardMaterial, so 0 or a count past the list
    /// throws. The row's gear count for the mode is multiplied by _idZone, which means zone 0
    /// yields 0. Example: numberGears[mode] = 4 in zone 3 gives 12. GetGasReward and GetNutReward
    /// follow the same rule for their own arrays.
    /// </summary>
    public static int GetGearReward(int numPass, int _idZone, int _idMode)
    {
        return GameManager.Instance.rewardCompletelevel.listRewardMaterial[numPass - 1].numberGears[_idMode] * _idZone;
    }

    public static int GetGasReward(int numPass, int _idZone, int _idMode)
    {
        return GameManager.Instance.rewardCompletelevel.listRewardMaterial[numPass - 1].numberGass[_idMode] * _idZone;
    }

    public static int GetNutReward(int numPass, int _idZone, int _idMode)
    {
        return GameManager.Instance.rewardCompletelevel.listRewardMaterial[numPass - 1].numberNuts[_idMode] * _idZone;
    }

    /// <summary>
    /// Sets the lucky-combine percentage stored for this device type and rare back to 0, the
    /// counterpart of AddPercentLuckyCombine.
    /// </summary>
    public static void ResetPercentLuckyCombine(int typeDevice, int rare)
    {
        PlayerDataManager.Instance.SetPercentLuckyCombine(typeDevice, rare, 0);
    }

    /// <summary>
    /// Adds the per-rare increment from the lobby's combine data to the stored percentage. It reads
    /// UIMainMenuController.Instance, so it only works while that controller exists. Example:
    /// stored 10 and increment 5 store 15, and calling again stores 20.
    /// </summary>
    public static void AddPercentLuckyCombine(int typeDevice, int rare)
    {
        int current = PlayerDataManager.Instance.GetPercentLuckyCombine(typeDevice, rare);
        current += UIMainMenuController.Instance.dataLobby.dataCombine.listPercentLuckyCombine[rare];
        PlayerDataManager.Instance.SetPercentLuckyCombine(typeDevice, rare, current);
    }

    /// <summary>
    /// Attack for a 1-based ship level. Within the table the value is atk[level - 1]; past the
    /// table it is the last entry plus indexBonusEvole for each extra level. Evolve bonuses are
    /// then added for every rare step above the ship's base rare. Example: a 50-entry table ending
    /// in 500, indexBonusEvole 10 and level 53 gives 500 + 10 * 3 = 530, plus GetIndexEvolveBonus.
    /// </summary>
    public static int GetATk(int _currentLvl, int _idship)
    {
        int maxArray = GameManager.Instance.dataLevelPlayer.listPlayerData[_idship].atk.Length;
        int atk = 0;
        if (_currentLvl <= maxArray)
        {
            atk = GameManager.Instance.dataLevelPlayer.listPlayerData[_idship].atk[_currentLvl - 1];
        }
        else
        {
            atk = GameManager.Instance.dataLevelPlayer.listPlayerData[_idship].atk[maxArray - 1] + GameManager.Instance.dataLevelPlayer.indexBonusEvole * (_currentLvl - maxArray);
        }
        // The bonus is taken from the gap between the configured base rare and the profile's
        // current rare, so a ship that has not evolved gets 0 here.
        TypeRare baseRare = GameManager.Instance.dataLevelPlayer.listPlayerData[_idship].typeRare;
        int currentRare = GameManager.Instance.profileUser.GetCurrentRareShip(_idship);
        atk = atk + GetIndexEvolveBonus((int)baseRare, currentRare);
        return atk;
    }

    /// <summary>
    /// Same computation as GetATk applied to the hp table, including linear extension past the
    /// table and the evolve bonus.
    /// </summary>
    public static int GetHP(int _currentLvl, int _idship)
    {
        int maxArray = GameManager.Instance.dataLevelPlayer.listPlayerData[_idship].hp.Length;
        int hp = 0;
        if (_currentLvl <= maxArray)
        {
            hp = GameManager.Instance.dataLevelPlayer.listPlayerData[_idship].hp[_currentLvl - 1];
        }
        else
        {
            hp = GameManager.Instance.dataLevelPlayer.listPlayerData[_idship].hp[maxArray - 1] + GameManager.Instance.dataLevelPlayer.indexBonusEvole * (_currentLvl - maxArray);
        }
        TypeRare baseRare = GameManager.Instance.dataLevelPlayer.listPlayerData[_idship].typeRare;
        int currentRare = GameManager.Instance.profileUser.GetCurrentRareShip(_idship);
        hp = hp + GetIndexEvolveBonus((int)baseRare, currentRare);
        return hp;
    }

    /// <summary>
    /// Area-of-effect value for a 1-based level. Unlike atk and hp it does not grow past the table,
    /// because higher levels reuse the last entry, and it gets no evolve bonus.
    /// </summary>
    public static int GetAOE(int _currentLvl, int _idship)
    {
        int maxArray = GameManager.Instance.dataLevelPlayer.listPlayerData[_idship].aoe.Length;
        int value =  0;
        if (_currentLvl <= maxArray)
        {
            value = GameManager.Instance.dataLevelPlayer.listPlayerData[_idship].aoe[_currentLvl - 1];
        }
        else
        {
            value = GameManager.Instance.dataLevelPlayer.listPlayerData[_idship].aoe[maxArray - 1];
        }
        return value;
    }

    /// <summary>
    /// Returns the last entry of the ship's aoe table, which is also what GetAOE returns for any
    /// level at or beyond the table length.
    /// </summary>
    public static int GetMaxAOE(int idShip)
    {
        int length = GameManager.Instance.dataLevelPlayer.listPlayerData[idShip].aoe.Length;
        int value = 0;
        value = GameManager.Instance.dataLevelPlayer.listPlayerData[idShip].aoe[length-1];
        return value;
    }

    /// <summary>
    /// Relies on TypeVip being ordered so that a larger int means a higher tier; any tier from
    /// VIP_2 upward passes.
    /// </summary>
    public static bool CheckConditionVIP2()
    {
        if ((int)GameManager.Instance.profileUser.GetTypeVip() >= (int)TypeVip.VIP_2)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Strictly greater than: reaching exactly lvlUnlockShipPvP is not enough.
    /// </summary>
    public static bool CheckConditionLvlReached()
    {
        if (PlayerDataManager.Instance.GetLevelReached() > GameManager.Instance.dataPlayer.lvlUnlockShipPvP)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Left-pads num with zeros to three digits after the prefix. For each i = 1 and 2 it adds a
    /// "0" if num &lt; 10^i, so 5 gives res + "005", 42 gives res + "042", and 123 or larger adds
    /// no zeros.
    /// </summary>
    public static string GetName(string res, int num)
    {
        for (int i = 1; i < 3; ++i)
        {
            if (num < System.Math.Pow(10, i))
                res = res + "0";
        }
        return res + num;
    }


    /// <summary>
    /// Wait for real seconds using the unscaled delta time instead of timescale
    /// </summary>
    /// <param name="delay"></param>
    /// <returns></returns>
    public static IEnumerator WaitForRealSeconds(float delay)
    {
        // Counts down with unscaled time so the wait still finishes while Time.timeScale is 0,
        // yielding once per frame.
        float time = delay;
        while (time > 0f)
        {
            // The clamp makes each frame count for at least 0.00001 s, so the loop always ends,
            // and for at most Time.maximumDeltaTime, so a long stall does not end the wait in a
            // single jump.
            time -= Mathf.Clamp(Time.unscaledDeltaTime, 0.00001f, Time.maximumDeltaTime);
            yield return null;
        }
    }

    /// <summary>
    /// Changes scaled time only: WaitForSeconds, Time.deltaTime and physics follow it, while the
    /// realtime waits used in this class (WaitForRealSeconds, StartThread, StartAction) do not.
    /// </summary>
    public static void SetTimeScale(float timeScale)
    {
        Time.timeScale = timeScale;
    }

    /// <summary>
    /// Extension over Enum.Parse: it is case-sensitive and throws ArgumentException for a name that
    /// is not a member of T.
    /// </summary>
    public static T ParseEnum<T>(this string value)
    {
        return (T)Enum.Parse(typeof(T), value);
    }

    /// <summary>
    /// Single roll in 0..99 (the int overload of Random.Range excludes the max). 0–43 (44%) gives
    /// gear, nut or gas with equal odds and 5–15 of it. 44–48 (5%) gives 500–1500 coin. 49–73 (25%)
    /// gives 2 bombs. 74–98 (25%) gives 2 shields. 99 (1%) gives 5 diamonds.
    /// </summary>
    public static Gift RandomGiftRareOne()
    {
        Gift gift = new Gift();
        int rangeOne = UnityEngine.Random.Range(0, 100);
        if (rangeOne < 44)
        {
            rangeOne = UnityEngine.Random.Range(0, 3);
            gift.quantity = UnityEngine.Random.Range(5, 16); //5-15
            if (rangeOne == 0)
            {
                gift.typeGift = TypeGift.MaterialGear;
            }
            else if (rangeOne == 1)
            {
                gift.typeGift = TypeGift.Nut;
            }
            else
            {
                gift.typeGift = TypeGift.Gas;
            }
        }
        else if (rangeOne < 49)
        {
            gift.typeGift = TypeGift.Coin;
            gift.quantity = UnityEngine.Random.Range(500, 1501);
        }
        else if (rangeOne < 74)
        {
            gift.typeGift = TypeGift.Bomb;
            gift.quantity = 2;
        }
        else if (rangeOne < 99)
        {
            gift.typeGift = TypeGift.Shield;
            gift.quantity = 2;
        }
        else
        {
            gift.typeGift = TypeGift.Diamond;
            gift.quantity = 5;
        }
        return gift;
    }

    /// <summary>
    /// Same layout as RandomGiftRareOne with larger payouts: 40% material (10–50), 5% coin
    /// (1000–3000), 25% five bombs, 25% five shields, and the remaining 5% (rolls 95–99) 10–20
    /// diamonds.
    /// </summary>
    public static Gift RandomGiftEpicOne()
    {
        Gift gift = new Gift();
        int rangeOne = UnityEngine.Random.Range(0, 100);

        if (rangeOne < 40)
        {
            rangeOne = UnityEngine.Random.Range(0, 3);
            if (rangeOne == 0)
            {
                gift.typeGift = TypeGift.MaterialGear;
            }
            else if (rangeOne == 1)
            {
                gift.typeGift = TypeGift.Nut;
            }
            else
            {
                gift.typeGift = TypeGift.Gas;
            }
            gift.quantity = UnityEngine.Random.Range(10, 51);
        }
        else if (rangeOne < 45)
        {
            gift.typeGift = TypeGift.Coin;
            gift.quantity = UnityEngine.Random.Range(1000, 3001);
        }
        else if (rangeOne < 70)
        {
            gift.typeGift = TypeGift.Bomb;
            gift.quantity = 5;
        }
        else if (rangeOne < 95)
        {
            gift.typeGift = TypeGift.Shield;
            gift.quantity = 5;
        }
        else
        {
            gift.typeGift = TypeGift.Diamond;
            gift.quantity = UnityEngine.Random.Range(10, 21);
        }
        return gift;
    }

    /// <summary>
    /// Rolls a device, a device fragment or a common resource for a box on the given level. The
    /// first open of a level uses richer odds and then clears that level's flag, so every later
    /// open falls to the 20/20 branch.
    /// </summary>
    public static Gift RandomBoxDevice(int levelSelect)
    {
        Gift gift = new Gift();
        bool isFirstOpenBoxDivice = PlayerDataManager.Instance.IsFistOpenBoxDevice(levelSelect);
        int rangeValue = UnityEngine.Random.Range(0, 100);
        int rateDevice = 0;
        int rateFrag = 0;
        // The first level listed in listLevelHaveBoxDevice sets rateDevice to 100, so its first
        // box is always a device. Other levels split their first box 50/50 between device and
        // fragment and never give a common resource.
        if(isFirstOpenBoxDivice)
        {
            if (levelSelect == GameManager.Instance.dataPlayer.listLevelHaveBoxDevice[0])
                rateDevice = 100;
            else
            {
                rateDevice = 50;
                rateFrag = 50;
            }
            // The flag is read before it is cleared, so the current open still uses the first-open
            // odds.
            PlayerDataManager.Instance.SetFistOpenBoxDevice(levelSelect, false);
        }
        else
        {
            rateDevice = 20;
            rateFrag = 20;
        }
        // Comparisons use <= on a 0..99 roll, so a threshold of t covers t + 1 values. With 20/20
        // odds, rolls 0–20 (21%) give a device, 21–40 (20%) a fragment and 41–99 (59%) a common
        // resource. With 50/50 odds the split is 51 to 49.
        if (rangeValue <= rateDevice)
        {
            rangeValue = UnityEngine.Random.Range(0, 100);

            // Category split: 0–33 (34%) gun, 34–66 (33%) wing, 67–99 (33%) armor. Inside a
            // category, 0–25 (26%) picks variant 0, 26–50 and 51–75 (25% each) pick variants 1 and
            // 2, and 76–99 (24%) picks variant 3.
            if (rangeValue <= 33)
            {
                rangeValue = UnityEngine.Random.Range(0, 100);

                if (rangeValue <= 25)
                {
                    gift.typeGift = TypeGift.Device_Gun_0;
                    gift.quantity = 1;
                }
                else
                    if (rangeValue <= 50)
                {
                    gift.typeGift = TypeGift.Device_Gun_1;
                    gift.quantity = 1;
                }
                else
                    if (rangeValue <= 75)
                {
                    gift.typeGift = TypeGift.Device_Gun_2;
                    gift.quantity = 1;
                }
                else
                {
                    gift.typeGift = TypeGift.Device_Gun_3;
                    gift.quantity = 1;
                }
            }
            else
                if (rangeValue <= 66)
            {
                rangeValue = UnityEngine.Random.Range(0, 100);

                if (rangeValue <= 25)
                {
                    gift.typeGift = TypeGift.Device_Wing_0;
                    gift.quantity = 1;
                }
                else
                    if (rangeValue <= 50)
                {
                    gift.typeGift = TypeGift.Device_Wing_1;
                    gift.quantity = 1;
                }
                else
                    if (rangeValue <= 75)
                {
                    gift.typeGift = TypeGift.Device_Wing_2;
                    gift.quantity = 1;
                }
                else
                {
                    gift.typeGift = TypeGift.Device_Wing_3;
                    gift.quantity = 1;
                }
            }
            else
            {
                rangeValue = UnityEngine.Random.Range(0, 100);

                if (rangeValue <= 25)
                {
                    gift.typeGift = TypeGift.Device_Armor_0;
                    gift.quantity = 1;
                }
                else
                    if (rangeValue <= 50)
                {
                    gift.typeGift = TypeGift.Device_Armor_1;
                    gift.quantity = 1;
                }
                else
                    if (rangeValue <= 75)
                {
                    gift.typeGift = TypeGift.Device_Armor_2;
                    gift.quantity = 1;
                }
                else
                {
                    gift.typeGift = TypeGift.Device_Armor_3;
                    gift.quantity = 1;
                }
            }
        }
        else
            if (rangeValue <= rateDevice + rateFrag)
        {
            rangeValue = UnityEngine.Random.Range(0, 100);
            // Fragment branch: the same 34/33/33 category split, then one of three material
            // fragments per category using cut-offs 33 and 66.
            if (rangeValue <= 33)
            {
                rangeValue = UnityEngine.Random.Range(0, 100);

                if (rangeValue <= 33)
                {
                    gift.typeGift = TypeGift.Frag_Iron_Gun_2;
                    gift.quantity = 1;
                }
                else
                    if (rangeValue <= 66)
                {
                    gift.typeGift = TypeGift.Frag_Platium_Gun_2;
                    gift.quantity = 1;
                }
                else
                {
                    gift.typeGift = TypeGift.Frag_Steel_Gun_2;
                    gift.quantity = 1;
                }
            }
            else
                if (rangeValue <= 66)
            {
                rangeValue = UnityEngine.Random.Range(0, 100);

                if (rangeValue <= 33)
                {
                    gift.typeGift = TypeGift.Frag_Blue_Iron_Wing_2;
                    gift.quantity = 1;
                }
                else
                    if (rangeValue <= 66)
                {
                    gift.typeGift = TypeGift.Frag_Blue_Steel_Wing_2;
                    gift.quantity = 1;
                }
                else
                {
                    gift.typeGift = TypeGift.Frag_Blue_Platium_Wing_2;
                    gift.quantity = 1;
                }
            }
            else
            {
                rangeValue = UnityEngine.Random.Range(0, 100);

                if (rangeValue <= 33)
                {
                    gift.typeGift = TypeGift.Frag_Blue_Steel_Armor_2;
                    gift.quantity = 1;
                }
                else
                    if (rangeValue <= 66)
                {
                    gift.typeGift = TypeGift.Frag_Blue_Platium_Armor_2;
                    gift.quantity = 1;
                }
                else
                {
                    gift.typeGift = TypeGift.Frag_Blue_Iron_Armor_2;
                    gift.quantity = 1;
                }
            }
        }
        else
        {
            // Common resource: 0–20 (21%) 500 coin, 21–40 1 diamond, 41–60 20 gas, 61–80 20 nut,
            // and 81–99 (19%) 20 gear.
            rangeValue = UnityEngine.Random.Range(0, 100);
            if (rangeValue <= 20)
            {         
                gift.typeGift = TypeGift.Coin;
                gift.quantity = 500;         
            }
            else
                if (rangeValue <= 40)
            {
                gift.typeGift = TypeGift.Diamond;
                gift.quantity = 1;
            }
            else
                if (rangeValue <= 60)
            {
                gift.typeGift = TypeGift.Gas;
                gift.quantity = 20;
            }
            else
                if (rangeValue <= 80)
            {
                gift.typeGift = TypeGift.Nut;
                gift.quantity = 20;
            }
            else
            {
                gift.typeGift = TypeGift.MaterialGear;
                gift.quantity = 20;
            }
        }
        return gift;
    }

    /// <summary>
    /// Adds a rolled or configured gift to the player's profile. quantity applies to currencies and
    /// consumables. Device gifts always add one new device record, and fragment gifts always add
    /// exactly one fragment whatever quantity is. The analytic label reaches only the coin and
    /// diamond calls. Types without a case are ignored.
    /// </summary>
    public static void SaveGift(TypeGift typeGift, int quantity, string analytic = "treasure")
    {
        switch (typeGift)
        {
            //Bomb
            case TypeGift.Bomb:
                GameManager.Instance.profileUser.AddBomb(quantity);
                break;
            case TypeGift.Coin:
                GameManager.Instance.profileUser.AddCoin(quantity, analytic);
                break;
            case TypeGift.Diamond:
                GameManager.Instance.profileUser.AddDiamond(quantity, analytic);
                break;
            case TypeGift.Gas:
                GameManager.Instance.profileUser.AddGas(quantity);
                break;
            case TypeGift.MaterialGear:
                GameManager.Instance.profileUser.AddMaterialGear(quantity);
                break;
            case TypeGift.Nut:
                GameManager.Instance.profileUser.AddNut(quantity);
                break;
            case TypeGift.Shield:
                GameManager.Instance.profileUser.AddShield(quantity);
                break;
            case TypeGift.Device_Armor_0:    
                // BaseInfoDevice's first argument is the variant index taken from the gift name
                // (Armor_0 to 0, and so on); the remaining arguments are the same constants in
                // every device case.
                BaseInfoDevice deviceArmor0 = new BaseInfoDevice(0, 0, 1, 1, false, 0, false);
                GameManager.Instance.profileUser.profileDevice.SaveNumberDevices(CatalogDevices.Armor, deviceArmor0);
                break;
            case TypeGift.Device_Armor_1:
                BaseInfoDevice deviceArmor1 = new BaseInfoDevice(1, 0, 1, 1, false, 0, false);
                GameManager.Instance.profileUser.profileDevice.SaveNumberDevices(CatalogDevices.Armor, deviceArmor1);
                break;
            case TypeGift.Device_Armor_2:
                BaseInfoDevice deviceArmor2 = new BaseInfoDevice(2, 0, 1, 1, false, 0, false);
                GameManager.Instance.profileUser.profileDevice.SaveNumberDevices(CatalogDevices.Armor, deviceArmor2);
                break;
            case TypeGift.Device_Armor_3:
                BaseInfoDevice deviceArmor3 = new BaseInfoDevice(3, 0, 1, 1, false, 0, false);
                GameManager.Instance.profileUser.profileDevice.SaveNumberDevices(CatalogDevices.Armor, deviceArmor3);
                break;
            case TypeGift.Device_Gun_0:
                BaseInfoDevice deviceGun0 = new BaseInfoDevice(0, 0, 1, 1, false, 0, false);
                GameManager.Instance.profileUser.profileDevice.SaveNumberDevices(CatalogDevices.Gun, deviceGun0);
                break;
            case TypeGift.Device_Gun_1:
                BaseInfoDevice deviceGun1 = new BaseInfoDevice(1, 0, 1, 1, false, 0, false);
                GameManager.Instance.profileUser.profileDevice.SaveNumberDevices(CatalogDevices.Gun, deviceGun1);
                break;
            case TypeGift.Device_Gun_2:
                BaseInfoDevice deviceGun2 = new BaseInfoDevice(2, 0, 1, 1, false, 0, false);
                GameManager.Instance.profileUser.profileDevice.SaveNumberDevices(CatalogDevices.Gun, deviceGun2);
                break;
            case TypeGift.Device_Gun_3:
                BaseInfoDevice deviceGun3 = new BaseInfoDevice(3, 0, 1, 1, false, 0, false);
                GameManager.Instance.profileUser.profileDevice.SaveNumberDevices(CatalogDevices.Gun, deviceGun3);
                break;
            //Device_Wing
            case TypeGift.Device_Wing_0:
                BaseInfoDevice deviceWing0 = new BaseInfoDevice(0, 0, 1, 1, false, 0, false);
                GameManager.Instance.profileUser.profileDevice.SaveNumberDevices(CatalogDevices.Wing, deviceWing0);
                break;
            case TypeGift.Device_Wing_1:
                BaseInfoDevice deviceWing1 = new BaseInfoDevice(1, 0, 1, 1, false, 0, false);
                GameManager.Instance.profileUser.profileDevice.SaveNumberDevices(CatalogDevices.Wing, deviceWing1);
                break;
            case TypeGift.Device_Wing_2:
                BaseInfoDevice deviceWing2 = new BaseInfoDevice(2, 0, 1, 1, false, 0, false);
                GameManager.Instance.profileUser.profileDevice.SaveNumberDevices(CatalogDevices.Wing, deviceWing2);
                break;
            case TypeGift.Device_Wing_3:
                BaseInfoDevice deviceWing3 = new BaseInfoDevice(3, 0, 1, 1, false, 0, false);
                GameManager.Instance.profileUser.profileDevice.SaveNumberDevices(CatalogDevices.Wing, deviceWing3);
                break;
            // HackT2 and the three ship fragment gifts further down add one fragment for the named
            // aircraft and ignore quantity.
            case TypeGift.HackT2:
                GameManager.Instance.profileUser.AddFragment(TypeAircraft.HawkT2, 1);
                break;
            case TypeGift.PvPCoin:
                GameManager.Instance.profileUser.AddPvpMedal(quantity);
                break;
            // Device fragments are keyed by catalog and a TypeRare value cast to int.
            case TypeGift.Frag_Iron_Gun_2:
                //IronGunLvl2
                GameManager.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Gun, (int)TypeRare.Iron, 1);
                break;
            case TypeGift.Frag_Platium_Gun_2:
                //PlatinumGunLvl2
                GameManager.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Gun, (int)TypeRare.Platinum, 1);
                break;
            case TypeGift.Frag_Steel_Gun_2:
                //SteelGunLvl2
                GameManager.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Gun, (int)TypeRare.Steel, 1);
                break;
            case TypeGift.Frag_Blue_Iron_Wing_2:
                //IronWingLvl2
                GameManager.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Wing, (int)TypeRare.Iron, 1);
                break;
            case TypeGift.Frag_Blue_Platium_Wing_2:        
                //PlatinumWingLvl2
                GameManager.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Wing, (int)TypeRare.Platinum, 1);
                break;
            case TypeGift.Frag_Blue_Steel_Wing_2:
                //SteelWingLvl2
                GameManager.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Wing, (int)TypeRare.Steel, 1);
                break;
            case TypeGift.Frag_Blue_Iron_Armor_2:
                //IronArmorLvl2
                GameManager.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Armor, (int)TypeRare.Iron, 1);
                break;
            case TypeGift.Frag_Blue_Platium_Armor_2:
                //PlatinumArmorLvl2
                GameManager.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Armor, (int)TypeRare.Platinum, 1);
                break;
            case TypeGift.Frag_Blue_Steel_Armor_2:
                //SteelArmorLvl2
                GameManager.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Armor, (int)TypeRare.Steel, 1);
                break;
            case TypeGift.Frag_Linnet:
                GameManager.Instance.profileUser.AddFragment(TypeAircraft.LinnetAircraft, 1);
                break;
            case TypeGift.Frag_Lark:
                GameManager.Instance.profileUser.AddFragment(TypeAircraft.LarkAircraft, 1);
                break;
            case TypeGift.Frag_Eagle:
                GameManager.Instance.profileUser.AddFragment(TypeAircraft.EagleAircraft, 1);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Counterpart of SaveGift for lucky-spin rewards. Coin and diamond are logged under "Lucky
    /// Spin", and fragment rewards add quantity fragments instead of a fixed one. Unlisted types
    /// are ignored.
    /// </summary>
    public static void SaveGiftSpin(TypeRewardSpin typeGift, int quantity)
    {
        switch (typeGift)
        {
            //Bomb
            case TypeRewardSpin.Bomb:
                GameManager.Instance.profileUser.AddBomb(quantity);
                break;
            case TypeRewardSpin.Coin:
                GameManager.Instance.profileUser.AddCoin(quantity, "Lucky Spin", true);
                break;
            case TypeRewardSpin.Diamond:
                GameManager.Instance.profileUser.AddDiamond(quantity, "Lucky Spin", true);
                break;
            case TypeRewardSpin.Gas:
                GameManager.Instance.profileUser.AddGas(quantity);
                break;
            case TypeRewardSpin.MaterialGear:
                GameManager.Instance.profileUser.AddMaterialGear(quantity);
                break;
            case TypeRewardSpin.Nut:
                GameManager.Instance.profileUser.AddNut(quantity);
                break;
            case TypeRewardSpin.Shield:
                GameManager.Instance.profileUser.AddShield(quantity);
                break;
            case TypeRewardSpin.SpecialCoin:
                GameManager.Instance.profileUser.AddCoin(quantity, "Lucky Spin", true);
                break;
            // SpecialDiamod is the one diamond or coin case that passes false as AddDiamond's
            // third argument; the others pass true.
            case TypeRewardSpin.SpecialDiamod:
                GameManager.Instance.profileUser.AddDiamond(quantity, "Lucky Spin", false);
                break;
            case TypeRewardSpin.SpecialPvPMedal:
                GameManager.Instance.profileUser.AddPvpMedal(quantity);
                break;
            // PvPCoin and SpecialPvPMedal both add to the PvP medal balance.
            case TypeRewardSpin.PvPCoin:
                GameManager.Instance.profileUser.AddPvpMedal(quantity);
                break;
            case TypeRewardSpin.HawkT2:
                GameManager.Instance.profileUser.AddFragment(TypeAircraft.HawkT2, quantity);
                break;
            case TypeRewardSpin.EagleAircraft:
                GameManager.Instance.profileUser.AddFragment(TypeAircraft.EagleAircraft, quantity);
                break;
            case TypeRewardSpin.LarkAircraft:
                GameManager.Instance.profileUser.AddFragment(TypeAircraft.LarkAircraft, quantity);
                break;
            case TypeRewardSpin.LinnetAircraft:
                GameManager.Instance.profileUser.AddFragment(TypeAircraft.LinnetAircraft, quantity);
                break;
            case TypeRewardSpin.PH90:
                GameManager.Instance.profileUser.AddFragment(TypeAircraft.PH90, quantity);
                break;
            case TypeRewardSpin.SwallowAircraft:
                GameManager.Instance.profileUser.AddFragment(TypeAircraft.SwallowAircraft, quantity);
                break;
            case TypeRewardSpin.Enegri:
                GameManager.Instance.profileUser.AddEnergy(quantity, true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Inclusive bounds test against four scene transforms from GameManager: x between the left and
    /// right markers and y between the bottom and top markers. Points exactly on an edge count as
    /// inside.
    /// </summary>
    public static bool isCheckEnemyTarget(Vector3 pos)
    {
        if (pos.y < GameManager.Instance.tranSideBottom.position.y)
                return false;
        if (pos.y > GameManager.Instance.tranSideTop.position.y)
                return false;
        if (pos.x < GameManager.Instance.tranSideLeft.position.x)
                return false;
        if (pos.x > GameManager.Instance.tranSideRight.position.x)
                return false;
        return true;
    }

    /// <summary>
    /// True when the stored time is missing, or when now is at least 24 hours past midnight of the
    /// stored day, that is, on any later calendar day. Example: stored 23:50 on day D becomes
    /// midnight of D, so at 00:00 on D+1 the difference is exactly 1 day and the result is true. A
    /// stored time in the future gives a negative span and returns false.
    /// </summary>
    public static bool CheckNewDay(string stringTimeCheck)
    {
        if (string.IsNullOrEmpty(stringTimeCheck))
        {
            return true;
        }
        DateTime timeNow = DateTime.Now;
        // DateTime.Parse uses the current culture and throws FormatException on text it cannot
        // read, so the stored string must have been written in a format this culture can parse.
        DateTime timeCheck = DateTime.Parse(stringTimeCheck);
        DateTime dt = new DateTime(timeCheck.Year, timeCheck.Month, timeCheck.Day, 0, 0, 0);
        long currentTicks = timeNow.Ticks; //08/01/2018 10:00:00 AM
        long previousTicks = dt.Ticks; //07/01/2018 10:00:00 AM

        long deltaTick = currentTicks - previousTicks;
        TimeSpan ts = new TimeSpan(deltaTick);
        double result = ts.TotalDays;
        if (result >= 1)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Compares only the month numbers of now and the stored time; the year is not consulted. An
    /// empty or null string counts as a new month.
    /// </summary>
    public static bool IsNewMonth(string stringTimeCheck)
    {
        if (string.IsNullOrEmpty(stringTimeCheck))
        {
            return true;
        }
        DateTime timeNow = DateTime.Now;
        DateTime timeCheck = DateTime.Parse(stringTimeCheck);
        if (timeNow.Month != timeCheck.Month)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Whole seconds elapsed since the stored time, truncated toward zero, or -1 when nothing is
    /// stored. A future stored time gives a negative count.
    /// </summary>
    public static int GetSeconds(string stringTimeCheck)
    {
        if (string.IsNullOrEmpty(stringTimeCheck))
        {
            return (-1);
        }
        DateTime timeNow = DateTime.Now;
        DateTime timeCheck = DateTime.Parse(stringTimeCheck);
        long currentTicks = timeNow.Ticks; //08/01/2018 10:00:00 AM
        long previousTicks = timeCheck.Ticks; //07/01/2018 10:00:00 AM

        long deltaTick = currentTicks - previousTicks;
        TimeSpan ts = new TimeSpan(deltaTick);
        return (int)ts.TotalSeconds;
    }

    /// <summary>
    /// Generalises CheckNewDay to distanceDay days measured from midnight of the stored day.
    /// Example: stored any time on day D with distanceDay 3 becomes true from 00:00 on D+3. A
    /// distanceDay of 0 or less is true for any past or present stored time.
    /// </summary>
    public static bool CheckDistanceDay(string stringTimeCheck, int distanceDay)
    {
        if (string.IsNullOrEmpty(stringTimeCheck))
        {
            return true;
        }
        DateTime timeNow = DateTime.Now;
        DateTime timeCheck = DateTime.Parse(stringTimeCheck);
        DateTime dt = new DateTime(timeCheck.Year, timeCheck.Month, timeCheck.Day, 0, 0, 0);
        long currentTicks = timeNow.Ticks; //08/01/2018 10:00:00 AM
        long previousTicks = dt.Ticks; //07/01/2018 10:00:00 AM

        long deltaTick = currentTicks - previousTicks;
        TimeSpan ts = new TimeSpan(deltaTick);
        double result = ts.TotalDays;
        if (result >= distanceDay)
            return true;
        else
            return false;
    }

    /// <summary>
    /// One frame's unscaled delta with the same clamp WaitForRealSeconds applies, for timers that
    /// must keep running while the game is paused.
    /// </summary>
    public static float GetUnscaledDeltaTime()
    {
        return Mathf.Clamp(Time.unscaledDeltaTime, 0.00001f, Time.maximumDeltaTime);
    }

    /// <summary>
    /// Flags a ship upgrade only for the selected ship, and only if it is owned (level above 0),
    /// the player can pay both the coin and the gear price for its current level, and it is below
    /// the evolve-adjusted max level.
    /// </summary>
    public static bool IsShowNotiUpgradeShip()
    {
        int idShip = GameManager.Instance.profileUser.GetCurrentPlayerSelect();
        int currentLvl = PlayerDataManager.Instance.GetCurrentLevelShipUpgrade(idShip);

        if (currentLvl > 0)
        {
            if (GameManager.Instance.profileUser.GetCoin() >= Helper.GetPriceUpgrade(currentLvl, idShip)
                && GameManager.Instance.profileUser.GetMaterialGear() >= Helper.GetMaterialUpgrade(currentLvl)
                && currentLvl < Helper.GetMaxLevelShip(idShip))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// get level max of ship
    /// </summary>
    /// <param name="idShip">id ship</param>
    /// <returns></returns>
    public static int GetMaxLevelShip(int idShip = -1)
    {
        if (idShip == -1)
        {
            idShip = GameManager.Instance.profileUser.GetCurrentPlayerSelect();
        }
        //Get max by evolved time
        int numberEvoleTime = GameManager.Instance.profileUser.GetCurrentRareShip(idShip) - (int)GameManager.Instance.dataLevelPlayer.listPlayerData[idShip].typeRare;
        // Example: maxLevel 30, levelsEvoleBonus 10, base rare 0 and current rare 2 give 30 + 2 *
        // 10 = 50. If the current rare is below the base rare, the result drops below maxLevel.
        int max = GameManager.Instance.dataLevelPlayer.listPlayerData[idShip].maxLevel + numberEvoleTime * GameManager.Instance.dataLevelPlayer.levelsEvoleBonus;
        return max;
    }

    /// <summary>
    /// Same formula as GetMaxLevelShip, but the number of extra blocks comes from the profile's
    /// stored expand-level count instead of the rare difference.
    /// </summary>
    public static int GetMaxLevelShipOld(int idShip = -1)
    {
        if (idShip == -1)
        {
            idShip = GameManager.Instance.profileUser.GetCurrentPlayerSelect();
        }
        int numberEvoleTime = GameManager.Instance.profileUser.GetNumberExpandLvlUpgradeShip(idShip);
        int max = GameManager.Instance.dataLevelPlayer.listPlayerData[idShip].maxLevel + numberEvoleTime * GameManager.Instance.dataLevelPlayer.levelsEvoleBonus;
        return max;
    }

    /// <summary>
    /// Converts per-ship expand counts into rare steps. When the expand-based max exceeds the
    /// rare-based max, the rare rises by ceil(difference / 10), capped at 3. Example: old max 65
    /// and new max 50 give 15, so 15 / 10 = 1 with remainder 5, which makes 2 steps. A ship whose
    /// rare-based max is already at least as high is left alone.
    /// </summary>
    public static void CheckOldDataEvolveShip()
    {
        for (int i = 0; i < GameManager.Instance.profileUser.totalShip; i++)
        {
            if (GetMaxLevelShipOld(i) > GetMaxLevelShip(i))
            {
                int level = (GetMaxLevelShipOld(i) - GetMaxLevelShip(i)) / 10;
                if ((GetMaxLevelShipOld(i) - GetMaxLevelShip(i)) % 10 != 0)
                    level++;
                int rareOld = GameManager.Instance.profileUser.GetCurrentRareShip(i);
                int currentRare = rareOld + level;
                // Rare 3 is the highest value written here; IsEvolveMax uses the same ceiling.
                if (currentRare > 3)
                    currentRare = 3;
                GameManager.Instance.profileUser.SetCurrentRareShip(i, currentRare);
            }
        }
    }

    /// <summary>
    /// Rare implied by a level under the older scheme: each 10 levels, or part of 10, above
    /// maxLevel adds one step to the base rare, capped at 3. Example: maxLevel 30 and level 45 give
    /// ceil(15 / 10) = 2 steps.
    /// </summary>
    public static int GetRareOldVersion(int idShip, int currentLvl)
    {
        int rare;
        if (currentLvl > GameManager.Instance.dataLevelPlayer.listPlayerData[idShip].maxLevel)
        {
            int level = (currentLvl - GameManager.Instance.dataLevelPlayer.listPlayerData[idShip].maxLevel) / 10 ;
            if ((currentLvl - GameManager.Instance.dataLevelPlayer.listPlayerData[idShip].maxLevel) % 10 != 0)
                level++;
            rare = (int)GameManager.Instance.dataLevelPlayer.listPlayerData[idShip].typeRare ;
            rare = rare + level;
            if (rare > 3)
                rare = 3;
        }
        else
        {
            rare = (int)GameManager.Instance.dataLevelPlayer.listPlayerData[idShip].typeRare;
        }
        return rare;
    }

    /// <summary>
    /// True while the ship's current rare is below 3, meaning it can still evolve, and false once
    /// it has reached 3.
    /// </summary>
    public static bool IsEvolveMax(int idShip)
    {
        if (GameManager.Instance.profileUser.GetCurrentRareShip(idShip) >= 3)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// True only when the current rare is below the ship's configured base rare; equal or higher
    /// returns false.
    /// </summary>
    public static bool IsEvolve(int idShip)
    {
        if (GameManager.Instance.profileUser.GetCurrentRareShip(idShip) >= (int)GameManager.Instance.dataLevelPlayer.listPlayerData[idShip].typeRare)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Fragment cost of the next rare step, read from the listMaterialEvolveRare entry one above
    /// the current rare; the list therefore needs an entry at currentRare + 1.
    /// </summary>
    public static int GetFragmentEvolve(int idShip)
    {
        int temp = 0;
        int currentRare = GameManager.Instance.profileUser.GetCurrentRareShip(idShip);
        temp = GameManager.Instance.dataLevelPlayer.listMaterialEvolveRare[currentRare + 1].fragmentShip;
        return temp;
    }

    /// <summary>
    /// Coin price to upgrade from a 1-based level, always scaled by ratio1 from the server config
    /// and by the ship's coefficientCoinUpgrade, then truncated to int. Within the base table the
    /// price is coinUpgrade[level - 1]. Past it, prices grow by coinBonusEvole per level from an
    /// anchor, and the anchor changes at each breakpoint listed in listCoinUpgradeEvole as
    /// [startLevel, basePrice] pairs in ascending order.
    /// </summary>
    public static int GetPriceUpgrade(int _currentLevel, int idShip)
    {
        int coinPrice = 0;
        int maxLevelPrice = GameManager.Instance.dataLevelPlayer.materialUpgrade.coinUpgrade.Length;
        if (_currentLevel > maxLevelPrice)
        {
            // Between the end of the base table and the first breakpoint, the price extends the
            // last base price. Example: a 50-entry table ending in 5000 with coinBonusEvole 200
            // and level 53 gives 5000 + 600 = 5600 before scaling.
            if (_currentLevel < GameManager.Instance.dataLevelPlayer.listCoinUpgradeEvole[0][0])
            { 
                coinPrice = (int)((GameManager.Instance.dataLevelPlayer.materialUpgrade.coinUpgrade[maxLevelPrice - 1]
                     + GameManager.Instance.dataLevelPlayer.coinBonusEvole * (_currentLevel - maxLevelPrice)) * ServerConfigManager.Instance.Config.genaralConfig.ratio1
                        * GameManager.Instance.dataLevelPlayer.listPlayerData[idShip].coefficientCoinUpgrade);
            }
            else
            {
                // Finds the first breakpoint whose start level is above the current level and
                // prices from the one before it. Example: breakpoints [60, 9000] and [80, 15000]
                // at level 65 give 9000 + coinBonusEvole * 5. A level at or beyond the last
                // breakpoint matches no entry, so coinPrice stays 0.
                for (int i = 0; i < GameManager.Instance.dataLevelPlayer.listCoinUpgradeEvole.Count; i++)
                {
                    if (_currentLevel < GameManager.Instance.dataLevelPlayer.listCoinUpgradeEvole[i][0])
                    {
                        coinPrice = (int)((GameManager.Instance.dataLevelPlayer.listCoinUpgradeEvole[i - 1][1]
                            + GameManager.Instance.dataLevelPlayer.coinBonusEvole * (_currentLevel - GameManager.Instance.dataLevelPlayer.listCoinUpgradeEvole[i - 1][0])) * ServerConfigManager.Instance.Config.genaralConfig.ratio1
                            * GameManager.Instance.dataLevelPlayer.listPlayerData[idShip].coefficientCoinUpgrade);
                        break;
                    }
                }

            }

        }
        else
        {
            coinPrice = (int)(GameManager.Instance.dataLevelPlayer.materialUpgrade.coinUpgrade[_currentLevel - 1] * ServerConfigManager.Instance.Config.genaralConfig.ratio1
                * GameManager.Instance.dataLevelPlayer.listPlayerData[idShip].coefficientCoinUpgrade);
        }
        return coinPrice;
    }

    /// <summary>
    /// Sums the coin prices of the current level and the next four, then divides by 200 with
    /// integer division. Example: five levels at 1000 each give 5000 / 200 = 25 diamonds, and
    /// anything under 200 total gives 0.
    /// </summary>
    public static int GetDiamondUpgrade(int _currentLevel,int idShip)
    {
        int DiamondPrice = 0;
        int tempPrice = 0;
        for (int i = 0; i < 5; i++)
        {
            tempPrice = tempPrice + Helper.GetPriceUpgrade(_currentLevel + i, idShip);
        }
        DiamondPrice = tempPrice / 200;
        return DiamondPrice;
    }

    /// <summary>
    /// Gear counterpart of GetPriceUpgrade, using numberGearUpgrade, listGearUpgradeEvole and
    /// materialBonusEvole. It does not scale by server ratio or ship coefficient. A level at or
    /// past the last breakpoint likewise returns 0.
    /// </summary>
    public static int GetMaterialUpgrade(int _currentLevel)
    {
        int gearPrice = 0;
        int maxLevelPrice = GameManager.Instance.dataLevelPlayer.materialUpgrade.numberGearUpgrade.Length;
        if (_currentLevel > maxLevelPrice)
        {
            if (_currentLevel < GameManager.Instance.dataLevelPlayer.listGearUpgradeEvole[0][0])
            {
                gearPrice = GameManager.Instance.dataLevelPlayer.materialUpgrade.numberGearUpgrade[maxLevelPrice - 1]
                     + GameManager.Instance.dataLevelPlayer.materialBonusEvole * (_currentLevel - maxLevelPrice);
            }
            else
            {
                for (int i = 0; i < GameManager.Instance.dataLevelPlayer.listGearUpgradeEvole.Count; i++)
                {
                    if (_currentLevel < GameManager.Instance.dataLevelPlayer.listGearUpgradeEvole[i][0])
                    {
                        gearPrice = GameManager.Instance.dataLevelPlayer.listGearUpgradeEvole[i - 1][1]
                            + GameManager.Instance.dataLevelPlayer.materialBonusEvole * (_currentLevel - GameManager.Instance.dataLevelPlayer.listGearUpgradeEvole[i - 1][0]);
                        break;
                    }
                }
            }
        }
        else
        {
            gearPrice = GameManager.Instance.dataLevelPlayer.materialUpgrade.numberGearUpgrade[_currentLevel - 1];
        }
        return gearPrice;
    }

    /// <summary>
    /// Scans every SE type except the last enum member and flags an owned one (level above 0) as
    /// soon as a condition holds.
    /// </summary>
    public static bool IsShowNotiUpgradeSE()
    {
        int maxTypeSE = System.Enum.GetNames(typeof(TypeSE)).Length;
        for (int i = 0; i < maxTypeSE - 1; i++)
        {
            int currentLvlSE = PlayerDataManager.Instance.GetCurrentLevelSE(i);
            if (currentLvlSE > 0)
            {
                // && binds tighter than ||, so this is true either when the player can afford the
                // upgrade, the SE is below max and it is the profile's selected SE, or when
                // PlayerDataManager reports no SE selected (-1). In the second case any owned SE
                // triggers the flag. The two selection reads come from different objects.
                if (GameManager.Instance.profileUser.GetCoin() >= GameManager.Instance.listSEData.infoUpgrade.coinUpgrade[currentLvlSE - 1]
                    && GameManager.Instance.profileUser.GetNut() >= GameManager.Instance.listSEData.infoUpgrade.materialNutUpgrade[currentLvlSE - 1]
                    && currentLvlSE < GameManager.Instance.listSEData.listSEData[i].maxLevel && GameManager.Instance.profileUser.GetCurrentSESelect() == i
                     || PlayerDataManager.Instance.GetCurrentSESelect() == -1)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Decides the notification for one AE slot, left or right. It returns false when nothing is
    /// owned, then checks each owned AE in order. An empty slot flags immediately, and otherwise
    /// the flag is raised when the AE selected on this side is affordable and below max.
    /// </summary>
    public static bool IsShowNotiUpgradeAE(bool isLeft)
    {
        int maxTypeAE = System.Enum.GetNames(typeof(TypeAE)).Length;
        int currentAEOwnedCount = 0;
        //get totalAE owned 
        for (int i = 0; i < maxTypeAE - 1; i++)
        {
            int currentLvlAE = PlayerDataManager.Instance.GetCurrentLevelAE(i);
            if (currentLvlAE > 0)
            {
                currentAEOwnedCount++;
            }
        }
        //if not AE owned return false
        if (currentAEOwnedCount == 0)
            return false;
        //check owned ae and not selected ae
        for (int i = 0; i < maxTypeAE - 1; i++)
        {
            int currentLvlAE = PlayerDataManager.Instance.GetCurrentLevelAE(i);
            if (currentLvlAE > 0)
            {
                if (isLeft)
                {
                    // With only one AE owned and it already mounted on the other side, nothing can
                    // fill this slot, so the check stops with false.
                    if (currentAEOwnedCount == 1 && GameManager.Instance.profileUser.GetCurrentAERightSelect() == i)
                    {
                        return false;
                    }

                    if (IsFirstSelectedAE(isLeft))
                    {
                        return true;
                    }

                    if (GameManager.Instance.profileUser.GetCoin() >= GameManager.Instance.listAEData.infoUpgrade.coinUpgrade[currentLvlAE - 1]
                        && GameManager.Instance.profileUser.GetNut() >= GameManager.Instance.listAEData.infoUpgrade.materialNutUpgrade[currentLvlAE - 1]
                        && currentLvlAE < GameManager.Instance.listAEData.aeData[i].maxLevel
                        && GameManager.Instance.profileUser.GetCurrentAELeftSelect() == i)
                    {
                        return true;
                    }
                }
                else
                {
                    if (currentAEOwnedCount == 1 && GameManager.Instance.profileUser.GetCurrentAELeftSelect() == i)
                    {
                        return false;
                    }

                    if (IsFirstSelectedAE(isLeft))
                    {
                        return true;
                    }

                    if (GameManager.Instance.profileUser.GetCoin() >= GameManager.Instance.listAEData.infoUpgrade.coinUpgrade[currentLvlAE - 1]
                        && GameManager.Instance.profileUser.GetNut() >= GameManager.Instance.listAEData.infoUpgrade.materialNutUpgrade[currentLvlAE - 1]
                        && currentLvlAE < GameManager.Instance.listAEData.aeData[i].maxLevel
                        && GameManager.Instance.profileUser.GetCurrentAERightSelect() == i)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Reads PlayerDataManager, where -1 means the slot has no AE selected.
    /// </summary>
    private static bool IsFirstSelectedAE(bool isLeft)
    {
        if (isLeft)
        {
            if (PlayerDataManager.Instance.GetCurrentAELeftSelect() == -1) return true;
        }
        else
        {
            if (PlayerDataManager.Instance.GetCurrentAERightSelect() == -1) return true;
        }
        return false;
    }

    /// <summary>
    /// Same rule and || precedence as IsShowNotiUpgradeSE, priced in coin and gas from
    /// satelliteData and skipping the last TypeSatellite member.
    /// </summary>
    public static bool IsShowNotiUpgradeSatellite()
    {
        int maxTypeSatellite = System.Enum.GetNames(typeof(TypeSatellite)).Length;
        for (int i = 0; i < maxTypeSatellite - 1; i++)
        {
            int currentLvlSatellite = PlayerDataManager.Instance.GetCurrentLevelSatellite(i);
            if (currentLvlSatellite > 0)
            {
                if (GameManager.Instance.profileUser.GetCoin() >= GameManager.Instance.satelliteData.upgradeData.coinsUpgarde[currentLvlSatellite - 1]
                    && GameManager.Instance.profileUser.GetGas() >= GameManager.Instance.satelliteData.upgradeData.gasMaterial[currentLvlSatellite - 1]
                    && currentLvlSatellite < GameManager.Instance.satelliteData.listDataSatellite[i].maxLevel
                    && GameManager.Instance.profileUser.GetCurrentSatelliteSelect() == i
                    || PlayerDataManager.Instance.GetCurrentSatelliteSelect() == -1)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Short-circuits in the order left AE, right AE, satellite, SE, ship, so later checks are
    /// skipped once one reports true.
    /// </summary>
    public static bool IsNotiUpgrade()
    {
        if (Helper.IsShowNotiUpgradeAE(true) || Helper.IsShowNotiUpgradeAE(false) || Helper.IsShowNotiUpgradeSatellite()
            || Helper.IsShowNotiUpgradeSE() || Helper.IsShowNotiUpgradeShip())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sums indexBonus over the listMaterialEvolveRare entries from baseRare + 1 to currentRare
    /// inclusive; the base rare's own entry never counts. Example: base 0 and current 2 add entries
    /// 1 and 2. Equal rares, or a current rare below the base, give 0.
    /// </summary>
    public static int GetIndexEvolveBonus(int baseRare, int currentRare)
    {
        int temp = 0;
        for (int i = baseRare + 1; i <= currentRare; i++)
        {
            temp = temp + GameManager.Instance.dataLevelPlayer.listMaterialEvolveRare[i].indexBonus;
        }
        return temp;
    }

    /// <summary>
    /// Pads each part below 10 with one leading zero: (1, 5, 9) gives "01:05:09". Hours of 100 or
    /// more are written in full, so 125 gives "125:00:00". The two-argument overloads below follow
    /// the same rule.
    /// </summary>
    public static string FormatTime(int hour, int minute, int second)
    {
        System.Text.StringBuilder stringBuilderFormat = new System.Text.StringBuilder();
        if (hour < 10)
        {
            stringBuilderFormat.Append("0");
        }
        stringBuilderFormat.Append(hour);
        stringBuilderFormat.Append(":");

        if (minute < 10)
        {
            stringBuilderFormat.Append("0");
        }
        stringBuilderFormat.Append(minute);
        stringBuilderFormat.Append(":");
        if (second < 10)
        {
            stringBuilderFormat.Append("0");
        }
        stringBuilderFormat.Append(second);
        return stringBuilderFormat.ToString();
    }

    public static string FormatTimeIgnorSecond(int hour, int minute)
    {
        System.Text.StringBuilder stringBuilderFormat = new System.Text.StringBuilder();
        if (hour < 10)
        {
            stringBuilderFormat.Append("0");
        }
        stringBuilderFormat.Append(hour);
        stringBuilderFormat.Append(":");
        if (minute < 10)
        {
            stringBuilderFormat.Append("0");
        }
        stringBuilderFormat.Append(minute);
        return stringBuilderFormat.ToString();
    }

    public static string FormatTime(int minute, int second)
    {
        System.Text.StringBuilder stringBuilderFormat = new System.Text.StringBuilder();
        if (minute < 10)
        {
            stringBuilderFormat.Append("0");
        }
        stringBuilderFormat.Append(minute);
        stringBuilderFormat.Append(":");
        if (second < 10)
        {
            stringBuilderFormat.Append("0");
        }
        stringBuilderFormat.Append(second);
        return stringBuilderFormat.ToString();
    }

    /// <summary>
    /// Zone of the selected level, limited by stars: numberZone counts how many configured star
    /// thresholds totalStar meets, and the level-derived zone is capped at that count.
    /// </summary>
    public static int CurrentZoneSelected()
    {
        int numberZone = 0;
        for (int i = 0; i < ServerConfigManager.Instance.Config.genaralConfig.listStar.Count; i++)
        {
            if (GameManager.Instance.profileUser.totalStar >= ServerConfigManager.Instance.Config.genaralConfig.GetStar(i))
                numberZone++;
        }
        // These two steps equal (level - 1) / MaxLevelZone with integer division. Example:
        // MaxLevelZone 10 and level 25 give 24 % 10 = 4, then (24 - 4) / 10 = 2, which is zone 2,
        // counted from 0.
        int CurrentZoneSelect = (GameManager.Instance.profileUser.GetCurrentLevelSelect() - 1) % GameManager.Instance.dataPlayer.MaxLevelZone;
        CurrentZoneSelect = (GameManager.Instance.profileUser.GetCurrentLevelSelect() - 1 - CurrentZoneSelect) / GameManager.Instance.dataPlayer.MaxLevelZone;
        if (CurrentZoneSelect > numberZone)
            CurrentZoneSelect = numberZone;
        return CurrentZoneSelect;
    }

    public static int currentZoneIgnoreStar()
    {
        int CurrentZoneSelect = (GameManager.Instance.profileUser.GetCurrentLevelSelect() - 1) % GameManager.Instance.dataPlayer.MaxLevelZone;
        CurrentZoneSelect = (GameManager.Instance.profileUser.GetCurrentLevelSelect() - 1 - CurrentZoneSelect) / GameManager.Instance.dataPlayer.MaxLevelZone;
        return CurrentZoneSelect;
    }

    /// <summary>
    /// Calls profileUser.TotalStar() before reading totalStar, which CurrentZoneSelected does not
    /// do, then returns how many star thresholds are met.
    /// </summary>
    public static int CurrentZoneFollowStar()
    {
        GameManager.Instance.profileUser.TotalStar();
        int numberZone = 0;
        for (int i = 0; i < ServerConfigManager.Instance.Config.genaralConfig.listStar.Count; i++)
        {
            if (GameManager.Instance.profileUser.totalStar >= ServerConfigManager.Instance.Config.genaralConfig.GetStar(i))
                numberZone++;
        }
        return numberZone;
    }

    /// <summary>
    /// Same zero-based zone formula as currentZoneIgnoreStar, applied to the highest level reached
    /// instead of the selected one.
    /// </summary>
    public static int CurrentZoneReached()
    {
        int CurrentZoneReached = (PlayerDataManager.Instance.GetLevelReached() - 1) % GameManager.Instance.dataPlayer.MaxLevelZone;
        CurrentZoneReached = (PlayerDataManager.Instance.GetLevelReached() - 1  - CurrentZoneReached) / GameManager.Instance.dataPlayer.MaxLevelZone;
        return CurrentZoneReached;
    }

    /// <summary>
    /// Spawns count flying items, one every 0.1 s of scaled time, so the sequence stalls while
    /// timeScale is 0. numItem 0 falls back to the configured default.
    /// </summary>
    public static IEnumerator RunAniMoveItem(TypeMoveItem type, Vector3 posInstance, Vector3 posTarget, int numItem = 0)
    {
        Vector3 target1 = Vector3.zero;
        int count = numItem != 0 ? numItem : GameManager.Instance.dataPlayer.numberItemMove;
        for (int i = 0; i < count; i++)
        {
            IMove moveItem = new MoveLine();
            // Each item first heads to a point offsetY above the spawn with x randomised within
            // ±offsetX, then continues to posTarget. target1 is a struct, so reusing it across
            // iterations does not affect items already started.
            target1.x = UnityEngine.Random.Range(posInstance.x - GameManager.Instance.dataPlayer.offsetXInstanceItemMove, posInstance.x + GameManager.Instance.dataPlayer.offsetXInstanceItemMove);
            target1.y = posInstance.y + GameManager.Instance.dataPlayer.offsetYInstanceItemMove;
            moveItem.Move(type, posInstance, target1, posTarget);
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Walks the reward list in order, spending each step's pointRequest, and counts how many steps
    /// the points fully cover. Example: requests 10, 20, 30 with 35 points leave 25, then 5, and 5
    /// &lt; 30 stops, giving rank 2. The result is capped at 14 before being cast to PVPRank.
    /// </summary>
    public static PVPRank GetRank(int point)
    {
        var rankingRule = ServerConfig.PvpConfig.rewardList;
        int rankPoint = 0;
        for (int i = 0; i < rankingRule.Count; i++)
        {
            if (point < rankingRule[i].pointRequest)
                break;
            point -= rankingRule[i].pointRequest;
            ++rankPoint;
        }
        if (rankPoint > 14)
            rankPoint = 14;
        return (PVPRank)rankPoint;
    }

    /// <summary>
    /// Builds the Photon room property table with the type, n, random and level-ship keys, the same
    /// key set that RoomProperties callers and the lobby key arrays above rely on.
    /// </summary>
    public static ExitGames.Client.Photon.Hashtable RoomProperties(TypeMoney type, int n, bool random, int levelShip)
    {
        var expectedRoomProperty = new ExitGames.Client.Photon.Hashtable();
        expectedRoomProperty.Add(Helper.PVPRoom_Type, type);
        expectedRoomProperty.Add(Helper.PVPRoom_N, n);
        expectedRoomProperty.Add(Helper.PVPRoom_Random, random);
        expectedRoomProperty.Add(Helper.PVPRoom_LevelShip, levelShip);
        return expectedRoomProperty;
    }


    public static Level_Mode GetLevelMode(int levelShip)
    {
        Level_Mode level_Mode = new Level_Mode();
        // Re-rolls until the level is not a bot level (1 or any multiple of 7, see isLevelBot).
        // For ship levels 1–12 the candidates are 1–13, so the result lies in 2–6 or 8–13. Levels
        // above 6 are Easy, and 2–6 are Easy or Normal with even odds. Higher ship levels draw
        // from the whole map and always use Normal.
        do
        {
            if (levelShip >= 1 && levelShip <= 12)
            {
                level_Mode.level = UnityEngine.Random.Range(1, 14);
                if (level_Mode.level > 6)
                {
                    level_Mode.mode = TypeMode.Easy;
                }
                else
                {
                    if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
                    {
                        level_Mode.mode = TypeMode.Easy;
                    }
                    else
                    {
                        level_Mode.mode = TypeMode.Normal;
                    }
                }
            }
            else
            {
                level_Mode.level = UnityEngine.Random.Range(1, GameManager.Instance.dataPlayer.MaxLevelMap + 1);
                level_Mode.mode = TypeMode.Normal;
            }
        } while (isLevelBot(level_Mode.level));

        // After the roll, HackHelper.HackLevelType can replace the result with level 0 or level 1
        // on Easy.
        if (HackHelper.HackLevelType == HackHelper.HackLevel0)
        {
            level_Mode.mode = TypeMode.Easy;
            level_Mode.level = 0;
        }
        else
        {
            if (HackHelper.HackLevelType == HackHelper.HackLevel1)
            {
                level_Mode.mode = TypeMode.Easy;
                level_Mode.level = 1;
            }
        }
        return level_Mode;
    }

    /// <summary>
    /// Picks a level inside one seven-level block per zone: zone z draws from 7z + 1 to 7z + 7, and
    /// isLevelBot rejects 7z + 7 and, in zone 0, level 1. Zone 0 therefore yields 2–6 and zone 2
    /// yields 15–20. Ship levels 1–12 play Easy and higher ones Normal.
    /// </summary>
    public static Level_Mode GetLevelMode_War(int levelShip, int idZone)
    {
        Debug.Log($"GetLevelMode_War: {levelShip} {idZone}");
        Level_Mode level_Mode = new Level_Mode();
        do
        {
            if (levelShip >= 1 && levelShip <= 12)
            {
                //Chi cho phep play easy mode
                level_Mode.level = UnityEngine.Random.Range((idZone*7)+1, (idZone+1)*7+1);
                level_Mode.mode = TypeMode.Easy;
            }
            else
            {
                level_Mode.level = UnityEngine.Random.Range((idZone * 7) + 1, (idZone + 1) * 7 + 1);
                level_Mode.mode = TypeMode.Normal;
            }
        } while (isLevelBot(level_Mode.level));
        return level_Mode;
    }

    /// <summary>
    /// In PVP_War mode the level comes from War_Lobby.currentLevelShip rather than from the
    /// selected ship's saved upgrade level.
    /// </summary>
    public static int GetCurrentLevelShip()
    {
        if (GameManager.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.PVP_War)
        {
            return War_Lobby.currentLevelShip;

        }
        else
        {
            int idShip = GameManager.Instance.profileUser.GetCurrentPlayerSelect();
            int currentLvlShip = PlayerDataManager.Instance.GetCurrentLevelShipUpgrade(idShip);
            return currentLvlShip;
        }
    }

    /// <summary>
    /// Returns the first existing object of type T in the scene. Only when none exists does it
    /// instantiate the Resources prefab named by T's SingletonAttribute. It returns null if there
    /// is no attribute, its Name is empty, or the prefab is missing.
    /// </summary>
    public static T GetInstance<T>() where T : MonoBehaviour
    {
        T instance = null;
        Type type = typeof(T);
        SingletonAttribute attribute = Attribute.GetCustomAttribute(type, typeof(SingletonAttribute)) as SingletonAttribute;
        // FindObjectsOfType skips inactive objects, so an inactive instance is not found and a new
        // one may be created.
        T[] list = UnityEngine.Object.FindObjectsOfType<T>();
        if (list.Length > 0)
        {
            instance = list[0];
            return instance;
        }
        if (attribute == null)
        {
            return null;
        }
        else if (string.IsNullOrEmpty(attribute.Name))
        {
            return null;
        }
        // The new object is renamed to the type's full name. GetComponent returns null if the
        // prefab lacks a T component.
        GameObject pref = Resources.Load(attribute.Name) as GameObject;
        if (pref == null)
        {
            return null;
        }
        GameObject go = GameObject.Instantiate(pref);
        instance = go.GetComponent<T>();
        go.name = type.ToString();
        return instance;
    }

    /// <summary>
    /// Extension that plays the button click sound before running action on every click; a null
    /// action just plays the sound.
    /// </summary>
    public static void AddListenerWithSound(this Button button, Action action)
    {
        button.onClick.AddListener(() =>
        {
            SoundManager.Instance.PlayFxSound(FxSound_Button);
            if (action != null)
                action();
        });
    }

    public static void UpdateWinRateAndRank()
    {
        PhotonNetwork.player.CustomProperties[PVPPlayer_WinRate] = GameManager.Instance.profileUser.GetWinRate();
        PhotonNetwork.player.CustomProperties[PVPPlayer_Rank] = GameManager.Instance.profileUser.GetCurrentRank();
    }

    /// <summary>
    /// Replay chance falls off as a Gaussian of the score gap: min + (max - min) * exp(-deltaScore²
    /// / 800000). A gap of 0 gives max, and a gap of about 894 gives min + 0.37 * (max - min).
    /// userReplay selects the replayMinU/replayMaxU pair instead of replayMin/replayMax.
    /// </summary>
    public static double GetReplayProbability(int deltaScore, bool userReplay = false)
    {
        double probability = 0;
        if (userReplay)
        {
            var min = ServerConfig.PvpConfig.replayMinU;
            var max = ServerConfig.PvpConfig.replayMaxU;
            probability = min + (max - min) * SMath.Exp(-(deltaScore * deltaScore) / 800000.0);
        }
        else
        {
            var min = ServerConfig.PvpConfig.replayMin;
            var max = ServerConfig.PvpConfig.replayMax;
            probability = min + (max - min) * SMath.Exp(-(deltaScore * deltaScore) / 800000.0);
        }

        return probability;
    }

    /// <summary>
    /// Random.Range with floats includes both ends, so prob 1 or more always passes and prob below
    /// 0 never does.
    /// </summary>
    public static bool DecideFunc(double prob)
    {
        float randomValue = UnityEngine.Random.Range(0.0f, 1.0f);
        if (randomValue <= prob)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Bot win rates fall within 0.4905–0.505; the two helpers below give decision delays of 5–8 s
    /// and rematch waits of 20–30 s.
    /// </summary>
    public static float randomWinrateBot()
    {
        return UnityEngine.Random.Range(0.4905f, 0.505f);
    }

    /// <summary>
    /// True only when all five online-reward slots, 0 to 4, are claimed.
    /// </summary>
    public static bool IsClaimAllOnlineReward()
    {
        for (int i = 0; i < 5; i++)
        {
            if (PlayerDataManager.Instance.GetClaimedOnlineReward(i) == false)
            {
                return false;
            }
        }
        return true;
    }

    public static float randomTimeBotDecide()
    {
        return UnityEngine.Random.Range(5f, 8f);
    }

    public static float randomTimeWaitingRematch()
    {
        return UnityEngine.Random.Range(20f, 30f);
    }

    /// <summary>
    /// Levels treated as bot levels by both GetLevelMode variants: level 1 and every multiple of 7,
    /// including 0.
    /// </summary>
    public static bool isLevelBot(int level)
    {
        if (level % 7 == 0 || level == 1)
            return true;
        else return false;
    }

    /// <summary>
    /// Steps the local rotation toward endValue each iteration and stops once it is within 8
    /// degrees; it does not snap to endValue, so the final rotation can be up to 8 degrees off.
    /// actionComplete is invoked unconditionally and must not be null.
    /// </summary>
    public static IEnumerator DOLocalRotateQuaternion(Quaternion endValue, float speedRotate, GameObject objLookAt, UnityAction actionComplete)
    {
        bool isStop = false;
        while (isStop == false)
        {
            // Waits deltaTime in real seconds, which keeps the loop running while timeScale is 0.
            // The Slerp step also uses Time.deltaTime.
            yield return new WaitForSecondsRealtime(Time.deltaTime);
            if (Quaternion.Angle(objLookAt.transform.localRotation, endValue) <= 8f)
            {
                isStop = true;
                break;
            }
            objLookAt.transform.localRotation = Quaternion.Slerp(objLookAt.transform.localRotation, endValue, Time.deltaTime * speedRotate);
        }
        actionComplete();
    }

    /// <summary>
    /// Rotates about Z so that the object's negative local Y axis points along direction. Adding 90
    /// degrees to atan2 makes direction (1, 0) give 90 degrees, which turns local (0, -1) onto (1,
    /// 0).
    /// </summary>
    public static void LookAtToDirection(Vector3 diretion, GameObject objLookAt, float speedLockAt = 500)
    {
        float Vx = diretion.x;
        float Vy = diretion.y;
        float VAngle = Mathf.Atan2(Vy, Vx) * Mathf.Rad2Deg + 90;
        Quaternion endValue = Quaternion.AngleAxis(VAngle, Vector3.forward);
        // Quaternion.Slerp clamps t to 0..1, so with the default speed of 500 any frame longer
        // than 2 ms makes t reach 1 and the turn completes in a single frame.
        objLookAt.transform.rotation = Quaternion.Slerp(objLookAt.transform.rotation, endValue, Time.deltaTime * speedLockAt);
    }

    /// <summary>
    /// Same as LookAtToDirection with an extra AngleDetal degrees added about Z.
    /// </summary>
    public static void LookAtToDirectionAngleDetal(Vector3 diretion, GameObject objLookAt, float AngleDetal, float speedLockAt = 500)
    {
        float Vx = diretion.x;
        float Vy = diretion.y;
        float VAngle = Mathf.Atan2(Vy, Vx) * Mathf.Rad2Deg + 90 + AngleDetal;
        Quaternion endValue = Quaternion.AngleAxis(VAngle, Vector3.forward);
        objLookAt.transform.rotation = Quaternion.Slerp(objLookAt.transform.rotation, endValue, Time.deltaTime * speedLockAt);
    }

    /// <summary>
    /// Target-position version of LookAtToDirection: the direction is the target minus the object's
    /// position, taken in x and y only.
    /// </summary>
    public static void LookAtToPosition(Vector3 position, GameObject objLookAt, float speedRotate = 500)
    {
        float Vx = position.x - objLookAt.transform.position.x;
        float Vy = position.y - objLookAt.transform.position.y;
        float VAngle = Mathf.Atan2(Vy, Vx) * Mathf.Rad2Deg + 90;
        Quaternion endValue = Quaternion.AngleAxis(VAngle, Vector3.forward);
        objLookAt.transform.rotation = Quaternion.Slerp(objLookAt.transform.rotation, endValue, Time.deltaTime * speedRotate);
    }

    public static void LookAtToPositionAngleDetal(Vector3 position, GameObject objLookAt, float AngleDetal, float speedRotate = 500)
    {
        float Vx = position.x - objLookAt.transform.position.x;
        float Vy = position.y - objLookAt.transform.position.y;
        float VAngle = Mathf.Atan2(Vy, Vx) * Mathf.Rad2Deg + 90 + AngleDetal;
        Quaternion endValue = Quaternion.AngleAxis(VAngle, Vector3.forward);
        objLookAt.transform.rotation = Quaternion.Slerp(objLookAt.transform.rotation, endValue, Time.deltaTime * speedRotate);
    }

    /// <summary>
    /// Returns normalize(vectorP + tan(angle) * p), where p = (vectorP.y, -vectorP.x) is vectorP
    /// turned 90 degrees clockwise. The result is therefore the direction angle degrees clockwise
    /// from vectorP, exact when vectorP is unit length. Example: 45 degrees on (1, 0) gives
    /// normalize((1, 0) + (0, -1)).
    /// </summary>
    public static Vector3 GetDirectionFromAngle(Vector3 vectorP, float angle, Vector3 positionStart)
    {
        if (angle == 90)
        {
            return new Vector3(vectorP.y, -vectorP.x).normalized;
        }
        if (angle == 0)
            return vectorP;
        if (angle == 180)
            return -vectorP;
        // Only 0, 90, 180 and 360 are special-cased. 360 returns vectorP rotated
        // counter-clockwise, and 0 returns vectorP unnormalised.
        if (angle == 360)
        {
            return new Vector3(-vectorP.y, vectorP.x).normalized;
        }
        if (angle > 360)
        {
            angle = angle - 360;
        }
        if (angle < 0)
        {
            angle = angle * -1;
        }
        // angle above 360 is reduced by a single 360 and a negative angle is mirrored to positive
        // before tan is taken. Angles near 90 or 270 make tan very large.
        float angleRadian = angle * Mathf.PI / 180;
        float tan = Mathf.Tan(angleRadian);
        var u_d2 = new Vector2(vectorP.y, -vectorP.x);
        var point_d1 = Helper.GetPointDistanceFromObject(1f, vectorP, positionStart);
        var point = Helper.GetPointDistanceFromObject(tan, u_d2, point_d1);
        return (point - positionStart).normalized;
    }

    /// <summary>
    /// Same construction as GetDirectionFromAngle.
    /// </summary>
    public static Vector3 GetDirectionFromAngle_2(Vector3 vectorP, float angle, Vector3 positionStart)
    {
        if (angle == 90)
        {
            return new Vector3(vectorP.y, -vectorP.x).normalized;
        }
        if (angle == 0)
            return vectorP;
        if (angle == 180)
            return -vectorP;
        if (angle == 360)
        {
            return new Vector3(-vectorP.y, vectorP.x).normalized;
        }
        if (angle > 360)
        {
            angle = angle - 360;
        }
        if (angle < 0)
        {
            angle = angle * -1;
        }

        // Flipping vectorP (and with it p) for angles strictly between 90 and 270 puts the result
        // on the far side. Example: 135 gives normalize(-v + p), which is 135 degrees clockwise
        // from v.
        if (angle > 90 && angle < 270)
            vectorP = -vectorP;

        float angleRadian = angle * Mathf.PI / 180;
        float tan = Mathf.Tan(angleRadian);
        var u_d2 = new Vector2(vectorP.y, -vectorP.x);
        var point_d1 = Helper.GetPointDistanceFromObject(1f, vectorP, positionStart);
        var point = Helper.GetPointDistanceFromObject(tan, u_d2, point_d1);
        return (point - positionStart).normalized;
    }

    /// <summary>
    /// Offsets fromPoint by direction plus (distance - 1) along its unit vector, so the offset
    /// length is |direction| + distance - 1. For a unit direction that is exactly distance.
    /// Example: direction (2, 0) and distance 3 give fromPoint + (4, 0). A zero direction returns
    /// fromPoint.
    /// </summary>
    public static Vector3 GetPointDistanceFromObject(float distance, Vector3 direction, Vector3 fromPoint)
    {
        distance = distance - 1;
        Vector3 realDirection = direction + direction.normalized * distance;
        Vector3 pointAdd = fromPoint + realDirection;
        return pointAdd;
    }

    #region Corutines action 
    /// <summary>
    /// Ticks every time real seconds and tests conditionStop before acting, so action never runs on
    /// the tick where the condition is true. actionStop then runs once and the coroutine ends.
    /// </summary>
    public static IEnumerator StartThread(UnityAction action, Func<bool> conditionStop, UnityAction actionStop = null, float time = 0.01f)
    {
        bool isStop = false;
        while (isStop == false)
        {
            yield return new WaitForSecondsRealtime(time);
            if (conditionStop.Invoke())
            {
                isStop = true;
                if (actionStop != null)
                    actionStop();
            }
            else
            {
                action();
            }
        }
    }

    /// <summary>
    /// Ticks every 0.02 real seconds, but timer adds a fixed 0.02 rather than the actual elapsed
    /// time.
    /// </summary>
    public static IEnumerator StartThread(UnityAction action, float timeToStop, UnityAction actionStop = null)
    {
        bool isStop = false;
        float timer = 0;
        while (isStop == false)
        {
            yield return new WaitForSecondsRealtime(0.02f);
            timer += 0.02f;
            // Stops once timer reaches timeToStop - 1. Example: timeToStop 3 ends after about 100
            // ticks, roughly 2 s, and any timeToStop of 1 or less ends on the first tick without
            // running action.
            if (timer >= timeToStop - 1)
            {
                isStop = true;
                if (actionStop != null)
                    actionStop();
            }
            else
            {
                action();
            }
        }
    }

    /// <summary>
    /// Runs action once after a delay in real seconds, unaffected by timeScale.
    /// </summary>
    public static IEnumerator StartAction(UnityAction action, float time)
    {
        yield return new WaitForSecondsRealtime(time);
        action();
    }

    /// <summary>
    /// One-shot delay through a UniRx timer instead of a coroutine, so no MonoBehaviour is needed
    /// to host it. The subscription is not kept, so it cannot be cancelled from here.
    /// </summary>
    public static void StartActionNotUseCorutines(UnityAction action, float time)
    {
        UniRx.Observable.Timer(TimeSpan.FromSeconds(time))
         .Subscribe(l =>
         {
             action();
         });
    }

    /// <summary>
    /// Runs action once, on the first frame the condition returns true.
    /// </summary>
    public static IEnumerator StartAction(UnityAction action, Func<bool> condition)
    {
        yield return new WaitUntil(condition);
        action();
    }
    #endregion


    /// <summary>
    /// Shuffles in place by performing Length random swaps of two positions, which may coincide,
    /// and returns the same array instance. An empty array is returned unchanged. DisruptiveArray
    /// and DisruptiveList below do the same for object arrays and Component lists.
    /// </summary>
    public static int[] DisruptiveArrayInt(int[] array)
    {
        for (int i = 0; i < array.Length; i++)
        {
            int x = UnityEngine.Random.Range(0, array.Length);
            int y = UnityEngine.Random.Range(0, array.Length);
            var tempX = array[x];
            array[x] = array[y];
            array[y] = tempX;
        }
        return array;
    }

    public static object DisruptiveArray(object[] array)
    {
        for (int i = 0; i < array.Length; i++)
        {
            int x = UnityEngine.Random.Range(0, array.Length);
            int y = UnityEngine.Random.Range(0, array.Length);
            var tempX = array[x];
            array[x] = array[y];
            array[y] = tempX;
        }
        return array;
    }

    public static List<T> DisruptiveList<T>(List<T> array) where T : Component
    {
        for (int i = 0; i < array.Count; i++)
        {
            int x = UnityEngine.Random.Range(0, array.Count);
            int y = UnityEngine.Random.Range(0, array.Count);
            T tempX = array[x];
            array[x] = array[y];
            array[y] = tempX;
        }
        return array;
    }

    // tinh toan giao diem cua 2 d
    public static Vector2 GetPointCut(Vector2 u_d1, Vector2 pointIn_d1, Vector2 u_d2, Vector2 pointIn_d2)
    {
        // Each line becomes n · X = n · P, with normal n = (u.y, -u.x) and a point P on the line.
        // The 2×2 system is then solved by Cramer's rule.
        Vector2 nv_d1 = new Vector2(u_d1.y, -u_d1.x);
        Vector2 nv_d2 = new Vector2(u_d2.y, -u_d2.x);
        float A, B, C, D, E, F;
        A = nv_d1.x;
        B = nv_d1.y;
        C = nv_d2.x;
        D = nv_d2.y;
        E = nv_d1.x * pointIn_d1.x + nv_d1.y * pointIn_d1.y;
        F = nv_d2.x * pointIn_d2.x + nv_d2.y * pointIn_d2.y;


        // The determinant is zero when the lines are parallel, and the method then returns (0, 0).
        float mau = A * D - C * B;
        float xN = E * D - F * B;
        float yN = A * F - C * E;
        float x = 0, y = 0;

        if (mau != 0)
        {
            y = xN / mau;
            x = yN / mau;
        }

        // The local names are swapped twice, so the returned vector is (xN / det, yN / det).
        // Example: the x axis through the origin and a vertical line through (2, 5) give A = 0, B
        // = -1, C = 1, D = 0, E = 0, F = 2, det = 1, xN = 2, yN = 0, so the result is (2, 0).
        return new Vector2(y, x);
    }

    /// <summary>
    /// Returns the point distance units from the midpoint of AB along AB's clockwise normal (u.y,
    /// -u.x). Because the normal is normalised, GetPointDistanceFromObject places the point exactly
    /// distance away, and a negative distance moves it the other way.
    /// </summary>
    public static Vector3 GetPointInMediumLine(Vector2 pointA, Vector2 pointB, float distance, int UpOrDown)
    {
        Vector2 u_AB = pointB - pointA;
        Vector2 n_AB = new Vector2(u_AB.y, -u_AB.x);
        Vector2 pointInMediumLine = Vector2.zero;
        pointInMediumLine.x = (pointA.x + pointB.x) / 2f;
        pointInMediumLine.y = (pointA.y + pointB.y) / 2f;
        return GetPointDistanceFromObject(distance, n_AB.normalized, pointInMediumLine);
    }

    /// <summary>
    /// Coefficients [a, b, c] of y = ax² + bx + c with its vertex at pointCT and passing through
    /// pointXAxit.
    /// </summary>
    public static float[] GetParapol(Vector2 pointCT, Vector2 pointXAxit)
    {
        float[] para = new float[3];
        float a, b;
        float c = 0;
        // The denominator is -(xCT - xP)², so a = (yP - yCT) / (xCT - xP)², b = -2a·xCT and c =
        // yCT + a·xCT². Example: vertex (0, 4) through (2, 0) gives a = -1, b = 0, c = 4. The two
        // points must have different x.
        a = (pointCT.y - pointXAxit.y) / (-(pointCT.x * pointCT.x + pointXAxit.x * pointXAxit.x) + 2 * pointCT.x * pointXAxit.x);
        b = -2f * a * pointCT.x;
        c = pointCT.y - a * (pointCT.x * pointCT.x) - b * pointCT.x;
        para[0] = a;
        para[1] = b;
        para[2] = c;
        return para;
    }

    /// <summary>
    /// Tests x and y against the world-space edges of Camera.main's viewport, with edges counting
    /// as inside; z is ignored. The edges are recomputed on every call.
    /// </summary>
    public static bool CheckPosInScreen(Vector3 posCheck)
    {
        if (posCheck.x > Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, 0)).x)
        {
            return false;
        }

        if (posCheck.x < Camera.main.ScreenToWorldPoint(new Vector2(0, 0)).x)
        {
            return false;
        }

        if (posCheck.y > Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height)).y)
        {
            return false;
        }

        if (posCheck.y < Camera.main.ScreenToWorldPoint(new Vector2(0, 0)).y)
        {
            return false;
        }

        return true;
    }

    public static string FromDictionaryToJson(this Dictionary<string, string> dictionary)
    {
        var entries = dictionary
            .Select(kvp => string.Format("\"{0}\":\"{1}\"", kvp.Key, "," + kvp.Value))
            .ToArray();

        return "{" + string.Join(",", entries) + "}";
    }

    // Converting the texture to Base64
    public static void WriteTextureToPlayerPrefs(string tag, Texture2D tex)
    {
        // EncodeToPNG requires a readable, uncompressed texture. The PNG is stored as Base64
        // because PlayerPrefs only holds strings, and PlayerPrefs.Save writes it out immediately.
        byte[] bytes = tex.EncodeToPNG();
        string convert = System.Convert.ToBase64String(bytes);
        PlayerPrefs.SetString(tag, convert);
        PlayerPrefs.Save();
    }

    // Converting the Base64 to texture
    public static Sprite ReadTextureFromPlayerPrefs(string tag)
    {
        Sprite sprite = null;
        // Returns null when the key is missing or the data does not decode as an image. Malformed
        // Base64 makes Convert.FromBase64String throw.
        var convert = PlayerPrefs.GetString(tag, null);
        if (!string.IsNullOrEmpty(convert))
        {
            byte[] bytes = Convert.FromBase64String(convert);
            // The 100×100 size is only a starting size: LoadImage resizes the texture to the
            // stored image. The sprite's pivot is its bottom-left corner.
            Texture2D tex = new Texture2D(100, 100);
            if (tex.LoadImage(bytes))
            {
                sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
            }
        }

        return sprite;
    }

    /// <summary>
    /// Runs only when no Language key is saved, so an explicit choice is never overridden. It uses
    /// the device language if Localization knows it and English otherwise.
    /// </summary>
    public static void SetLanguage()
    {
        if (!PlayerPrefs.HasKey(Language))
        {
            Localization.language = Localization.knownLanguages.Contains(Application.systemLanguage.ToString()) ? Application.systemLanguage.ToString() : SystemLanguage.English.ToString();
        }
    }

    /// <summary>
    /// Length in seconds of the first clip in the controller whose name matches exactly, or 0 when
    /// none matches.
    /// </summary>
    public static float GetTimeAnimation(Animator animator, string animationName)
    {
        RuntimeAnimatorController ac = animator.runtimeAnimatorController;
        for (int i = 0; i < ac.animationClips.Length; i++)
        {
            if (ac.animationClips[i].name == animationName)
            {
                return ac.animationClips[i].length;
            }
        }

        return 0;
    }

    /// <summary>
    /// Six equip cells map to catalogs by cell % 3, so cells c and c + 3 share a catalog. An empty
    /// cell flags when a spare device exists, and an occupied cell flags when its equipped device
    /// can be upgraded now.
    /// </summary>
    public static bool IsNotiCellEquipDevices(int cell)
    {
        int catalog = cell % 3;
        bool isTemp = false;
        ProfileDevice profileDevice = GameManager.Instance.profileUser.profileDevice;
        int indexDeviceInList = profileDevice.GetIndexDeviceEquip(cell);
        switch ((CatalogDevices)(byte)catalog)
        {
            case CatalogDevices.Gun:
                if (indexDeviceInList == -1)
                {
                    isTemp = IsNotiCell(cell, profileDevice.listDeviceGunsOwned, profileDevice);
                }
                else
                {
                    isTemp = IsNotiUpgradeDeviceEquipped(cell, (int)CatalogDevices.Gun, profileDevice.listDeviceGunsOwned, indexDeviceInList);
                }
                break;
            case CatalogDevices.Wing:
                if (indexDeviceInList == -1)
                {
                    isTemp = IsNotiCell(cell, profileDevice.listDeviceWingsOwned, profileDevice);
                }
                else
                {
                    isTemp = IsNotiUpgradeDeviceEquipped(cell, (int)CatalogDevices.Wing, profileDevice.listDeviceWingsOwned, indexDeviceInList);
                }
                break;
            case CatalogDevices.Armor:
                if (indexDeviceInList == -1)
                {
                    isTemp = IsNotiCell(cell, profileDevice.listDeviceArmorsOwned, profileDevice);
                }
                else
                {
                    isTemp = IsNotiUpgradeDeviceEquipped(cell, (int)CatalogDevices.Armor, profileDevice.listDeviceArmorsOwned, indexDeviceInList);
                }
                break;
        }
        return isTemp;
    }

    /// <summary>
    /// Checks cells 0–5 in order and stops at the first one that needs a notification.
    /// </summary>
    public static bool IsNotiEquipDevice()
    {
        bool isTemp = false;
        for (int i = 0; i < 6; i++)
        {
            isTemp = IsNotiCellEquipDevices(i);
            if (isTemp)
                break;
        }
        return isTemp;
    }

    /// <summary>
    /// The partner cell is c + 3 for cells 0–2 and c - 3 for 3–5. Only non-coupon devices count.
    /// </summary>
    private static bool IsNotiCell(int cell, List<BaseInfoDevice> listDeviceOwned, ProfileDevice profileDevice)
    {
        int otherCell = 0;
        if (cell <= 2)
        {
            otherCell = cell + 3;
        }
        else
        {
            otherCell = cell - 3;
        }
        int indexEquippedOther = profileDevice.GetIndexDeviceEquip(otherCell);
        int numberDevice = 0;
        for (int i = 0; i < listDeviceOwned.Count; i++)
        {
            if (listDeviceOwned[i].isCoupon == false)
            {
                numberDevice++;
            }
        }
        // If the partner cell already holds a device of this catalog, that device is in the owned
        // list too, so at least two are needed for one to be free. Example: one owned gun already
        // equipped in the partner slot gives numberDevice 1 and no flag.
        if (indexEquippedOther == -1)
        {
            if (numberDevice > 0)
                return true;
            else return false;
        }
        else
        {
            if (numberDevice > 1)
                return true;
            else return false;
        }
    }

    /// <summary>
    /// Cost grows linearly by level within a star tier: start + (level - 1) * ratio, for both coin
    /// and gear. Example: coinStart 100, ratioCoinUpgrade 50 and level 3 give 200. Level 10 is the
    /// ceiling here.
    /// </summary>
    private static bool IsNotiUpgradeDeviceEquipped(int cell, int idCatalogDevice, List<BaseInfoDevice> listDeviceOwned, int indexDevice)
    {

        if (indexDevice >= 0)
        {
            BaseInfoDevice item = listDeviceOwned[indexDevice];
            int priceCoin = GameManager.Instance.dataDevices[idCatalogDevice].dictInfoCoinDevices[item.star].coinStart + ((item.level - 1)
                * GameManager.Instance.dataDevices[idCatalogDevice].dictInfoCoinDevices[item.star].ratioCoinUpgrade);
            int priceGear = GameManager.Instance.dataDevices[idCatalogDevice].dictInfoCoinDevices[item.star].gearStart + ((item.level - 1)
                * GameManager.Instance.dataDevices[idCatalogDevice].dictInfoCoinDevices[item.star].ratioGearUpgrade);
            if (GameManager.Instance.profileUser.GetMaterialGear() >= priceGear
                                     && GameManager.Instance.profileUser.GetCoin() >= priceCoin && item.level < 10)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Builds a higher "before sale" price from the store's localized price and a sale percent. The
    /// result reuses the original string, with its number replaced by the rounded old price.
    /// </summary>
    public static string GetFakePrice(ProductMetadata metadata, float salePercent)
    {
        if (metadata == null)
        {
            return string.Empty;
        }
        // pricePart keeps everything except digits, dots, commas and spaces, such as the currency
        // symbol. Removing it leaves the numeric text, so moneyType holds the number. Example:
        // "$1.99" gives pricePart "$" and moneyType "1.99".
        var pricePart = Regex.Replace(metadata.localizedPriceString, @"[\d., ]", string.Empty);
        var moneyType = metadata.localizedPriceString.Replace(pricePart, string.Empty);

        // Undoes the discount: price / ((100 - sale) / 100). Example: 1.99 at 50% gives 3.98.
        var oldPriceValue = (float)metadata.localizedPrice / (((100.0f - salePercent) / 100.0f));
        // Rounds to nearest 1000 above 1000, to cents below 100, and to the nearest 100 in
        // between. Example: 298000.4 becomes 298000, and 450.2 becomes 500.
        if (oldPriceValue > 1000)
        {
            oldPriceValue = (float)Math.Round(oldPriceValue);
            oldPriceValue = (float)(Math.Round(oldPriceValue / 1000) * 1000);
        }
        else if (oldPriceValue < 100)
        {
            oldPriceValue = (float)Math.Round(oldPriceValue, 2);
        }
        else
        {
            oldPriceValue = (float)Math.Round(oldPriceValue);
            oldPriceValue = (float)(Math.Round(oldPriceValue / 100) * 100);
        }

        // Whole values are printed with invariant comma grouping (298000 becomes "298,000") and
        // others with two decimals, then substituted for the original number, so "$1.99" becomes
        // "$3.98".
        if (oldPriceValue * 100 % 100 == 0)
        {
            return metadata.localizedPriceString.Replace(moneyType, oldPriceValue.ToString("0,0", CultureInfo.InvariantCulture));
        }
        else
        {
            return metadata.localizedPriceString.Replace(moneyType, oldPriceValue.ToString("0.00", CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Random.Range(1, 4) on ints returns 1, 2 or 3, so every call sets one of the three tips.
    /// </summary>
    public static void randomTipPvp(Text text)
    {
        int indexQ = Random.Range(1, 4); 
        if (indexQ == 1)
        {
            text.text = LocalizePvp.pvpTip1;
        }
        else
            if (indexQ == 2)
        {
            text.text = LocalizePvp.pvpTip2;
        }
        else
            if (indexQ == 3)
        {
            text.text = LocalizePvp.pvpTip3;
        }
    }

    /// <summary>
    /// Zeros the received-fragment counters for every level in the three fragment-level lists, at
    /// indices 0–2 for each level.
    /// </summary>
    public static void ResetReceiveFragShip()
    {
        //Reset = 0
        for (int i = 0; i < GameManager.Instance.rewardCompletelevel.listLvlFragLinnet.Count; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                PlayerDataManager.Instance.SetNumberReceiveFragShip(GameManager.Instance.rewardCompletelevel.listLvlFragLinnet[i], j, 0);
            }
        }
        for (int i = 0; i < GameManager.Instance.rewardCompletelevel.listLvlFragLack.Count; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                PlayerDataManager.Instance.SetNumberReceiveFragShip(GameManager.Instance.rewardCompletelevel.listLvlFragLack[i], j, 0);
            }
        }
        for (int i = 0; i < GameManager.Instance.rewardCompletelevel.listLvlFragEagle.Count; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                PlayerDataManager.Instance.SetNumberReceiveFragShip(GameManager.Instance.rewardCompletelevel.listLvlFragEagle[i], j, 0);
            }
        }
    }

    /// <summary>
    /// Seconds left until the next local midnight: 86400 minus the seconds elapsed today. Example:
    /// at 18:00, 64800 s have elapsed, so 21600 remain. Daylight-saving days are still treated as
    /// 86400 s long.
    /// </summary>
    public static float TotalTimeReset()
    {
        DateTime timeNow = DateTime.Now;
        DateTime temp = new DateTime(timeNow.Year, timeNow.Month, timeNow.Day, 0, 0, 0);
        long currentTicks = timeNow.Ticks;
        long previousTicks = temp.Ticks;

        long deltaTick = currentTicks - previousTicks;
        TimeSpan ts = new TimeSpan(deltaTick);
        double result = ts.TotalSeconds;
        return 86400 - (float)result;
    }

    /// <summary>
    /// Flattens (id, rare, star, level) into a single index. Blocks run by id, then rare, then star
    /// from 5 down to 1, then level from 10 down to 1, so each (id, rare) block holds 50 slots.
    /// Example: rare 0, star 5, level 10, id 0 is 0, and star 4, level 10 is 10. Unmatched input
    /// returns the total slot count.
    /// </summary>
    public static int GetIndexDevice(int _rare, int _star, int _lvl, int _id)
    {
        int index = 0;
        for (int k = 0; k < System.Enum.GetNames(typeof(TypeGunDevices)).Length; k++)
        {
            for (int i = 0; i < System.Enum.GetNames(typeof(TypeRare)).Length; i++)
            {
                for (int j = 5; j > 0; j--)
                {
                    for (int h = 10; h > 0; h--)
                    {
                        if (i == _rare && j == _star && h == _lvl && k == _id)
                        {
                            return index;
                        }
                        index++;
                    }
                }
            }
        }
        return index;
    }

    /// <summary>
    /// Read on every access from the server config rather than cached.
    /// </summary>
    public static WarConfig WarConfig => ServerConfigManager.Instance.Config.warConfig;

    /// <summary>
    /// Starts at 3 and lets each VIP threshold the player meets overwrite it in ascending order, so
    /// the highest met tier's first config value wins. Example: VIP_6 uses the VIP_5 value.
    /// </summary>
    public static int GetMaxPurchaseEnergy()
    {
        int onePurchaseEnergy = 3;
        if (GameManager.Instance.profileUser.GetTypeVip() >= TypeVip.VIP_3)
        {
            onePurchaseEnergy = (int)GameManager.Instance.dataVip.dictGiftVip[TypeVip.VIP_3].listConfigs[0];
        }
        if (GameManager.Instance.profileUser.GetTypeVip() >= TypeVip.VIP_5)
        {
            onePurchaseEnergy = (int)GameManager.Instance.dataVip.dictGiftVip[TypeVip.VIP_5].listConfigs[0];
        }
        if (GameManager.Instance.profileUser.GetTypeVip() >= TypeVip.VIP_7)
        {
            onePurchaseEnergy = (int)GameManager.Instance.dataVip.dictGiftVip[TypeVip.VIP_7].listConfigs[0];
        }
        if (GameManager.Instance.profileUser.GetTypeVip() >= TypeVip.VIP_8)
        {
            onePurchaseEnergy = (int)GameManager.Instance.dataVip.dictGiftVip[TypeVip.VIP_8].listConfigs[0];
        }
        return onePurchaseEnergy;
    }

    /// <summary>
    /// VIP_2 and VIP_3 discounts stack, and each is a percentage of the original value rather than
    /// of the already reduced price. The +0.1 stops RoundToInt's round-half-to-even from rounding
    /// x.5 down. Example: value 25 with 10% gives 2.5 + 0.1, which rounds to 3, so the price is 22.
    /// </summary>
    public static int GetPricePowup(int value)
    {
        int priceValue = value;
        if (GameManager.Instance.profileUser.GetTypeVip() >= TypeVip.VIP_2)
        {
            priceValue -= Mathf.RoundToInt((GameManager.Instance.dataVip.dictGiftVip[TypeVip.VIP_2].listConfigs[1] * value) / 100f + 0.1f);
        }
        if (GameManager.Instance.profileUser.GetTypeVip() >= TypeVip.VIP_3)
        {
            priceValue -= Mathf.RoundToInt((GameManager.Instance.dataVip.dictGiftVip[TypeVip.VIP_3].listConfigs[1] * value) / 100f + 0.1f);
        }
        return priceValue;
    }

    /// <summary>
    /// Localization keys for eight zone names, indexed by zero-based zone id.
    /// </summary>
    private static string[] zones = new string[]
       {"lb_zone1", "lb_zone2","lb_zone3","lb_zone4","lb_zone5","lb_zone6","lb_zone7","lb_zone8"};


    /// <summary>
    /// An id at or past the array length logs an error and returns an empty string instead of a
    /// name.
    /// </summary>
    public static string GetZoneName(int idZone)
    {
        if (idZone < zones.Length)
        {
            return Localization.Get(zones[idZone]);   
        }
        Debug.LogError("id zones not exist");
        return string.Empty;
    }


    /// <summary>
    /// Writes the local player's name, avatar, rank, win rate, selected ship type and level,
    /// country code and skin into the Photon player properties for PvP matching.
    /// </summary>
    public static void SyncPvpInfo()
    {
        PhotonNetwork.player.NickName = GameManager.Instance.profileUser.username;
        PhotonNetwork.player.CustomProperties[Helper.PVPPlayer_Avatar] = GameManager.Instance.profileUser.idAvatar;
        // idAvatar -1 means a profile picture link is published. A non-negative id publishes
        // "avatar" followed by the id. Any other negative value leaves the previous URL property
        // in place.
        if (GameManager.Instance.profileUser.idAvatar == -1)
        {
            PhotonNetwork.player.CustomProperties[Helper.PVPPlayer_AvatarUrl] = GameManager.Instance.profileUser.GetAvaFbLink();
        }
        else if (GameManager.Instance.profileUser.idAvatar >= 0)
        {
            PhotonNetwork.player.CustomProperties[Helper.PVPPlayer_AvatarUrl] = Helper.PVPPlayer_Avatar + GameManager.Instance.profileUser.idAvatar.ToString();
        }
        PhotonNetwork.player.CustomProperties[Helper.PVPPlayer_Rank] = GameManager.Instance.profileUser.GetCurrentRank();
        PhotonNetwork.player.CustomProperties[Helper.PVPPlayer_WinRate] = GameManager.Instance.profileUser.GetWinRate();
        int idShip = GameManager.Instance.profileUser.GetCurrentPlayerSelect();
        PhotonNetwork.player.CustomProperties[Helper.PVPPlayer_ShipType] = (TypeAircraft)(byte)GameManager.Instance.profileUser.GetCurrentPlayerSelect();
        PhotonNetwork.player.CustomProperties[Helper.PVPPlayer_ShipLevel] = PlayerDataManager.Instance.GetCurrentLevelShipUpgrade(idShip);
        PhotonNetwork.player.CustomProperties[Helper.PVPPlayer_CountryCode] = PlayfabHelper.CountryCode;
        PhotonNetwork.player.CustomProperties[Helper.PVPPlayer_Skin] = PlayerDataManager.Instance.GetSkinShip(idShip);
    }

    /// <summary>
    /// Same as SyncPvpInfo, except the ship comes from War_Lobby.currentShipType instead of the
    /// profile's selected ship.
    /// </summary>
    public static void SyncWarInfo()
    {
        PhotonNetwork.player.NickName = GameManager.Instance.profileUser.username;
        PhotonNetwork.player.CustomProperties[Helper.PVPPlayer_Avatar] = GameManager.Instance.profileUser.idAvatar;
        if (GameManager.Instance.profileUser.idAvatar == -1)
        {
            PhotonNetwork.player.CustomProperties[Helper.PVPPlayer_AvatarUrl] = GameManager.Instance.profileUser.GetAvaFbLink();
        }
        else if (GameManager.Instance.profileUser.idAvatar >= 0)
        {
            PhotonNetwork.player.CustomProperties[Helper.PVPPlayer_AvatarUrl] = Helper.PVPPlayer_Avatar + GameManager.Instance.profileUser.idAvatar.ToString();
        }
        PhotonNetwork.player.CustomProperties[Helper.PVPPlayer_Rank] = GameManager.Instance.profileUser.GetCurrentRank();
        PhotonNetwork.player.CustomProperties[Helper.PVPPlayer_WinRate] = GameManager.Instance.profileUser.GetWinRate();
        int idShip = War_Lobby.currentShipType;
        PhotonNetwork.player.CustomProperties[Helper.PVPPlayer_ShipType] = (TypeAircraft)(byte)idShip;
        PhotonNetwork.player.CustomProperties[Helper.PVPPlayer_ShipLevel] = PlayerDataManager.Instance.GetCurrentLevelShipUpgrade(idShip);
        PhotonNetwork.player.CustomProperties[Helper.PVPPlayer_CountryCode] = PlayfabHelper.CountryCode;
        PhotonNetwork.player.CustomProperties[Helper.PVPPlayer_Skin] = PlayerDataManager.Instance.GetSkinShip(idShip);

    }

    public static bool IsOwnedPvPShip(int id)
    {
        return true;
    }

    /// <summary>
    /// Integer division, so a partial last zone is not counted.
    /// </summary>
    public static int getNumberZone()
    {
        return GameManager.Instance.dataPlayer.MaxLevelMap / GameManager.Instance.dataPlayer.MaxLevelZone;
    }

    /// <summary>
    /// Accepts an optional '#'. Bytes are read from high to low as red, green, blue, alpha. Non-hex
    /// text throws FormatException, and more than 8 digits throws OverflowException.
    /// </summary>
    public static Color ToColor(this string color)
    {
        if (color.StartsWith("#", StringComparison.InvariantCulture))
        {
            color = color.Substring(1);
        }

        // Only six-digit input gets an opaque "FF" alpha appended; other lengths are parsed as
        // given. Example: "#FF8000" gives r 1, g about 0.502, b 0, a 1.
        if (color.Length == 6)
        {
            color += "FF";
        }

        uint colorVal = System.Convert.ToUInt32(color, 16);
        float r = ((colorVal & 0xFF000000) >> 24) / 255.0f;
        float g = ((colorVal & 0x00FF0000) >> 16) / 255.0f;
        float b = ((colorVal & 0x0000FF00) >> 8) / 255.0f;
        float a = ((colorVal & 0x000000FF) >> 0) / 255.0f;
        return new Color(r, g, b, a);
    }

    /// <summary>
    /// Hides a pack once its content already appears owned or evolved, judged by rare or upgrade
    /// level of specific ship indices or satellite 3. Any pack not listed is shown.
    /// </summary>
    public static bool isShowPack(IdPackIap idPack)
    {
        switch (idPack)
        {
            case IdPackIap.Scarlet_Pack:
                if (GameManager.Instance.profileUser.GetCurrentRareShip(8) > 1)
                    return false;
                break;
            case IdPackIap.Starter_Pack:
                if (GameManager.Instance.profileUser.GetCurrentRareShip(1) > 0)
                    return false;
                break;
            case IdPackIap.Golden_Pack:
                if (GameManager.Instance.profileUser.GetCurrentRareShip(3) > 0)
                    return false;
                break;
            case IdPackIap.Fantastic3:
                if (GameManager.Instance.profileUser.GetCurrentRareShip(2) > 0)
                    return false;
                break;
            case IdPackIap.X_File:
                if (PlayerDataManager.Instance.GetCurrentLevelSatellite(3) > 0)
                    return false;
                break;
            case IdPackIap.DarkPack:
                if (GameManager.Instance.profileUser.GetCurrentRareShip(6) > 1)
                    return false;
                break;
            case IdPackIap.BlueturnPack:
                if (GameManager.Instance.profileUser.GetCurrentRareShip(7) > 1)
                    return false;
                break;
            case IdPackIap.Flaming_Pack:
                // While isShowReviewIOS is set, Flaming_Pack is always shown regardless of ship
                // level.
                if (GameManager.Instance.isShowReviewIOS) return true;
                if (PlayerDataManager.Instance.GetCurrentLevelShipUpgrade(4) == 0)
                    return false;
                break;
            case IdPackIap.PhoenixPack:
                if (PlayerDataManager.Instance.GetCurrentLevelShipUpgrade(4) > 0
                    || (PlayerDataManager.Instance.GetLevelReached() <= GameManager.Instance.dataPlayer.lvlUnlockShipPvP
                    && !GameManager.Instance.isShowReviewIOS))
                {
                    return false;
                }
                break;
            case IdPackIap.DarkBat_Pack:
                if (PlayerDataManager.Instance.GetCurrentLevelShipUpgrade(6) == 0)
                    return false;
                break;
            case IdPackIap.Ocean_Pack:
                if (PlayerDataManager.Instance.GetCurrentLevelShipUpgrade(7) == 0)
                    return false;
                break;
            case IdPackIap.Rocket_Pack:
                if (PlayerDataManager.Instance.GetCurrentLevelShipUpgrade(8) == 0)
                    return false;
                break;
        }
        return true;
    }

    /// <summary>
    /// A pack is purchasable only once the player has reached its campaign unlock level and holds
    /// at least the VIP tier it requires. The pack is looked up through GameManager.listPack, so
    /// idPack must be a key there.
    /// </summary>
    public static bool isShowPackCanBuyNow(IdPackIap idPack)
    {
        var dataPack = GameManager.Instance.dataShopPack.listDataShopPack[GameManager.Instance.listPack[idPack]];
        if (PlayerDataManager.Instance.GetLevelReached() < dataPack.levelCampaignUnLock || (int)GameManager.Instance.profileUser.GetTypeVip() < (int)dataPack.needVipUnlock)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns true only when the running application identifier equals the fixed literal.
    /// Otherwise it records an event through Analytics.LogHack and returns false.
    /// </summary>
    public static bool verifyInstaller()
    {
        if (Application.identifier.Equals("com.rocket.sky.shooter"))
        {
            return true;
        }
        else
        {
            Analytics.LogHack();
            return false;
        }
    }

    /// <summary>
    /// Multi-line device report headed by a Unity rich-text red title, for display in a text
    /// component that supports rich text.
    /// </summary>
    public static string getSystemInfo()
    {
        string txt = "<color=red>SYSTEM INFO</color>";
        txt += "\n[system info]" + SystemInfo.deviceModel;
        txt += "\n[type]" + SystemInfo.deviceType;
        txt += "\n[os version]" + SystemInfo.operatingSystem;
        txt += "\n[system memory size]" + SystemInfo.systemMemorySize;
        txt += "\n[graphic device name]" + SystemInfo.graphicsDeviceName
            + " (version " + SystemInfo.graphicsDeviceVersion + ")";
        txt += "\n[graphic memory size]" + SystemInfo.graphicsMemorySize;
        txt += "\n[graphic max texSize]" + SystemInfo.maxTextureSize;
        txt += "\n[graphic shader level]" + SystemInfo.graphicsShaderLevel;
        txt += "\n[support compute shader]" + SystemInfo.supportsComputeShaders;

        txt += "\n[processor count]" + SystemInfo.processorCount;
        txt += "\n[processor type]" + SystemInfo.processorType;
        txt += "\n[support 3d texture]" + SystemInfo.supports3DTextures;
        txt += "\n[support shadow]" + SystemInfo.supportsShadows;

        txt += "\n[platform] " + Application.platform;
        txt += "\n[screen size] " + Screen.width + " x " + Screen.height;
        txt += "\n[screen pixel density dpi] " + Screen.dpi;

        return txt;
    }

    public static void AutoChooseQualityLevel()
    {
    }

    #region properties

    /// <summary>
    /// Boss animator parameter hashes, computed once at class initialisation like the ones at the
    /// top of the class.
    /// </summary>
    public static int gunSmallShoot = Animator.StringToHash("attackGun");
    public static int start = Animator.StringToHash("start");
    public static int lazeShoot = Animator.StringToHash("isLazeShoot");
    public static int destroyLazeBoss = Animator.StringToHash("destroy");
    #endregion



    #region other boss
    public static int gun = Animator.StringToHash("gun");
    public static int gunRotate = Animator.StringToHash("gunRotate");
    public static int spawnEnemy = Animator.StringToHash("spawnEnemy");
    public static int moveUp = Animator.StringToHash("moveUp");
    public static int stop = Animator.StringToHash("stop");
    #endregion


    #region boss asteroid
    public static int gunSmall = Animator.StringToHash("gunSmall");
    public static int rocketLGun = Animator.StringToHash("rocketLGun");
    public static int rocketRGun = Animator.StringToHash("rocketRGun");
    #endregion

    #region boss lazer hole
    public static int gunLaze = Animator.StringToHash("gunLaze");
    public static int gunLazeMid = Animator.StringToHash("gunLazeMid");
    public static int rotateGunL = Animator.StringToHash("rotateGunL");
    public static int rotateGunR = Animator.StringToHash("rotateGunR");
    #endregion

    #region boss giant
    public static int bigGun = Animator.StringToHash("bigGun");
    public static int gunLeftRight = Animator.StringToHash("gunLeftRight");
    public static int gunTop = Animator.StringToHash("gunTop");
    #endregion
}
