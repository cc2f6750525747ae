/*
 * Captures the player's local progress into a snapshot of public fields and later writes such a
 * snapshot back into local storage. Init reads from PlayerDataManager and GameManager.profileUser
 * into the fields, then calls its device, coupon, ship evolution and VIP helpers. SynData goes the
 * other way: it wipes per-level mode, star and mission data with ResetData, writes every field
 * back, and ends with the device, evolution, VIP and war-zone helpers. Both directions use the
 * same index layouts, so each capture loop must stay in step with its restore loop.
 */
using System;
using System.Collections.Generic;
using SkyForce;
using UnityEngine;

/// <summary>
/// The public fields are the snapshot itself. Arrays are indexed by type id or by level number as
/// Init fills them, and SynData reads them back with the same indexes, so a snapshot built by Init
/// is the input SynData expects.
/// </summary>
public class DataSyncClient
{
    public string name;
    public int coin;
    public int diamond;
    public int pvpMedal;
    public int pvpPoint;
    public int pvpTotalTurn;
    public int pvpWinTurn;
    public bool pvpIsBonusFirstTime;
    public int pvpSeason;
    public int energy;
    public int levelReached;
    public int bomb;
    public int shield;
    public int gear;
    public int nut;
    public int gas;

    public int dailyBonusCount;
    
    /// <summary>
    /// Restored only when non-empty; a null or empty value leaves the locally stored login time as
    /// it is.
    /// </summary>
    public string timeLogin;
    
    /// <summary>
    /// Restored under the same rule as timeLogin: a null or empty value keeps the local permanent
    /// daily timer.
    /// </summary>
    public string timePermanent;

    /// <summary>
    /// Indexed by level number. Init sizes it to levelReached and fills indexes 1 to
    /// levelReached-1, so index 0 stays null.
    /// </summary>
    public DataLevelSync[] dataLevelSync;

    /// <summary>
    /// Holds only ships whose upgrade level is above zero, packed from index 0 in ascending ship
    /// type order; typeShip records which ship each entry is.
    /// </summary>
    public DataShipSync[] dataShipSync;

    /// <summary>
    /// Packed like dataShipSync, but allocated only when the profile's count is above zero;
    /// otherwise the field is not reassigned, and SynData skips it when null.
    /// </summary>
    public DataSupportSync[] dataAESync;
    public DataSupportSync[] dataSESync;
    /// <summary>
    /// Same packing as dataAESync, with a skill level stored per satellite.
    /// </summary>
    public DataSatelliteSync[] dataSatelliteSync;

    /// <summary>
    /// One entry per quest in the progress quest config, in config order.
    /// </summary>
    public DataProgressQuestSync[] dataProgressQuest;

    /// <summary>
    /// In both Init and SynData, a premium count from 1 to 29 marks pack id 11 as purchased, and
    /// any positive permanent count marks pack id 13.
    /// </summary>
    public int numerDailyPremium;
    public int numerDailyPermanent;
    
    /// <summary>
    /// Each fragment list has one entry per item index, from 0 up to the matching total in
    /// profileUser, with type set to that index.
    /// </summary>
    public List<DataFragment> fragments;
    public List<DataFragment> fragmentsAE;
    public List<DataFragment> fragmentsSE;
    public List<DataFragment> fragmentsSatellite;
    public int progressStarBoxReward;
    public bool isFree;
    /// <summary>
    /// InitDevice captures one string for each of six device slots. On restore, SyncDataDevice
    /// writes an empty string to each of those six slots.
    /// </summary>
    public string[] dataDeviceEquipped;
    public int numPackBeginner;

    #region Data Device

    /// <summary>
    /// Flat device count arrays. The gun array's length picks the restore layout in SyncDataDevice:
    /// 150 entries or fewer use the old layout, and longer arrays use the current one.
    /// </summary>
    public int[] listCountDeviceGun;
    public int[] listCountDeviceWing;
    public int[] listCountDeviceArmor;
    /// <summary>
    /// Length threshold for the old layout. It matches 5 levels × 10 stars × 3 types, the slots one
    /// rarity covers in SyncDataDeviceOldVersion.
    /// </summary>
    private const int countDeviceOldVersion = 150;
    /// <summary>
    /// Number of device types walked per star in the old layout.
    /// </summary>
    private const int countTypeDeviceOldVersion = 3;
    /// <summary>
    /// SyncDataDevice sets this before either layout routine runs; only the old layout reads it.
    /// </summary>
    private int countTypeDevice;
    /// <summary>
    /// Coupon counts per device index. InitCouponDevice sizes all three arrays from the
    /// TypeGunDevices count.
    /// </summary>
    public int[] dataNumberCouponGun;
    public int[] dataNumberCouponWing;
    public int[] dataNumberCouponArmor;
    
    #endregion

    #region SpendDiamond

    /// <summary>
    /// Both arrays are indexed by ship type, from 0 to totalShip-1.
    /// </summary>
    public int[] numberEvoleShip;
    public int[] rareEvoleShip;

    #endregion
    
    #region vip

    public int typeVip;
    public int totalDiamondBought;
    /// <summary>
    /// Fixed sizes that InitVip and SyncDataVip both assume: two free chest counters and nine VIP
    /// gift flags.
    /// </summary>
    public int[] totalFreeOpenChest;
    public bool[] listCheckReceiveGift;
    /// <summary>
    /// Four war-zone reward claim flags, indexed by reward.
    /// </summary>
    public bool[] isReceiveGiftWarZone;

    #endregion
    
    #region War zone

    public int warSession;
    public int warMedal;
    /// <summary>
    /// When this is null, SynData does not restore war data; it sets war session to -1, medal to 0
    /// and turns to an empty list.
    /// </summary>
    public List<int> warTurns;
    
    #endregion

    /// <summary>
    /// One slot per name in TypeSkillPassive, so every captured ship gets a skill array of this
    /// length.
    /// </summary>
    private int numMaxSkillPassiveShip = Enum.GetNames(typeof(TypeSkillPassive)).Length;

    private DataFragment AddFragment(int id, int num)
    {
        return new DataFragment {type = id, numFragment = num};
    }


