/*
 * Stores the player's progress, currencies, settings, timers and purchase flags as separate
 * entries in ObscuredPrefs, a PlayerPrefs-style key/value store. Nearly every method is a one-line
 * setter or getter for one key, and many keys are a fixed prefix with ids, levels or enum values
 * appended, so a setter and its getter must build the same string. Getters pass a fallback that is
 * returned while nothing is stored, so those fallbacks act as the starting values of a fresh save.
 * The class is a singleton that calls Init during Awake. A few methods do more than one write or
 * read GameManager state, such as the device-count setters, the premium-day setter and the
 * current-rare getter.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using DG.Tweening;
using Firebase.RemoteConfig;
using Sirenix.OdinInspector;

using SkyForce;

[Singleton("PlayerDataManager", true)]
public class PlayerDataManager : Singleton<PlayerDataManager>
{
    /// <summary>
    /// base.Awake must run first because it sets isDestroy; Init is reached only when isDestroy is
    /// still false afterwards. Init is invoked through Instance rather than this.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        if (!isDestroy)
        {
            Instance.Init();
        }

    }

    #region SET
    /// <summary>
    /// GetDayStarterPack reads the same key and returns 0 until this has been called once.
    /// </summary>
    public void SetDayStarterPack(int day)
    {
        ObscuredPrefs.SetInt("DayStarterPack", day);
    }

    /// <summary>
    /// GetAvaFbLink returns whatever string is stored here and falls back to an empty string when
    /// the key is absent.
    /// </summary>
    public void SetAvaFbLink(string link)
    {
        ObscuredPrefs.SetString("AvaFbLink", link);
    }

    /// <summary>
    /// With no argument this stores true. IsFirstLoginPlayfabDeviceID also reads true until a value
    /// exists, so only passing false changes what callers see.
    /// </summary>
    public void SaveFirstLoginPlayFabDeviceID(bool isLogin = true)
    {
        ObscuredPrefs.SetBool("FirstLoginPlayfab", isLogin);
    }

    public void SaveProgressStarReward(int progress)
    {
        ObscuredPrefs.SetInt("StarReward", progress);
    }

    public void SaveRestoreSuccess(bool isSuccess)
    {
        ObscuredPrefs.SetBool("RestoreSuccess", isSuccess);
    }

    /// <summary>
    /// The whole array is stored under the single Honor key and replaces any earlier array;
    /// GetListHonor returns it as stored.
    /// </summary>
    public void SaveListHonor(byte[] listIdHonor)
    {
        ObscuredPrefs.SetByteArray("Honor", listIdHonor);
    }

    public void SaveHonorSelected(int id)
    {
        ObscuredPrefs.SetInt("HonorSelected", id);
    }

    /// <summary>
    /// Writes the FreeChangeName key, which GetFreeChangeProfile reads with a fallback of false.
    /// </summary>
    public void SetFreeChangeProfile(bool isFree)
    {
        ObscuredPrefs.SetBool("FreeChangeName", isFree);
    }

    /// <summary>
    /// Keeps one counter per level, appended to the prefix: level 7 writes NumLose7. GetNumLose
    /// returns 0 for any level that was never written.
    /// </summary>
    public void SetNumLose(int level, int count)
    {
        ObscuredPrefs.SetInt("NumLose" + level, count);
    }

    /// <summary>
    /// GetUseName calls this on every read. A name saved here therefore stays until another
    /// explicit save, or until the getter generates a replacement for an empty value.
    /// </summary>
    public void SaveUseName(string usename)
    {
        ObscuredPrefs.SetString("UseName", usename);
    }

    public void SaveAvatar(int count)
    {
        ObscuredPrefs.SetInt("Avatar", count);
    }

    public void SaveQuanlityGraphic(int count)
    {
        ObscuredPrefs.SetInt("QuanlityGraphic", count);
    }

    /// <summary>
    /// GetEnergy falls back to 100. Saving 0 therefore differs from never saving, because the
    /// getter then returns 0 instead of 100.
    /// </summary>
    public void SaveEnergy(int count)
    {
        ObscuredPrefs.SetInt("Energy", count);
    }

    public void SaveMaterialGear(int count)
    {
        ObscuredPrefs.SetInt("MaterialGear", count);
    }

    public void SaveBomb(int count)
    {
        ObscuredPrefs.SetInt("Bomb", count);
    }

    public void SaveNut(int count)
    {
        ObscuredPrefs.SetInt("Nut", count);
    }

    public void SaveGas(int count)
    {
        ObscuredPrefs.SetInt("Gas", count);
    }

    public void SaveShield(int count)
    {
        ObscuredPrefs.SetInt("Shield", count);
    }

    /// <summary>
    /// GetCoin and GetDiamond fall back to 5000 and 20. Storing any value, including 0, replaces
    /// those starting amounts for good.
    /// </summary>
    public void SaveCoin(int count)
    {
        ObscuredPrefs.SetInt("Coin", count);
    }

    public void SavePvpCoin(int count)
    {
        ObscuredPrefs.SetInt("PvPCoin", count);
    }

    public void SaveFirstTimePlayPvp(bool isFirstTime)
    {
        ObscuredPrefs.SetBool("PvpFirstTimePlay", isFirstTime);
    }

    public void SaveBonusFirstTimePvp(bool isBonusFirstTime)
    {
        ObscuredPrefs.SetBool("PvpIsBonusFirstTime", isBonusFirstTime);
    }

    /// <summary>
    /// GetPvpPoint takes its fallback from ServerConfig.PvpConfig.firstBonusPoint, so a player with
    /// nothing saved starts from that configured value.
    /// </summary>
    public void SavePvpPoint(int count)
    {
        ObscuredPrefs.SetInt("PvpPoint", count);
    }

    public void SavePvpSession(int count)
    {
        ObscuredPrefs.SetInt("PvpSession", count);
    }

    public void SavePvpMedal(int count)
    {
        ObscuredPrefs.SetInt("PvpMedal", count);
    }

    public void SaveWarMedal(int count)
    {
        ObscuredPrefs.SetInt("WarMedal", count);
    }

    /// <summary>
    /// The enum is stored as its integer value. GetPvpReceveivedGiftRank casts it back and returns
    /// -1 cast to PVPRank while nothing is stored.
    /// </summary>
    public void SavePvpReceveivedGiftRank(PVPRank rank)
    {
        ObscuredPrefs.SetInt("PvpReceveivedGiftRank", (int)rank);
    }

    public void SavePvpTotalTurn(int n)
    {
        ObscuredPrefs.SetInt("PvpTotalTurn", n);
    }

    public void SavePvpWinTurn(int n)
    {
        ObscuredPrefs.SetInt("PvpWinTurn", n);
    }

    public void SaveWarSession(int session)
    {
        ObscuredPrefs.SetInt("WarSession", session);
    }

    /// <summary>
    /// Newtonsoft serialises the list to JSON array text, so [3, 5] is stored as "[3,5]" and
    /// GetWarTurns parses it back. A null list is written as the text null and is read back as
    /// null.
    /// </summary>
    public void SaveWarTurns(List<int> warTurns)
    {
        ObscuredPrefs.SetString("WarTurns", JsonConvert.SerializeObject(warTurns));
    }

    public void SaveDiamond(int count)
    {
        ObscuredPrefs.SetInt("Diamond", count);
    }

    /// <summary>
    /// Writes Star plus the level number, so level 4 gives Star4. These keys are separate from the
    /// per-difficulty StarEasy, StarNormal and StarHeroic keys that SaveStarMode writes.
    /// </summary>
    public void SaveMode(int level, int count)
    {
        ObscuredPrefs.SetInt("Star" + level, count);
    }

    public void SaveLevelReached(int level)
    {
        ObscuredPrefs.SetInt("ReachedLevel", level);
    }

    /// <summary>
    /// GetCurrentPlayerSelect falls back to 0. The SE, AE-left, AE-right and satellite selection
    /// getters fall back to -1 instead.
    /// </summary>
    public void SaveCurrentPlayerSelect(int type)
    {
        ObscuredPrefs.SetInt("Player", type);
    }

    public void SaveCurrentSESelect(int type)
    {
        ObscuredPrefs.SetInt("CurrentSE", type);
    }

    public void SaveCurrentAELeftSelect(int type)
    {
        ObscuredPrefs.SetInt("CurrentAELeft", type);
    }

    public void SaveCurrentAERightSelect(int type)
    {
        ObscuredPrefs.SetInt("CurrentAERight", type);
    }

    /// <summary>
    /// All time values here are kept as strings in whatever format the caller passes. The paired
    /// getters return them unparsed, so writer and reader must agree on one format.
    /// </summary>
    public void SaveTimeShowVideoOpenChestRare(string str)
    {
        ObscuredPrefs.SetString("TimeShowVideoOpenChestRare", str);
    }

    public void SaveTimeResetDailyQuest(string str)
    {
        ObscuredPrefs.SetString("TimeResetDailyQuest", str);
    }

    public void SaveTimeResetDailyQuestVideo(string str)
    {
        ObscuredPrefs.SetString("TimeResetDailyQuestVideo", str);
    }

    public void SaveTimeShowVideoOpenChestEpic(string str)
    {
        ObscuredPrefs.SetString("TimeShowVideoOpenChestEpic", str);
    }

    public void SaveTimeResetShop(string str)
    {
        ObscuredPrefs.SetString("TimeResetShop", str);
    }

    /// <summary>
    /// GetTimeLogin reads this key with no explicit fallback, so the library's own default string
    /// applies before the first save.
    /// </summary>
    public void SaveTimeLogin(string str)
    {
        ObscuredPrefs.SetString("TimeLogin", str);
    }

    public void SaveTimeEnergy(string str)
    {
        ObscuredPrefs.SetString("TimeEnergy", str);
    }

    public void SetCountShowVideo(int count)
    {
        ObscuredPrefs.SetInt("CountShowVideo", count);
    }

    /// <summary>
    /// GetDailyBonusCount returns 0 until a count is stored.
    /// </summary>
    public void SaveDailyBonusCount(int count)
    {
        ObscuredPrefs.SetInt("DailyBonusCount", count);
    }

    /// <summary>
    /// SoundOn and MusicOn are stored as ints, and both getters return 1 when nothing is stored.
    /// </summary>
    public void SetSound(int index)
    {
        ObscuredPrefs.SetInt("SoundOn", index);
    }

    public void SetMusic(int index)
    {
        ObscuredPrefs.SetInt("MusicOn", index);
    }

    /// <summary>
    /// Ship upgrade level is keyed as ship plus id, for example ship3. GetCurrentLevelShipUpgrade
    /// returns 0 for a ship that was never upgraded.
    /// </summary>
    public void SetCurrentLevelUpgradeShip(int id, int level)
    {
        ObscuredPrefs.SetInt("ship" + id, level);
    }

    /// <summary>
    /// The ship flag uses the bare ConditionUnlock prefix, while the SE, satellite and AE flags add
    /// their own suffix. Ship 2 is ConditionUnlock2 and SE 2 is ConditionUnlockSE2, so the four
    /// families never share keys.
    /// </summary>
    public void SetConditionToUnlockShip(int idShip, bool isUnlock)
    {
        ObscuredPrefs.SetBool("ConditionUnlock" + idShip, isUnlock);
    }

    public void SetConditionToUnlockSE(int id, bool isUnlock)
    {
        ObscuredPrefs.SetBool("ConditionUnlockSE" + id, isUnlock);
    }

    public void SetConditionToUnlockSatellite(int id, bool isUnlock)
    {
        ObscuredPrefs.SetBool("ConditionUnlockSatellite" + id, isUnlock);
    }

    public void SetConditionUnlockAE(int id, bool isUnlock)
    {
        ObscuredPrefs.SetBool("ConditionUnlockAE" + id, isUnlock);
    }

    /// <summary>
    /// The underscore separates the ship id from the skill id: ship 12 skill 3 gives
    /// skillPassive12_3, and ship 1 skill 23 gives skillPassive1_23. GetCurrentLevelSkillPassive
    /// reads skillPassive plus a single id, so it does not see these entries.
    /// </summary>
    public void SetCurrentLevelSkillPassiveShip(int idship, int idSkill, int level)
    {
        ObscuredPrefs.SetInt("skillPassive" + idship + "_" + idSkill, level);
    }

    /// <summary>
    /// Skin defaults to 0 when no argument is given, and GetSkinShip also reads 0 for a ship with
    /// no stored skin.
    /// </summary>
    public void SetSkinShip(int idship, int skin = 0)
    {
        ObscuredPrefs.SetInt("SkinShip" + idship, skin);
    }

    public void SetSkinCardShip(int skin)
    {
        ObscuredPrefs.SetInt("SkinCardShip", skin);
    }

    /// <summary>
    /// The key is spelled NumberEnergyPucharse, and GetNumEnergyPuchase must repeat that spelling
    /// exactly.
    /// </summary>
    public void SetNumEnergyPuchase(int count)
    {
        ObscuredPrefs.SetInt("NumberEnergyPucharse", count);
    }

    public void SetCurrentLevelSE(int id, int level)
    {
        ObscuredPrefs.SetInt("LevelSE" + id, level);
    }

    public void SetCurrentLevelAE(int id, int level)
    {
        ObscuredPrefs.SetInt("LevelAE" + id, level);
    }

    /// <summary>
    /// Coin and diamond shop flags use different prefixes, StatusProductShopCoin and
    /// StatusProductShopDiamond, so one product id can carry separate flags in each shop.
    /// </summary>
    public void SetStatusProductShopCoin(int idProduct, bool isPuchased)
    {
        ObscuredPrefs.SetBool("StatusProductShopCoin" + idProduct, isPuchased);
    }

    public void SetStatusProductShopDamond(int idProduct, bool isPuchased)
    {
        ObscuredPrefs.SetBool("StatusProductShopDiamond" + idProduct, isPuchased);
    }

    /// <summary>
    /// The enum is cast to byte before concatenation, so the key carries its numeric value: a
    /// member worth 2 gives ProgressQuest2. Renumbering the enum would point each key at a
    /// different quest.
    /// </summary>
    public void SetProgressQuest(TypeProgressQuest typeQuest, int count)
    {
        ObscuredPrefs.SetInt("ProgressQuest" + (byte)typeQuest, count);
    }

    public void SetDailyQuest(TypeDailyQuest typeQuest, int count)
    {
        ObscuredPrefs.SetInt("DailyQuest" + (byte)typeQuest, count);
    }

    public void SetProgressDailyQuest(TypeDailyQuest typeQuest, int count)
    {
        ObscuredPrefs.SetInt("ProgressDailyQuest" + (byte)typeQuest, count);
    }

    /// <summary>
    /// Called with one argument, this marks the quest claimed. IsClamedProgressQuest reads false
    /// until then.
    /// </summary>
    public void SetClamedProgressQuest(TypeProgressQuest typeQuest, bool isClamed = true)
    {
        ObscuredPrefs.SetBool("ClaimedProgressQuest" + (byte)typeQuest, isClamed);
    }

    public void SetClamedDailyQuest(TypeDailyQuest typeQuest, bool isClamed = true)
    {
        ObscuredPrefs.SetBool("ClaimedDailyQuest" + (byte)typeQuest, isClamed);
    }

    /// <summary>
    /// Gift flags are keyed by a plain int id rather than a TypeDailyQuest value.
    /// </summary>
    public void SetClamedGiftDailyQuest(int id, bool isClamed = true)
    {
        ObscuredPrefs.SetBool("ClaimedGiftDailyQuest" + id, isClamed);
    }

    public void SaveTypeControl(int type)
    {
        ObscuredPrefs.SetInt("Control", type);
    }

    public void SavePositionSkill(int pos)
    {
        ObscuredPrefs.SetInt("PositionSkill", pos);
    }

    public void SetCurrentSatelliteSelected(int id)
    {
        ObscuredPrefs.SetInt("CurrentSatellite", id);
    }

    /// <summary>
    /// The satellite level getter passes no fallback. The skill-level key uses the spelling
    /// CurrentLevlSkillStatellite, which its getter repeats exactly and reads with a fallback of 1.
    /// </summary>
    public void SaveCurrentLevelSatellite(int id, int lvl)
    {
        ObscuredPrefs.SetInt("CurrentLevelSatellite" + id, lvl);
    }

    public void SaveCurrentLevelSkillSatellite(int id, int lvl)
    {
        ObscuredPrefs.SetInt("CurrentLevlSkillStatellite" + id, lvl);
    }

    /// <summary>
    /// GetRemainingCountCallBackShip returns 3 for a ship with no stored count.
    /// </summary>
    public void SaveRemainingCountCallBackShip(int id, int remainingCount)
    {
        ObscuredPrefs.SetInt("NumberRemainingShipCallBack" + id, remainingCount);
    }

    /// <summary>
    /// Picks the key by difficulty, so level 10 on Normal writes StarNormal10. A TypeMode value
    /// outside the three handled cases writes nothing at all.
    /// </summary>
    public void SaveStarMode(int level, TypeMode type, int count)
    {
        switch (type)
        {
            case TypeMode.Easy:
                ObscuredPrefs.SetInt("StarEasy" + level, count);
                break;
            case TypeMode.Normal:
                ObscuredPrefs.SetInt("StarNormal" + level, count);
                break;
            case TypeMode.Heroeic:
                ObscuredPrefs.SetInt("StarHeroic" + level, count);
                break;
        }
    }

    /// <summary>
    /// The mission index comes before the level in the key: mission 2 of Easy level 15 gives
    /// MissonEasy215. As in SaveStarMode, any other mode is ignored.
    /// </summary>
    public void SaveProgressMissionMode(int level, TypeMode type, int indexMission, bool isComplete)
    {
        switch (type)
        {
            case TypeMode.Easy:
                ObscuredPrefs.SetBool("MissonEasy" + indexMission + level, isComplete);
                break;
            case TypeMode.Normal:
                ObscuredPrefs.SetBool("MissonNormal" + indexMission + level, isComplete);
                break;
            case TypeMode.Heroeic:
                ObscuredPrefs.SetBool("MissonHeroic" + indexMission + level, isComplete);
                break;
        }
    }

    /// <summary>
    /// GetBestScore returns 0 for a mode id with no stored score.
    /// </summary>
    public void SaveBestScore(int idMode, int score)
    {
        ObscuredPrefs.SetInt("BestScore" + idMode, score);
    }

    /// <summary>
    /// The level and mode ids are appended with no separator between them, so level 5 mode 1 gives
    /// InforLevel51.
    /// </summary>
    public void SaveNumberCompletedLevel(int idLevel, int idMode, int number)
    {
        ObscuredPrefs.SetInt("InforLevel" + idLevel + idMode, number);
    }

    /// <summary>
    /// The user id string is appended as is, giving one claim flag per friend id;
    /// GetClambDiamondFriend reads false until set.
    /// </summary>
    public void SaveClambDiamond(string idUser, bool isClamb)
    {
        ObscuredPrefs.SetBool("ClambDiamondFriend" + idUser, isClamb);
    }

    public void SaveTimeDailyPurchase(string time)
    {
        ObscuredPrefs.SetString("TimeDailyPurchase", time);
    }

    /// <summary>
    /// The key contains a space: pack 11 gives Buy Success11. SaveNumberDayPremium clears this
    /// flag, and GetPurchaseSuccessPack reads it.
    /// </summary>
    public void SaveIdPackPurchaseSuccess(int idPack, bool isSuccess)
    {
        ObscuredPrefs.SetBool("Buy Success" + idPack, isSuccess);
    }

    /// <summary>
    /// The dark pack count uses a fixed key. Every other pack appends the enum, and C# turns an
    /// enum into its member name, not its number, so the key reads Num_Pack_Buy_Success followed by
    /// that name. GetNumPackPurchaseSuccess branches the same way.
    /// </summary>
    public void SaveNumPackPurchaseSuccessDarkPack(int count, IdPackIap idPack)
    {
        if(idPack == IdPackIap.DarkBat_Pack)
        {
            ObscuredPrefs.SetInt("Buy Success_DarkPack",  count);
        }
        else
        {
            ObscuredPrefs.SetInt("Num_Pack_Buy_Success" + idPack,  count);
        }
    }

    /// <summary>
    /// GetDoneTutorial reads false for a tutorial type that was never saved.
    /// </summary>
    public void SaveDoneTutorial(int typeTut, bool isDone)
    {
        ObscuredPrefs.SetBool("Tutorial" + typeTut, isDone);
    }

    /// <summary>
    /// From day 30 up, this also clears the purchase flag of pack id 11 before storing the day. For
    /// example, day 30 writes Buy Success11 as false and Dailypremium as 30, while day 29 only
    /// stores the day. The stored day is not reset here.
    /// </summary>
    public void SaveNumberDayPremium(int day)
    {
        if(day >=30)
        {
            SaveIdPackPurchaseSuccess(11, false);
        }
        ObscuredPrefs.SetInt("Dailypremium", day);
    }

    public void SaveNumberDayPermanent(int day)
    {
        ObscuredPrefs.SetInt("DailyPermanent", day);
    }

    public void SaveTimePremiumDaily(string time)
    {
        ObscuredPrefs.SetString("TimePremiumDaily", time);
    }

    public void SaveTimePermanentDaily(string time)
    {
        ObscuredPrefs.SetString("TimePermanentDaily", time);
    }

    /// <summary>
    /// GetNumberCouponOwendPvpShip reads this key with no explicit fallback.
    /// </summary>
    public void SaveCouponShipPvpOwned(int idShip, int amount)
    {
        ObscuredPrefs.SetInt("couponShipPvpOwned" + idShip, amount);
    }

    public void SaveClaimedOnlineReward(int idItem, bool isClaimed)
    {
        ObscuredPrefs.SetBool("OnlineReward" + idItem, isClaimed);
    }

    public void SaveTimeLoginInDay(string time)
    {
        ObscuredPrefs.SetString("DateTimeLogin", time);
    }

    /// <summary>
    /// Stored as a float; GetTimeOnlineInDay returns 0 when the key is absent.
    /// </summary>
    public void SaveTimeOnlineInDay(float time)
    {
        ObscuredPrefs.SetFloat("TimeOnline", time);
    }

    public void SetShowNotiPassZone(int idZone, bool isDone)
    {
        ObscuredPrefs.SetBool("ShowNotiPassZone" + idZone, isDone);
    }

    /// <summary>
    /// GetLevelBoss returns -1 for a boss id with no stored value.
    /// </summary>
    public void SetLevelBoss(int idLevelBoss, int count)
    {
        ObscuredPrefs.SetInt("ModeBoss" + idLevelBoss, count);
    }

    public void SetNumberBoosterPow(int count)
        {
        ObscuredPrefs.SetInt("BoosterPow", count);
    }

    public void SetNumberBoosterHP(int count)
    {
        ObscuredPrefs.SetInt("BoosterHP", count);
    }

    public void SetLevelToPlayEndless(int level)
    {
        ObscuredPrefs.SetInt("LevelEndlessSelect", level);
    }

    public void SetModeToPlayEndless(int mode)
    {
        ObscuredPrefs.SetInt("ModeLevelEndless", mode);
    }

    /// <summary>
    /// These endless-mode values are plain independent keys. Nothing here ties the flag to the
    /// coin, score or item counts saved below, so callers must keep them consistent.
    /// </summary>
    public void SavePointEndless(bool isSave)
    {
        ObscuredPrefs.SetBool("SavePointEndless", isSave);
    }

    public void SaveCoinEndless(int coin)
    {
        ObscuredPrefs.SetInt("SaveCoinEndless", coin);
    }

    public void SaveScoreEndless(int score)
    {
        ObscuredPrefs.SetInt("SaveScoreEndless", score);
    }

    public void SetNumberShieldIngameEndless(int count)
    {
        ObscuredPrefs.SetInt("NumberShieldIngameEndless", count);
    }

    public void SetNumberBombIngameEndless(int count)
    {
        ObscuredPrefs.SetInt("NumberBombIngameEndless", count);
    }

    public void SetRemainingCanBuyBombEndless(int count)
    {
        ObscuredPrefs.SetInt("RemainingBombCanBuyEndless", count);
    }

    /// <summary>
    /// The key is spelled RemainingsShieldCanBuyEndless, and the getter repeats that spelling
    /// exactly.
    /// </summary>
    public void SetRemainingCanBuyShieldEndless(int count)
    {
        ObscuredPrefs.SetInt("RemainingsShieldCanBuyEndless", count);
    }

    public void SetNumberBackupEndless(int count)
    {
        ObscuredPrefs.SetInt("numberBackupEndless", count);
    }

    public void SetIdShipBackupEndless(int id)
    {
        ObscuredPrefs.SetInt("ShipbackupEndless", id);
    }

    public void SetBackupEndless(bool isBackup)
    {
        ObscuredPrefs.SetBool("IsBackupEndless", isBackup);
    }

    public void SetTimeLoginModeBoss(string time)
    {
        ObscuredPrefs.SetString("CheckNewDayModeBoss", time);
    }

    /// <summary>
    /// Writes the count twice. First to the pref key built from id, star, level and rare in that
    /// order, so id 1, star 2, level 3, rare 0 gives DevicesGun1230. Then to GameManager's profile
    /// list at the index that Helper.GetIndexDevice computes from the same four values, passed in
    /// the order rare, star, level, id. That list must exist and cover the index, or the assignment
    /// throws after the pref is already saved.
    /// </summary>
    public void SetNumberTypeDeviceGun(int id, int star, int level, int rare, int count)
    {
        ObscuredPrefs.SetInt("DevicesGun" + id + star + level + rare, count);
        int index = Helper.GetIndexDevice(rare, star, level, id); 
        GameManager.Instance.profileUser.profileDevice.listCountDeviceGun[index] = count;
    }

    /// <summary>
    /// Does the same double write as the gun setter, into the wing list. GetNumberTypeDeviceWing
    /// reads only the pref, not the list.
    /// </summary>
    public void SetNumberTypeDeviceWing(int id, int star, int level, int rare, int count)
    {
        ObscuredPrefs.SetInt("DevicesWing" + id + star + level + rare, count);
        int index = Helper.GetIndexDevice(rare, star, level, id);
        GameManager.Instance.profileUser.profileDevice.listCountDeviceWing[index] = count;
    }

    /// <summary>
    /// Does the same double write into the armor list, keyed by the DevicesArmor prefix.
    /// </summary>
    public void SetNumberTypeDeviceArmor(int id, int star, int level, int rare, int count)
    {
        ObscuredPrefs.SetInt("DevicesArmor" + id + star + level + rare, count);
        int index = Helper.GetIndexDevice(rare, star, level, id);
        GameManager.Instance.profileUser.profileDevice.listCountDeviceArmor[index] = count;
    }

    /// <summary>
    /// Equipped-device info is stored as an opaque string per cell; GetInfoDeviceEquipped returns
    /// an empty string for a cell with nothing stored.
    /// </summary>
    public void SaveInfoDeviceEquipped(int idCell, string info)
    {
        ObscuredPrefs.SetString("DeviceEquipped" + idCell, info);
    }

    public void SaveAtkBonusOfDevices(int atk)
    {
        ObscuredPrefs.SetInt("AtkBonusDevice", atk);
    }

    public void SaveHpBonusOfDevices(int hp)
    {
        ObscuredPrefs.SetInt("HpBonusDevice", hp);
    }
    #endregion

    #region GET
    public int GetDayStarterPack()
    {
        return ObscuredPrefs.GetInt("DayStarterPack", 0);
    }

    /// <summary>
    /// Branches exactly like SaveNumPackPurchaseSuccessDarkPack, so each read hits the key that
    /// setter wrote. A pack that was never counted gives 0.
    /// </summary>
    public int GetNumPackPurchaseSuccess(IdPackIap idPack)
    {
        if (idPack == IdPackIap.DarkBat_Pack)
        {
            return ObscuredPrefs.GetInt("Buy Success_DarkPack", 0);
        }
        else
        {
            return ObscuredPrefs.GetInt("Num_Pack_Buy_Success" +idPack, 0);
        }
    }

    public int GetProgressStarReward()
    {
        return ObscuredPrefs.GetInt("StarReward", 0);
    }

    public string GetAvaFbLink()
    {
        return ObscuredPrefs.GetString("AvaFbLink", string.Empty);
    }

    /// <summary>
    /// Falls back to true, so a fresh install reads as a first login until
    /// SaveFirstLoginPlayFabDeviceID stores false.
    /// </summary>
    public bool IsFirstLoginPlayfabDeviceID()
    {
        return ObscuredPrefs.GetBool("FirstLoginPlayfab", true);
    }

    /// <summary>
    /// Passes no fallback, so the library default for bools applies before any save.
    /// </summary>
    public bool GetRestoreSuccess()
    {
        return ObscuredPrefs.GetBool("RestoreSuccess");
    }

    public int GetHonorSelected()
    {
        return ObscuredPrefs.GetInt("HonorSelected", 0);
    }

    /// <summary>
    /// The two extra arguments are the fallback byte value and array length used when no Honor
    /// array has been stored.
    /// </summary>
    public byte[] GetListHonor()
    {
        return ObscuredPrefs.GetByteArray("Honor", 0, 1);
    }

    public bool GetFreeChangeProfile()
    {
        return ObscuredPrefs.GetBool("FreeChangeName", false);
    }

    public int GetNumLose(int level)
    {
        return ObscuredPrefs.GetInt("NumLose" + level, 0);
    }

    /// <summary>
    /// Graphics quality falls back to 1, and the avatar getter below does the same.
    /// </summary>
    public int GetQuanlityGraphic()
    {
        return ObscuredPrefs.GetInt("QuanlityGraphic", 1);
    }

    public int GetAvatar()
    {
        return ObscuredPrefs.GetInt("Avatar", 1);
    }

    /// <summary>
    /// Reads the stored name. When it is null or empty, builds one from id and a six-digit
    /// zero-padded random number. Random.Range with int bounds excludes the upper bound, so the
    /// draw is 1 to 999998, and 42 gives id000042. The result is saved back on every call, so a
    /// generated name sticks from then on.
    /// </summary>
    public string GetUseName()
    {
        string userName = ObscuredPrefs.GetString("UseName");
        if (string.IsNullOrEmpty(userName))
        {
            userName = string.Format("id{0:000000}", Random.Range(1, 999999));
        }
        SaveUseName(userName);
        return userName;
    }

    public int GetEnergy()
    {
        return ObscuredPrefs.GetInt("Energy", 100);
    }

    public int GetMaterialGear()
    {
        return ObscuredPrefs.GetInt("MaterialGear", 0);
    }

    public int GetBomb()
    {
        return ObscuredPrefs.GetInt("Bomb", 0);
    }

    public int GetNut()
    {
        return ObscuredPrefs.GetInt("Nut", 0);
    }

    public int GetGas()
    {
        return ObscuredPrefs.GetInt("Gas", 0);
    }

    public int GetShield()
    {
        return ObscuredPrefs.GetInt("Shield", 0);
    }

    public int GetCoin()
    {
        return ObscuredPrefs.GetInt("Coin", 5000);
    }

    public int GetDiamond()
    {
        return ObscuredPrefs.GetInt("Diamond", 20);
    }

    public int GetPvPCoin()
    {
        return ObscuredPrefs.GetInt("PvPCoin", 0);
    }

    public int GetLevelReached()
    {
        return ObscuredPrefs.GetInt("ReachedLevel", 1);
    }

    /// <summary>
    /// Reads the key that SaveMode writes, returning 0 for an unsaved level.
    /// </summary>
    public int GetMode(int level)
    {
        return ObscuredPrefs.GetInt("Star" + level, 0);
    }

    /// <summary>
    /// Mirrors SaveStarMode's keys. Any exception from the read is caught and returned as 0, as is
    /// a TypeMode outside the three cases, so callers cannot tell a failed read from zero stars.
    /// </summary>
    public int GetStarMode(int level, TypeMode type)
    {
        try
        {
            switch (type)
            {
                case TypeMode.Easy:
                    return ObscuredPrefs.GetInt("StarEasy" + level, 0);
                case TypeMode.Normal:
                    return ObscuredPrefs.GetInt("StarNormal" + level, 0);
                case TypeMode.Heroeic:
                    return ObscuredPrefs.GetInt("StarHeroic" + level, 0);
                default:
                    return 0;
            }
        }
        catch
        {
            return 0;
        }
    }

    /// <summary>
    /// Passes no fallback, so the library default int applies until SetCountShowVideo runs.
    /// </summary>
    public int GetCountShowVideo()
    {
        return ObscuredPrefs.GetInt("CountShowVideo");
    }

    public string GetTimeShowVideoOpenChestRare()
    {
        return ObscuredPrefs.GetString("TimeShowVideoOpenChestRare");
    }

    public string GetTimeResetDailyQuest()
    {
        return ObscuredPrefs.GetString("TimeResetDailyQuest");
    }

    public string GetTimeResetDailyQuestVideo()
    {
        return ObscuredPrefs.GetString("TimeResetDailyQuestVideo");
    }

    public string GetTimeResetShop()
    {
        return ObscuredPrefs.GetString("TimeResetShop");
    }

    public string GetTimeShowVideoOpenChestEpic()
    {
        return ObscuredPrefs.GetString("TimeShowVideoOpenChestEpic");
    }

    public string GetTimeLogin()
    {
        return ObscuredPrefs.GetString("TimeLogin");
    }

    public string GetTimeEnergy()
    {
        return ObscuredPrefs.GetString("TimeEnergy");
    }

    public int GetDailyBonusCount()
    {
        return ObscuredPrefs.GetInt("DailyBonusCount", 0);
    }
	
    public int GetSound()
    {
        return ObscuredPrefs.GetInt("SoundOn",1);
    }

    public int GetMusic()
    {
        return ObscuredPrefs.GetInt("MusicOn", 1);
    }

    public int GetCurrentLevelShipUpgrade(int id)
    {
        return ObscuredPrefs.GetInt("ship" + id , 0);
    }

    /// <summary>
    /// Reads skillPassive plus one id, with no ship/skill separator. Values written by
    /// SetCurrentLevelSkillPassiveShip live under the underscore form and are read by the next
    /// method.
    /// </summary>
    public int GetCurrentLevelSkillPassive(int id)
    {
        return ObscuredPrefs.GetInt("skillPassive" + id , 0);
    }

    public int GetCurrentLevelSkillPassiveShip(int idShip,int idSkillPassive)
    {
        return ObscuredPrefs.GetInt("skillPassive" + idShip +"_"+ idSkillPassive, 0);

    }

    public int GetSkinShip(int idShip)
    {
        return ObscuredPrefs.GetInt("SkinShip" + idShip,0);
    }

    public int GetSkinCardShip()
    {
       return ObscuredPrefs.GetInt("SkinCardShip", 0);        
    }

    public int GetCurrentLevelSE(int id)
    {
        return ObscuredPrefs.GetInt("LevelSE" + id , 0);
    }

    public int GetCurrentLevelAE(int id)
    {
        return ObscuredPrefs.GetInt("LevelAE" + id , 0);
    }

    public int GetNumEnergyPuchase()
    {
        return ObscuredPrefs.GetInt("NumberEnergyPucharse",0);
    }

    public bool GetStatusProductShopCoin(int idProduct)
    {
        return ObscuredPrefs.GetBool("StatusProductShopCoin" + idProduct,false);
    }

    public bool GetStatusProductShopDamond(int idProduct)
    {
        return ObscuredPrefs.GetBool("StatusProductShopDiamond" + idProduct, false);
    }

    public bool IsClamedProgressQuest(TypeProgressQuest typeQuest)
    {
        return ObscuredPrefs.GetBool("ClaimedProgressQuest" + (byte)typeQuest, false);
    }

    public bool IsClamedDailyQuest(TypeDailyQuest typeQuest)
    {
        return ObscuredPrefs.GetBool("ClaimedDailyQuest" + (byte)typeQuest, false);
    }

    public bool IsClamedGiftDailyQuest(int id)
    {
        return ObscuredPrefs.GetBool("ClaimedGiftDailyQuest" + id, false);
    }

    /// <summary>
    /// The three quest getters pass no fallback. Like their setters, they cast the enum to byte so
    /// the key ends in its numeric value.
    /// </summary>
    public int GetProgressQuest(TypeProgressQuest typeQuest)
    {
        return ObscuredPrefs.GetInt("ProgressQuest" + (byte)typeQuest);
    }

    public int GetDailyQuest(TypeDailyQuest typeQuest)
    {
        return ObscuredPrefs.GetInt("DailyQuest" + (byte)typeQuest);
    }

    public int GetProgressDailyQuest(TypeDailyQuest typeQuest)
    {
        return ObscuredPrefs.GetInt("ProgressDailyQuest" + (byte)typeQuest);
    }

    public bool GetConditionUnlockSE(int id)
    {
        return ObscuredPrefs.GetBool("ConditionUnlockSE" + id , false);
    }

    public bool GetConditionUnlockAE(int id)
    {
        return ObscuredPrefs.GetBool("ConditionUnlockAE" + id, false);
    }

    public bool GetConditionUnlockSatellite(int id)
    {
        return ObscuredPrefs.GetBool("ConditionUnlockSatellite" + id, false);
    }

    public bool GetConditionUnlockShip(int id)
    {
        return ObscuredPrefs.GetBool("ConditionUnlock" + id , false);
    }

    /// <summary>
    /// Returns -1 until a selection is saved; the AE-left, AE-right and satellite selection getters
    /// use the same fallback.
    /// </summary>
    public int GetCurrentSESelect()
    {
        return ObscuredPrefs.GetInt("CurrentSE", -1);
    }

    public int GetCurrentPlayerSelect()
    {
        return ObscuredPrefs.GetInt("Player", 0);
    }

    public int GetCurrentAELeftSelect()
    {
        return ObscuredPrefs.GetInt("CurrentAELeft", -1);
    }

    public int GetCurrentAERightSelect()
    {
        return ObscuredPrefs.GetInt("CurrentAERight", -1);
    }

    public int GetCurrentSatelliteSelect()
    {
        return ObscuredPrefs.GetInt("CurrentSatellite", -1);
    }

    public int GetCurrentLevelSatellite(int id)
    {
        return ObscuredPrefs.GetInt("CurrentLevelSatellite" + id);
    }

    public int GetCurrentLevelSkillSatellite(int id)
    {
        return ObscuredPrefs.GetInt("CurrentLevlSkillStatellite" + id, 1);
    }

    /// <summary>
    /// Control type falls back to 1, and the skill position getter further down does the same.
    /// </summary>
    public int GetTypeController()
    {
        return ObscuredPrefs.GetInt("Control", 1);
    }

    public int GetRemainingCountCallBackShip(int id)
    {
        return ObscuredPrefs.GetInt("NumberRemainingShipCallBack" + id, 3);
    }

    /// <summary>
    /// Reads the keys SaveProgressMissionMode writes, with the mission index before the level; an
    /// unhandled mode gives false.
    /// </summary>
    public bool GetProgesstMissionMode(int level, TypeMode type, int indexMission)
    {
        switch (type)
        {
            case TypeMode.Easy:
                return ObscuredPrefs.GetBool("MissonEasy" + indexMission + level, false);
            case TypeMode.Normal:
                return ObscuredPrefs.GetBool("MissonNormal" + indexMission + level, false);
            case TypeMode.Heroeic:
                return ObscuredPrefs.GetBool("MissonHeroic" + indexMission + level, false);
            default:
                return false;
        }
    }

    /// <summary>
    /// Uses the same index-then-level order as the method above, but reads bools under the
    /// StarEasy, StarNormal and StarHeroic prefixes. For example, mission 2 of Normal level 15
    /// reads StarNormal215.
    /// </summary>
    public bool GetProgesstMissionModeConvert(int level, TypeMode type, int indexMission)
    {
        switch (type)
        {
            case TypeMode.Easy:
                return ObscuredPrefs.GetBool("StarEasy" + indexMission + level, false);
            case TypeMode.Normal:
                return ObscuredPrefs.GetBool("StarNormal" + indexMission + level, false);
            case TypeMode.Heroeic:
                return ObscuredPrefs.GetBool("StarHeroic" + indexMission + level, false);
            default:
                return false;
        }
    }

    public int GetBestScore(int idMode)
    {
        return ObscuredPrefs.GetInt("BestScore" + idMode, 0);
    }

    public int GetNumberCompletedLevel(int idLevel, int idMode)
    {
        return ObscuredPrefs.GetInt("InforLevel" + idLevel + idMode, 0);
    }

    public int GetPositionSkill()
    {
        return ObscuredPrefs.GetInt("PositionSkill", 1);
    }

    public bool GetClambDiamondFriend(string idUser)
    {
        return ObscuredPrefs.GetBool("ClambDiamondFriend" + idUser, false);
    }

    public string GetTimeCheckDailyPurchase()
    {
        return ObscuredPrefs.GetString("TimeDailyPurchase");
    } 

    /// <summary>
    /// Reads the Buy Success flag, which SaveNumberDayPremium clears for pack 11 once the premium
    /// day reaches 30.
    /// </summary>
    public bool GetPurchaseSuccessPack(int idPack)
    {
        return ObscuredPrefs.GetBool("Buy Success" + idPack , false);
    }

    public bool GetDoneTutorial(int idTut)
    {
        return ObscuredPrefs.GetBool("Tutorial" + idTut , false);
    }

    public int GetNumerDailyPremium()
    {
        return ObscuredPrefs.GetInt("Dailypremium",0);
    }

    public int GetNumberDailyPermanent()
    {
        return ObscuredPrefs.GetInt("DailyPermanent", 0);
    }

    public string GetTimeCheckDailyPremium()
    {
        return ObscuredPrefs.GetString("TimePremiumDaily", string.Empty);
    }

    public string GetTimeCheckDailyPermanent()
    {
        return ObscuredPrefs.GetString("TimePermanentDaily", string.Empty);
    }

    /// <summary>
    /// The fallback ServerConfig.PvpConfig.firstBonusPoint is an argument, so it is evaluated on
    /// every call. ServerConfig.PvpConfig must therefore be reachable even when a point value is
    /// already stored.
    /// </summary>
    public int GetPvpPoint()
    {
        return ObscuredPrefs.GetInt("PvpPoint", ServerConfig.PvpConfig.firstBonusPoint);
    }

    public int GetPvpMedal()
    {
        return ObscuredPrefs.GetInt("PvpMedal", 0);
    }

    public int GetWarMedal()
    {
        return ObscuredPrefs.GetInt("WarMedal", 0);
    }

    /// <summary>
    /// Returns -1 before any rank is saved, cast to PVPRank as is.
    /// </summary>
    public PVPRank GetPvpReceveivedGiftRank()
    {
        return (PVPRank)ObscuredPrefs.GetInt("PvpReceveivedGiftRank", -1);
    }

    public int GetPvpTotalTurn()
    {
        return ObscuredPrefs.GetInt("PvpTotalTurn", 0);
    }

    public int GetPvpWinTurn()
    {
        return ObscuredPrefs.GetInt("PvpWinTurn", 0);
    }

    /// <summary>
    /// Session getters for PvP and war both fall back to -1 until a session number is stored.
    /// </summary>
    public int GetPvpSession()
    {
        return ObscuredPrefs.GetInt("PvpSession", -1);
    }

    /// <summary>
    /// Falls back to true, so a player counts as playing PvP for the first time until
    /// SaveFirstTimePlayPvp stores false.
    /// </summary>
    public bool IsFirstTimePlayPvp()
    {
        return ObscuredPrefs.GetBool("PvpFirstTimePlay", true);
    }

    public bool IsBonusFirstTimePvp()
    {
        return ObscuredPrefs.GetBool("PvpIsBonusFirstTime", false);
    }

    public int GetNumberCouponOwendPvpShip(int idShip)
    {
        return ObscuredPrefs.GetInt("couponShipPvpOwned" + idShip);
    }

    public int GetWarSession()
    {
        return ObscuredPrefs.GetInt("WarSession", -1);
    }

    /// <summary>
    /// Falls back to the JSON text [], so an unsaved history parses to an empty list. Stored text
    /// of null parses to null.
    /// </summary>
    public List<int> GetWarTurns()
    {
        string jsonStr = ObscuredPrefs.GetString("WarTurns", "[]");

        return JsonConvert.DeserializeObject<List<int>>(jsonStr);
    }

    public bool GetClaimedOnlineReward(int idItem)
    {
        return ObscuredPrefs.GetBool("OnlineReward" + idItem);
    }

    public string GetTimeLoginInDay()
    {
        return ObscuredPrefs.GetString("DateTimeLogin", string.Empty);
    }

    public float GetTimeOnlineInDay()
    {
        return ObscuredPrefs.GetFloat("TimeOnline", 0);
    }

    public bool IsShowNotiPassZone(int idZone)
    {
        return ObscuredPrefs.GetBool("ShowNotiPassZone" + idZone,false);
    }

    public int GetLevelBoss(int idBoss)
    {
        return ObscuredPrefs.GetInt("ModeBoss" + idBoss, -1);
    }

    public int GetNumberBoosterPow()
    {
        return ObscuredPrefs.GetInt("BoosterPow", 0);
    }

    public int GetNumberBoosterHP()
    {
        return ObscuredPrefs.GetInt("BoosterHP", 0);
    }

    /// <summary>
    /// Endless level falls back to 1 and endless mode to 0.
    /// </summary>
    public int GetLevelModeEndlessPlay()
    {
        return ObscuredPrefs.GetInt("LevelEndlessSelect", 1);
    }

    public int GetTypeModeEndlessPlay()
    {
        return ObscuredPrefs.GetInt("ModeLevelEndless", 0);
    }

    public bool IsSavePointEndless()
    {
        return ObscuredPrefs.GetBool("SavePointEndless",false);
    }

    public int GetCoinEndless()
    {
        return ObscuredPrefs.GetInt("SaveCoinEndless",0);
    }

    public int GetScoreEndless()
    {
        return ObscuredPrefs.GetInt("SaveScoreEndless", 0);
    }

    public int GetNumberShieldIngameEndless()
    {
        return ObscuredPrefs.GetInt("NumberShieldIngameEndless", 0);
    }

    public int GetNumberBombIngameEndless()
    {
        return ObscuredPrefs.GetInt("NumberBombIngameEndless", 0);
    }

    public int GetRemainingCanBuyBombEndless()
    {
        return ObscuredPrefs.GetInt("RemainingBombCanBuyEndless",0);
    }

    public int GetRemainingCanBuyShieldEndless()
    {
        return ObscuredPrefs.GetInt("RemainingsShieldCanBuyEndless",0);
    }

    public int GetNumberBackupEndless()
    {
        return ObscuredPrefs.GetInt("numberBackupEndless", 0);
    }

    public int GetIdShipBackupEndless()
    {
        return ObscuredPrefs.GetInt("ShipbackupEndless", 0);
    }

    public bool IsBackupEndless()
    {
        return ObscuredPrefs.GetBool("IsBackupEndless", false);
    }

    public string GetTimeLoginModeBoss()
    {
        return ObscuredPrefs.GetString("CheckNewDayModeBoss",string.Empty);
    }

    /// <summary>
    /// Reads only the pref written by SetNumberTypeDeviceGun, with the same id, star, level, rare
    /// order; the in-memory list that setter also updates is not consulted.
    /// </summary>
    public int GetNumberTypeDeviceGun(int id, int star, int level, int rare)
    {
        return ObscuredPrefs.GetInt("DevicesGun" + id + star + level + rare, 0);
    }

    public int GetNumberTypeDeviceWing(int id, int star, int level, int rare)
    {
        return ObscuredPrefs.GetInt("DevicesWing" + id + star + level + rare, 0);
    }

    public int GetNumberTypeDeviceArmor(int id, int star, int level, int rare)
    {
        return ObscuredPrefs.GetInt("DevicesArmor" + id + star + level + rare, 0);
    }

    public string GetInfoDeviceEquipped(int idCell)
    {
        return ObscuredPrefs.GetString("DeviceEquipped" + idCell,string.Empty);
    }

    /// <summary>
    /// The GET region continues with paired setters and getters. Each pair must repeat its key
    /// string character for character, including spellings such as numSpinByDiamod.
    /// </summary>
    public void SetNumSpinByCoin(int num)
    {
        ObscuredPrefs.SetInt("NumSpinByCoin", num);
    }

    public int GetNumSpinByCoin()
    {
        return ObscuredPrefs.GetInt("NumSpinByCoin");
    }

    public void SetNumSpinByDiamod(int num)
    {
        ObscuredPrefs.SetInt("numSpinByDiamod", num);
    }

    public int GetNumSpinByDiamod()
    {
        return ObscuredPrefs.GetInt("numSpinByDiamod");
    }

    public void SetTimeLastSpinByVideo(string time)
    {
        ObscuredPrefs.SetString("TimeLastSpinByVideo", time);
    }

    public string GetTimeLastSpinByVideo()
    {
       return ObscuredPrefs.GetString("TimeLastSpinByVideo");
    }

    public void SetTimeLastSpinByFree(string time)
    {
        ObscuredPrefs.SetString("TimeLastSpinByFree", time);
    }

    public string GetTimeLastSpinByFree()
    {
        return ObscuredPrefs.GetString("TimeLastSpinByFree");
    }

    /// <summary>
    /// Big-event purchase time is stored under TimeLastBuyItem, shared by this getter and the
    /// setter below.
    /// </summary>
    public string GetTimeLastBuyItemBigEvent()
    {
        return ObscuredPrefs.GetString("TimeLastBuyItem");
    }

    public void SetTimeLastBuyItemBigEvent(string time)
    {
        ObscuredPrefs.SetString("TimeLastBuyItem", time);
    }

    public int GetNumTurnBuyItemEventInDay()
    {
        return ObscuredPrefs.GetInt("numTurnBuyItemEventInDay");
    }

    public void SetNumTurnBuyItemEventInDay(int turn)
    {
        ObscuredPrefs.SetInt("numTurnBuyItemEventInDay",turn);
    }

    public int GetAtkBonusDevice()
    {
        return ObscuredPrefs.GetInt("AtkBonusDevice", 0);
    }

    public int GetHpBonusDevice()
    {
        return ObscuredPrefs.GetInt("HpBonusDevice", 0);
    }

    /// <summary>
    /// Keeps one flag per level under the ProbabilityHackT2 prefix, false until set.
    /// </summary>
    public bool GetReciveHackT2(int level)
    {
        return ObscuredPrefs.GetBool("ProbabilityHackT2" + level);
    }

    public void SetReciveHackT2(int level, bool isRecive)
    {
        ObscuredPrefs.SetBool("ProbabilityHackT2" + level, isRecive);
    }

    /// <summary>
    /// Keeps one flag per reward index under the RewardEndlessRecive prefix.
    /// </summary>
    public bool IsReviceEpicEndless(int index)
    {
        return ObscuredPrefs.GetBool("RewardEndlessRecive" + index);
    }

    public void SetReciveEpicEndless(int index, bool isRecive)
    {
        ObscuredPrefs.SetBool("RewardEndlessRecive" + index, isRecive);
    }

    public int GetTotalTimeEndless()
    {
        return ObscuredPrefs.GetInt("TotalTimeEndless", 0);
    }

    public void SaveTotalTimeEndless(int time)
    {
        ObscuredPrefs.SetInt("TotalTimeEndless", time);
    }

    public void SetTimeLoginModeEndless(string time)
    {
        ObscuredPrefs.SetString("CheckNewDayModeEndless", time);
    }

    public string GetTimeLoginModeEndless()
    {
        return ObscuredPrefs.GetString("CheckNewDayModeEndless" , string.Empty);
    }

    /// <summary>
    /// The key is spelled FirtPlayOpenBoxDevice. IsFistOpenBoxDevice falls back to true, so each
    /// level counts as a first open until false is stored.
    /// </summary>
    public void SetFistOpenBoxDevice(int lvl, bool isFirst)
    {
        ObscuredPrefs.SetBool("FirtPlayOpenBoxDevice" + lvl, isFirst);
    }

    public bool IsFistOpenBoxDevice(int lvl)
    {
        return ObscuredPrefs.GetBool("FirtPlayOpenBoxDevice" + lvl, true);
    }

    public void SetNumberWatchVideo(int typeReward, int count)
    {
        ObscuredPrefs.SetInt("WatchVideoReward" + typeReward, count);
    }

    /// <summary>
    /// Returns 5 for a reward type that was never written.
    /// </summary>
    public int GetNumberWatchVideo(int typeReward)
    {
        return ObscuredPrefs.GetInt("WatchVideoReward" + typeReward, 5);
    }

    public int GetNumberCouponDeviceGuns(int id)
    {
        return ObscuredPrefs.GetInt("CouponDevicesGun" + id, 0);
    }

    /// <summary>
    /// The armor coupon key is spelled CouponDevicesAmor, and its setter repeats that spelling;
    /// guns and wings use CouponDevicesGun and CouponDevicesWing.
    /// </summary>
    public int GetNumberCouponDeviceArmor(int id)
    {
        return ObscuredPrefs.GetInt("CouponDevicesAmor" + id, 0);
    }

    public int GetNumberCouponDeviceWings(int id)
    {
        return ObscuredPrefs.GetInt("CouponDevicesWing" + id, 0);
    }

    public void SetNumberCouponDeviceGuns(int id, int count)
    {
        ObscuredPrefs.SetInt("CouponDevicesGun" + id , count);
    }

    public void SetNumberCouponDeviceArmor(int id, int count)
    {
        ObscuredPrefs.SetInt("CouponDevicesAmor" + id, count);
    }

    public void SetNumberCouponDeviceWings(int id, int count)
    {
        ObscuredPrefs.SetInt("CouponDevicesWing" + id , count);
    }

    /// <summary>
    /// The AE, SE and satellite PvP coupon getters pass no fallback, so the library default int
    /// applies until their setters run.
    /// </summary>
    public int GetNumberCouponOwendAEPvP(int id)
    {
        return ObscuredPrefs.GetInt("couponAEPvpOwned" + id);
    }

    public void SaveNumberCouponOwendAEPvP(int id,int count)
    {
         ObscuredPrefs.SetInt("couponAEPvpOwned" + id, count);
    }

    public int GetNumberCouponOwendSEPvP(int id)
    {
        return ObscuredPrefs.GetInt("couponSEPvpOwned" + id);
    }

    public void SaveNumberCouponOwendSEPvP(int id, int count)
    {
        ObscuredPrefs.SetInt("couponSEPvpOwned" + id, count);
    }

    public int GetNumberCouponOwendSatellitePvP(int id)
    {
        return ObscuredPrefs.GetInt("couponSatellitePvpOwned" + id);
    }

    public void SaveNumberCouponOwendSatellitePvP(int id, int count)
    {
        ObscuredPrefs.SetInt("couponSatellitePvpOwned" + id, count);
    }

    /// <summary>
    /// GetNumberExpandUpgradeShip returns 0 for a ship whose count was never stored.
    /// </summary>
    public int GetNumberExpandUpgradeShip(int idShip)
    {
        return ObscuredPrefs.GetInt("NumberExpandUpgrade" + idShip, 0);
    }

    public void SetNumberExpandUpgradeShip(int idShip, int count)
    {
        ObscuredPrefs.SetInt("NumberExpandUpgrade" + idShip, count);
    }

    /// <summary>
    /// The fallback reads the ship's typeRare from GameManager's level data and casts it to byte.
    /// Because it is an argument, it is evaluated on every call, so idShip must index
    /// listPlayerData even when a rare value is already stored.
    /// </summary>
    public int GetCurrentRareShip(int idShip)
    {
        return ObscuredPrefs.GetInt("CurrentRareShip" + idShip, (byte)GameManager.Instance.dataLevelPlayer.listPlayerData[idShip].typeRare);
    }

    public void SetCurrentRareShip(int idShip,int rare)
    {
        ObscuredPrefs.SetInt("CurrentRareShip" + idShip, rare);
    }

    /// <summary>
    /// The level and mode are appended with no separator, so level 3 mode 2 gives
    /// NumberReceiveFragShip32.
    /// </summary>
    public int GetNumberReceiveFragShip(int lvl, int mode)
    {
        return ObscuredPrefs.GetInt("NumberReceiveFragShip" + lvl + mode, 0);
    }

    public void SetNumberReceiveFragShip(int lvl, int mode, int count)
    {
        ObscuredPrefs.SetInt("NumberReceiveFragShip" + lvl + mode, count);
    }

    public void SetTimeLoginReceiveFragShip(string time)
    {
        ObscuredPrefs.SetString("CheckNewDayReceiveFragShip", time);
    }

    public string GetTimeLoginReceiveFragShip()
    {
        return ObscuredPrefs.GetString("CheckNewDayReceiveFragShip", string.Empty);
    }

    public int GetPunkin()
    {
        return ObscuredPrefs.GetInt("Punkin", 0);
    }

    /// <summary>
    /// Adds to the stored total by reading and then writing, with no clamping. A stored 7 with
    /// count 3 becomes 10, and count -3 would leave 4.
    /// </summary>
    public void AddPunkin(int count)
    {
        int currentPs = ObscuredPrefs.GetInt("Punkin");
        ObscuredPrefs.SetInt("Punkin", currentPs + count);
    }

    /// <summary>
    /// Casts the stored int to TypeVip, reading 0 when nothing was set. SetTypeVip takes a plain
    /// int, so the caller chooses the numeric value.
    /// </summary>
    public TypeVip GetTypeVip()
    {
       return (TypeVip)( ObscuredPrefs.GetInt("TypeVip", 0));
    }

    public void SetTypeVip(int type)
    {
        ObscuredPrefs.SetInt("TypeVip", type);
    }

    public int GetNumberDiamondsBought()
    {
        return ObscuredPrefs.GetInt("TotalDiamondsBuy", 0);
    }

    public void SetNumberDiamondsBought(int count)
    {
        ObscuredPrefs.SetInt("TotalDiamondsBuy", count);
    }

    public bool IsReceiveGiftVip(int typeVip)
    {
        return ObscuredPrefs.GetBool("ReceiveGiftVip" + typeVip, false);
    }

    public void SetReceiveGiftVip(int typeVip, bool isReceive)
    {
        ObscuredPrefs.SetBool("ReceiveGiftVip" + typeVip, isReceive);
    }

    /// <summary>
    /// The key is spelled TotolFreeOpenChest, and the setter below repeats it.
    /// </summary>
    public int GetQuantityFreeOpenChest(int typeChest)
    {
        return ObscuredPrefs.GetInt("TotolFreeOpenChest" + typeChest, 0);       
    }

    public void SetQuantityFreeOpenChest(int type, int quantity)
    {
        ObscuredPrefs.SetInt("TotolFreeOpenChest" + type, quantity);
    }

    /// <summary>
    /// Device type and rare are appended with no separator, so type 2 rare 3 gives
    /// PercentLuckyCombie23.
    /// </summary>
    public int GetPercentLuckyCombine(int typeDevice, int rare)
    {
        return ObscuredPrefs.GetInt("PercentLuckyCombie" + typeDevice + rare, 0);
    }

    public void SetPercentLuckyCombine(int typeDevice, int rare, int percent)
    {
        ObscuredPrefs.SetInt("PercentLuckyCombie" + typeDevice + rare, percent);
    }

    public bool GetClaimedWarZoneReward(int idItem)
    {
        return ObscuredPrefs.GetBool("WarZoneReward" + idItem);
    }

    public void SetClaimedWarZoneReward(int idItem, bool isClaim)
    {
        ObscuredPrefs.SetBool("WarZoneReward" + idItem, isClaim);
    }

    /// <summary>
    /// Pack list data is stored as one opaque string; the getters return an empty string when
    /// nothing has been stored.
    /// </summary>
    public void SetDataListPackIAPNew(string data)
    {
        ObscuredPrefs.SetString("PackIapNew", data);
    }

    public void SetDataListPackIAPNewOneTimeOffer(string data)
    {
        ObscuredPrefs.SetString("PackIapNewOneTimeOffer", data);
    }

    public string GetDataListPackIAPNew()
    {
        return ObscuredPrefs.GetString("PackIapNew", string.Empty);
    }

    public string GetDataListPackIAPNewOneTimeOffer()
    {
        return ObscuredPrefs.GetString("PackIapNewOneTimeOffer", string.Empty);
    }

    public string GetIdPackX2()
    {
        return ObscuredPrefs.GetString("IdPackX2", string.Empty);
    }

    public void SetIdPackX2(string listIdPackX2)
    {
        ObscuredPrefs.SetString("IdPackX2", listIdPackX2);
    }

    /// <summary>
    /// Per-pack flags use CheckBuyIAP plus the id. The diamond flag below uses the bare CheckBuyIAP
    /// key, which is a separate entry because it has no id suffix.
    /// </summary>
    public void SetBuyPackIAP(int idPack, bool isBought)
    {
        ObscuredPrefs.SetBool("CheckBuyIAP" + idPack, isBought);
    }

    public bool GetBuyPackIAP(int idPack)
    {
        return ObscuredPrefs.GetBool("CheckBuyIAP" + idPack, false);
    }

    public bool CheckBuyIAPDiamond()
    {
        return ObscuredPrefs.GetBool("CheckBuyIAP"  , false);
    }

    public void SetBuyDiamond(bool isBought)
    {
        ObscuredPrefs.SetBool("CheckBuyIAP" , isBought);
    }

    /// <summary>
    /// Returns -1 until a count has been stored.
    /// </summary>
    public int GetNumberBuyIAPNew()
    {
        return ObscuredPrefs.GetInt("NumberIAPNew", -1);
    }

    public void SetNumberBuyIAPNew(int count)
    {
        ObscuredPrefs.SetInt("NumberIAPNew", count);
    }

    public void SetTimeCheckShopIAPNoBuy(string time)
    {
        ObscuredPrefs.SetString("TimeResetShopIAPNoBuy", time);
    }

    public string GetTimeCheckShopIAPNoBuy()
    {
        return ObscuredPrefs.GetString("TimeResetShopIAPNoBuy", string.Empty);
    }

    public void SetTimeCheckShopIAPBought(string time)
    {
        ObscuredPrefs.SetString("TimeResetShopIAPBought", time);
    }

    public string GetTimeCheckShopIAPBought()
    {
        return ObscuredPrefs.GetString("TimeResetShopIAPBought", string.Empty);
    }

    /// <summary>
    /// One-time offer flags use their own CheckBuyIAPOneTime prefix, separate from the CheckBuyIAP
    /// per-pack flags.
    /// </summary>
    public void SetBuyPackIAPOneTime(int idPack, bool isBought)
    {
        ObscuredPrefs.SetBool("CheckBuyIAPOneTime" + idPack, isBought);
    }

    public bool GetBuyPackIAPOneTime(int idPack)
    {
        return ObscuredPrefs.GetBool("CheckBuyIAPOneTime" + idPack , false);
    }

    public void SetTimeLoginShopIap(string timeLogin)
    {
        ObscuredPrefs.SetString("CheckTimeLoginIapNew" , timeLogin);
    }

    public string GetTimeLoginShopIap()
    {
        return ObscuredPrefs.GetString("CheckTimeLoginIapNew" ,string.Empty);
    }

    /// <summary>
    /// The reset-offer id and the X2-offer id are independent ints, and each reads 0 until set.
    /// </summary>
    public void SetIdResetOneTimeOffer(int id)
    {
        ObscuredPrefs.SetInt("CheckResetOneTimeOffer" , id);
    }

    public int GetIdResetOneTimeOffer()
    {
        return ObscuredPrefs.GetInt("CheckResetOneTimeOffer" ,0);
    }

    public void SetIdChangeX2Offer(int id)
    {
        ObscuredPrefs.SetInt("CheckChangeX2Offer" , id);
    }

    public int GetIdChangeX2Offer()
    {
        return ObscuredPrefs.GetInt("CheckChangeX2Offer" ,0);
    }
    #endregion
}
