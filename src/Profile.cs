/*
 * Keeps the player's profile in memory: currencies, materials, owned and selected ships and
 * equipment, fragment counts, PvP and war progress, VIP state, settings and daily quest counters.
 * Init runs from the constructor, and InitSyncData is a second loader; both read every value from
 * the PlayerDataManager singleton and size the per-item arrays and dictionaries from the catalog
 * counts held by GameManager, so one of them must run before any indexed getter is used. Each
 * mutator changes the cached field first and then writes the new value back through
 * PlayerDataManager, so the cache and the saved data stay in step only when changes go through
 * these methods. Many mutators also raise EventManager events, log analytics, push leaderboard
 * scores or refresh main menu controllers when the menu scene is active.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Sirenix.Serialization;
using AlroRex.Sdk.Helper.FacebookHelper;
using DG.Tweening;
using SkyForce;

/// <summary>
/// Several methods read GameManager's profileUser rather than this, so they act on that instance
/// whichever Profile they are called on.
/// </summary>
public class Profile
{
	public string idPlayer { get; set; }

    public string username { get; set; }

	public int idAvatar { get; set; }

	public int totalStar { get; set; }

	/// <summary>
	/// numShip, numSE, numAE and numSatellite count owned items, meaning an upgrade level above
	/// zero. Init and InitSyncData compute them, and AddAircraft, AddSE, AddAE and AddSatellite
	/// raise them; they feed the HeroNo1, AssistantNo1 and SupporterNo1 progress quests.
	/// </summary>
	public int numShip { get; set; }

	public int numSE { get; set; }

	public int numAE { get; set; }

	public int numSatellite { get; set; }

	/// <summary>
	/// totalShip, totalEquipment, totalSatellite and totalSlide are catalog sizes read from
	/// GameManager lists. They bound every per-item loop, the per-ship arrays and the keys of the
	/// fragment dictionaries.
	/// </summary>
	public int totalShip { get; set; }

	public int totalEquipment { get; set; }

	public int totalSatellite { get; set; }

	public int totalSlide { get; set; }

    /// <summary>
    /// Created in Init; InitSyncData calls Init(false) on the existing object, so InitSyncData
    /// needs Init to have run first.
    /// </summary>
    public ProfileDevice profileDevice;

	/// <summary>
	/// Holds one entry for each TypeDailyQuest value. progress is the running count, and index
	/// picks which target in the daily quest config UpdateDailyQuest compares against.
	/// </summary>
	public Dictionary<TypeDailyQuest, DataProfileDailyQuest> listStatisticDailyQuest { get; set; }

	/// <summary>
	/// The currency fields are read and written only through their Value property; each has an Add
	/// and a Get method below that also saves the value.
	/// </summary>
	private IntProfile energy;
	private IntProfile coin;
	private IntProfile diamond;

	// Link Nguyên liệu
	private IntProfile materialGear;
	private IntProfile bomb;
	private IntProfile shield;
	private IntProfile nut;
	private IntProfile gas;
    private IntProfile boosterPow;
    private IntProfile boosterHp;

    private IntProfile pvpPoint;
    private IntProfile pvpMedal;
    private IntProfile warMedal;
    /// <summary>
    /// The four fragment dictionaries have keys 0 to total minus 1, cast to the enum. A type
    /// outside that range makes the getters and Add methods throw KeyNotFoundException.
    /// </summary>
    private Dictionary<TypeAircraft, int> fragments;
	private Dictionary<TypeAE, int> fragmentsAE;
	private Dictionary<TypeSE, int> fragmentsSE;
	private Dictionary<TypeSatellite, int> fragmentsSatellite;
    /// <summary>
    /// Highest PvP rank whose gift has been claimed; IsReceivedPvpGiftForCurrentRank compares it
    /// with the rank derived from pvpPoint.
    /// </summary>
    private PVPRank pvpReceveivedGiftRank;
    private int pvpTotalTurn;
    private int pvpWinTurn;
    private bool pvpIsBonusFirstTime;
	private TypeControl typeControl;
	private PositionSkill positionSkill;
	private TypeAircraft typeAircraft;
    /// <summary>
    /// Backup and trial ships are kept only in memory. Every Init resets the backup to
    /// EagleAircraft, and the trial is never loaded, so it starts at the enum's default value.
    /// </summary>
    private TypeAircraft typeAircraftBackup;
    private TypeAircraft typeAircraftTrial;
	private TypeAE typeAELeft;
	private TypeAE typeAERight;
	private TypeSE typeSE;
	private TypeSatellite typeStatellite;
	private bool isOnMusic;
	private bool isOnSound;
    private int currentZoneSelect;
	private int currentLevelSelect;
	private int currentModeSelect;
    private GameMode currentGameModeSelect;
    /// <summary>
    /// Set only through SaveIdUser and never persisted.
    /// </summary>
    private string idUser;

    /// <summary>
    /// One event instance is reused and raised whenever a currency, material, selection or
    /// ownership change could affect upgrade notifications.
    /// </summary>
    private EventNotiUpgrade eventNotiupgrade;
    private string avaFbLink;
    /// <summary>
    /// numberExpandLvlUpgrade and currentRareShips both have length totalShip and are indexed by
    /// ship id.
    /// </summary>
    private int[] numberExpandLvlUpgrade;
    private int[] currentRareShips;

    private int numberPumpkin;

	private TypeVip typeVip;
	private int numberDiamondsBought;
	/// <summary>
	/// Holds two counters: index 0 is topped up by Rare_Chests VIP gifts and index 1 by Epic_Chests
	/// gifts.
	/// </summary>
	private int[] numberFreeOpenChest;
    /// <summary>
    /// Base energy cap plus the VIP bonus. It is recomputed in Init and InitSyncData, and in
    /// SetTypeVip when the tier changes.
    /// </summary>
    public int maxEnergy;

    public int warSession;
    /// <summary>
    /// Per-zone war turn counts. IncreaseWarTurn pads the list with zeros, so zones can appear here
    /// before they have any turns.
    /// </summary>
    public List<int> warTurns;
    public int pvpSession;
    private bool isFirstTimePlayPvp;

    public Profile()
	{
		// Loads everything at construction, so creating a Profile needs the PlayerDataManager and
		// GameManager singletons and GameManager's catalog data to be ready.
		Init();
	}

	/// <summary>
	/// Order matters. GetStartVip must run before GetMaxEnergy because it loads typeVip, and the
	/// catalog totals must be set before the fragment dictionaries and per-ship arrays are built.
	/// The owned counters are only incremented here, never zeroed, so Init expects them at zero as
	/// on a new object; InitSyncData resets them first.
	/// </summary>
	public void Init()
	{
		GetStartVip();
		TotalStar();

        listStatisticDailyQuest = new Dictionary<TypeDailyQuest, DataProfileDailyQuest>();
		// Uses the typeVip just loaded by GetStartVip, for example base 30 plus a tier bonus of 5
		// gives 35.
		maxEnergy = GetMaxEnergy((int)typeVip);
		coin = new IntProfile(Singleton<PlayerDataManager>.Instance.GetCoin());
		energy = new IntProfile(Singleton<PlayerDataManager>.Instance.GetEnergy());
		diamond = new IntProfile(Singleton<PlayerDataManager>.Instance.GetDiamond());
		// Link Nguyên liệu
		materialGear = new IntProfile(Singleton<PlayerDataManager>.Instance.GetMaterialGear());
		bomb = new IntProfile(Singleton<PlayerDataManager>.Instance.GetBomb());
		shield = new IntProfile(Singleton<PlayerDataManager>.Instance.GetShield());
		nut = new IntProfile(Singleton<PlayerDataManager>.Instance.GetNut());
		gas = new IntProfile(Singleton<PlayerDataManager>.Instance.GetGas());
		pvpPoint = new IntProfile(Singleton<PlayerDataManager>.Instance.GetPvpPoint());
        pvpMedal = new IntProfile(Singleton<PlayerDataManager>.Instance.GetPvpMedal());
        warMedal = new IntProfile(Singleton<PlayerDataManager>.Instance.GetWarMedal());
        boosterHp = new IntProfile(Singleton<PlayerDataManager>.Instance.GetNumberBoosterHP());
        boosterPow = new IntProfile(Singleton<PlayerDataManager>.Instance.GetNumberBoosterPow());

        username = Singleton<PlayerDataManager>.Instance.GetUseName();
		idAvatar = Singleton<PlayerDataManager>.Instance.GetAvatar();
		// The stored int is narrowed to a byte before the enum cast, so only the low eight bits
		// survive; a stored 257 would select value 1.
		typeAircraft = (TypeAircraft)(byte)Singleton<PlayerDataManager>.Instance.GetCurrentPlayerSelect();
		typeSE = (TypeSE)Singleton<PlayerDataManager>.Instance.GetCurrentSESelect();
		typeAELeft = (TypeAE)Singleton<PlayerDataManager>.Instance.GetCurrentAELeftSelect();
		typeAERight = (TypeAE)Singleton<PlayerDataManager>.Instance.GetCurrentAERightSelect();
		typeStatellite = (TypeSatellite)Singleton<PlayerDataManager>.Instance.GetCurrentSatelliteSelect();
		// Any non-zero stored value counts as on, and only 0 means off.
		isOnSound = Singleton<PlayerDataManager>.Instance.GetSound() == 0 ? false : true;
		isOnMusic = Singleton<PlayerDataManager>.Instance.GetMusic() == 0 ? false : true;
		typeControl = (TypeControl)(byte)Singleton<PlayerDataManager>.Instance.GetTypeController();
		positionSkill = (PositionSkill)(byte)Singleton<PlayerDataManager>.Instance.GetPositionSkill();
        // The backup ship is not read from storage; it always starts as EagleAircraft after
        // loading.
        typeAircraftBackup = TypeAircraft.EagleAircraft;

        avaFbLink = Singleton<PlayerDataManager>.Instance.GetAvaFbLink();
        // Caches the avatar sprite only when a link is stored; an empty or null link skips
        // caching.
        if (!string.IsNullOrEmpty(avaFbLink))
            SpriteLoader.CacheSprite(avaFbLink);

        this.pvpPoint.Value = Singleton<PlayerDataManager>.Instance.GetPvpPoint();
        this.pvpMedal.Value = Singleton<PlayerDataManager>.Instance.GetPvpMedal();
        this.pvpReceveivedGiftRank = Singleton<PlayerDataManager>.Instance.GetPvpReceveivedGiftRank();
        this.pvpTotalTurn = Singleton<PlayerDataManager>.Instance.GetPvpTotalTurn();
        this.pvpWinTurn = Singleton<PlayerDataManager>.Instance.GetPvpWinTurn();
        this.pvpSession = Singleton<PlayerDataManager>.Instance.GetPvpSession();
        this.isFirstTimePlayPvp = Singleton<PlayerDataManager>.Instance.IsFirstTimePlayPvp();
        this.pvpIsBonusFirstTime = Singleton<PlayerDataManager>.Instance.IsBonusFirstTimePvp();

        this.warSession = Singleton<PlayerDataManager>.Instance.GetWarSession();
        this.warTurns = Singleton<PlayerDataManager>.Instance.GetWarTurns();


        // Kiểm tra những thứ đã mở khóa để cập nhật thông giảm quest
        totalShip = Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData.Count;
		totalEquipment = Singleton<GameManager>.Instance.listAEData.aeData.Count;
		totalSatellite = Singleton<GameManager>.Instance.satelliteData.listDataSatellite.Count;
		totalSlide = Singleton<GameManager>.Instance.listSEData.listSEData.Count;
		// A ship counts as owned when its stored upgrade level is above zero; the AE, SE and
		// satellite loops below use the same rule with their own level getters.
		for (int i = 0; i < totalShip; i++)
		{
			if (Singleton<PlayerDataManager>.Instance.GetCurrentLevelShipUpgrade(i) > 0)
			{
				this.numShip++;
			}
		}
		for (int i = 0; i < totalEquipment; i++)
		{
			if (Singleton<PlayerDataManager>.Instance.GetCurrentLevelAE(i) > 0)
				this.numAE++;
		}
		for (int i = 0; i < totalSlide; i++)
		{
			if (Singleton<PlayerDataManager>.Instance.GetCurrentLevelSE(i) > 0)
				this.numSE++;
		}
		for (int i = 0; i < totalSatellite; i++)
		{
			if (Singleton<PlayerDataManager>.Instance.GetCurrentLevelSatellite(i) > 0)
				this.numSatellite++;
		}
		// Enum.GetValues yields each declared quest type. Add cannot hit a duplicate key because
		// the dictionary was recreated at the top of Init.
		foreach (TypeDailyQuest e in System.Enum.GetValues(typeof(TypeDailyQuest)))
		{
			DataProfileDailyQuest _data = new DataProfileDailyQuest();
			_data.progress = Singleton<PlayerDataManager>.Instance.GetDailyQuest(e);
			_data.index = Singleton<PlayerDataManager>.Instance.GetProgressDailyQuest(e);
			listStatisticDailyQuest.Add(e, _data);
		}
		// Zone 1 and campaign mode are reset to these defaults on every load rather than restored.
		SetCurrentZoneSelect(1);
		SetModeSelect(GameMode.Campain);
		eventNotiupgrade = new EventNotiUpgrade();
        boosterHp.Value = Singleton<PlayerDataManager>.Instance.GetNumberBoosterHP();
        boosterPow.Value = Singleton<PlayerDataManager>.Instance.GetNumberBoosterPow();
        profileDevice = new ProfileDevice();
        // These builders read totalShip, totalEquipment, totalSatellite and totalSlide, so they
        // must stay after the totals are assigned. InitCurrentRareShip must come after the others
        // only in that it needs totalShip, and it may write corrected rarities back to storage.
        InitFragmentSatellite();
		InitFragmentAE();
		InitFragmentSE();
		IniFragmentShip();
		GetCountExpandLvlUpgrade();
		InitStartPumpkin();
		InitCurrentRareShip();
	}

    /// <summary>
    /// Reloads every field like Init but for a profile that already exists. Unlike Init it zeroes
    /// the owned counters, writes the three ownership progress quests, and reuses profileDevice
    /// instead of creating a new one.
    /// </summary>
    public void InitSyncData()
    {
        GetStartVip();
        TotalStar();

        listStatisticDailyQuest = new Dictionary<TypeDailyQuest, DataProfileDailyQuest>();
        maxEnergy = GetMaxEnergy((int)typeVip);
        coin = new IntProfile(Singleton<PlayerDataManager>.Instance.GetCoin());
        energy = new IntProfile(Singleton<PlayerDataManager>.Instance.GetEnergy());
        diamond = new IntProfile(Singleton<PlayerDataManager>.Instance.GetDiamond());
        // Link Nguyên liệu
        materialGear = new IntProfile(Singleton<PlayerDataManager>.Instance.GetMaterialGear());
        bomb = new IntProfile(Singleton<PlayerDataManager>.Instance.GetBomb());
        shield = new IntProfile(Singleton<PlayerDataManager>.Instance.GetShield());
        nut = new IntProfile(Singleton<PlayerDataManager>.Instance.GetNut());
        gas = new IntProfile(Singleton<PlayerDataManager>.Instance.GetGas());
        pvpPoint = new IntProfile(Singleton<PlayerDataManager>.Instance.GetPvpPoint());
        pvpMedal = new IntProfile(Singleton<PlayerDataManager>.Instance.GetPvpMedal());
        warMedal = new IntProfile(Singleton<PlayerDataManager>.Instance.GetWarMedal());
        boosterHp = new IntProfile(Singleton<PlayerDataManager>.Instance.GetNumberBoosterHP());
        boosterPow = new IntProfile(Singleton<PlayerDataManager>.Instance.GetNumberBoosterPow());

        username = Singleton<PlayerDataManager>.Instance.GetUseName();
        idAvatar = Singleton<PlayerDataManager>.Instance.GetAvatar();
        typeAircraft = (TypeAircraft)(byte)Singleton<PlayerDataManager>.Instance.GetCurrentPlayerSelect();
        typeSE = (TypeSE)Singleton<PlayerDataManager>.Instance.GetCurrentSESelect();
        typeAELeft = (TypeAE)Singleton<PlayerDataManager>.Instance.GetCurrentAELeftSelect();
        typeAERight = (TypeAE)Singleton<PlayerDataManager>.Instance.GetCurrentAERightSelect();
        typeStatellite = (TypeSatellite)Singleton<PlayerDataManager>.Instance.GetCurrentSatelliteSelect();
        isOnSound = Singleton<PlayerDataManager>.Instance.GetSound() == 0 ? false : true;
        isOnMusic = Singleton<PlayerDataManager>.Instance.GetMusic() == 0 ? false : true;
        typeControl = (TypeControl)(byte)Singleton<PlayerDataManager>.Instance.GetTypeController();
        positionSkill = (PositionSkill)(byte)Singleton<PlayerDataManager>.Instance.GetPositionSkill();
        typeAircraftBackup = TypeAircraft.EagleAircraft;

        avaFbLink = Singleton<PlayerDataManager>.Instance.GetAvaFbLink();
        if (!string.IsNullOrEmpty(avaFbLink))
            SpriteLoader.CacheSprite(avaFbLink);

        this.pvpPoint.Value = Singleton<PlayerDataManager>.Instance.GetPvpPoint();
        this.pvpMedal.Value = Singleton<PlayerDataManager>.Instance.GetPvpMedal();
        this.pvpReceveivedGiftRank = Singleton<PlayerDataManager>.Instance.GetPvpReceveivedGiftRank();
        this.pvpTotalTurn = Singleton<PlayerDataManager>.Instance.GetPvpTotalTurn();
        this.pvpWinTurn = Singleton<PlayerDataManager>.Instance.GetPvpWinTurn();
        this.pvpSession = Singleton<PlayerDataManager>.Instance.GetPvpSession();
        this.isFirstTimePlayPvp = Singleton<PlayerDataManager>.Instance.IsFirstTimePlayPvp();
        this.pvpIsBonusFirstTime = Singleton<PlayerDataManager>.Instance.IsBonusFirstTimePvp();

        this.warSession = Singleton<PlayerDataManager>.Instance.GetWarSession();
        this.warTurns = Singleton<PlayerDataManager>.Instance.GetWarTurns();

        // Kiểm tra những thứ đã mở khóa để cập nhật thông giảm quest
        totalShip = Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData.Count;
        totalEquipment = Singleton<GameManager>.Instance.listAEData.aeData.Count;
        totalSatellite = Singleton<GameManager>.Instance.satelliteData.listDataSatellite.Count;
        totalSlide = Singleton<GameManager>.Instance.listSEData.listSEData.Count;
        // Zeroing stops the loops below from adding onto counts left from the earlier load.
        this.numShip = 0;
        this.numAE = 0;
        this.numSE = 0;
        this.numSatellite = 0;
        for (int i = 0; i < totalShip; i++)
        {
            if (Singleton<PlayerDataManager>.Instance.GetCurrentLevelShipUpgrade(i) > 0)
            {
                this.numShip++;
            }
        }
        for (int i = 0; i < totalEquipment; i++)
        {
            if (Singleton<PlayerDataManager>.Instance.GetCurrentLevelAE(i) > 0)
                this.numAE++;
        }
        for (int i = 0; i < totalSlide; i++)
        {
            if (Singleton<PlayerDataManager>.Instance.GetCurrentLevelSE(i) > 0)
                this.numSE++;
        }
        for (int i = 0; i < totalSatellite; i++)
        {
            if (Singleton<PlayerDataManager>.Instance.GetCurrentLevelSatellite(i) > 0)
                this.numSatellite++;
        }
        foreach (TypeDailyQuest e in System.Enum.GetValues(typeof(TypeDailyQuest)))
        {
            DataProfileDailyQuest _data = new DataProfileDailyQuest();
            _data.progress = Singleton<PlayerDataManager>.Instance.GetDailyQuest(e);
            _data.index = Singleton<PlayerDataManager>.Instance.GetProgressDailyQuest(e);
            listStatisticDailyQuest.Add(e, _data);
        }

        // Progress quests receive absolute totals, not increments. AssistantNo1 counts AE and SE
        // together, matching AddAE and AddSE.
        Singleton<PlayerDataManager>.Instance.SetProgressQuest(TypeProgressQuest.HeroNo1, numShip);
        Singleton<PlayerDataManager>.Instance.SetProgressQuest(TypeProgressQuest.AssistantNo1, numAE + numSE);
        Singleton<PlayerDataManager>.Instance.SetProgressQuest(TypeProgressQuest.SupporterNo1, numSatellite);

        SetCurrentZoneSelect(1);
        SetModeSelect(GameMode.Campain);
        eventNotiupgrade = new EventNotiUpgrade();
        boosterHp.Value = Singleton<PlayerDataManager>.Instance.GetNumberBoosterHP();
        boosterPow.Value = Singleton<PlayerDataManager>.Instance.GetNumberBoosterPow();
        // Needs profileDevice to exist, which holds only after Init has run on this object.
        profileDevice.Init(false);

        InitFragmentSatellite();
        InitFragmentAE();
        InitFragmentSE();
        IniFragmentShip();
        GetCountExpandLvlUpgrade();
        InitStartPumpkin();
        InitCurrentRareShip();
    }

    private void GetCountExpandLvlUpgrade()
	{
        // Rebuilt each call with one stored expansion count per ship id, from 0 to totalShip minus
        // 1.
        numberExpandLvlUpgrade = new int[totalShip];
		for (int i = 0; i < totalShip; i++)
		{
            numberExpandLvlUpgrade[i] = Singleton<PlayerDataManager>.Instance.GetNumberExpandUpgradeShip(i);
		}
	}

    private void InitCurrentRareShip()
    {
        // Loads the stored rarity of each ship, then lets GetRareShipOldData raise values for
        // older saves that lack them.
        currentRareShips = new int[totalShip];
        for (int i = 0; i < totalShip; i++)
        {
            currentRareShips[i] = Singleton<PlayerDataManager>.Instance.GetCurrentRareShip(i);
        }
        GetRareShipOldData();
	}

    // Lấy dữ liệu rare cũ của các tàu
    private void GetRareShipOldData()
    {
        // Checks ship ids 2 to 8 only, and reads currentRareShips at those indexes, so the array
        // needs at least nine entries. Only owned ships, with a level above zero, are considered.
        for (int i = 2; i < 9; i++)
        {
            if (Singleton<PlayerDataManager>.Instance.GetCurrentLevelShipUpgrade(i) > 0)
			{
                TypeAircraft type = (TypeAircraft)i;
                // Rarity is only ever raised to a floor, never lowered. An owned ship in the first
                // group stored at 0 becomes 1, one in the second group stored at 1 becomes 2, and
                // one already at 3 is left alone. SetCurrentRareShip both updates the array and
                // saves.
                switch (type)
                {
                    case TypeAircraft.EagleAircraft:
                    case TypeAircraft.HawkT2:
                    case TypeAircraft.SwallowAircraft:
                        if(currentRareShips[i] < 1)
                            SetCurrentRareShip(i, 1);
                        break;
                    case TypeAircraft.DarkBatAircraft:
                    case TypeAircraft.Tr15:
                    case TypeAircraft.H370:
                        if (currentRareShips[i] < 2)
                            SetCurrentRareShip(i, 2);
                        break;
                    default:
                        break;
                }
            }
        }        
	}

	private void InitFragmentAE()
	{
		// Keys run from (TypeAE)0 to totalEquipment minus 1, and each value is the stored PvP
		// coupon count. The SE, satellite and ship builders below follow the same pattern with
		// their own totals.
		fragmentsAE = new Dictionary<TypeAE, int>();
		for (int i = 0; i < totalEquipment; i++)
		{
			fragmentsAE.Add((TypeAE)i, Singleton<PlayerDataManager>.Instance.GetNumberCouponOwendAEPvP(i));
		}
	}

	private void InitFragmentSE()
	{
		fragmentsSE = new Dictionary<TypeSE, int>();
		for (int i = 0; i < totalSlide; i++)
		{
			fragmentsSE.Add((TypeSE)i, Singleton<PlayerDataManager>.Instance.GetNumberCouponOwendSEPvP(i));
		}
	}

	private void InitFragmentSatellite()
	{
		fragmentsSatellite = new Dictionary<TypeSatellite, int>();
		for (int i = 0; i < totalSatellite; i++)
		{
			fragmentsSatellite.Add((TypeSatellite)i, Singleton<PlayerDataManager>.Instance.GetNumberCouponOwendSatellitePvP(i));
		}
	}

	private void IniFragmentShip()
	{
		fragments = new Dictionary<TypeAircraft, int>();
		for (int i = 0; i < totalShip; i++)
		{
			// Ship keys go through a byte cast like every other TypeAircraft conversion in this
			// class.
			fragments.Add((TypeAircraft)(byte)i, Singleton<PlayerDataManager>.Instance.GetNumberCouponOwendPvpShip(i));
		}
	}

	/// <summary>
	/// Updates the cached name and saves it in the same call.
	/// </summary>
	public void ChaneName(string name)
	{
		username = name;
		Singleton<PlayerDataManager>.Instance.SaveUseName(name);
	}

	public void ChangeAvatar(int _idAvatar)
	{
		idAvatar = _idAvatar;
		Singleton<PlayerDataManager>.Instance.SaveAvatar(_idAvatar);
	}

	/// <summary>
	/// With idAvatar at -1 the callback first gets the default sprite at index 0. It is then called
	/// a second time with the Facebook picture if one is cached or stored; if none is and the user
	/// is logged in, FbController is asked to fetch it and passed the same callback. Any other id
	/// indexes objectPooler.listAvatar directly, so it must be a valid index. The id is read from
	/// GameManager's profileUser.
	/// </summary>
	public void GetAvatar(Action<Sprite> action)
	{
		if (Singleton<GameManager>.Instance.profileUser.idAvatar == -1)
		{
			action.Invoke(Singleton<GameManager>.Instance.objectPooler.listAvatar[0]);
			if (GetAvatarFB() != null)
			{
				action.Invoke(Singleton<FbController>.Instance.UserProfilePicture);
			}
			else if (Facebook.Unity.FB.IsLoggedIn)
			{
				Singleton<FbController>.Instance.GetCurrentUserProfilePicture(action, null);
			}
		}
		else
		{
			action.Invoke(Singleton<GameManager>.Instance.objectPooler.listAvatar[Singleton<GameManager>.Instance.profileUser.idAvatar]);
		}
	}

	public Sprite GetAvatarFB()
	{
		// Loads the picture lazily from the PlayerPrefs entry "AvatarFB" when FbController has
		// none, and keeps it on FbController so later calls skip the read. The result can still be
		// null.
		if (Singleton<FbController>.Instance.UserProfilePicture == null)
		{
			Singleton<FbController>.Instance.UserProfilePicture = Helper.ReadTextureFromPlayerPrefs("AvatarFB");
		}
		return Singleton<FbController>.Instance.UserProfilePicture;
	}

    public string GetAvaFbLink()
    {
        return avaFbLink;
    }

    /// <summary>
    /// Saves the link and caches its sprite straight away; unlike Init, it does not skip an empty
    /// link.
    /// </summary>
    public void SetAvaFbLink(string link)
    {
        this.avaFbLink = link;
        Singleton<PlayerDataManager>.Instance.SetAvaFbLink(link);

        SpriteLoader.CacheSprite(this.avaFbLink);
    }

    /// <summary>
    /// Returns true when a positive amount arrives tagged with Analytics.CSHOP, UP_AIRCRAFT or
    /// UP_SE; AddCoin then flips the sign. Any other tag, or a zero or negative amount, returns
    /// false. A null storeItem throws when Equals is called on it.
    /// </summary>
    private bool CheckHackCoin(string storeItem, int coinBonus)
	{
		if (storeItem.Equals(Analytics.CSHOP) && coinBonus > 0)
		{
			return true;
		}
		else if (storeItem.Equals(Analytics.UP_AIRCRAFT) && coinBonus > 0)
		{
			return true;
		}
		else if (storeItem.Equals(Analytics.UP_SE) && coinBonus > 0)
		{
			return true;
		}
		else
            return false;
	}

    /// <summary>
    /// Adds a signed amount of coins. Negative values spend, and the total is not clamped at zero.
    /// It saves, logs analytics, notifies the UI and the upgrade listeners, and pushes the total to
    /// the coin leaderboard.
    /// </summary>
    public void AddCoin(int coinBonus, string storeItem, bool isAnimMove = false)
    {
        bool isHacker = false;
        // Zero returns before anything is saved or raised.
        if (coinBonus == 0)
            return;

        // Example: AddCoin(500, Analytics.UP_AIRCRAFT) matches, so the profile is flagged through
        // GameManager.SetHack and 500 is removed instead of added.
        if (CheckHackCoin(storeItem, coinBonus))
        {
		 	Analytics.SetUserProperty("IsHack", "1");
            coinBonus = -coinBonus;
            isHacker = true;
            Singleton<GameManager>.Instance.SetHack();
        }
        


        coin.Value = coin.Value + coinBonus;
        Singleton<PlayerDataManager>.Instance.SaveCoin(coin.Value);

        // Collect or spend analytics are logged only for amounts that were not flagged above.
        if(!isHacker)
        {
            if (coinBonus > 0)
                Analytics.LogCollectCoin(storeItem, coinBonus);
            else
                Analytics.LogSpentCoin(storeItem, coinBonus);
        }
        
        // When isAnimMove is true the top bar event is not raised here, so the caller has to
        // update that display itself.
        if (!isAnimMove)
            EventManager.Instance.Raise(new EventUpdateUITop(TypeUITop.COIN));

        EventManager.Instance.Raise(eventNotiupgrade);

        // The leaderboard is updated only while GameManager.isHacker is 0, so once SetHack has
        // flagged the player, later scores are not submitted.
        if (Singleton<GameManager>.Instance.isHacker == 0)
        {
            PlayfabHelper.UpdatePointLeaderBoard("UpdateCoin_LeaderBoard", "coin1", coin.Value);
        }
    }

    public int GetCoin()
    {
        return coin.Value;
    }

	/// <summary>
	/// Stored in memory and in PlayerDataManager together.
	/// </summary>
	public void SetFirstTimePlayPvp(bool isFirstTime)
	{
		isFirstTimePlayPvp = isFirstTime;
		Singleton<PlayerDataManager>.Instance.SaveFirstTimePlayPvp(isFirstTime);
	}

	public bool IsFirstTimePlayPvp()
	{
		return isFirstTimePlayPvp;
	}

    public bool IsBonusFirstTimePvp()
    {
        return this.pvpIsBonusFirstTime;
    }

    /// <summary>
    /// Stored in memory and in PlayerDataManager together.
    /// </summary>
    public void SetBonusFirstTimePvp(bool isBonusFirstTime)
    {
        this.pvpIsBonusFirstTime = isBonusFirstTime;
        Singleton<PlayerDataManager>.Instance.SaveBonusFirstTimePvp(isBonusFirstTime);
    }

    //
    // Session
    //
    public int GetPvpSessionNumber()
    {
        return this.pvpSession;
    }

    /// <summary>
    /// Stored in memory and in PlayerDataManager together.
    /// </summary>
    public void SetPvpSessionNumber(int session)
    {
        this.pvpSession = session;
        Singleton<PlayerDataManager>.Instance.SavePvpSession(session);
    }

    /// <summary>
    /// Starts a new PvP session by zeroing points, turn counts and the claimed gift rank, and saves
    /// each one. PvP medals are kept, and pvpSession is not changed here; SetPvpSessionNumber does
    /// that.
    /// </summary>
    public void ResetForNewPvpSession()
    {
        this.pvpPoint.Value = 0;
        Singleton<PlayerDataManager>.Instance.SavePvpPoint(this.pvpPoint.Value);

        this.pvpReceveivedGiftRank = PVPRank.None;
        // Goes through the setter so the None rank is also saved.
        this.SetPvpReceivedGiftRank(this.pvpReceveivedGiftRank);

        this.pvpTotalTurn = 0;
        Singleton<PlayerDataManager>.Instance.SavePvpTotalTurn(this.pvpTotalTurn);
        this.pvpWinTurn = 0;
        Singleton<PlayerDataManager>.Instance.SavePvpWinTurn(this.pvpWinTurn);
    }

    // War session
    public int GetWarSessionNumber()
    {
        return this.warSession;
    }

    /// <summary>
    /// Stored in memory and in PlayerDataManager together.
    /// </summary>
    public void SetWarSessionNumber(int session)
    {
        this.warSession = session;
        Singleton<PlayerDataManager>.Instance.SaveWarSession(session);
    }

    // War turn
    public int GetWarTurn(int idZone)
    {
        // A zone past the end of the list returns 0 without growing it. A negative idZone reaches
        // the indexer and throws ArgumentOutOfRangeException.
        if (idZone >= this.warTurns.Count)
            return 0;
        return this.warTurns[idZone];
    }

    public List<int> GetWarTurns()
    {
        // Returns the live list, so changes made by the caller show up here but are only saved by
        // the next IncreaseWarTurn or ResetWarTurn.
        return this.warTurns;
    }

    public int GetWarTurnAllZone()
    {
        // Adds up the turns of every zone, including zones that were padded with zeros.
        int total = 0;

        for (int i = 0; i < this.warTurns.Count; i++)
        {
            total += this.warTurns[i];
        }

        return total;
    }

    /// <summary>
    /// Increments one zone's turn count, growing the list first if needed, then saves the whole
    /// list.
    /// </summary>
    public void IncreaseWarTurn(int idZone)
    {
        if (idZone >= this.warTurns.Count)
        {
            // Example: with Count 2 and idZone 4, addCount is 2 and the inclusive loop appends
            // three zeros, so Count becomes 5 and index 4 exists.
            int addCount = idZone - this.warTurns.Count;
            for (int i = 0; i <= addCount; i++)
            {
                this.warTurns.Add(0);
            }
        }
        this.warTurns[idZone] = this.warTurns[idZone] + 1;
        Singleton<PlayerDataManager>.Instance.SaveWarTurns(this.warTurns);
    }

    private void ResetWarTurn()
    {
        // Zeroes each entry in place, so the list keeps its length.
        for (int i = 0; i < this.warTurns.Count; i++)
        {
            this.warTurns[i] = 0;
        }

        Singleton<PlayerDataManager>.Instance.SaveWarTurns(this.warTurns);
    }

    private void ResetWarReward()
    {
        // Clears claimed reward flags for exactly four zones, 0 to 3, whatever the length of
        // warTurns.
        for (int i = 0; i < 4; i++)
        {
            Singleton<PlayerDataManager>.Instance.SetClaimedWarZoneReward(i, false);
        }
    }

    /// <summary>
    /// Resets turns and then reward flags. War medals and the session number are left unchanged.
    /// </summary>
    public void ResetForNewWarSession()
    {
        this.ResetWarTurn();
        this.ResetWarReward();
    }

    // Pvp point
    public int GetPvpPoint()
    {
        return this.pvpPoint.Value;
    }

    /// <summary>
    /// Adds a signed amount, clamps at zero, saves, and returns the change that was actually
    /// applied. Example: at 30 points, adding -50 stores 0 and returns -30.
    /// </summary>
    public int AddPvpPoint(int point)
    {
        int oldPoint = this.pvpPoint.Value;
        this.pvpPoint.Value = this.pvpPoint.Value + point;
        if (this.pvpPoint.Value < 0)
        {
            this.pvpPoint.Value = 0;
        }
        Singleton<PlayerDataManager>.Instance.SavePvpPoint(this.pvpPoint.Value);

        return (this.pvpPoint.Value - oldPoint);
    }

    public PVPRank GetCurrentRank()
    {
        // The rank is derived from the current points each call and is not stored.
        return Helper.GetRank(this.pvpPoint.Value);
    }

    /// <summary>
    /// Walks the reward tiers and subtracts each tier's pointRequest until the remainder falls
    /// short of the next tier, then returns that remainder. Example: with tiers 100 and 200, 250
    /// points gives 250 - 100 = 150, which is below 200, so 150 is returned. With 350 points, every
    /// tier is passed and -1 is returned. An empty tier list also returns -1.
    /// </summary>
    public int GetPvpProgressNextRank()
    {
        int currentPoint = this.pvpPoint.Value;
        List<PVPConfigRewardItem> listReward = ServerConfig.PvpConfig.rewardList;
        for (int i = 0; i < listReward.Count; i++)
        {
            if (currentPoint < listReward[i].pointRequest)
                return currentPoint;

            currentPoint -= listReward[i].pointRequest;
        }

        return -1;
    }

    // Pvp Medal
    public int GetPvPMedal()
    {
        return this.pvpMedal.Value;
    }

    /// <summary>
    /// Signed and not clamped; saves but raises no event.
    /// </summary>
    public void AddPvpMedal(int medalBonus)
    {
        this.pvpMedal.Value = this.pvpMedal.Value + medalBonus;
        Singleton<PlayerDataManager>.Instance.SavePvpMedal(this.pvpMedal.Value);
    }

    // WarMedal
    public int GetWarMedal()
    {
        return this.warMedal.Value;
    }

    /// <summary>
    /// Signed and not clamped. Saves, then pushes the total to the war zone leaderboard while
    /// GameManager.isHacker is 0.
    /// </summary>
    public void AddWarMedal(int bonus)
    {
        this.warMedal.Value = this.warMedal.Value + bonus;
        Singleton<PlayerDataManager>.Instance.SaveWarMedal(this.warMedal.Value);

        if (Singleton<GameManager>.Instance.isHacker == 0)
        {
            PlayfabHelper.UpdatePointLeaderBoard("UpdateWarZone_LeaderBoard", "warzone1", this.warMedal.Value);
        }
    }

    //
    // Reward
    //
    public void SetPvpReceivedGiftRank(PVPRank rank)
    {
        // Stored in memory and in PlayerDataManager together.
        this.pvpReceveivedGiftRank = rank;
        Singleton<PlayerDataManager>.Instance.SavePvpReceveivedGiftRank(rank);
    }

    public PVPRank GetPvpReceivedGiftRank()
    {
        return this.pvpReceveivedGiftRank;
    }

    public bool IsReceivedPvpGiftForCurrentRank()
    {
        // Relies on PVPRank's numeric order. A claimed rank equal to or above the current one
        // counts as received, so after ResetForNewPvpSession sets None, any rank above None reads
        // as not received.
        if (this.pvpReceveivedGiftRank >= this.GetCurrentRank())
            return true;
        return false;
    }

    //
    // Win rate
    //
    public int GetPvpTotalTurn()
    {
        return this.pvpTotalTurn;
    }

    public void IncreasePvpTotalTurn()
    {
        this.pvpTotalTurn++;
        Singleton<PlayerDataManager>.Instance.SavePvpTotalTurn(this.pvpTotalTurn);
    }

    public int GetPvpWinTurn()
    {
        return this.pvpWinTurn;
    }

    public void IncreasePvpWinTurn()
    {
        this.pvpWinTurn++;
        Singleton<PlayerDataManager>.Instance.SavePvpWinTurn(this.pvpWinTurn);
    }

    /// <summary>
    /// Returns a fraction from 0 to 1, for example 3 wins in 4 turns gives 0.75. With no turns it
    /// returns 0 instead of dividing by zero.
    /// </summary>
    public float GetWinRate()
    {
        if (this.pvpTotalTurn == 0)
            return 0;

        return ((float)this.pvpWinTurn / (float)this.pvpTotalTurn);
    }

    //
    // Diamond
    //
    private bool CheckHackDiamond(string storeItem, int diamonBonus)
	{
		if (storeItem.Equals(Analytics.DSHOP) && diamonBonus > 0)
		{
			return true;
		}
		else if (storeItem.Equals(Analytics.RESET_SHOP) && diamonBonus > 0)
		{
			return true;
		}
		else if (storeItem.Equals(Analytics.UNLOCK_AIRCRAFT) && diamonBonus > 0)
		{
			return true;
		}
		else if (storeItem.Equals(Analytics.ENERGY) && diamonBonus > 0)
		{
			return true;
		}
		else if (storeItem.Equals(Analytics.UP_SKILL_AIRCRAFT) && diamonBonus > 0)
		{
			return true;
		}
		else if (storeItem.Equals(Analytics.POPUP) && diamonBonus > 0)
		{
			return true;
		}
		else if (storeItem.Equals("respawn_" + 0) && diamonBonus > 0)
		{
			return true;
		}
		else if (storeItem.Equals(Analytics.TREASURE_EPIC) && diamonBonus > 0)
		{
			return true;
		}
		else
            return false;
	}
    /// <summary>
    /// Adds a signed amount of diamonds, with the same flagging as AddCoin. Unlike AddCoin there is
    /// no early return for zero, so 0 is still saved, logged as spent and raised to the UI and
    /// leaderboard.
    /// </summary>
    public void AddDiamond(int diamonBonus, string storeItem, bool isAnimMove = false)
    {
        bool isHacker = false;
        if (CheckHackDiamond(storeItem, diamonBonus))
        {
		 	Analytics.SetUserProperty("IsHack", "1");
            diamonBonus = - diamonBonus;
            isHacker = true;
            Singleton<GameManager>.Instance.SetHack();
        }
        


        diamond.Value = diamond.Value + diamonBonus;
        Singleton<PlayerDataManager>.Instance.SaveDiamond(diamond.Value);

        if(!isHacker)
        {
            if (diamonBonus > 0)
                Analytics.LogCollectDiamond(storeItem, diamonBonus);
            else
                Analytics.LogSpentDiamond(storeItem, diamonBonus);
        }
        
        if (!isAnimMove)
            EventManager.Instance.Raise(new EventUpdateUITop(TypeUITop.DIAMOND));

        // Spending passes the amount as a positive number, so spending 50 reports 50.
        if(diamonBonus < 0)
            UpdateProgressQuest(TypeProgressQuest.RickPeople, -diamonBonus);

        Analytics.SetUserProperty("Diamond", diamond.ToString());

        // The diamond leaderboard is skipped once GameManager.isHacker is non-zero.
        if (Singleton<GameManager>.Instance.isHacker == 0)
        {
            PlayfabHelper.UpdatePointLeaderBoard("UpdateDiamond_LeaderBoard", "diamond1", diamond.Value);
        }
    }

    public int GetDiamond()
    {
        return diamond.Value;
    }

    /// <summary>
    /// Signed and not clamped. Saves, then notifies the upgrade listeners, because this material
    /// can change what is affordable.
    /// </summary>
    public void AddMaterialGear(int materialGearBonus)
    {
        materialGear.Value = materialGear.Value + materialGearBonus;
        Singleton<PlayerDataManager>.Instance.SaveMaterialGear(materialGear.Value);
        EventManager.Instance.Raise(eventNotiupgrade);
    }

    public int GetMaterialGear()
    {
        return materialGear.Value;
    }

    public void AddBomb(int bombBonus)
    {
        // Using bombs, a negative amount, advances the Overcome daily quest by the number used; -2
        // adds 2.
        bomb.Value = bomb.Value + bombBonus; ;
        Singleton<PlayerDataManager>.Instance.SaveBomb(bomb.Value);

        if (bombBonus < 0)
            UpdateDailyQuest(TypeDailyQuest.Overcome, -bombBonus);
    }

    public int GetBomb()
    {
        return bomb.Value;
    }

    public void AddShield(int shieldBonus)
    {
        // Using shields advances the Acceleration daily quest by the number used.
        shield.Value = shield.Value + shieldBonus;
        Singleton<PlayerDataManager>.Instance.SaveShield(shield.Value);

        if (shieldBonus < 0)
            UpdateDailyQuest(TypeDailyQuest.Acceleration, -shieldBonus);
    }

    public int GetShield()
    {
        return shield.Value;
    }

    public void AddNut(int nutBonus)
    {
        // Signed and not clamped. Saves, then notifies the upgrade listeners.
        nut.Value = nut.Value + nutBonus; ;
        Singleton<PlayerDataManager>.Instance.SaveNut(nut.Value);
        EventManager.Instance.Raise(eventNotiupgrade);
    }

    public int GetNut()
    {
        return nut.Value;
    }

    public void AddGas(int gasBonus)
    {
        // Signed and not clamped. Saves, then notifies the upgrade listeners.
        gas.Value = gas.Value + gasBonus; ;
        Singleton<PlayerDataManager>.Instance.SaveGas(gas.Value);
        EventManager.Instance.Raise(eventNotiupgrade);
    }

    public int GetGas()
    {
        return gas.Value;
    }

    /// <summary>
    /// Neither clamped at zero nor capped at maxEnergy; callers enforce any limit. With isAnimMove
    /// true the top bar event is left to the caller.
    /// </summary>
    public void AddEnergy(int energyBonus, bool isAnimMove = false)
    {
        energy.Value = energy.Value + energyBonus;
        Singleton<PlayerDataManager>.Instance.SaveEnergy(energy.Value);

        if (!isAnimMove)
            EventManager.Instance.Raise(new EventUpdateUITop(TypeUITop.ENERGY));
    }

    public int GetEnergy()
    {
        return energy.Value;
    }

    /// <summary>
    /// Adds ship fragments, clamps at zero with an error log, converts a full set into the ship,
    /// and saves the remaining count.
    /// </summary>
    public void AddFragment(TypeAircraft typeAircraft, int bonus)
    {
        fragments[typeAircraft] += bonus;
        if (fragments[typeAircraft] < 0)
        {
            fragments[typeAircraft] = 0;
            Debug.LogError("Bug roi");
        }
        // Converts only when the count reaches the ship's maxCoupon, maxCoupon is non-zero, and
        // the ship is not owned yet. Example: maxCoupon 50, 45 held, add 10 gives 55, so 50 are
        // spent, the ship is granted and 5 remain.
        if (GetFragment(typeAircraft) >= Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[(byte)typeAircraft].maxCoupon
            && Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[(byte)typeAircraft].maxCoupon != 0
            && Singleton<PlayerDataManager>.Instance.GetCurrentLevelShipUpgrade((byte)typeAircraft) == 0)
        {
            fragments[typeAircraft] -= Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[(byte)typeAircraft].maxCoupon;
            AddAircraft(typeAircraft);
        }
        // Saves after any deduction, so the stored count matches the remainder.
        Singleton<PlayerDataManager>.Instance.SaveCouponShipPvpOwned((byte)typeAircraft, fragments[typeAircraft]);
    }

    public int GetFragment(TypeAircraft typeAircraft)
    {
        return fragments[typeAircraft];
    }

	/// <summary>
	/// Same flow for AE, but with no check for a zero maxCoupon: an unowned AE whose maxCoupon is 0
	/// is granted on any call. The item is granted and the menu popup opened before the fragments
	/// are deducted.
	/// </summary>
	public void AddFragmentAE(TypeAE type, int bonus)
	{
		fragmentsAE[type] += bonus;
		if (fragmentsAE[type] < 0)
		{
			fragmentsAE[type] = 0;
			Debug.LogError("Bug roi");
		}
		if (fragmentsAE[type] >= Singleton<GameManager>.Instance.listAEData.aeData[(int)type].maxCoupon
			&& Singleton<PlayerDataManager>.Instance.GetCurrentLevelAE((int)type) == 0)
		{
			AddAE(type);
            if (SceneManagerHelper.ActiveSceneBuildIndex == (int)SceneIndex.MENU)
                Singleton<UIMainMenuController>.Instance.OpenPopUpRecieveShipPvP(type);

            fragmentsAE[type] -= Singleton<GameManager>.Instance.listAEData.aeData[(int)type].maxCoupon;
		}
		Singleton<PlayerDataManager>.Instance.SaveNumberCouponOwendAEPvP((int)type, fragmentsAE[type]);
	}

	public int GetFragmentAE(TypeAE type)
	{
		return fragmentsAE[type];
	}

	/// <summary>
	/// Same flow as AddFragmentAE for SE, using listSEData's maxCoupon and the SE level.
	/// </summary>
	public void AddFragmentSE(TypeSE type, int bonus)
	{
		fragmentsSE[type] += bonus;
		if (fragmentsSE[type] < 0)
		{
			fragmentsSE[type] = 0;
			Debug.LogError("Bug roi");
		}
		if (fragmentsSE[type] >= Singleton<GameManager>.Instance.listSEData.listSEData[(int)type].maxCoupon
			&& Singleton<PlayerDataManager>.Instance.GetCurrentLevelSE((int)type) == 0)
		{
			AddSE(type);
			if (SceneManagerHelper.ActiveSceneBuildIndex == (int)SceneIndex.MENU)
				Singleton<UIMainMenuController>.Instance.OpenPopUpRecieveShipPvP(type);
			fragmentsSE[type] -= Singleton<GameManager>.Instance.listSEData.listSEData[(int)type].maxCoupon;

		}
		Singleton<PlayerDataManager>.Instance.SaveNumberCouponOwendSEPvP((int)type, fragmentsSE[type]);

	}

	public int GetFragmentSE(TypeSE type)
	{
		return fragmentsSE[type];
	}

	/// <summary>
	/// Same flow as AddFragmentAE for satellites, using listDataSatellite's maxCoupon and the
	/// satellite level.
	/// </summary>
	public void AddFragmentSatellte(TypeSatellite type, int bonus)
	{
		fragmentsSatellite[type] += bonus;
		if (fragmentsSatellite[type] < 0)
		{
			fragmentsSatellite[type] = 0;
			Debug.LogError("Bug roi");
		}
		if (fragmentsSatellite[type] >= Singleton<GameManager>.Instance.satelliteData.listDataSatellite[(int)type].maxCoupon
			&& Singleton<PlayerDataManager>.Instance.GetCurrentLevelSatellite((int)type) == 0)
		{
			AddSatellite(type);
            if (SceneManagerHelper.ActiveSceneBuildIndex == (int)SceneIndex.MENU)
                Singleton<UIMainMenuController>.Instance.OpenPopUpRecieveShipPvP(type);

            fragmentsSatellite[type] -= Singleton<GameManager>.Instance.satelliteData.listDataSatellite[(int)type].maxCoupon;
		}
		Singleton<PlayerDataManager>.Instance.SaveNumberCouponOwendSatellitePvP((int)type, fragmentsSatellite[type]);

	}

	public int GetFragmentSatellite(TypeSatellite type)
	{
		return fragmentsSatellite[type];
	}

	#region Đọc ghi nó lên file
	public void SaveCurrentPlayerSelect(int id)
	{
		// Narrowed through a byte, like the value loaded in Init; the selection is saved as the
		// original int.
		typeAircraft = (TypeAircraft)(byte)id;
		Singleton<PlayerDataManager>.Instance.SaveCurrentPlayerSelect(id);
	}

	public int GetCurrentPlayerSelect()
	{
		return (byte)typeAircraft;
	}

	public int GetPlayerBackup()
	{
		return (byte)typeAircraftBackup;
	}

	public void SavePlayerBackup(int id)
	{
		// In memory only; the next Init puts it back to EagleAircraft.
		typeAircraftBackup = (TypeAircraft)(byte)id;
	}

	public int GetPlayerTrial()
	{
		return (byte)typeAircraftTrial;
	}

	public void SavePlayerTrial(int id)
	{
		// In memory only and never loaded back.
		typeAircraftTrial = (TypeAircraft)(byte)id;
	}

	public void SaveIdUser(string id)
	{
		this.idUser = id;
	}

	public string GetIdUser()
	{
		return idUser;
	}

	/// <summary>
	/// Grants a ship only if its upgrade level is 0; an owned ship is a no-op. The grant sets level
	/// 1, bumps numShip, updates HeroNo1, and notifies listeners; in the menu scene it also
	/// refreshes sale and pack controllers.
	/// </summary>
	public void AddAircraft(TypeAircraft typeAircraft)
	{
		if (Singleton<PlayerDataManager>.Instance.GetCurrentLevelShipUpgrade((byte)typeAircraft) == 0)
		{
			numShip++;
			Singleton<PlayerDataManager>.Instance.SetCurrentLevelUpgradeShip((byte)typeAircraft, 1);
			Singleton<PlayerDataManager>.Instance.SetProgressQuest(TypeProgressQuest.HeroNo1, numShip);

			EventManager.Instance.Raise(eventNotiupgrade);
			if (SceneManagerHelper.ActiveSceneBuildIndex == (int)SceneIndex.MENU)
			{
				// Exceptions from the menu controllers are logged and swallowed, so the grant
				// stays saved even if that UI refresh fails.
				try
				{
                    Singleton<UIMainMenuController>.Instance.topUIMenuPanel.bigSaleController.UpdateBigSaleShip(typeAircraft);
					if (Singleton<UIMainMenuController>.Instance.shopPackController != null)
						Singleton<UIMainMenuController>.Instance.shopPackController.UpdateDataPack();

				}
				catch (Exception e)
				{
					Debug.Log(e.ToString());

				}
			}
			// Ship id 0 gets no receive popup and no sale check; every other id does in the menu
			// scene.
			if (SceneManagerHelper.ActiveSceneBuildIndex == (int)SceneIndex.MENU && (byte)typeAircraft != 0)
			{
				Singleton<UIMainMenuController>.Instance.OpenPopUpRecieveShipPvP(typeAircraft);
				Singleton<UIMainMenuController>.Instance.topUIMenuPanel.CheckSaleLeft(true);
			}

		}
	}

	public int GetNumberExpandLvlUpgradeShip(int idShip)
	{
        // idShip must lie from 0 to totalShip minus 1, or the array access throws.
        return numberExpandLvlUpgrade[idShip];
	}

	public void SetNumberExpandLvlUpgradeShip(int id, int count)
	{
        // Updates the cached array and the stored value together.
        numberExpandLvlUpgrade[id] = count;
        Singleton<PlayerDataManager>.Instance.SetNumberExpandUpgradeShip(id, count);
	}

	public int GetCurrentRareShip(int idShip)
	{
		return currentRareShips[idShip];
	}

	public void SetCurrentRareShip(int idShip, int rare)
	{
        // Updates the cached array and the stored value together.
        currentRareShips[idShip] = rare;
        Singleton<PlayerDataManager>.Instance.SetCurrentRareShip(idShip, rare);
	}

	// Unlock tính lại fragment để trong trường hợp vừa mở khóa được phần mềm. Thoát ra vào lại mới add chết
	public void CheckUnlockAircraft()
	{
		// Grants every ship whose levelUnlock is above zero and has been passed; AddAircraft
		// ignores ships already owned, so repeated calls are harmless. Loop bound and calls go
		// through GameManager's profileUser.
		for (int i = 0; i < Singleton<GameManager>.Instance.profileUser.totalShip; i++)
		{
			if (Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[i].levelUnlock > 0)
			{
				// The player must be one level past the unlock level, for example levelUnlock 5
				// needs GetLevelReached to return at least 6.
				if (Singleton<PlayerDataManager>.Instance.GetLevelReached() - 1 >= Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[i].levelUnlock)
				{
					switch ((TypeAircraft)(byte)i)
					{
						case TypeAircraft.EagleAircraft:
						case TypeAircraft.HawkT2:
						case TypeAircraft.DarkBatAircraft:
						case TypeAircraft.Tr15:
						case TypeAircraft.H370:

							// These five types also need at least one Normal star on the currently
							// selected level, not on the unlock level. Other types are granted
							// with no star check.
							int starMode = Singleton<PlayerDataManager>.Instance.GetStarMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), TypeMode.Normal);
							if (starMode > 0)
							{
								Singleton<GameManager>.Instance.profileUser.AddAircraft((TypeAircraft)(byte)i);
							}
							break;
						default:
							Singleton<GameManager>.Instance.profileUser.AddAircraft((TypeAircraft)(byte)i);
							break;
					}
				}
			}
		}
	}

	public void SaveCurrentSESelect(int id)
	{
		// Saves the selection, then notifies the upgrade listeners.
		typeSE = (TypeSE)id;
		Singleton<PlayerDataManager>.Instance.SaveCurrentSESelect(id);
		EventManager.Instance.Raise(eventNotiupgrade);
	}

	public int GetCurrentSESelect()
	{
		return (int)typeSE;
	}

	public void AddSE(TypeSE typeSE)
	{
		// Grants the SE at level 1 only if it is unowned. AssistantNo1 receives the combined AE
		// plus SE count.
		if (Singleton<PlayerDataManager>.Instance.GetCurrentLevelSE((int)typeSE) == 0)
		{
			numSE++;
			Singleton<PlayerDataManager>.Instance.SetCurrentLevelSE((int)typeSE, 1);
			Singleton<PlayerDataManager>.Instance.SetProgressQuest(TypeProgressQuest.AssistantNo1, numAE + numSE);
			EventManager.Instance.Raise(eventNotiupgrade);
		}
	}

	public void SaveCurrentAELeftSelect(int id)
	{
		// The left and right AE slots are saved separately; nothing here stops the same AE being
		// chosen for both.
		typeAELeft = (TypeAE)id;
		Singleton<PlayerDataManager>.Instance.SaveCurrentAELeftSelect(id);
		EventManager.Instance.Raise(eventNotiupgrade);
	}

	public int GetCurrentAELeftSelect()
	{
		return (int)typeAELeft;
	}

	public void SaveCurrentAERightSelect(int id)
	{
		typeAERight = (TypeAE)id;
		Singleton<PlayerDataManager>.Instance.SaveCurrentAERightSelect(id);
		EventManager.Instance.Raise(eventNotiupgrade);
	}

	public int GetCurrentAERightSelect()
	{
		return (int)typeAERight;
	}

	public void AddAE(TypeAE typeAE)
	{
		// Grants the AE at level 1 only if it is unowned. AssistantNo1 receives the combined AE
		// plus SE count.
		if (Singleton<PlayerDataManager>.Instance.GetCurrentLevelAE((int)typeAE) == 0)
		{
			numAE++;
			Singleton<PlayerDataManager>.Instance.SetCurrentLevelAE((int)typeAE, 1);
			Singleton<PlayerDataManager>.Instance.SetProgressQuest(TypeProgressQuest.AssistantNo1, numAE + numSE);
			EventManager.Instance.Raise(eventNotiupgrade);
		}
	}

	public void SaveCurrentSatelliteSelect(int id)
	{
		typeStatellite = (TypeSatellite)id;
		// Saves the selection, then notifies the upgrade listeners.
		Singleton<PlayerDataManager>.Instance.SetCurrentSatelliteSelected(id);
		EventManager.Instance.Raise(eventNotiupgrade);
	}

	public int GetCurrentSatelliteSelect()
	{
		return (int)typeStatellite;
	}

	public void AddSatellite(TypeSatellite typeStatellite)
	{
		// Grants the satellite at level 1 only if it is unowned, then updates SupporterNo1.
		if (Singleton<PlayerDataManager>.Instance.GetCurrentLevelSatellite((int)typeStatellite) == 0)
		{
			numSatellite++;
			Singleton<PlayerDataManager>.Instance.SaveCurrentLevelSatellite((int)typeStatellite, 1);
			Singleton<PlayerDataManager>.Instance.SetProgressQuest(TypeProgressQuest.SupporterNo1, numSatellite);
			EventManager.Instance.Raise(eventNotiupgrade);
		}
	}

	public void SaveTypeControl(int type)
	{
		// Narrowed through a byte before the enum cast, and saved as the original int.
		typeControl = (TypeControl)(byte)type;
		Singleton<PlayerDataManager>.Instance.SaveTypeControl(type);
	}

	public TypeControl GetTypeControl()
	{
		return typeControl;
	}

	public void SaveOnMusic(int on)
	{
		// Any non-zero value turns music on, and the raw int is saved.
		isOnMusic = on == 0 ? false : true;
		Singleton<PlayerDataManager>.Instance.SetMusic(on);
	}

	public bool GetOnMusic()
	{
		return isOnMusic;
	}

	public void SaveOnSoundFX(int on)
	{
		// Any non-zero value turns sound effects on, and the raw int is saved.
		isOnSound = on == 0 ? false : true;
		Singleton<PlayerDataManager>.Instance.SetSound(on);
	}

	public bool GetOnSoundFX()
	{
		return isOnSound;
	}

	public void SavePositionSkill(int pos)
	{
		// Narrowed through a byte before the enum cast, and saved as the original int.
		positionSkill = (PositionSkill)(byte)pos;
		Singleton<PlayerDataManager>.Instance.SavePositionSkill(pos);
	}

	public PositionSkill GetPositionSkill()
	{
		return positionSkill;
	}
    #endregion

    #region Quest hàng ngày
    public void UpdateProgressQuest(TypeProgressQuest typeQuest, int _quantity)
    {
    }

    /// <summary>
    /// Adds to a daily quest's progress and saves it. The target is the config entry at the quest's
    /// current index, which must lie inside that config's progress list.
    /// </summary>
    public void UpdateDailyQuest(TypeDailyQuest typeQuest, int _quantity)
    {
        int progress = listStatisticDailyQuest[typeQuest].progress;
        int index = listStatisticDailyQuest[typeQuest].index;
        int _temp = Singleton<GameManager>.Instance.dailyQuestDataConfig.listData[(byte)typeQuest].progress[index];

        // The index is written back unchanged; only progress moves here.
        listStatisticDailyQuest[typeQuest].progress = progress + _quantity;
        listStatisticDailyQuest[typeQuest].index = index;
        Singleton<PlayerDataManager>.Instance.SetDailyQuest(typeQuest, progress + _quantity);
        // Notifies only when this call crosses the target from below. Example: target 10, progress
        // 8, add 3 gives 11, so the menu badge check runs. Starting from 12 it does not run.
        if (progress < _temp)
        {
            progress += _quantity;
            if (progress >= _temp)
            {
                if (SceneManagerHelper.ActiveSceneBuildIndex == (int)SceneIndex.MENU)
                    Singleton<UIMainMenuController>.Instance.topUIMenuPanel.CheckNotiQuest();
            }
        }
        // The quest panel is refreshed on every update while in the menu, when that controller
        // exists.
        if (SceneManagerHelper.ActiveSceneBuildIndex == (int)SceneIndex.MENU && Singleton<UIMainMenuController>.Instance.questController != null)
        {
            Singleton<UIMainMenuController>.Instance.questController.UpdateUIQuest();
        }
    }

    /// <summary>
    /// Clears the claimed flags for exactly three gift slots, 0 to 2, then resets progress, index
    /// and claimed state for every quest type, both in storage and in the cached entries.
    /// </summary>
    public void ResetDailyQuest()
    {
        Singleton<PlayerDataManager>.Instance.SetClamedGiftDailyQuest(0, false);
        Singleton<PlayerDataManager>.Instance.SetClamedGiftDailyQuest(1, false);
        Singleton<PlayerDataManager>.Instance.SetClamedGiftDailyQuest(2, false);

        foreach (TypeDailyQuest e in Enum.GetValues(typeof(TypeDailyQuest)))
        {
            Singleton<PlayerDataManager>.Instance.SetDailyQuest(e, 0);
            Singleton<PlayerDataManager>.Instance.SetProgressDailyQuest(e, 0);
            Singleton<PlayerDataManager>.Instance.SetClamedDailyQuest(e, false);
            if (listStatisticDailyQuest.ContainsKey(e))
            {
                listStatisticDailyQuest[e].progress = 0;
                listStatisticDailyQuest[e].index = 0;
            }

        }

        // Tells GameManager a reset happened; nothing in this class clears that flag.
        Singleton<GameManager>.Instance.isResetDailyQuest = true;
    }

    #endregion
    #region Cháy
    public void AddPow(int powBonus)
    {
        // Signed and not clamped; saves the new total.
        boosterPow.Value = boosterPow.Value + powBonus;
        Singleton<PlayerDataManager>.Instance.SetNumberBoosterPow(boosterPow.Value);
    }


    public int getNumberPow()
    {
        return boosterPow.Value;
    }
    #endregion


    public void AddBoosterHp(int countBonus)
    {
        // Signed and not clamped; saves the new total.
        boosterHp.Value = boosterHp.Value + countBonus;
        Singleton<PlayerDataManager>.Instance.SetNumberBoosterHP(boosterHp.Value);
    }
    public int getNumberBoosterHP()
    {
        return boosterHp.Value;
    }
    #region Pumpkin Event
    public void InitStartPumpkin()
    {
        // Reads the stored pumpkin count into the cache; Init and InitSyncData call it on each
        // load.
        this.numberPumpkin = Singleton<PlayerDataManager>.Instance.GetPunkin();
    }

    public int GetNumberPumpkin()
    {
        return this.numberPumpkin;
    }

    public void SetNumberPumpkin(int pumpkinBonus)
    {
		// Passes the value to PlayerDataManager.AddPunkin as an increment, not as a new total.
		Singleton<PlayerDataManager>.Instance.AddPunkin(pumpkinBonus);
    }
    #endregion

    #region Vip
    public void GetStartVip()
    {
        // Loads tier, diamonds bought and both free chest counters; it must run before anything
        // reads typeVip or numberFreeOpenChest.
        typeVip = Singleton<PlayerDataManager>.Instance.GetTypeVip();
        numberDiamondsBought = Singleton<PlayerDataManager>.Instance.GetNumberDiamondsBought();
        numberFreeOpenChest = new int[2];
        for (int i = 0; i < 2; i++)
        {
            numberFreeOpenChest[i] = Singleton<PlayerDataManager>.Instance.GetQuantityFreeOpenChest(i);
        }
    }

    public TypeVip GetTypeVip()
    {
        return typeVip;
    }

    public void SetTypeVip(int type)
    {
		// Analytics and the energy cap change only when the tier actually changes.
		if (type != (int)typeVip)
		{
			Analytics.LogVIP(type);
			maxEnergy = GetMaxEnergy(type);

		}

        typeVip = (TypeVip)type;
        Singleton<PlayerDataManager>.Instance.SetTypeVip(type);

		// Reaching Vip3 stores TypeVideo.VIP as the Video daily quest value and flags a daily
		// quest reset.
		if (type == (int)TypeVip.Vip3)
		{
			Singleton<PlayerDataManager>.Instance.SetDailyQuest(TypeDailyQuest.Video, (int)TypeVideo.VIP);
			Singleton<GameManager>.Instance.isResetDailyQuest = true;
		}
		// Runs even when the tier is unchanged; the per-tier received flags keep each gift from
		// being granted twice.
		SetGiftVip(type);
        // The menu views are refreshed only in the menu scene, and each shop controller only when
        // it exists.
        if (SceneManagerHelper.ActiveSceneBuildIndex == (int)SceneIndex.MENU)
        {
            Singleton<UIMainMenuController>.Instance.topUIMenuPanel.UpdateUIVip(type);
            if (Singleton<UIMainMenuController>.Instance.shopPackController != null)
                Singleton<UIMainMenuController>.Instance.shopPackController.UpdateDataPack();

            if (Singleton<UIMainMenuController>.Instance.shopCoinController != null)
                Singleton<UIMainMenuController>.Instance.shopCoinController.UpdateShopDiamod();
        }
    }

    public int GetNumberDiamondsBought()
    {
        return numberDiamondsBought;
    }

    /// <summary>
    /// Adds to the running total rather than replacing it, then derives the tier from GameManager's
    /// listDiamondsVip thresholds.
    /// </summary>
    public void SetNumberDiamondsBought(int diamonds)
    {
        numberDiamondsBought += diamonds;
        Singleton<PlayerDataManager>.Instance.SetNumberDiamondsBought(numberDiamondsBought);

        int typeVip = (int)TypeVip.Vip7;
        for (int i = 0; i < Singleton<GameManager>.Instance.dataVip.listDiamondsVip.Count; i++)
        {
            // The tier is the index of the first threshold the total has not reached. Example with
            // thresholds 0, 100 and 500: a total of 150 first falls short at index 2, so typeVip
            // becomes 1. If no threshold is above the total, the Vip7 start value is kept.
            if (numberDiamondsBought < Singleton<GameManager>.Instance.dataVip.listDiamondsVip[i])
            {
                typeVip = i - 1;
                break;
            }
        }

        // Adds one back unless the value equals Vip7, so the 150 example ends at tier 2 and a
        // total above every threshold stays at Vip7.
        int vip = typeVip == (int)TypeVip.Vip7 ? typeVip : typeVip + 1;
        DebugCustom.LogEditor("vip" + vip);
        SetTypeVip(vip);
    }

	/// <summary>
	/// Ưu đãi tặng từ vip 2 đến n
	/// </summary>
	/// <param name="typeVip"></param>
	public void SetGiftVip(int typeVip)
	{
		// NoneVip and any lower value grant nothing.
		if (typeVip <= (int)TypeVip.NoneVip)
		{
			return;
		}
		// Walks every tier from Vip1 up to the given one, so a jump straight to a high tier also
		// pays out the skipped tiers' gifts. Each tier needs an entry in dictGiftVip.
		for (int i = (int)TypeVip.Vip1; i <= typeVip; i++)
		{
			if (!Singleton<PlayerDataManager>.Instance.IsReceiveGiftVip(i))
			{
				SaveGiftVip(Singleton<GameManager>.Instance.dataVip.dictGiftVip[(TypeVip)i].type, Singleton<GameManager>.Instance.dataVip.dictGiftVip[(TypeVip)i].quantity);
				Singleton<PlayerDataManager>.Instance.SetReceiveGiftVip(i, true);
			}
		}
	}

	private void SaveGiftVip(TypeGiftVip type, int quantity)
	{
		// Card gifts go through AddFragment, so they can complete and grant the ship. Chest gifts
		// add to free chest slot 0 or 1, and unhandled types grant nothing.
		switch (type)
		{
			case TypeGiftVip.None:
				break;
			case TypeGiftVip.Linnet_Cards:
				AddFragment(TypeAircraft.LinnetAircraft, quantity);
				break;
			case TypeGiftVip.Rare_Chests:
				SetQuantityFreeOpenChest(0, quantity);
				break;
			case TypeGiftVip.Lark_Cards:
				AddFragment(TypeAircraft.LarkAircraft, quantity);
				break;
			case TypeGiftVip.Swallow_Cards:
				AddFragment(TypeAircraft.SwallowAircraft, quantity);
				break;
			case TypeGiftVip.Eagle_cards:
				AddFragment(TypeAircraft.EagleAircraft, quantity);
				break;
			case TypeGiftVip.Epic_Chests:
				SetQuantityFreeOpenChest(1, quantity);
				break;
			default:
				break;
		}
	}

    public int GetQuantityFreeOpenChest(int type)
    {
        // type must be 0 or 1, the only slots GetStartVip allocates.
        return numberFreeOpenChest[type];
    }

    public void SetQuantityFreeOpenChest(int type, int bonus)
    {
        // Adds the bonus to the counter instead of overwriting it, then saves the new count.
        numberFreeOpenChest[type] += bonus;
        Singleton<PlayerDataManager>.Instance.SetQuantityFreeOpenChest(type, numberFreeOpenChest[type]);
    }
    #endregion

    /// <summary>
    /// Tổng số sao 
    /// </summary>
    public void TotalStar()
    {
        // Sums Easy, Normal and Heroeic stars for levels 1 up to the level before levelReached.
        // With levelReached 4, levels 1, 2 and 3 are counted, up to three modes each.
        int levelReached = Singleton<PlayerDataManager>.Instance.GetLevelReached();
        this.totalStar = 0;
        for (int i = 1; i < levelReached; i++)
        {
			this.totalStar += Singleton<PlayerDataManager>.Instance.GetStarMode(i, TypeMode.Easy);
			this.totalStar += Singleton<PlayerDataManager>.Instance.GetStarMode(i, TypeMode.Normal);
			this.totalStar += Singleton<PlayerDataManager>.Instance.GetStarMode(i, TypeMode.Heroeic);
        }

        // The same total is written to all four SuperStar quests as an absolute value.
        Singleton<PlayerDataManager>.Instance.SetProgressQuest(TypeProgressQuest.SuperStar1, this.totalStar);
        Singleton<PlayerDataManager>.Instance.SetProgressQuest(TypeProgressQuest.SuperStar2, this.totalStar);
        Singleton<PlayerDataManager>.Instance.SetProgressQuest(TypeProgressQuest.SuperStar3, this.totalStar);
        Singleton<PlayerDataManager>.Instance.SetProgressQuest(TypeProgressQuest.SuperStar4, this.totalStar);
    }

	public void SetCurrentZoneSelect(int idZone)
	{
        // Zone, level and mode selections live only in memory. Init resets the zone to 1, and the
        // level and mode keep their previous values or default to 0.
        currentZoneSelect = idZone;
	}

	public int GetCurrentZoneSelect()
	{
		return currentZoneSelect;
	}

    public void SetCurrentLevelSelect(int levl)
	{
		currentLevelSelect = levl;
    }

    public int GetCurrentLevelSelect()
    {
        return currentLevelSelect;
    }

    public void SetCurrentModeSelect(int mode)
    {
        currentModeSelect = mode;
    }

    public int GetCurrentModeSelect()
    {
        return currentModeSelect;
    }

    public void SaveListHonor(TypeHonor typeHonor)
    {
        // Copies the stored honor bytes into an array one longer and puts the new honor last. No
        // check is made for an honor that is already present, so it can be stored twice.
        byte[] _listDataExpHonor = Singleton<PlayerDataManager>.Instance.GetListHonor();
        byte[] _listData = new byte[_listDataExpHonor.Length + 1];
        for (int i = 0; i < _listDataExpHonor.Length; i++)
        {
            _listData[i] = _listDataExpHonor[i];
        }

        _listData[_listData.Length - 1] = (byte)typeHonor;
        Singleton<PlayerDataManager>.Instance.SaveListHonor(_listData);
        // The profile view is updated only in the menu scene and only when it exists.
        if (SceneManagerHelper.ActiveSceneBuildIndex == (int)SceneIndex.MENU && Singleton<UIMainMenuController>.Instance.optionController.uiProfile != null)
        {
            Singleton<UIMainMenuController>.Instance.optionController.uiProfile.AddHonor(typeHonor);
        }
    }

    /// <summary>
    /// Fills the profile with large amounts of every resource and unlocks content, but only while
    /// coins are below 2000, so a second call after it has run does nothing.
    /// </summary>
    public void DataTest()
    {
        if (coin.Value < 2000)
        {
            // The "Hack" tag is not in either flag list, so these amounts are added as positive
            // grants.
            AddCoin(999999, "Hack");
            AddDiamond(999999, "Hack");
            AddGas(14815);
            AddNut(12486);
            AddMaterialGear(13123);

            for (int i = 0; i < 3; i++)
            {
                // Only ship ids 0 to 2 are unlocked. Levels here are written straight to
                // PlayerDataManager, skipping AddAircraft and the other grant methods, so the
                // owned counters, progress quests and events are not updated.
                if (Singleton<PlayerDataManager>.Instance.GetCurrentLevelShipUpgrade(i) == 0)
                {
                    Singleton<PlayerDataManager>.Instance.SetCurrentLevelUpgradeShip(i, 1);
                }
            }

            for (int i = 0; i < totalEquipment; i++)
            {
                if (Singleton<PlayerDataManager>.Instance.GetCurrentLevelAE(i) == 0)
                    Singleton<PlayerDataManager>.Instance.SetCurrentLevelAE(i, 1);
            }

            for (int i = 0; i < totalSlide; i++)
            {
                if (Singleton<PlayerDataManager>.Instance.GetCurrentLevelSE(i) == 0)
                    Singleton<PlayerDataManager>.Instance.SetCurrentLevelSE(i, 1);
            }

            for (int i = 0; i < totalSatellite; i++)
            {
                if (Singleton<PlayerDataManager>.Instance.GetCurrentLevelSatellite(i) == 0)
                    Singleton<PlayerDataManager>.Instance.SaveCurrentLevelSatellite(i, 1);
            }

            // Marks every map level as reached and then stores the mode value and fixed stars, 3
            // Easy, 2 Normal and 1 Heroeic, for indexes 0 up to MaxLevelMap minus 1.
            Singleton<PlayerDataManager>.Instance.SaveLevelReached(Singleton<GameManager>.Instance.dataPlayer.MaxLevelMap);

            for (int i = 0; i < Singleton<GameManager>.Instance.dataPlayer.MaxLevelMap; i++)
            {
                Singleton<PlayerDataManager>.Instance.SaveMode(i, 3);
                Singleton<PlayerDataManager>.Instance.SaveStarMode(i, TypeMode.Easy, 3);
                Singleton<PlayerDataManager>.Instance.SaveStarMode(i, TypeMode.Normal, 2);
                Singleton<PlayerDataManager>.Instance.SaveStarMode(i, TypeMode.Heroeic, 1);
            }
        }
    }

    public void SetModeSelect(GameMode gameMode)
    {
        currentGameModeSelect = gameMode;
    }

    public GameMode GetCurrentGameModeSelect()
    {
        return currentGameModeSelect;
    }

    public bool IsPlayingPvp()
    {
        // Counts 1vs1, 1vs3 and war as PvP.
        return (currentGameModeSelect == GameMode.PVP_1vs1) || (currentGameModeSelect == GameMode.PVP_1vs3) || (currentGameModeSelect == GameMode.PVP_War);
    }

    public bool IsPlayingPvp1vs1OrWar()
    {
        // Same as IsPlayingPvp but leaves out 1vs3.
        return (currentGameModeSelect == GameMode.PVP_1vs1) || (currentGameModeSelect == GameMode.PVP_War);
    }

    /// <summary>
    /// Adds the VIP tier's bonus from listConfigMaxEnergey to the base MaxEnergy, truncating the
    /// bonus to int. typeVip must be a valid index into that list.
    /// </summary>
    public int GetMaxEnergy(int typeVip)
    {
        int maxMergy = Singleton<GameManager>.Instance.dataPlayer.MaxEnergy;
        maxMergy += (int)Singleton<GameManager>.Instance.dataVip.listConfigMaxEnergey[typeVip];
        return maxMergy;
    }
}