    /// <summary>
    /// Clears the stored mode, star counts and all three mission flags for each difficulty on
    /// levels 1 to MaxLevelMap-1. SynData then rewrites only levels 1 to levelReached-1, so any
    /// higher levels end at zero.
    /// </summary>
    private void ResetData()
    {
        for (int i = 1; i < Singleton<GameManager>.Instance.dataPlayer.MaxLevelMap; i++)
        {
            Singleton<PlayerDataManager>.Instance.SaveMode(i, 0);

            //easy
            Singleton<PlayerDataManager>.Instance.SaveStarMode(i, TypeMode.Easy, 0);
            //normal
            Singleton<PlayerDataManager>.Instance.SaveStarMode(i, TypeMode.Normal, 0);
            //heroeic
            Singleton<PlayerDataManager>.Instance.SaveStarMode(i, TypeMode.Heroeic, 0);

            //easy
            Singleton<PlayerDataManager>.Instance.SaveProgressMissionMode(i, TypeMode.Easy, (int) TypeMission.One,
                false);
            Singleton<PlayerDataManager>.Instance.SaveProgressMissionMode(i, TypeMode.Easy, (int) TypeMission.Two,
                false);
            Singleton<PlayerDataManager>.Instance.SaveProgressMissionMode(i, TypeMode.Easy, (int) TypeMission.Three,
                false);
            //normal
            Singleton<PlayerDataManager>.Instance.SaveProgressMissionMode(i, TypeMode.Normal, (int) TypeMission.One,
                false);
            Singleton<PlayerDataManager>.Instance.SaveProgressMissionMode(i, TypeMode.Normal, (int) TypeMission.Two,
                false);
            Singleton<PlayerDataManager>.Instance.SaveProgressMissionMode(i, TypeMode.Normal, (int) TypeMission.Three,
                false);
            //heroeic
            Singleton<PlayerDataManager>.Instance.SaveProgressMissionMode(i, TypeMode.Heroeic, (int) TypeMission.One,
                false);
            Singleton<PlayerDataManager>.Instance.SaveProgressMissionMode(i, TypeMode.Heroeic, (int) TypeMission.Two,
                false);
            Singleton<PlayerDataManager>.Instance.SaveProgressMissionMode(i, TypeMode.Heroeic, (int) TypeMission.Three,
                false);
        }
    }

