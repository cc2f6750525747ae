/*
 * Shows the pre-launch panel for the selected campaign level: entry energy cost, star progress per
 * difficulty mode, mission list, bomb and shield purchases, and a preview of the rewards a clear
 * would give. GetData rebuilds the whole panel from GameManager, PlayerDataManager and Helper each
 * time the panel wakes or is shown. The three mode buttons then change the shared fields
 * modeSelect and numPass and redraw missions and rewards for that mode. SetReward reads these
 * fields together with level and zone, so it must run after they are set. OnClickPlay charges
 * energy and starts loading the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SkyForce;
/// <summary>
/// Panel component whose serialized references must be assigned in the scene; most methods index
/// the gift, mission and star lists directly, so those lists need enough entries for the highest
/// index used.
/// </summary>
public class PreStartGamePanel : UICanvas
{
    #region Variables UI
    /// <summary>
    /// The On and Off price labels for each power-up always get the same value from GetData; they
    /// are two visual states of one price.
    /// </summary>
    public Text txtPriceBombOn;
    public Text txtPriceBombOff;
    public Text txtPriceShieldOn;
    public Text txtPriceShieldOff;
    public Text txtLevel;
    public Text txtTotalStar;
    /// <summary>
    /// Reward preview slots addressed by fixed index in SetReward: 0 coins, 1 gas, 2 nuts, 3 gears,
    /// 4 chest, 5 ship fragment, 6 shown in place of slot 0 on a first Heroic clear, 7 ship; at
    /// least eight entries are needed.
    /// </summary>
    public List<ElementGift> listGift;
    /// <summary>
    /// Three mission rows, filled by the ShowMission methods with indexes 0 to 2.
    /// </summary>
    public List<ElementMission> listMission;
    /// <summary>
    /// Localized message shown in place of the Play button when the clicked mode is still locked.
    /// </summary>
    [SerializeField] UILocalize txtUnlockMode;
    [SerializeField] Button btnPlay;
    [SerializeField] Button btnBack;
    [Header("BombSkill")]
    [SerializeField] Text txtNumBomb;
    [SerializeField] Text txtBomb;
    [SerializeField] Button btnBuyBomb;
    /// <summary>
    /// Shown instead of the bomb buy button once the bomb count reaches maxBomb.
    /// </summary>
    [SerializeField] GameObject gBuyBombDisable;
    [Header("ShieldSkill")]
    [SerializeField] Text txtNumShield;
    [SerializeField] Text txtShield;
    [SerializeField] Button btnShield;
    [SerializeField] GameObject gBuyShieldDisable;
    [Header("SelectMode")]
    [SerializeField] Button btn1Star;
    [SerializeField] GameObject gSelectMode1Star;
    /// <summary>
    /// Star icons for Easy mode; GetData loops over indexes 0 to 2, so each of the three star lists
    /// needs at least three entries.
    /// </summary>
    [SerializeField] List<GameObject> listStarModeEasy;
    [SerializeField] Button btn2Star;
    [SerializeField] GameObject gSelectMode2Star;
    [SerializeField] GameObject gSelectMode2Star_off;
    [SerializeField] GameObject gLockMode2Star;
    [SerializeField] List<GameObject> listStarModeNormal;    
    [SerializeField] Button btn3Star;
    [SerializeField] GameObject gSelectMode3Star;
    [SerializeField] GameObject gSelectMode3Star_off;
    [SerializeField] GameObject gLockMode3Star;
    [SerializeField] List<GameObject> listStarModeHeroic;
    [SerializeField] Text txtEnegryPlay;
    /// <summary>
    /// Info popup on gift slot 4, cached in Awake; SetReward sets its chest type.
    /// </summary>
    ElementPopupInfo elementGiftChest;
    #endregion
    #region Variables Game
    /// <summary>
    /// Purchase caps; the "n/3" labels also clamp the shown count with a literal 3, so changing
    /// these caps alone leaves those labels at 3.
    /// </summary>
    int maxBomb = 3, maxShield = 3;
    int zone;
    int level; //levelSelect
    /// <summary>
    /// Value from PlayerDataManager.GetMode: 0 leaves only Easy open, 1 also opens Normal, 2 or
    /// more opens Heroic too.
    /// </summary>
    int mode; //modeSelect do người chơi mở khóa
    int modeSelect; //mode đang chọn
    /// <summary>
    /// Position of the level inside its zone: 0 selects the boss missions, 4 the special missions,
    /// any other value the normal missions.
    /// </summary>
    int levelZone;
    /// <summary>
    /// Either 1 or 2, passed to every Helper reward function; the mode handlers set 2 when the
    /// chosen mode already has stars on this level.
    /// </summary>
    int numPass;
    int totalStarModeEasy;
    int totalStarModeNormal;
    int totalStarModeHeroic;
    /// <summary>
    /// Zero-based zone index used for the energy cost; zone holds the same value plus one.
    /// </summary>
    int zoneSelected;
    #endregion
    #region Init        
    /// <summary>
    /// Hooks the buttons, caches the chest popup and fills the panel once; listGift must already
    /// hold at least five entries here.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        btnPlay.onClick.AddListener(OnClickPlay);
        btnBack.onClick.AddListener(OnClickBtnBack);
        btnBuyBomb.onClick.AddListener(BuyBomb);
        btnShield.onClick.AddListener(BuyShield);
        btn1Star.onClick.AddListener(OnclickMode1Star);
        btn2Star.onClick.AddListener(OnclickMode2Star);
        btn3Star.onClick.AddListener(OnclickMode3Star);
        elementGiftChest = listGift[4].GetComponent<ElementPopupInfo>();
        GetData();
        // Tutorial check is delayed by a coroutine; Show starts it again on each later opening.
        StartCoroutine(WaitShowTut());
    }
    /// <summary>
    /// Refreshes data and the tutorial only when opening; hiding goes through the base class alone.
    /// </summary>
    public override void Show(bool _isShown, bool isShowAnimation = false)
    {
        base.Show(_isShown, isShowAnimation);
        if (_isShown)
        {
            GetData();            
            StartCoroutine(WaitShowTut());
        }            
    }
    #endregion
    /// <summary>
    /// Fills the three rows from mission definitions 0, 2 and 3, and marks each row done or locked
    /// from the progress stored under the current level, the given mode and row index 0 to 2.
    /// </summary>
    public void ShowMissionNormal(TypeMode typeMode)
    {
        listMission[0].SetName(Singleton<GameManager>.Instance.missionMode.listMissionMode[0].name);
        listMission[0].txtCoin.text = Singleton<GameManager>.Instance.missionMode.listMissionMode[0].quantity.ToString();
        bool isDone = PlayerDataManager.Instance.GetProgesstMissionMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), typeMode, 0);
        listMission[0].gLock.SetActive(!isDone);
        listMission[0].gUnlock.SetActive(isDone);
        listMission[1].SetName(Singleton<GameManager>.Instance.missionMode.listMissionMode[2].name);
        listMission[1].txtCoin.text = Singleton<GameManager>.Instance.missionMode.listMissionMode[2].quantity.ToString();
        isDone = PlayerDataManager.Instance.GetProgesstMissionMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), typeMode, 1);
        listMission[1].gLock.SetActive(!isDone);
        listMission[1].gUnlock.SetActive(isDone);
        listMission[2].SetName(Singleton<GameManager>.Instance.missionMode.listMissionMode[3].name);
        listMission[2].txtCoin.text = Singleton<GameManager>.Instance.missionMode.listMissionMode[3].quantity.ToString();
        isDone = PlayerDataManager.Instance.GetProgesstMissionMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), typeMode, 2);
        listMission[2].gLock.SetActive(!isDone);
        listMission[2].gUnlock.SetActive(isDone);
    }
    /// <summary>
    /// Boss layout: rows use mission definitions 1, 4 and 5; progress is still read by row index 0
    /// to 2.
    /// </summary>
    public void ShowMissionBoss(TypeMode typeMode)
    {
        listMission[0].SetName(Singleton<GameManager>.Instance.missionMode.listMissionMode[1].name);
        listMission[0].txtCoin.text = Singleton<GameManager>.Instance.missionMode.listMissionMode[1].quantity.ToString();
        bool isDone = PlayerDataManager.Instance.GetProgesstMissionMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), typeMode, 0);
        listMission[0].gLock.SetActive(!isDone);
        listMission[0].gUnlock.SetActive(isDone);
        listMission[1].SetName(Singleton<GameManager>.Instance.missionMode.listMissionMode[4].name);
        listMission[1].txtCoin.text = Singleton<GameManager>.Instance.missionMode.listMissionMode[4].quantity.ToString();
        isDone = PlayerDataManager.Instance.GetProgesstMissionMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), typeMode, 1);
        listMission[1].gLock.SetActive(!isDone);
        listMission[1].gUnlock.SetActive(isDone);
        listMission[2].SetName(Singleton<GameManager>.Instance.missionMode.listMissionMode[5].name);
        listMission[2].txtCoin.text = Singleton<GameManager>.Instance.missionMode.listMissionMode[5].quantity.ToString();
        isDone = PlayerDataManager.Instance.GetProgesstMissionMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), typeMode, 2);
        listMission[2].gLock.SetActive(!isDone);
        listMission[2].gUnlock.SetActive(isDone);
    }
    /// <summary>
    /// Special layout mixes the two others: definitions 0 and 2 as in the normal layout, then 5 as
    /// in the boss layout.
    /// </summary>
    public void ShowMissionSpecial(TypeMode typeMode)
    {
        //Mission 1
        listMission[0].SetName(Singleton<GameManager>.Instance.missionMode.listMissionMode[0].name);
        listMission[0].txtCoin.text = Singleton<GameManager>.Instance.missionMode.listMissionMode[0].quantity.ToString();
        bool isDone = PlayerDataManager.Instance.GetProgesstMissionMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), typeMode, 0);
        listMission[0].gLock.SetActive(!isDone);
        listMission[0].gUnlock.SetActive(isDone);

        //Mission 2
        listMission[1].SetName(Singleton<GameManager>.Instance.missionMode.listMissionMode[2].name);
        listMission[1].txtCoin.text = Singleton<GameManager>.Instance.missionMode.listMissionMode[2].quantity.ToString();
        isDone = PlayerDataManager.Instance.GetProgesstMissionMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), typeMode, 1);
        listMission[1].gLock.SetActive(!isDone);
        listMission[1].gUnlock.SetActive(isDone);

        //Mission 3
        listMission[2].SetName(Singleton<GameManager>.Instance.missionMode.listMissionMode[5].name);
        listMission[2].txtCoin.text = Singleton<GameManager>.Instance.missionMode.listMissionMode[5].quantity.ToString();
        isDone = PlayerDataManager.Instance.GetProgesstMissionMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), typeMode, 2);
        listMission[2].gLock.SetActive(!isDone);
        listMission[2].gUnlock.SetActive(isDone);
    }
    #region Get Data
    /// <summary>
    /// Lấy data mỗi khi mở panel
    /// </summary>
    void GetData()
    {
        // Prices pass through Helper.GetPricePowup; BuyBomb and BuyShield compare coins against
        // the same converted value.
        txtPriceBombOn.text = Helper.GetPricePowup(Singleton<GameManager>.Instance.dataPlayer.priceBomb).ToString();
        txtPriceBombOff.text = Helper.GetPricePowup(Singleton<GameManager>.Instance.dataPlayer.priceBomb).ToString();
        txtPriceShieldOn.text = Helper.GetPricePowup(Singleton<GameManager>.Instance.dataPlayer.priceShield).ToString();
        txtPriceShieldOff.text = Helper.GetPricePowup(Singleton<GameManager>.Instance.dataPlayer.priceShield).ToString();

        // Recomputed on every opening; OnClickPlay reads it again to check and charge the energy
        // cost.
        zoneSelected = Helper.currentZoneIgnoreStar();
        txtEnegryPlay.text = Singleton<GameManager>.Instance.dataPlayer.GetEnegryZone(zoneSelected).ToString();
        
        // Stars earned on the current level in each mode; they drive star icons, the default mode,
        // numPass and the first-clear rewards.
        totalStarModeEasy = PlayerDataManager.Instance.GetStarMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), TypeMode.Easy);
        totalStarModeNormal = PlayerDataManager.Instance.GetStarMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), TypeMode.Normal);
        totalStarModeHeroic = PlayerDataManager.Instance.GetStarMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), TypeMode.Heroeic);
        // Must run before the mission display below, which reads the modeSelect this call sets.
        SetSelectMode(totalStarModeEasy, totalStarModeNormal, totalStarModeHeroic);
        // Sum over the three modes, e.g. 3 + 2 + 0 stars gives "x5".
        txtTotalStar.text = "x" + (totalStarModeEasy + totalStarModeNormal + totalStarModeHeroic);
        txtNumBomb.text = "x" + Singleton<GameManager>.Instance.profileUser.GetBomb();
        // The count label shows the real count while the gauge clamps to 3, e.g. 5 bombs gives
        // "x5" and "3/3".
        txtBomb.text = (Singleton<GameManager>.Instance.profileUser.GetBomb() > 3 ? 3 : Singleton<GameManager>.Instance.profileUser.GetBomb()) + "/" + maxBomb;
        txtNumShield.text = "x" + Singleton<GameManager>.Instance.profileUser.GetShield();
        txtShield.text = (Singleton<GameManager>.Instance.profileUser.GetShield() > 3 ? 3 : Singleton<GameManager>.Instance.profileUser.GetShield()) + "/" + maxShield;
        #region Check Level and Zone
        level = Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect();
        // With a MaxLevelZone of 10, level 20 gives 0 (boss missions) and level 14 gives 4
        // (special missions).
        levelZone = level % Singleton<GameManager>.Instance.dataPlayer.MaxLevelZone;
        // Stores the one-based zone in the profile; SetReward passes the same zone to the gas, nut
        // and gear helpers.
        zone = Helper.currentZoneIgnoreStar() +1;
        Singleton<GameManager>.Instance.profileUser.SetCurrentZoneSelect(zone);
        //Level
        if (levelZone == 0)
        {
            txtLevel.text = Localization.Get("lb_boss");           
            ShowMissionBoss((TypeMode)modeSelect);
        }
        else
        {
            txtLevel.text = "" + level;            
            if (levelZone == 4)
                ShowMissionSpecial((TypeMode)modeSelect);
            else
                ShowMissionNormal((TypeMode)modeSelect);
        }
        #endregion
        #region Check Bomb and Shield
        // Buying stays possible only below the cap; at or above it the disabled graphic replaces
        // the button.
        if (Singleton<GameManager>.Instance.profileUser.GetBomb() < maxBomb)
        {
            gBuyBombDisable.SetActive(false);
            btnBuyBomb.gameObject.SetActive(true);
        }
        else
        {
            gBuyBombDisable.SetActive(true);
            btnBuyBomb.gameObject.SetActive(false);
        }
        if (Singleton<GameManager>.Instance.profileUser.GetShield() < maxShield)
        {
            gBuyShieldDisable.SetActive(false);  
            btnShield.gameObject.SetActive(true);
        }
        else
        {
            gBuyShieldDisable.SetActive(true);
            btnShield.gameObject.SetActive(false);
        }
        #endregion
        // Unlock state is read after the mission display, so the mode handlers and the switch
        // below see the current value.
        mode = PlayerDataManager.Instance.GetMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect());
        //Mode
        switch (mode)
        {
            // Nothing unlocked beyond Easy: every star icon is hidden, Easy ones included, and
            // both higher modes show their lock.
            case 0:
                for (int i = 0; i < 3; i++)
                {
                    listStarModeEasy[i].SetActive(false);
                    listStarModeNormal[i].SetActive(false);
                    listStarModeHeroic[i].SetActive(false);
                }
                gLockMode2Star.SetActive(true);
                gLockMode3Star.SetActive(true);
                break;
            case 1:
                for (int i = 0; i < 3; i++)
                {
                    // Lights as many icons as stars earned, e.g. 2 stars turns on icons 0 and 1
                    // and turns off icon 2.
                    if (i < totalStarModeEasy)
                        listStarModeEasy[i].SetActive(true);
                    else
                        listStarModeEasy[i].SetActive(false);
                    listStarModeNormal[i].SetActive(false);
                    listStarModeHeroic[i].SetActive(false);
                }
                gLockMode2Star.SetActive(false);
                gLockMode3Star.SetActive(true);
                break;
            // Any value of 2 or more opens every mode and draws the stars of all three.
            default:
                for (int i = 0; i < 3; i++)
                {
                    if (i < totalStarModeEasy)
                        listStarModeEasy[i].SetActive(true);
                    else
                        listStarModeEasy[i].SetActive(false);
                    if (i < totalStarModeNormal)
                        listStarModeNormal[i].SetActive(true);
                    else
                        listStarModeNormal[i].SetActive(false);
                    if (i < totalStarModeHeroic)
                        listStarModeHeroic[i].SetActive(true);
                    else
                        listStarModeHeroic[i].SetActive(false);
                }
                gLockMode2Star.SetActive(false);
                gLockMode3Star.SetActive(false);
                break;
        }
        #region Check Reward
        // Runs last because it reads numPass, level, zone and modeSelect, all set above.
        SetReward();
        #endregion
        // Resets state a locked-mode click may have left, which hid Play and showed the unlock
        // text.
        btnPlay.gameObject.SetActive(true);
        txtUnlockMode.gameObject.SetActive(false);
    }
    /// <summary>
    /// Picks the default mode from earned stars: stars in Normal select Heroic, else stars in Easy
    /// select Normal, else Easy. Only the on-state highlight of that mode is shown and the choice
    /// is written to the profile. In the second and third branches the tested count is already
    /// known to be 0, so numPass is 1 there; e.g. stars (3, 1, 0) give Heroic with numPass 1, and
    /// (3, 1, 2) give Heroic with numPass 2.
    /// </summary>
    void SetSelectMode(int totalStarMode1, int totalStarMode2, int totalStarMode3)
    {
        gSelectMode1Star.SetActive(false);
        gSelectMode2Star.SetActive(false);
        gSelectMode2Star_off.SetActive(false);
        gSelectMode3Star.SetActive(false);
        gSelectMode3Star_off.SetActive(false);
        if (totalStarMode2 > 0)
        {
            modeSelect = (int)TypeMode.Heroeic;
            if (totalStarMode3 > 0)
                numPass = 2;
            else
                numPass = 1;
            gSelectMode3Star.SetActive(true);
            Singleton<GameManager>.Instance.profileUser.SetCurrentModeSelect(modeSelect);
        }
        else if (totalStarMode1 > 0)
        {
            modeSelect = (int)TypeMode.Normal;
            if (totalStarMode2 > 0)
                numPass = 2;
            else
                numPass = 1;
            gSelectMode2Star.SetActive(true);
            Singleton<GameManager>.Instance.profileUser.SetCurrentModeSelect(modeSelect);
        }
        else
        {
            modeSelect = (int)TypeMode.Easy;
            if (totalStarMode1 > 0)
                numPass = 2;
            else
                numPass = 1;
            gSelectMode1Star.SetActive(true);
            Singleton<GameManager>.Instance.profileUser.SetCurrentModeSelect(modeSelect);
        }
    }
    #endregion
    #region ----- BUTTON LISTENER -----
    /// <summary>
    /// Checks energy against the zone cost first and opens the resource panel when short; otherwise
    /// sets campaign mode, starts the async load, subtracts the cost and logs the run.
    /// </summary>
    void OnClickPlay()
    {
        SoundManager.Instance.PlayFxSound("button-click 1");

        #region Check Enegry
        if (Singleton<GameManager>.Instance.profileUser.GetEnergy() < Singleton<GameManager>.Instance.dataPlayer.GetEnegryZone(zoneSelected))
        {
            Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Energy);
        }
        else
        {
            Singleton<GameManager>.Instance.profileUser.SetModeSelect(GameMode.Campain);
            Singleton<LoadingManager>.Instance.LoadLevelAsync(2, false, false);
            // Energy is subtracted after the load has started, inside the same click handler.
            Singleton<GameManager>.Instance.profileUser.AddEnergy(-Singleton<GameManager>.Instance.dataPlayer.GetEnegryZone(zoneSelected), false);
            int currentPlane = Singleton<GameManager>.Instance.profileUser.GetCurrentPlayerSelect();
            // This local shadows the level field; it holds the upgrade level of the selected ship,
            // used only for the analytics call.
            int level = PlayerDataManager.Instance.GetCurrentLevelShipUpgrade(currentPlane);
            Analytics.LogPlayCampaign(modeSelect, Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), currentPlane, level);
        }
        // Runs in both branches, so the tutorial overlay closes even when energy is short.
        Singleton<GameManager>.Instance.tutorialController.ShowTutorial(false, null, Vector3.zero, null, Vector3.zero, Vector3.zero);
        #endregion
    }
    /// <summary>
    /// Only closes the level chooser through the main menu controller; no panel data is saved here.
    /// </summary>
    void OnClickBtnBack()
    {
        SoundManager.Instance.PlayFxSound("button-click 1");

        Singleton<UIMainMenuController>.Instance.ClosePanelChooseLevel();
    }
    /// <summary>
    /// Takes the converted bomb price from coins, adds one bomb and redraws both labels; without
    /// enough coins it opens the not-enough-coins panel instead.
    /// </summary>
    private void BuyBomb()
    {
        SoundManager.Instance.PlayFxSound("button-click 1");
        if (Singleton<GameManager>.Instance.profileUser.GetCoin() >= Helper.GetPricePowup(Singleton<GameManager>.Instance.dataPlayer.priceBomb))
        {
            Singleton<GameManager>.Instance.profileUser.AddCoin(-Helper.GetPricePowup(Singleton<GameManager>.Instance.dataPlayer.priceBomb), Analytics.BOMB, false);
            Singleton<GameManager>.Instance.profileUser.AddBomb(1);
            txtNumBomb.text = "x" + Singleton<GameManager>.Instance.profileUser.GetBomb();
            txtBomb.text = (Singleton<GameManager>.Instance.profileUser.GetBomb() > 3 ? 3 : Singleton<GameManager>.Instance.profileUser.GetBomb()) + "/" + maxBomb;
            
            // Exact match with the cap hides the buy button once the purchase reaches it; GetData
            // handles counts already above the cap on the next opening.
            if (Singleton<GameManager>.Instance.profileUser.GetBomb() == maxBomb)
            {
                gBuyBombDisable.SetActive(true);
                btnBuyBomb.gameObject.SetActive(false);
            }
        }
        else
        {
            Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Coin);
        }
    }
    /// <summary>
    /// Mirror of BuyBomb for shields, with the same price check, labels and cap handling.
    /// </summary>
    private void BuyShield()
    {
        SoundManager.Instance.PlayFxSound("button-click 1");
        if (Singleton<GameManager>.Instance.profileUser.GetCoin() >= Helper.GetPricePowup(Singleton<GameManager>.Instance.dataPlayer.priceShield))
        {
            Singleton<GameManager>.Instance.profileUser.AddCoin(-Helper.GetPricePowup(Singleton<GameManager>.Instance.dataPlayer.priceShield), Analytics.SHIELD, false);
            Singleton<GameManager>.Instance.profileUser.AddShield(1);
            txtNumShield.text = "x" + Singleton<GameManager>.Instance.profileUser.GetShield();
            txtShield.text = (Singleton<GameManager>.Instance.profileUser.GetShield() > 3 ? 3 : Singleton<GameManager>.Instance.profileUser.GetShield()) + "/" + maxShield;

            // As for bombs, the button hides only when the count lands exactly on maxShield.
            if (Singleton<GameManager>.Instance.profileUser.GetShield() == maxShield)
            {
                gBuyShieldDisable.SetActive(true);
                btnShield.gameObject.SetActive(false);
            }
        }
        else
        {
            Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Coin);
        }
    }
    /// <summary>
    /// Easy is always open, so the choice is written to the profile at once with no unlock check.
    /// </summary>
    void OnclickMode1Star()
    {
        SoundManager.Instance.PlayFxSound("button-click 1");
        modeSelect = (int)TypeMode.Easy;
        gSelectMode1Star.SetActive(true);
        gSelectMode2Star.SetActive(false);
        gSelectMode2Star_off.SetActive(false);
        gSelectMode3Star.SetActive(false);
        gSelectMode3Star_off.SetActive(false);
        Singleton<GameManager>.Instance.profileUser.SetCurrentModeSelect(modeSelect);
        if (totalStarModeEasy > 0)
            numPass = 2;
        else
            numPass = 1;
        #region Check Reward
        // Rewards are redrawn before the missions here; neither step reads what the other writes.
        SetReward();
        #endregion
        if (levelZone == 0)
        {
            ShowMissionBoss(TypeMode.Easy);
        }
        else
        {
            if (levelZone == 4)
                ShowMissionSpecial(TypeMode.Easy);
            else
                ShowMissionNormal(TypeMode.Easy);
        }
        btnPlay.gameObject.SetActive(true);
        txtUnlockMode.gameObject.SetActive(false);
    }
    /// <summary>
    /// modeSelect becomes Normal and missions and rewards are shown even while the mode is locked.
    /// The profile keeps its previous mode then, because only the unlocked branch writes it.
    /// </summary>
    void OnclickMode2Star()
    {
        SoundManager.Instance.PlayFxSound("button-click 1");
        modeSelect = (int)TypeMode.Normal;
        gSelectMode1Star.SetActive(false);
        gSelectMode2Star.SetActive(false);
        gSelectMode2Star_off.SetActive(false);
        gSelectMode3Star.SetActive(false);
        gSelectMode3Star_off.SetActive(false);
        if (totalStarModeNormal > 0)
            numPass = 2;
        else
            numPass = 1;
        if (levelZone == 0)
        {
            ShowMissionBoss(TypeMode.Normal);
        }
        else
        {
            if (levelZone == 4)
                ShowMissionSpecial(TypeMode.Normal);
            else
                ShowMissionNormal(TypeMode.Normal);
        }
        // mode above 0 means Normal is unlocked; otherwise Play is hidden and the unlock message
        // is shown.
        if (mode > 0)
        {
            gSelectMode2Star.SetActive(true);
            btnPlay.gameObject.SetActive(true);
            txtUnlockMode.gameObject.SetActive(false);
            Singleton<GameManager>.Instance.profileUser.SetCurrentModeSelect(modeSelect);
        }
        else
        {
            gSelectMode2Star_off.SetActive(true);
            btnPlay.gameObject.SetActive(false);
            txtUnlockMode.gameObject.SetActive(true);
            // Sets the localization key and then calls OnLocalize so the visible text updates to
            // the new key.
            txtUnlockMode.key = Singleton<GameManager>.Instance.txtCollection.dictContentPopup[TypeContentPopup.Unlock_ModeEasy];
            txtUnlockMode.OnLocalize();
        }
        SetReward();
    }
    /// <summary>
    /// Same flow as OnclickMode2Star, but Heroic needs mode above 1 and shows the Heroic lock
    /// state.
    /// </summary>
    void OnclickMode3Star()
    {
        SoundManager.Instance.PlayFxSound("button-click 1");
        modeSelect = (int)TypeMode.Heroeic;
        gSelectMode1Star.SetActive(false);
        gSelectMode2Star.SetActive(false);
        gSelectMode2Star_off.SetActive(false);
        gSelectMode3Star.SetActive(false);
        gSelectMode3Star_off.SetActive(false);
        if (totalStarModeHeroic > 0)
            numPass = 2;
        else
            numPass = 1;
        if (levelZone == 0)
        {
            ShowMissionBoss(TypeMode.Heroeic);
        }
        else
        {
            if (levelZone == 4)
                ShowMissionSpecial(TypeMode.Heroeic);
            else
                ShowMissionNormal(TypeMode.Heroeic);
        }
        if (mode > 1)
        {
            gSelectMode3Star.SetActive(true);
            btnPlay.gameObject.SetActive(true);
            txtUnlockMode.gameObject.SetActive(false);
            Singleton<GameManager>.Instance.profileUser.SetCurrentModeSelect(modeSelect);
        }
        else
        {
            gSelectMode3Star_off.SetActive(true);
            btnPlay.gameObject.SetActive(false);
            txtUnlockMode.gameObject.SetActive(true);
            txtUnlockMode.key = Singleton<GameManager>.Instance.txtCollection.dictContentPopup[TypeContentPopup.Unlock_ModeNormal];
            txtUnlockMode.OnLocalize();
        }
        SetReward();
    }
    #endregion
    #region ----- Other -----
    /// <summary>
    /// Builds the reward preview for the current level, zone, modeSelect and numPass; the amounts
    /// come from Helper and the slot visibility from first-clear and unlock state.
    /// </summary>
    void SetReward()
    {
        int numCoin, idSkin = 0;
        // A selected ship with skin id above 0 adds a 10% bonus to coins and gears.
        idSkin = PlayerDataManager.Instance.GetSkinShip(Singleton<GameManager>.Instance.profileUser.GetCurrentPlayerSelect());
        numCoin = Helper.GetCoinReward(numPass, level, modeSelect);
        if (idSkin > 0)
            numCoin += (int)(numCoin * 0.1f);
        listGift[0].txtQuantity.text = "x" + numCoin;
        listGift[0].gameObject.SetActive(true);
        // Slot 6 starts hidden and replaces the coin slot only on a first Heroic clear below.
        listGift[6].gameObject.SetActive(false);
        //Gas
        listGift[1].txtQuantity.text = "x" + Helper.GetGasReward(numPass, zone, modeSelect);
        //Nut
        listGift[2].txtQuantity.text = "x" + Helper.GetNutReward(numPass, zone, modeSelect);
        //Gear
        numCoin = Helper.GetGearReward(numPass, zone, modeSelect);
        // Gear amount reuses numCoin and gets the same truncated 10% skin bonus.
        if (idSkin > 0)
            numCoin += (int)(numCoin * 0.1f);
        listGift[3].txtQuantity.text = "x" + numCoin;
        // Chest quantity is always one; whether slot 4 shows depends on the mode below.
        listGift[4].txtQuantity.text = "x1";
        // A chest appears only when the selected mode has no stars yet on this level: Heroic gives
        // the epic chest plus the slot-6 swap with a value from the server config, Normal and Easy
        // give the rare chest.
        switch ((TypeMode)modeSelect)
        {
            case TypeMode.Heroeic:
                if (totalStarModeHeroic == 0)
                {
                    listGift[0].gameObject.SetActive(false);
                    listGift[6].gameObject.SetActive(true);
                    listGift[6].txtQuantity.text = "x" + ServerConfigManager.Instance.Config.genaralConfig.d1;

                    listGift[4].gameObject.SetActive(true);
                    listGift[4].imgIcon.sprite = Singleton<GameManager>.Instance.objectPooler.listSpriteGift[7];
                    elementGiftChest.typeItem = TypeTitleInfo.CHEST_EPIC;
                }
                else
                {
                    listGift[4].gameObject.SetActive(false);
                }
                break;
            case TypeMode.Normal:
                if (totalStarModeNormal == 0)
                {
                    listGift[4].gameObject.SetActive(true);
                    listGift[4].imgIcon.sprite = Singleton<GameManager>.Instance.objectPooler.listSpriteGift[8];
                    elementGiftChest.typeItem = TypeTitleInfo.CHEST_RARE;
                }
                else
                {
                    listGift[4].gameObject.SetActive(false);
                }
                break;
            case TypeMode.Easy:
                if (totalStarModeEasy == 0)
                {
                    listGift[4].gameObject.SetActive(true);
                    listGift[4].imgIcon.sprite = Singleton<GameManager>.Instance.objectPooler.listSpriteGift[8];
                    elementGiftChest.typeItem = TypeTitleInfo.CHEST_RARE;
                }
                else
                {
                    listGift[4].gameObject.SetActive(false);
                }
                break;
        }
        // Ship slot starts hidden; it shows only if an entry matches this level and the selected
        // mode and that aircraft's upgrade level is 0.
        listGift[7].gameObject.SetActive(false);
        for (int i = 0; i < Singleton<GameManager>.Instance.rewardCompletelevel.listLvlReceiveShip.Count; i++)
        {
            if (Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect() == Singleton<GameManager>.Instance.rewardCompletelevel.listLvlReceiveShip[i].lvlUnlock
                && modeSelect == (byte)Singleton<GameManager>.Instance.rewardCompletelevel.listLvlReceiveShip[i].typeMode
                && PlayerDataManager.Instance.GetCurrentLevelShipUpgrade((byte)Singleton<GameManager>.Instance.rewardCompletelevel.listLvlReceiveShip[i].idAirCraft) == 0)
            {
                listGift[7].gameObject.SetActive(true);
                listGift[7].txtQuantity.text = "x1";
                // Sprite array indexed by the aircraft enum value, so spriteShipEnable must hold
                // an entry for each aircraft listed.
                listGift[7].imgIcon.sprite = Singleton<GameManager>.Instance.dataUI.spriteShipEnable[(int)Singleton<GameManager>.Instance.rewardCompletelevel.listLvlReceiveShip[i].idAirCraft];
                listGift[7].imgIcon.SetNativeSize();
                // Maps the aircraft to its info popup type; other aircraft leave the popup type
                // unchanged.
                switch (Singleton<GameManager>.Instance.rewardCompletelevel.listLvlReceiveShip[i].idAirCraft)
                {
                    case TypeAircraft.LarkAircraft:
                        listGift[7].GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.Lark;
                        break;
                    case TypeAircraft.SwallowAircraft:
                        listGift[7].GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.Swallow;
                        break;
                    case TypeAircraft.H370:
                        listGift[7].GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.Scarlet;
                        break;
                    case TypeAircraft.Tr15:
                        listGift[7].GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.Blue_Tern;
                        break;
                    case TypeAircraft.HawkT2:
                        listGift[7].GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.Hawk;
                        break;
                    case TypeAircraft.DarkBatAircraft:
                        listGift[7].GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.Dark_Bat;
                        break;
                    case TypeAircraft.EagleAircraft:
                        listGift[7].GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.Eagle;
                        break;
                    default:
                        break;
                }
                // The first matching entry wins; later entries for the same level and mode are
                // ignored.
                break;
            }
        }
        // Any fragment already received for this level and mode hides slot 5; otherwise the
        // Linnet, Lack and Eagle level lists are tried in that order.
        if (PlayerDataManager.Instance.GetNumberReceiveFragShip(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), modeSelect) > 0)
        {
            listGift[5].gameObject.SetActive(false);
        }
        else
        {
            // Enabled before the search so that a match can fill the slot and return straight
            // away.
            if (!listGift[5].gameObject.activeSelf)
                listGift[5].gameObject.SetActive(true);

            for (int i = 0; i < Singleton<GameManager>.Instance.rewardCompletelevel.listLvlFragLinnet.Count; i++)
            {
                if (Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect() == Singleton<GameManager>.Instance.rewardCompletelevel.listLvlFragLinnet[i])
                {
                    listGift[5].txtQuantity.text = "x1";
                    listGift[5].imgIcon.sprite = Singleton<GameManager>.Instance.objectPooler.listSpriteGift[34];
                    listGift[5].GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.Frag_Linnet;
                    // Returning ends SetReward; the fragment block is its last step, so nothing
                    // else is skipped.
                    return;
                }
            }
            for (int i = 0; i < Singleton<GameManager>.Instance.rewardCompletelevel.listLvlFragLack.Count; i++)
            {
                if (Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect() == Singleton<GameManager>.Instance.rewardCompletelevel.listLvlFragLack[i])
                {
                    listGift[5].txtQuantity.text = "x1";
                    listGift[5].imgIcon.sprite = Singleton<GameManager>.Instance.objectPooler.listSpriteGift[35];
                    listGift[5].GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.Frag_Lark;
                    return;
                }
            }
            for (int i = 0; i < Singleton<GameManager>.Instance.rewardCompletelevel.listLvlFragEagle.Count; i++)
            {
                if (Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect() == Singleton<GameManager>.Instance.rewardCompletelevel.listLvlFragEagle[i])
                {
                    listGift[5].txtQuantity.text = "x1";
                    listGift[5].imgIcon.sprite = Singleton<GameManager>.Instance.objectPooler.listSpriteGift[36];
                    listGift[5].GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.Frag_Eagle;
                    return;
                }
            }
            // Reached only when no fragment list holds the current level.
            listGift[5].gameObject.SetActive(false);
        }
    }
    #endregion
    #region Tut
    /// <summary>
    /// Waits 0.2 s (scaled time) before asking the tutorial controller whether to show its
    /// start-game step, pointing it at the Easy button.
    /// </summary>
    IEnumerator WaitShowTut()
    {
        yield return new WaitForSeconds(0.2f);
        Singleton<GameManager>.Instance.tutorialController.CheckShowTutorialStartGame(
            Singleton<UIMainMenuController>.Instance.mainCam, GetPosModeEasy(), ObjModeEasy(), Vector3.zero, Vector3.one);

    }
    /// <summary>
    /// Exposes the Easy button's world position for tutorial placement.
    /// </summary>
    public Vector3 GetPosModeEasy()
    {
        return btn1Star.transform.position;
    }
    public GameObject ObjModeEasy()
    {
        return btn1Star.gameObject;
    }
    /// <summary>
    /// Accessors for the shield buy button and, below, the Play button, returning their world
    /// positions and objects.
    /// </summary>
    public Vector3 GetPosBuyShield()
    {
        return btnShield.transform.position;
    }
    public GameObject ObjBuyShield()
    {
        return btnShield.gameObject;
    }
    public Vector3 GetPosPlay()
    {
        return btnPlay.transform.position;
    }
    public GameObject ObjPlay()
    {
        return btnPlay.gameObject;
    }
    #endregion
}