    /// <summary>
    /// Fills every snapshot field from local storage. It is not read-only: a premium or permanent
    /// daily count can also mark pack ids 11 or 13 as purchased in storage. The device, coupon,
    /// evolution and VIP helpers run last.
    /// </summary>
    public void Init()
    {
        numPackBeginner = Singleton<PlayerDataManager>.Instance.GetNumPackPurchaseSuccess(IdPackIap.Beginner_Pack);
        energy = Singleton<PlayerDataManager>.Instance.GetEnergy();

        isFree = Singleton<PlayerDataManager>.Instance.GetFreeChangeProfile();
        
        fragments = new List<DataFragment>();
        // Adds an entry for every ship index, owned or not, so a count of zero is captured too.
        for (int i = 0; i < Singleton<GameManager>.Instance.profileUser.totalShip; i++)
        {
            fragments.Add(AddFragment(i, Singleton<PlayerDataManager>.Instance.GetNumberCouponOwendPvpShip(i)));
        }

        fragmentsAE = new List<DataFragment>();
        for (int i = 0; i < Singleton<GameManager>.Instance.profileUser.totalEquipment; i++)
        {
            fragmentsAE.Add(AddFragment(i, Singleton<PlayerDataManager>.Instance.GetNumberCouponOwendAEPvP(i)));
        }
        
        fragmentsSE = new List<DataFragment>();
        for (int i = 0; i < Singleton<GameManager>.Instance.profileUser.totalSlide; i++)
        {
            fragmentsSE.Add(AddFragment(i, Singleton<PlayerDataManager>.Instance.GetNumberCouponOwendSEPvP(i)));
        }

        fragmentsSatellite = new List<DataFragment>();
        for (int i = 0; i < Singleton<GameManager>.Instance.profileUser.totalSatellite; i++)
        {
            // Built inline in the same shape AddFragment produces.
            fragmentsSatellite.Add(new DataFragment()
            {
                type = (int)i,
                numFragment = Singleton<PlayerDataManager>.Instance.GetNumberCouponOwendSatellitePvP(i)
            });
        }
        
        numerDailyPremium = Singleton<PlayerDataManager>.Instance.GetNumerDailyPremium();
        // For example, a count of 5 marks the pack, while 0 or 30 leave it alone.
        if (numerDailyPremium > 0 && numerDailyPremium < 30)
        {
            Singleton<PlayerDataManager>.Instance.SaveIdPackPurchaseSuccess(11, true);
        }
        
        numerDailyPermanent = Singleton<PlayerDataManager>.Instance.GetNumberDailyPermanent();
        if (numerDailyPermanent > 0)
        {
            Singleton<PlayerDataManager>.Instance.SaveIdPackPurchaseSuccess(13, true);
        }
        
        // Name, currencies, PvP and war values come from profileUser; most other values come from
        // PlayerDataManager.
        name = Singleton<GameManager>.Instance.profileUser.username;
        coin = Singleton<GameManager>.Instance.profileUser.GetCoin();
        diamond = Singleton<GameManager>.Instance.profileUser.GetDiamond();

        pvpMedal = Singleton<GameManager>.Instance.profileUser.GetPvPMedal();
        pvpPoint = Singleton<GameManager>.Instance.profileUser.GetPvpPoint();
        pvpTotalTurn = Singleton<GameManager>.Instance.profileUser.GetPvpTotalTurn();
        pvpWinTurn = Singleton<GameManager>.Instance.profileUser.GetPvpWinTurn();
        pvpIsBonusFirstTime = Singleton<GameManager>.Instance.profileUser.IsBonusFirstTimePvp();        
        pvpSeason = Singleton<GameManager>.Instance.profileUser.GetPvpSessionNumber();
        
        warMedal = Singleton<GameManager>.Instance.profileUser.GetWarMedal();
        warSession = Singleton<GameManager>.Instance.profileUser.GetWarSessionNumber();
        warTurns = Singleton<GameManager>.Instance.profileUser.GetWarTurns();

        // Fixed at four flags, the same four that SyncDataRewardZone writes back.
        isReceiveGiftWarZone = new bool[4];
        
        for (int i = 0; i < 4; i++)
        {
            isReceiveGiftWarZone[i] = Singleton<PlayerDataManager>.Instance.GetClaimedWarZoneReward(i);
        }

        levelReached = Singleton<PlayerDataManager>.Instance.GetLevelReached();
        bomb = Singleton<GameManager>.Instance.profileUser.GetBomb();
        shield = Singleton<GameManager>.Instance.profileUser.GetShield();
        nut = Singleton<GameManager>.Instance.profileUser.GetNut();
        gas = Singleton<GameManager>.Instance.profileUser.GetGas();
        gear = Singleton<GameManager>.Instance.profileUser.GetMaterialGear();
        dailyBonusCount = Singleton<PlayerDataManager>.Instance.GetDailyBonusCount();

        // Sized to levelReached so level numbers index it directly. With levelReached 4, indexes 1
        // to 3 are filled and index 0 stays null, which GetStar allows for.
        dataLevelSync = new DataLevelSync[levelReached];

        timeLogin = Singleton<PlayerDataManager>.Instance.GetTimeLogin();
        timePermanent = Singleton<PlayerDataManager>.Instance.GetTimeCheckDailyPermanent();
        

        for (int i = 1; i < levelReached; i++)
        {
            dataLevelSync[i] = new DataLevelSync();
            // These arrays must exist before SyncLevelToCloud writes into them; their three slots
            // map to TypeMission One, Two and Three.
            dataLevelSync[i].missionModeEasy = new bool[3];
            dataLevelSync[i].missionModeNormal = new bool[3];
            dataLevelSync[i].missionModeHeroeic = new bool[3];

            dataLevelSync[i].starModeEasy = Singleton<PlayerDataManager>.Instance.GetStarMode(i, TypeMode.Easy);
            dataLevelSync[i].starModeNormal = Singleton<PlayerDataManager>.Instance.GetStarMode(i, TypeMode.Normal);
            dataLevelSync[i].starModeHeroeic = Singleton<PlayerDataManager>.Instance.GetStarMode(i, TypeMode.Heroeic);


            // Each call fills only the mission array of its own mode.
            SyncLevelToCloud(dataLevelSync[i], TypeMode.Easy, i);
            SyncLevelToCloud(dataLevelSync[i], TypeMode.Normal, i);
            SyncLevelToCloud(dataLevelSync[i], TypeMode.Heroeic, i);
        }

        // One write cursor shared by the ship, AE, SE and satellite packing loops; it is reset to
        // 0 before each later loop.
        int numOwnerShip = 0;

        // Sized by numShip but filled by scanning all totalShip types, so numShip is assumed to
        // equal the number of types with an upgrade level above zero. For example, totalShip 10
        // with three upgraded types fills entries 0 to 2.
        dataShipSync = new DataShipSync[Singleton<GameManager>.Instance.profileUser.numShip];

        for (int i = 0; i < Singleton<GameManager>.Instance.profileUser.totalShip; i++)
        {
            int currentLevelUpGradeShip = Singleton<PlayerDataManager>.Instance.GetCurrentLevelShipUpgrade(i);

            // An upgrade level of zero counts as not owned, so that ship is left out of the packed
            // array.
            if (currentLevelUpGradeShip > 0)
            {
                dataShipSync[numOwnerShip] = new DataShipSync();
                dataShipSync[numOwnerShip].skin = Singleton<PlayerDataManager>.Instance.GetSkinShip(i);
                dataShipSync[numOwnerShip].typeShip = i;
                dataShipSync[numOwnerShip].levelUpGradeShip = currentLevelUpGradeShip;

                dataShipSync[numOwnerShip].levelUpGradeSkill = new int[numMaxSkillPassiveShip];
                for (int j = 0; j < numMaxSkillPassiveShip; j++)
                {
                    dataShipSync[numOwnerShip].levelUpGradeSkill[j] =
                        Singleton<PlayerDataManager>.Instance.GetCurrentLevelSkillPassiveShip(i, j);
                }

                numOwnerShip++;
            }
        }

        // With no AE, dataAESync keeps its current value; SynData restores it only when it is
        // non-null.
        if (Singleton<GameManager>.Instance.profileUser.numAE > 0)
        {
            numOwnerShip = 0;

            dataAESync = new DataSupportSync[Singleton<GameManager>.Instance.profileUser.numAE];

            for (int i = 0; i < Singleton<GameManager>.Instance.profileUser.totalEquipment; i++)
            {
                int currentLevelUpGradeAE = Singleton<PlayerDataManager>.Instance.GetCurrentLevelAE(i);

                if (currentLevelUpGradeAE > 0)
                {
                    dataAESync[numOwnerShip] = new DataSupportSync();
                    dataAESync[numOwnerShip].type = i;
                    dataAESync[numOwnerShip].levelUpGrade = currentLevelUpGradeAE;


                    numOwnerShip++;
                }
            }
        }


        if (Singleton<GameManager>.Instance.profileUser.numSE > 0)
        {
            numOwnerShip = 0;

            dataSESync = new DataSupportSync[Singleton<GameManager>.Instance.profileUser.numSE];

            for (int i = 0; i < Singleton<GameManager>.Instance.profileUser.totalSlide; i++)
            {
                int currentLevelUpGradeSE = Singleton<PlayerDataManager>.Instance.GetCurrentLevelSE(i);

                if (currentLevelUpGradeSE > 0)
                {
                    dataSESync[numOwnerShip] = new DataSupportSync();
                    dataSESync[numOwnerShip].type = i;
                    dataSESync[numOwnerShip].levelUpGrade = currentLevelUpGradeSE;


                    numOwnerShip++;
                }
            }
        }

        if (Singleton<GameManager>.Instance.profileUser.numSatellite > 0)
        {
            numOwnerShip = 0;

            dataSatelliteSync = new DataSatelliteSync[Singleton<GameManager>.Instance.profileUser.numSatellite];

            for (int i = 0; i < Singleton<GameManager>.Instance.profileUser.totalSatellite; i++)
            {
                // The skill level is read for every satellite, but it is stored only for
                // satellites whose upgrade level is above zero.
                int currentLevelUpGradeSatellite =
                    Singleton<PlayerDataManager>.Instance.GetCurrentLevelSatellite(i);
                int currentLevelUpGradeSkillSatellite =
                    Singleton<PlayerDataManager>.Instance.GetCurrentLevelSkillSatellite(i);
                if (currentLevelUpGradeSatellite > 0)
                {
                    dataSatelliteSync[numOwnerShip] = new DataSatelliteSync();
                    dataSatelliteSync[numOwnerShip].type = i;
                    dataSatelliteSync[numOwnerShip].levelUpGrade = currentLevelUpGradeSatellite;
                    dataSatelliteSync[numOwnerShip].levelSkill = currentLevelUpGradeSkillSatellite;
                    numOwnerShip++;
                }
            }
        }

        List<ElementProgressQuestData> listQuestProgress =
            Singleton<GameManager>.Instance.progressQuestDataConfig.listData;

        dataProgressQuest = new DataProgressQuestSync[listQuestProgress.Count];

        for (int i = 0; i < listQuestProgress.Count; i++)
        {
            bool isClaimed =
                Singleton<PlayerDataManager>.Instance.IsClamedProgressQuest(listQuestProgress[i].typeQuest);
            dataProgressQuest[i] = new DataProgressQuestSync();
            dataProgressQuest[i].isClaimed = isClaimed;
            // Stored as a byte and cast back to TypeProgressQuest in SynData, so quest type values
            // must fit in 0 to 255.
            dataProgressQuest[i].type = (byte) listQuestProgress[i].typeQuest;
            dataProgressQuest[i].progress =
                Singleton<PlayerDataManager>.Instance.GetProgressQuest(listQuestProgress[i].typeQuest);
        }

        progressStarBoxReward = Singleton<PlayerDataManager>.Instance.GetProgressStarReward();

        InitDevice();
        InitCouponDevice();
        InitNumberExpandLvlShip();
        InitVip();
    }

    /// <summary>
    /// Writes a snapshot back into local storage. ResetData runs first, so stale per-level data is
    /// cleared before levels 1 to levelReached-1 are rewritten. It expects dataLevelSync to have
    /// non-null entries for those levels and dataShipSync to be non-null. The AE, SE, satellite,
    /// fragment, war-zone and helper sections check for null and are skipped when their data is
    /// absent.
    /// </summary>
    public void SynData()
    {
        ResetData();

        // The beginner pack purchase count is restored through the dark pack save method, keyed by
        // Beginner_Pack.
        Singleton<PlayerDataManager>.Instance.SaveNumPackPurchaseSuccessDarkPack(numPackBeginner,
            IdPackIap.Beginner_Pack);
        Singleton<PlayerDataManager>.Instance.SaveEnergy(energy);
        
        Singleton<PlayerDataManager>.Instance.SaveUseName(name);
        Singleton<PlayerDataManager>.Instance.SaveCoin(coin);
        Singleton<PlayerDataManager>.Instance.SaveDiamond(diamond);
        Singleton<PlayerDataManager>.Instance.SavePvpMedal(pvpMedal);
        Singleton<PlayerDataManager>.Instance.SavePvpPoint(pvpPoint);
        Singleton<PlayerDataManager>.Instance.SavePvpTotalTurn(pvpTotalTurn);
        Singleton<PlayerDataManager>.Instance.SavePvpWinTurn(pvpWinTurn);

        Singleton<PlayerDataManager>.Instance.SaveLevelReached(levelReached);
        Singleton<PlayerDataManager>.Instance.SaveBomb(bomb);
        Singleton<PlayerDataManager>.Instance.SaveShield(shield);
        Singleton<PlayerDataManager>.Instance.SaveMaterialGear(gear);
        Singleton<PlayerDataManager>.Instance.SaveNut(nut);
        Singleton<PlayerDataManager>.Instance.SaveGas(gas);

        Singleton<PlayerDataManager>.Instance.SaveNumberDayPremium(numerDailyPremium);
        if (numerDailyPremium > 0 && numerDailyPremium < 30)
        {
            Singleton<PlayerDataManager>.Instance.SaveIdPackPurchaseSuccess(11, true);
        }

        if (numerDailyPermanent > 0)
        {
            Singleton<PlayerDataManager>.Instance.SaveIdPackPurchaseSuccess(13, true);
        }
        Singleton<PlayerDataManager>.Instance.SaveNumberDayPermanent(numerDailyPermanent);
        if (!string.IsNullOrEmpty(timePermanent))
        {
            Singleton<PlayerDataManager>.Instance.SaveTimePermanentDaily(timePermanent);
        }

        Singleton<PlayerDataManager>.Instance.SaveBonusFirstTimePvp(pvpIsBonusFirstTime);
        Singleton<PlayerDataManager>.Instance.SavePvpSession(pvpSeason);

        // War data is restored only as a set; a null turns list resets all three values instead.
        if (warTurns != null)
        {
            Singleton<PlayerDataManager>.Instance.SaveWarSession(warSession);
            Singleton<PlayerDataManager>.Instance.SaveWarMedal(warMedal);
            Singleton<PlayerDataManager>.Instance.SaveWarTurns(warTurns);
        }
        else
        {
            Singleton<PlayerDataManager>.Instance.SaveWarSession(-1);
            Singleton<PlayerDataManager>.Instance.SaveWarMedal(0);
            Singleton<PlayerDataManager>.Instance.SaveWarTurns(new List<int>());
        }

        if (!String.IsNullOrEmpty(timeLogin))
        {
            Singleton<PlayerDataManager>.Instance.SaveTimeLogin(timeLogin);
        }

        Singleton<PlayerDataManager>.Instance.SaveDailyBonusCount(dailyBonusCount);

        for (int i = 1; i < levelReached; i++)
        {
            SyncDataLevel(i, TypeMode.Easy, dataLevelSync[i]);
            SyncDataLevel(i, TypeMode.Normal, dataLevelSync[i]);
            SyncDataLevel(i, TypeMode.Heroeic, dataLevelSync[i]);

            // A mode with any stars is saved as completed, with mode index 0 for easy, 1 for
            // normal and 2 for heroic, and a fixed last argument of 2.
            if (dataLevelSync[i].starModeEasy > 0)
            {
                Singleton<PlayerDataManager>.Instance.SaveNumberCompletedLevel(i, 0, 2);
            }

            if (dataLevelSync[i].starModeNormal > 0)
            {
                Singleton<PlayerDataManager>.Instance.SaveNumberCompletedLevel(i, 1, 2);
            }

            if (dataLevelSync[i].starModeHeroeic > 0)
            {
                Singleton<PlayerDataManager>.Instance.SaveNumberCompletedLevel(i, 2, 2);
            }

            Singleton<PlayerDataManager>.Instance.SaveStarMode(i, TypeMode.Easy, dataLevelSync[i].starModeEasy);
            Singleton<PlayerDataManager>.Instance.SaveStarMode(i, TypeMode.Normal, dataLevelSync[i].starModeNormal);
            Singleton<PlayerDataManager>.Instance.SaveStarMode(i, TypeMode.Heroeic, dataLevelSync[i].starModeHeroeic);

            // The mode value follows the highest difficulty that has stars: heroic or normal stars
            // give 2, easy stars alone give 1, and no stars leaves the 0 written by ResetData. For
            // example, stars 3/1/0 save mode 2, and 2/0/0 save mode 1.
            if (dataLevelSync[i].starModeHeroeic > 0)
            {
                Singleton<PlayerDataManager>.Instance.SaveMode(i, 2);
            }
            else if (dataLevelSync[i].starModeNormal > 0)
            {
                Singleton<PlayerDataManager>.Instance.SaveMode(i, 2);
            }
            else if (dataLevelSync[i].starModeEasy > 0)
            {
                Singleton<PlayerDataManager>.Instance.SaveMode(i, 1);
            }
        }

        // Restores each packed ship by its typeShip, not by its array index. The length of each
        // ship's skill array sets how many passive skills are written.
        for (int i = 0; i < dataShipSync.Length; i++)
        {
            Singleton<PlayerDataManager>.Instance.SetCurrentLevelUpgradeShip(dataShipSync[i].typeShip,
                dataShipSync[i].levelUpGradeShip);

            for (int j = 0; j < dataShipSync[i].levelUpGradeSkill.Length; j++)
            {
                Singleton<PlayerDataManager>.Instance.SetCurrentLevelSkillPassiveShip(dataShipSync[i].typeShip, j,
                    dataShipSync[i].levelUpGradeSkill[j]);
            }

            Singleton<PlayerDataManager>.Instance.SetSkinShip(dataShipSync[i].typeShip, dataShipSync[i].skin);
        }

        if (dataAESync != null)
        {
            for (int i = 0; i < dataAESync.Length; i++)
            {
                Singleton<PlayerDataManager>.Instance.SetCurrentLevelAE(dataAESync[i].type,
                    dataAESync[i].levelUpGrade);
            }
        }

        if (dataSESync != null)
        {
            for (int i = 0; i < dataSESync.Length; i++)
            {
                Singleton<PlayerDataManager>.Instance.SetCurrentLevelSE(dataSESync[i].type, dataSESync[i].levelUpGrade);
            }
        }

        if (dataSatelliteSync != null)
        {
            for (int i = 0; i < dataSatelliteSync.Length; i++)
            {
                Singleton<PlayerDataManager>.Instance.SaveCurrentLevelSatellite(dataSatelliteSync[i].type,
                    dataSatelliteSync[i].levelUpGrade);
                // A skill level of zero is not written, so the stored satellite skill level stays
                // as it was.
                if (dataSatelliteSync[i].levelSkill > 0)
                {
                    Singleton<PlayerDataManager>.Instance.SaveCurrentLevelSkillSatellite(
                        dataSatelliteSync[i].type, dataSatelliteSync[i].levelSkill);
                }
            }
        }

        // Restores the claimed flag and progress of every captured quest, keyed by quest type.
        for (int i = 0; i < dataProgressQuest.Length; i++)
        {
            Singleton<PlayerDataManager>.Instance.SetClamedProgressQuest((TypeProgressQuest) dataProgressQuest[i].type,
                dataProgressQuest[i].isClaimed);
            Singleton<PlayerDataManager>.Instance.SetProgressQuest((TypeProgressQuest) dataProgressQuest[i].type,
                dataProgressQuest[i].progress);
        }

        // Each unlock group is granted only when levelReached is strictly above its
        // TypeLevelFirstUnlock value; reaching exactly the threshold does not grant it.
        if (levelReached > (int) TypeLevelFirstUnlock.UnlockShip2)
        {
            Singleton<PlayerDataManager>.Instance.SetConditionToUnlockShip((int) TypeShip.UW_01_B2, true);
        }

        if (levelReached > (int) TypeLevelFirstUnlock.UnLockAE)
        {
            // The AE and SE here are added to the profile directly, whereas the other groups only
            // set unlock conditions.
            Singleton<GameManager>.Instance.profileUser.AddAE(TypeAE.SixGun);
        }

        if (levelReached > (int) TypeLevelFirstUnlock.UnlockSE)
        {
            Singleton<GameManager>.Instance.profileUser.AddSE(TypeSE.Fly);
        }

        if (levelReached > (int) TypeLevelFirstUnlock.UnlockAE2SE2Ship3Satellite1)
        {
            Singleton<PlayerDataManager>.Instance.SetConditionUnlockAE((int) TypeShotItem.UW_05_B3, true);
            Singleton<PlayerDataManager>.Instance.SetConditionToUnlockShip((int) TypeShip.UW_03_B3, true);
            Singleton<PlayerDataManager>.Instance.SetConditionToUnlockSE((int) TypeSlideItem.HP_02_B3, true);
            Singleton<PlayerDataManager>.Instance.SetConditionToUnlockSatellite((int) TypeSatellite.DoranShield, true);
        }

        if (levelReached > (int) TypeLevelFirstUnlock.UnlockAE3SE3Satellite2)
        {
            Singleton<PlayerDataManager>.Instance.SetConditionUnlockAE((int) TypeShotItem.StarFish, true);
            Singleton<PlayerDataManager>.Instance.SetConditionToUnlockShip((int) TypeShip.UW_04_B3, true);
            Singleton<PlayerDataManager>.Instance.SetConditionToUnlockSE((int) TypeSlideItem.HP_04_B4, true);
            Singleton<PlayerDataManager>.Instance.SetConditionToUnlockSatellite((int) TypeSatellite.Flashlight, true);
        }

        // Marks four tutorials as done on every restore, whatever the snapshot holds.
        SetDoneTutorial();
        
        // Each fragment list is restored by its entries' type values; a null list leaves the
        // stored coupons unchanged.
        if (fragments != null)
        {
            for (int i = 0; i < fragments.Count; i++)
            {
                Singleton<PlayerDataManager>.Instance.SaveCouponShipPvpOwned(fragments[i].type,
                    fragments[i].numFragment);
            }
        }

        if (fragmentsAE != null)
        {
            for (int i = 0; i < fragmentsAE.Count; i++)
            {
                Singleton<PlayerDataManager>.Instance.SaveNumberCouponOwendAEPvP(fragmentsAE[i].type,
                    fragmentsAE[i].numFragment);
            }
        }

        if (fragmentsSatellite != null)
        {
            for (int i = 0; i < fragmentsSatellite.Count; i++)
            {
                Singleton<PlayerDataManager>.Instance.SaveNumberCouponOwendSatellitePvP(fragmentsSatellite[i].type,
                    fragmentsSatellite[i].numFragment);
            }
        }

        if (fragmentsSE != null)
        {
            for (int i = 0; i < fragmentsSE.Count; i++)
            {
                Singleton<PlayerDataManager>.Instance.SaveNumberCouponOwendSEPvP(fragmentsSE[i].type,
                    fragmentsSE[i].numFragment);
            }
        }

        Singleton<PlayerDataManager>.Instance.SaveProgressStarReward(progressStarBoxReward);
        Singleton<PlayerDataManager>.Instance.SetFreeChangeProfile(isFree);

        // These helpers run last, and each one returns early or skips a section when its captured
        // arrays are null.
        SyncDataDevice();
        SyncDataExpandLvlShip();
        SyncDataVip();
        SyncDataRewardZone();
    }

    /// <summary>
    /// Writes the four war-zone claim flags. A null array leaves the stored flags unchanged;
    /// otherwise the array needs at least four entries.
    /// </summary>
    private void SyncDataRewardZone()
    {
        if (isReceiveGiftWarZone != null)
        {
            for (int i = 0; i < 4; i++)
            {
                Singleton<PlayerDataManager>.Instance.SetClaimedWarZoneReward(i, isReceiveGiftWarZone[i]);
            }
        }
    }


    private void SetDoneTutorial()
    {
        Singleton<GameManager>.Instance.tutorialController.SetDoneTutorial(TypeTutorial.TutorialCompleteLevl1);
        Singleton<GameManager>.Instance.tutorialController.SetDoneTutorial(TypeTutorial.TutEquipAE);
        Singleton<GameManager>.Instance.tutorialController.SetDoneTutorial(TypeTutorial.TutUpgradeAircraft);
        Singleton<GameManager>.Instance.tutorialController.SetDoneTutorial(TypeTutorial.TutCompleteLevl2);
    }

    /// <summary>
    /// The inverse of SyncLevelToCloud: writes the three mission flags of one mode from that mode's
    /// array, which needs at least three entries.
    /// </summary>
    private void SyncDataLevel(int level, TypeMode typeMode, DataLevelSync _dataLevelSync)
    {
        switch (typeMode)
        {
            case TypeMode.Easy:
                Singleton<PlayerDataManager>.Instance.SaveProgressMissionMode(level, typeMode,
                    (int) TypeMission.One, _dataLevelSync.missionModeEasy[0]);
                Singleton<PlayerDataManager>.Instance.SaveProgressMissionMode(level, typeMode,
                    (int) TypeMission.Two, _dataLevelSync.missionModeEasy[1]);
                Singleton<PlayerDataManager>.Instance.SaveProgressMissionMode(level, typeMode,
                    (int) TypeMission.Three, _dataLevelSync.missionModeEasy[2]);
                break;
            case TypeMode.Normal:
                Singleton<PlayerDataManager>.Instance.SaveProgressMissionMode(level, typeMode,
                    (int) TypeMission.One, _dataLevelSync.missionModeNormal[0]);
                Singleton<PlayerDataManager>.Instance.SaveProgressMissionMode(level, typeMode,
                    (int) TypeMission.Two, _dataLevelSync.missionModeNormal[1]);
                Singleton<PlayerDataManager>.Instance.SaveProgressMissionMode(level, typeMode,
                    (int) TypeMission.Three, _dataLevelSync.missionModeNormal[2]);
                break;
            case TypeMode.Heroeic:
                Singleton<PlayerDataManager>.Instance.SaveProgressMissionMode(level, typeMode,
                    (int) TypeMission.One, _dataLevelSync.missionModeHeroeic[0]);
                Singleton<PlayerDataManager>.Instance.SaveProgressMissionMode(level, typeMode,
                    (int) TypeMission.Two, _dataLevelSync.missionModeHeroeic[1]);
                Singleton<PlayerDataManager>.Instance.SaveProgressMissionMode(level, typeMode,
                    (int) TypeMission.Three, _dataLevelSync.missionModeHeroeic[2]);
                break;
        }
    }

    /// <summary>
    /// Reads the three mission flags of one mode into that mode's array on the level entry; the
    /// arrays must already be allocated.
    /// </summary>
    private void SyncLevelToCloud(DataLevelSync _dataLevelSync, TypeMode typeMode, int level)
    {
        switch (typeMode)
        {
            case TypeMode.Easy:
                _dataLevelSync.missionModeEasy[0] = Singleton<PlayerDataManager>.Instance.GetProgesstMissionMode(
                    level, typeMode, (int) TypeMission.One);
                _dataLevelSync.missionModeEasy[1] = Singleton<PlayerDataManager>.Instance.GetProgesstMissionMode(
                    level, typeMode, (int) TypeMission.Two);
                _dataLevelSync.missionModeEasy[2] = Singleton<PlayerDataManager>.Instance.GetProgesstMissionMode(
                    level, typeMode, (int) TypeMission.Three);
                break;
            case TypeMode.Normal:
                _dataLevelSync.missionModeNormal[0] = Singleton<PlayerDataManager>.Instance.GetProgesstMissionMode(
                    level, typeMode, (int) TypeMission.One);
                _dataLevelSync.missionModeNormal[1] = Singleton<PlayerDataManager>.Instance.GetProgesstMissionMode(
                    level, typeMode, (int) TypeMission.Two);
                _dataLevelSync.missionModeNormal[2] = Singleton<PlayerDataManager>.Instance.GetProgesstMissionMode(
                    level, typeMode, (int) TypeMission.Three);
                break;
            case TypeMode.Heroeic:
                _dataLevelSync.missionModeHeroeic[0] = Singleton<PlayerDataManager>.Instance.GetProgesstMissionMode(
                    level, typeMode, (int) TypeMission.One);
                _dataLevelSync.missionModeHeroeic[1] = Singleton<PlayerDataManager>.Instance.GetProgesstMissionMode(
                    level, typeMode, (int) TypeMission.Two);
                _dataLevelSync.missionModeHeroeic[2] = Singleton<PlayerDataManager>.Instance.GetProgesstMissionMode(
                    level, typeMode, (int) TypeMission.Three);
                break;
        }
    }

    /// <summary>
    /// Sums easy, normal and heroic stars over all non-null level entries, so index 0 adds nothing.
    /// For example, levels with stars 3/2/0 and 1/0/0 give 6.
    /// </summary>
    public int GetStar()
    {
        int numer = 0;

        for (int i = 0; i < dataLevelSync.Length; i++)
        {
            if (dataLevelSync[i] != null)
            {
                numer += dataLevelSync[i].starModeEasy;
                numer += dataLevelSync[i].starModeNormal;
                numer += dataLevelSync[i].starModeHeroeic;
            }
        }

        return numer;
    }

    #region Device

    /// <summary>
    /// Records the six equipped slot strings, then takes the three count arrays from profileDevice.
    /// </summary>
    private void InitDevice()
    {
        DebugCustom.LogEditor("InitDevice_____");
        dataDeviceEquipped = new string[6];
        for (int i = 0; i < 6; ++i)
        {
            dataDeviceEquipped[i] = Singleton<PlayerDataManager>.Instance.GetInfoDeviceEquipped(i);
        }

        listCountDeviceGun = Singleton<GameManager>.Instance.profileUser.profileDevice.listCountDeviceGun;
        listCountDeviceWing = Singleton<GameManager>.Instance.profileUser.profileDevice.listCountDeviceWing;
        listCountDeviceArmor = Singleton<GameManager>.Instance.profileUser.profileDevice.listCountDeviceArmor;
    }

    private void InitCouponDevice()
    {
        // All three coupon arrays, wing and armor included, use the TypeGunDevices count as their
        // length.
        int total = Enum.GetNames(typeof(TypeGunDevices)).Length;
        dataNumberCouponArmor = new int[total];
        dataNumberCouponGun = new int[total];
        dataNumberCouponWing = new int[total];

        for (int i = 0; i < total; i++)
        {
            int number = Singleton<PlayerDataManager>.Instance.GetNumberCouponDeviceGuns(i);
            dataNumberCouponGun[i] = number;
        }

        for (int i = 0; i < total; i++)
        {
            int number = Singleton<PlayerDataManager>.Instance.GetNumberCouponDeviceArmor(i);
            dataNumberCouponArmor[i] = number;
        }

        for (int i = 0; i < total; i++)
        {
            int number = Singleton<PlayerDataManager>.Instance.GetNumberCouponDeviceWings(i);
            dataNumberCouponWing[i] = number;
        }
    }

    #endregion

    #region UpgradeLvlShip

    private void InitNumberExpandLvlShip()
    {
        int total = Singleton<GameManager>.Instance.profileUser.totalShip;
        numberEvoleShip = new int[total];
        
        for (int i = 0; i < total; i++)
        {
            numberEvoleShip[i] = Singleton<GameManager>.Instance.profileUser.GetNumberExpandLvlUpgradeShip(i);
        }

        rareEvoleShip = new int[total];

        for (int i = 0; i < total; i++)
        {
            rareEvoleShip[i] = Singleton<GameManager>.Instance.profileUser.GetCurrentRareShip(i);
        }
    }

    /// <summary>
    /// A null evolution array skips both loops; a null rarity array skips only the second loop.
    /// </summary>
    private void SyncDataExpandLvlShip()
    {
        if (numberEvoleShip == null)
            return;
        for (int i = 0; i < numberEvoleShip.Length; i++)
        {
            Singleton<GameManager>.Instance.profileUser.SetNumberExpandLvlUpgradeShip(i, numberEvoleShip[i]);
        }

        if (rareEvoleShip == null) return;
        for (int i = 0; i < rareEvoleShip.Length; i++)
        {
            Singleton<GameManager>.Instance.profileUser.SetCurrentRareShip(i, rareEvoleShip[i]);
        }
    }

    /// <summary>
    /// Returns early when listCountDeviceGun is null, leaving equipped slots, counts and coupons as
    /// stored. Otherwise it clears the six equipped slots, restores counts in the layout chosen by
    /// the array length, then restores coupons.
    /// </summary>
    private void SyncDataDevice()
    {
        if (listCountDeviceGun == null)
            return;
        for (int j = 0; j < 6; ++j)
        {
            Singleton<PlayerDataManager>.Instance.SaveInfoDeviceEquipped(j, String.Empty);
        }

        // The gun array's length alone decides both countTypeDevice and the layout, so the wing
        // and armor arrays are assumed to use the same layout. For example, 150 entries take the
        // old path with 3 types, and 151 take the current path.
        if (listCountDeviceGun.Length <= countDeviceOldVersion)
        {
            countTypeDevice = countTypeDeviceOldVersion;
        }
        else
        {
            countTypeDevice = Enum.GetNames(typeof(TypeGunDevices)).Length;
        }

        if (listCountDeviceGun.Length <= countDeviceOldVersion)
        {
            SyncDataDeviceOldVersion();
        }
        else
        {
            SyncDataDeviceCurrentLevel();
        }

        if (dataNumberCouponGun != null)
        {
            // The wing and armor loops also run to the gun array's length, so those arrays must be
            // at least as long; InitCouponDevice gives all three the same length.
            for (int i = 0; i < dataNumberCouponGun.Length; i++)
            {
                Singleton<PlayerDataManager>.Instance.SetNumberCouponDeviceGuns(i, dataNumberCouponGun[i]);
            }

            //wings
            for (int i = 0; i < dataNumberCouponGun.Length; i++)
            {
                Singleton<PlayerDataManager>.Instance.SetNumberCouponDeviceWings(i, dataNumberCouponWing[i]);
            }

            for (int i = 0; i < dataNumberCouponGun.Length; i++)
            {
                Singleton<PlayerDataManager>.Instance.SetNumberCouponDeviceArmor(i, dataNumberCouponArmor[i]);
            }
        }
    }

    /// <summary>
    /// The old layout reads each flat array in this order: rarity outermost, then levels 5 down to
    /// 1, then stars 10 down to 1, then types countTypeDevice-1 down to 0. With 3 types, position =
    /// rare*150 + (5-level)*30 + (10-star)*3 + (2-type); for example, position 31 is rarity 0,
    /// level 4, star 10, type 1.
    /// </summary>
    private void SyncDataDeviceOldVersion()
    {
        int position = 0;

        //Gun
        for (int rare = 0; rare < Enum.GetNames(typeof(TypeRare)).Length; rare++)
        {
            for (int level = 5; level > 0; level--)
            {
                for (int star = 10; star > 0; star--)
                {
                    for (int type = countTypeDevice - 1; type >= 0; type--)
                    {
                        // A position past the end of the array writes 0, so every slot is
                        // overwritten even when the array is short.
                        if (position >= listCountDeviceGun.Length)
                        {
                            Singleton<PlayerDataManager>.Instance.SetNumberTypeDeviceGun(type, level, star, rare, 0);
                            position++;
                            continue;
                        }

                        Singleton<PlayerDataManager>.Instance.SetNumberTypeDeviceGun(type, level, star, rare,
                            listCountDeviceGun[position]);
                        position++;
                    }
                }
            }
        }

        // The wing and armor arrays are walked in the same order, each with its own cursor that
        // starts at 0.
        int positionWing = 0;

        //Wing
        for (int rare = 0; rare < Enum.GetNames(typeof(TypeRare)).Length; rare++)
        {
            for (int level = 5; level > 0; level--)
            {
                for (int star = 10; star > 0; star--)
                {
                    for (int type = countTypeDevice - 1; type >= 0; type--)
                    {
                        if (positionWing >= listCountDeviceWing.Length)
                        {
                            Singleton<PlayerDataManager>.Instance.SetNumberTypeDeviceWing(type, level, star, rare, 0);
                            positionWing++;
                            continue;
                        }

                        Singleton<PlayerDataManager>.Instance.SetNumberTypeDeviceWing(type, level, star, rare,
                            listCountDeviceWing[positionWing]);
                        positionWing++;
                    }
                }
            }
        }

        //Armor
        int positionArmor = 0;
        for (int rare = 0; rare < Enum.GetNames(typeof(TypeRare)).Length; rare++)
        {
            for (int level = 5; level > 0; level--)
            {
                for (int star = 10; star > 0; star--)
                {
                    for (int type = countTypeDevice - 1; type >= 0; type--)
                    {
                        if (positionArmor >= listCountDeviceArmor.Length)
                        {
                            Singleton<PlayerDataManager>.Instance.SetNumberTypeDeviceArmor(type, level, star, rare, 0);
                            positionArmor++;
                            continue;
                        }

                        Singleton<PlayerDataManager>.Instance.SetNumberTypeDeviceArmor(type, level, star, rare,
                            listCountDeviceArmor[positionArmor]);
                        positionArmor++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The current layout puts type outermost, over the TypeGunDevices names for all three kinds,
    /// then rarity, levels 5 down to 1, and stars 10 down to 1, so each type and rarity pair takes
    /// 50 consecutive entries. Position = (type*R + rare)*50 + (5-level)*10 + (10-star), where R is
    /// the TypeRare count. For example, if R were 4, type 1, rarity 0, level 5, star 8 would be
    /// position 202.
    /// </summary>
    private void SyncDataDeviceCurrentLevel()
    {
        int position = 0;

        //Gun
        for (int type = 0; type < Enum.GetNames(typeof(TypeGunDevices)).Length; type++)
        {
            for (int rare = 0; rare < Enum.GetNames(typeof(TypeRare)).Length; rare++)
            {
                for (int level = 5; level > 0; level--)
                {
                    for (int star = 10; star > 0; star--)
                    {
                        // Slots past the end of the array are set to 0, so a shorter array still
                        // overwrites every slot.
                        if (position >= listCountDeviceGun.Length)
                        {
                            Singleton<PlayerDataManager>.Instance.SetNumberTypeDeviceGun(type, level, star, rare, 0);
                            position++;
                            continue;
                        }

                        Singleton<PlayerDataManager>.Instance.SetNumberTypeDeviceGun(type, level, star, rare,
                            listCountDeviceGun[position]);
                        position++;
                    }
                }
            }
        }

        int positionWing = 0;

        //Wing
        for (int type = 0; type < Enum.GetNames(typeof(TypeGunDevices)).Length; type++)
        {
            for (int rare = 0; rare < Enum.GetNames(typeof(TypeRare)).Length; rare++)
            {
                for (int level = 5; level > 0; level--)
                {
                    for (int star = 10; star > 0; star--)
                    {
                        if (positionWing >= listCountDeviceWing.Length)
                        {
                            Singleton<PlayerDataManager>.Instance.SetNumberTypeDeviceWing(type, level, star, rare, 0);
                            positionWing++;
                            continue;
                        }

                        Singleton<PlayerDataManager>.Instance.SetNumberTypeDeviceWing(type, level, star, rare,
                            listCountDeviceWing[positionWing]);
                        positionWing++;
                    }
                }
            }
        }

        //Armor
        int positionArmor = 0;
        for (int type = 0; type < Enum.GetNames(typeof(TypeGunDevices)).Length; type++)
        {
            for (int rare = 0; rare < Enum.GetNames(typeof(TypeRare)).Length; rare++)
            {
                for (int level = 5; level > 0; level--)
                {
                    for (int star = 10; star > 0; star--)
                    {
                        if (positionArmor >= listCountDeviceArmor.Length)
                        {
                            Singleton<PlayerDataManager>.Instance.SetNumberTypeDeviceArmor(type, level, star, rare, 0);
                            positionArmor++;
                            continue;
                        }

                        Singleton<PlayerDataManager>.Instance.SetNumberTypeDeviceArmor(type, level, star, rare,
                            listCountDeviceArmor[positionArmor]);
                        positionArmor++;
                    }
                }
            }
        }
    }

    #endregion

    #region Vip

    /// <summary>
    /// Captures the VIP type as an int, the two free chest counts, the nine gift flags and the
    /// total diamonds bought.
    /// </summary>
    private void InitVip()
    {
        typeVip = (int) Singleton<PlayerDataManager>.Instance.GetTypeVip();
        totalFreeOpenChest = new int[2];
        for (int i = 0; i < 2; i++)
        {
            totalFreeOpenChest[i] = Singleton<PlayerDataManager>.Instance.GetQuantityFreeOpenChest(i);
        }

        listCheckReceiveGift = new bool[9];
        for (int i = 0; i < 9; i++)
        {
            listCheckReceiveGift[i] = Singleton<PlayerDataManager>.Instance.IsReceiveGiftVip(i);
        }

        totalDiamondBought = Singleton<PlayerDataManager>.Instance.GetNumberDiamondsBought();
    }

    /// <summary>
    /// The null check on totalFreeOpenChest gates the whole VIP section. When it is set,
    /// listCheckReceiveGift must also have nine entries.
    /// </summary>
    private void SyncDataVip()
    {
        if (totalFreeOpenChest == null)
            return;

        Singleton<PlayerDataManager>.Instance.SetTypeVip(typeVip);

        for (int i = 0; i < 2; i++)
        {
            Singleton<PlayerDataManager>.Instance.SetQuantityFreeOpenChest(i, totalFreeOpenChest[i]);
        }

        for (int i = 0; i < 9; i++)
        {
            Singleton<PlayerDataManager>.Instance.SetReceiveGiftVip(i, listCheckReceiveGift[i]);
        }

        Singleton<PlayerDataManager>.Instance.SetNumberDiamondsBought(totalDiamondBought);
    }

    #endregion
}
