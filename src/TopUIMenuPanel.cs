/*
 * Drives the main menu's top panel. Start wires buttons to navigation and sale handlers, fills the
 * profile fields (name, avatar, stars, flag, rank, VIP), and decides which sale buttons and
 * upgrade badges appear. Each frame, Update ticks a one-second timer that refreshes the
 * online-time label and raises the online-reward badge once a reward threshold is reached but not
 * claimed. The online-reward button first makes sure of a PlayFab login, then fetches the time,
 * and opens the reward panel only while GameManager's click flag is set. Start registers for
 * upgrade events and OnDestroy removes that listener, so the badges refresh whenever an upgrade
 * event fires.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using PlayFab;
using PlayFab.ClientModels;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class TopUIMenuPanel : SerializedMonoBehaviour
{
    [SerializeField] private Button btnPlay;
    [SerializeField] private Button  btnAELeft;
    [SerializeField] private Button  btnAERight;
    [SerializeField] private Button  btnSE;
    [SerializeField] private Button  btnSatellite;
    [SerializeField] private Button  btnLogin;
    [SerializeField] private Button  btnChest;
    [SerializeField] private Button btnAircraft;
    [SerializeField] private Button btnAircraftCenter;
    [SerializeField] private Button  btnRanking;
    [SerializeField] private Button btnProfile;
    [SerializeField] private Button btnOnlineRewward;
    /// <summary>
    /// Reordered among its siblings by ActiveNotiOnlineReward whenever the online-reward badge is
    /// turned on or off.
    /// </summary>
    public RectTransform recOnlineRewward;
    [SerializeField] private Button btnLuckyWhell;
    public RectTransform recLuckyWhell;

   
    [SerializeField] private GameObject lockSE;
    [SerializeField] private GameObject lockSatellite;

    [SerializeField] private GameObject objNotiUpgradeShip;
    [SerializeField] private GameObject objNotiUpgradeSE;
    [SerializeField] private GameObject objNotiUpgradeAELeft;
    [SerializeField] private GameObject objNotiUpgradeAERight;
    [SerializeField] private GameObject objNotiUpgradeSatellite;

    [SerializeField] private Text txtTime;
    [SerializeField] private GameObject objNotiOnlineReward;
     [SerializeField] private GameObject objTimeReward;
    /// <summary>
    /// Assigned in Start by searching the scene with FindObjectOfType, which yields null when no
    /// BigSaleController exists; OnClickBigSale calls Show on it.
    /// </summary>
    public BigSaleController bigSaleController { get; set; }
    /// <summary>
    /// Latches once CheckNotiOnlineReward has raised the badge, after which that check returns at
    /// once; nothing in this class sets it back to false, so the badge is raised at most once per
    /// panel instance.
    /// </summary>
    private bool isShowNoti = false;

    [SerializeField] private Text txtRank;
    [SerializeField] private Image imgRank;
    [SerializeField] private FlagLoader flagLoader;

    [SerializeField] private Button btnDevices;
    [SerializeField] private GameObject objNotiDevices;

    
    public Button btnBigSale;
    public Image iconBigSale;
    public Image iconBGBigSale;

   [SerializeField] private Button btnFirstPurchase;
   [SerializeField] private Button btnDailyPurchase;

   [SerializeField] private InfoPackSale btnPack1;
   [SerializeField] private InfoPackSale btnPack2;
   [SerializeField] private Button btnPack3;

    public Image avatar;
    public Text txtName;
    public Text txtStar;
    [SerializeField] private Text txtVip;

    private static UnityEngine.Events.UnityAction cachedAction;
    /// <summary>
    /// Listeners are added before the Check and Set calls, and the sale checks run in a fixed
    /// order: CheckSaleRight, then GameManager.NextIdShowPack, then CheckSaleLeft.
    /// </summary>
    void Start()
    {
        bigSaleController = FindObjectOfType<BigSaleController>();
        btnPlay.onClick.AddListener(OnClickBtnPlay);
        btnChest.onClick.AddListener(OnClickBtnChest);
        btnLogin.onClick.AddListener(OnClickBtnLogin);
        btnAircraftCenter.onClick.AddListener(OnClickBtnAircraft);
        btnSE.onClick.AddListener(OnClickBtnSE);
        btnAELeft.onClick.AddListener(OnClickSelectAELeft);
        btnAERight.onClick.AddListener(OnClickSelectAERight);
        btnSatellite.onClick.AddListener(OnClickBtnSatellite);
        btnProfile.onClick.AddListener(OnClickProfile);
        btnFirstPurchase.onClick.AddListener(OnClickFirstPurchase);
        btnDailyPurchase.onClick.AddListener(OnClickDailyPurchase);
        btnOnlineRewward.onClick.AddListener(OnClickBtnOnlineReward);
        btnBigSale.onClick.AddListener(OnClickBigSale);
        btnDevices.onClick.AddListener(OnClickBtnDevices);

       

        
        CheckLock();
        CheckShowNotiUpgrade();
        CheckNotiDevices();

        SetName();
        SetAvatar();
        SetStar();
        SetFlag();
        SetRank();
        CheckSaleRight();
        // Sits between the two sale checks because CheckSalePack reads
        // GameManager.idShowPackMainMenu to choose among fallback packs, so it sees whatever value
        // this call leaves.
        GameManager.Instance.NextIdShowPack();
        CheckSaleLeft(false);

        EventManager.Instance.AddListener<EventNotiUpgrade>(OnNotiUpgrade);
        GetTimeLogin();
        // Starting at 1 makes the first Update cross the one-second threshold at once, so the time
        // label fills on the first frame and not a second later.
        _time = 1;
        // Runs after GetTimeLogin, so in its offline branch this overwrites the flag that
        // CheckResetOnlineReward may have just cleared; TimeCountDownReward hides the timer while
        // the flag is true.
        GameManager.Instance.isClaimedAllReward = Helper.IsClaimAllOnlineReward();

        UpdateUIVip((int)GameManager.Instance.profileUser.GetTypeVip());

        btnLuckyWhell.gameObject.SetActive(false);

        // The beginner pack button shows only while its purchase count is under the limit, and its
        // click listener is added only in that branch; CheckSaleSpecial hides it later once the
        // limit is reached.
        if(PlayerDataManager.Instance.GetNumPackPurchaseSuccess(SkyForce.IdPackIap.Beginner_Pack) < GameManager.Instance.dataPlayer.limitPackBegniner)
        {
            btnPack3.gameObject.SetActive(true);
            btnPack3.onClick.AddListener(() => {
                UIMainMenuController.Instance.ShowPackSpecial(SkyForce.IdPackIap.Beginner_Pack);
            });
        }
        else
        {
            btnPack3.gameObject.SetActive(false);
        }
    }

    [SerializeField] private GameObject[] listFx;
    public AnimMove animPanelLeft;

    /// <summary>
    /// Update stops when Show(false) deactivates this object, so the label and badge refresh only
    /// while the panel is visible.
    /// </summary>
    protected void Update()
    {
        TimeCountDownReward();
    }

    /// <summary>
    /// Unregisters the handler Start added, so upgrade events stop reaching this panel once it is
    /// destroyed.
    /// </summary>
    private void OnDestroy()
    {
        EventManager.Instance.RemoveListener<EventNotiUpgrade>(OnNotiUpgrade);
    }

    /// <summary>
    /// Sets each upgrade badge from its Helper check and ORs the results into a. The combined value
    /// drives the badge on tab element 2, then the quest badge is refreshed as well. Example: if
    /// only the satellite check is true, the satellite badge turns on, the other four turn off, and
    /// the tab badge turns on.
    /// </summary>
    public void CheckShowNotiUpgrade()
    {
        bool a = false;
        if (Helper.IsShowNotiUpgradeShip())
        {
            objNotiUpgradeShip.SetActive(true);
            a = true;
        }
        else
        {
            objNotiUpgradeShip.SetActive(false);
        }

        // The argument picks the side: true feeds the left badge and false the right one.
        if (Helper.IsShowNotiUpgradeAE(true))
        {
            objNotiUpgradeAELeft.SetActive(true);
            a = true;
        }
        else
        {
            objNotiUpgradeAELeft.SetActive(false);
        }
        

        if (Helper.IsShowNotiUpgradeAE(false))
        {
            objNotiUpgradeAERight.SetActive(true);
            a = true;
        }
        else
        {
            objNotiUpgradeAERight.SetActive(false);
        }

        if (Helper.IsShowNotiUpgradeSE())
        {
            objNotiUpgradeSE.SetActive(true);
            a = true;
        }
        else
        {
            objNotiUpgradeSE.SetActive(false);
        }

        if (Helper.IsShowNotiUpgradeSatellite())
        {
            objNotiUpgradeSatellite.SetActive(true);
            a = true;
        }
        else
        {
            objNotiUpgradeSatellite.SetActive(false);
        }
        
        // Tab index 2 carries the combined upgrade badge, and CheckNotiQuest uses index 3, so the
        // tab list must have at least four elements.
        UIMainMenuController.Instance.tabViewController.listElement[2].ojbNoti.SetActive(a);
        CheckNotiQuest();
    }

    private void CheckNotiDevices()
    {

    }

    /// <summary>
    /// Hiding deactivates the whole object, which also halts Update and the countdown. Showing
    /// re-checks the SE lock, re-applies the selected ship on the main menu and refreshes the rank.
    /// The FX objects follow the same visibility.
    /// </summary>
    public void Show(bool _isShown, bool isShowAnimation = false)
    {
        gameObject.SetActive(_isShown);
        if (_isShown)
        {
            CheckLock();
            UIMainMenuController.Instance.SetChangeShipOnMainMenu(GameManager.Instance.profileUser.GetCurrentPlayerSelect(), true);
            SetRank();
        }
        ActiveFX(_isShown);
    }

    /// <summary>
    /// Toggles each listFx entry in array order; an empty array does nothing.
    /// </summary>
    private void ActiveFX(bool isActive)
    {
        for (int i = 0; i < listFx.Length; i++)
        {
            listFx[i].SetActive(isActive);
        }
    }

    private void OnClickBtnPlay()
    {
        SoundManager.Instance.PlayFxSound("button-click 1");
        UIMainMenuController.Instance.OpenPanelChooseMap();
    }
    private void OnClickBtnChest()
    {
        SoundManager.Instance.PlayFxSound("button-click 1");
        UIMainMenuController.Instance.OpenPanelChest();
    }
    private void OnClickBtnLogin()
    {
        UIMainMenuController.Instance.OpenPanelDailyBonus(false);
        SoundManager.Instance.PlayFxSound("button-click 1");
    }

    private void OnClickBtnAircraft()
    {
        SoundManager.Instance.PlayFxSound("button-click 1");
        UIMainMenuController.Instance.ShowAircraftSelectPanel();
    }
    private void OnClickBtnSE()
    {
        SoundManager.Instance.PlayFxSound("button-click 1");
        UIMainMenuController.Instance.ShowSESelectPanel(true);
        // Records in PlayerPrefs that the SE panel has been opened; the same value is written
        // again on every click.
        PlayerPrefs.SetInt("FIRST_SE", 1);
    }

    /// <summary>
    /// Hides the main-menu ship and this top panel before opening the AE selector, and tells the
    /// menu controller which side is being chosen. OnClickSelectAERight mirrors this with false and
    /// its own PlayerPrefs key.
    /// </summary>
    private void OnClickSelectAELeft()
    {
        UIMainMenuController.Instance.DisableShipOnMainMenu();
        UIMainMenuController.Instance.SetSelectAELeft(true);
        SoundManager.Instance.PlayFxSound("button-click 1");
        UIMainMenuController.Instance.ShowAESelectPanel(true);
        UIMainMenuController.Instance.ShowTopUIMainMenuPanel(false);
        PlayerPrefs.SetInt("FIRST_AE_LEFT", 1);
    }

    private void OnClickSelectAERight()
    {
        UIMainMenuController.Instance.DisableShipOnMainMenu();
        UIMainMenuController.Instance.SetSelectAELeft(false);
        SoundManager.Instance.PlayFxSound("button-click 1");
        UIMainMenuController.Instance.ShowAESelectPanel(true);
        UIMainMenuController.Instance.ShowTopUIMainMenuPanel(false);
        PlayerPrefs.SetInt("FIRST_AE_RIGHT", 1);
    }

    /// <summary>
    /// Follows the same steps as the AE handlers, but with no side to select and with its own
    /// PlayerPrefs key.
    /// </summary>
    public void OnClickBtnSatellite()
    {
        UIMainMenuController.Instance.DisableShipOnMainMenu();
        SoundManager.Instance.PlayFxSound("button-click 1");
        UIMainMenuController.Instance.ShowSatelliteSelectPanel(true);
        UIMainMenuController.Instance.ShowTopUIMainMenuPanel(false);
        PlayerPrefs.SetInt("FIRST_Satellite", 1);
    }

    private void OnClickProfile()
    {
        UIMainMenuController.Instance.optionController.OpenPanelProfile();
        SoundManager.Instance.PlayFxSound("button-click 1");
    }

    private void OnClickBtnRank()
    {
        PVPControler.Instance.ShowRanking();
    }

    private void OnClickFirstPurchase()
    {
        UIMainMenuController.Instance.salePanel.SetInfo(SkyForce.TypeSaleTop.FirstPurchase);
        UIMainMenuController.Instance.ShowSalePanel(true);
        SoundManager.Instance.PlayFxSound("button-click 1");
    }

    private void OnClickDailyPurchase()
    {
        UIMainMenuController.Instance.salePanel.SetInfo(SkyForce.TypeSaleTop.DailyPurchase);
        UIMainMenuController.Instance.ShowSalePanel(true);
        SoundManager.Instance.PlayFxSound("button-click 1");
    }

    private void OnClickBtnPremium()
    {
        UIMainMenuController.Instance.ShowPack(GameManager.Instance.listPack[SkyForce.IdPackIap.Premium_Pack]);
    }

    private void OnClickBtnPurchasePack(SkyForce.IdPackIap idPack)
    {
        UIMainMenuController.Instance.ShowPack(GameManager.Instance.listPack[idPack]);
    }

    /// <summary>
    /// Clears the devices badge on click, then opens the devices canvas.
    /// </summary>
    private void OnClickBtnDevices()
    {
        if(objNotiDevices.activeSelf)
        {
            objNotiDevices.SetActive(false);
        }
        UIMainMenuController.Instance.uiDevices.ShowCanvasMainDevices(true);
    }

    /// <summary>
    /// Two paths lead to the same callbacks. If already logged in, it requests the time at once; if
    /// not, it logs in first and CallBackLoginSuccess requests the time. The waiting overlay shown
    /// below is hidden again in CallbackTimeDone, CallbackGetTimeError and CallbackLoginError.
    /// </summary>
    private void OnClickBtnOnlineReward()
    {
        if (PlayfabHelper.isLoggedIn())
        {
            PlayfabHelper.GetTime(new Action<DateTime>(CallbackTimeDone), new Action(CallbackGetTimeError));
        }
        else
        {
            PlayfabHelper.LoginPlayfab(new Action<LoginResult>(CallBackLoginSuccess), new Action<PlayFabError>(CallbackLoginError));
        }

        if(objNotiOnlineReward.activeSelf)
        {
            ActiveNotiOnlineReward(false);
        }

        SingletonUICanvas<WaitingCanvas>.Instance.Show(String.Empty, null, 10);
        // CallbackTimeDone returns early unless this flag is true.
        GameManager.Instance.isClickOnlineReward = true;
    }

    private void CallBackLoginSuccess(LoginResult result)
    {
        PlayfabHelper.GetTime(new Action<DateTime>(CallbackTimeDone), new Action(CallbackGetTimeError));
    }

    private void CallbackLoginError(PlayFabError err)
    {
        SingletonUICanvas<WaitingCanvas>.Instance.Show(false, false);
        DialogAttentionController.Instance.ShowDialog(TypeTitlePopup.Attention, TypeContentPopup.Network, TypeButtonPopup.Blue, 99);
    }

    /// <summary>
    /// Converts the fetched time with ToLocalTime before handing it to the menu controller, then
    /// closes the waiting overlay and opens the reward panel.
    /// </summary>
    private void CallbackTimeDone(DateTime dateTime)
    {
        if(!GameManager.Instance.isClickOnlineReward)
        {
            return;
        }
        UIMainMenuController.Instance.SetDateTimeCurrent(dateTime.ToLocalTime());
        SingletonUICanvas<WaitingCanvas>.Instance.Show(false, false);
        UIMainMenuController.Instance.ShowOnlineRewardPanel(true);
    }

    private void CallbackGetTimeError()
    {
        SingletonUICanvas<WaitingCanvas>.Instance.Show(false, false);
        DialogAttentionController.Instance.ShowDialog(TypeTitlePopup.Attention, TypeContentPopup.Network, TypeButtonPopup.Blue, 99);
    }

    /// <summary>
    /// Sets the login time used for online rewards. When logged in, the PlayFab time goes through
    /// CallbackTimeLoginDone, or CallbackGetTimeLoginError falls back to the local clock. When not
    /// logged in, the device clock is used directly. Both success paths run the new-day reset
    /// before recording the time; the error path only records it.
    /// </summary>
    private void GetTimeLogin()
    {
        if(PlayfabHelper.isLoggedIn())
        {
            PlayfabHelper.GetTime(new Action<DateTime>(CallbackTimeLoginDone), new Action(CallbackGetTimeLoginError));
            
            DebugCustom.LogEditor("Da login----");
        }
        else
        {
            CheckResetOnlineReward(DateTime.Now);
            GameManager.Instance.SetDateTimeLogin(DateTime.Now);
            DebugCustom.LogEditor("Chua login----");
        }
    }

    private void CallbackTimeLoginDone(DateTime dateTime)
    {
        CheckResetOnlineReward(dateTime.ToLocalTime());
        GameManager.Instance.SetDateTimeLogin(dateTime.ToLocalTime());
    }

    /// <summary>
    /// Resets only on a new day, and clears the all-claimed flag so TimeCountDownReward shows the
    /// timer again.
    /// </summary>
    private void CheckResetOnlineReward(DateTime dateTimeNow)
    {
        if(isNewDay(dateTimeNow))
        {
            GameManager.Instance.isClaimedAllReward = false;
            GameManager.Instance.ResetOnlineReward(dateTimeNow);
        }
    }

    /// <summary>
    /// Measures from midnight of the stored day, not from the stored moment, and returns false when
    /// nothing is stored. DateTime.Parse throws if the stored text is not a parsable date. Example:
    /// stored 23:50 becomes 00:00 that day; now 00:10 next day gives 24h10m, about 1.007 days, so
    /// true; 22:00 the same day gives 0.92, so false.
    /// </summary>
    private bool isNewDay(DateTime dateTimeNow)//ngay hnay - ngay luu
    {
        string timeLast = PlayerDataManager.Instance.GetTimeLoginInDay();
        if(timeLast.Equals(string.Empty))
        {
            return false;
        }

        DateTime dateTimeOld = DateTime.Parse(timeLast);
        dateTimeOld = new DateTime(dateTimeOld.Year, dateTimeOld.Month, dateTimeOld.Day, 0, 0, 0);
        
        long elapsedTicks = dateTimeNow.Ticks - dateTimeOld.Ticks;
        TimeSpan elapsedSpan = new TimeSpan(elapsedTicks);

        double total = elapsedSpan.TotalDays;
        if (total >= 1)
        {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Records the device clock without running the new-day reset.
    /// </summary>
    private void CallbackGetTimeLoginError()
    {
        GameManager.Instance.SetDateTimeLogin(DateTime.Now);
    }

    /// <summary>
    /// _time builds up unscaled seconds until it reaches one; timeSpan holds the duration most
    /// recently formatted.
    /// </summary>
    private float _time = 0;
    private TimeSpan timeSpan;

    /// <summary>
    /// Unscaled delta keeps the count moving even when Time.timeScale is 0. Once a second it
    /// converts GameManager.timeOnlineInGame (in seconds) to a TimeSpan and passes Hours, Minutes
    /// and Seconds to Helper.FormatTime. Hours excludes whole days, so 90000 seconds (25 hours)
    /// passes 1 hour.
    /// </summary>
    private void TimeCountDownReward()
    {
        if(GameManager.Instance.isClaimedAllReward)
        {
            if(objTimeReward.activeSelf)
            {
                objTimeReward.SetActive(false);
            }
            return;
        }

        _time += Time.unscaledDeltaTime;
        if (_time >= 1)
        {
            timeSpan = TimeSpan.FromSeconds(GameManager.Instance.timeOnlineInGame);
            txtTime.text = Helper.FormatTime(timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
            _time = 0;
            CheckNotiOnlineReward();
        }
    }

    private void CheckNotiOnlineReward()
    {
        if (isShowNoti)
        {
            return;
        }

        // Checks exactly five thresholds, so dataLobby.listTimeRewarded needs at least five
        // entries. Thresholds are multiplied by 60 to compare with seconds. Example: a threshold
        // of 5 means 300 seconds, so at 310 seconds with reward 0 unclaimed, the badge is raised
        // and the loop stops.
        for (int i = 0; i < 5; i++)
        {
            if (GameManager.Instance.timeOnlineInGame >= UIMainMenuController.Instance.dataLobby.listTimeRewarded[i] * 60
                        && !PlayerDataManager.Instance.GetClaimedOnlineReward(i))
            {
                isShowNoti = true;
                ActiveNotiOnlineReward(true);
                return;
            }
        }
    }

    public bool isNoti_Luckwhell = false;
    public bool isNoti_Chest = false;
    public bool isNoti_OnlineRewward = false;
    /// <summary>
    /// Puts the online-reward entry last among its siblings when the badge is on and first when it
    /// is off, which changes its hierarchy and draw order. Then animPanelLeft.MoveNoti is called so
    /// the left panel reacts to the new state.
    /// </summary>
    private void ActiveNotiOnlineReward(bool isActive)
    {
        isNoti_OnlineRewward = isActive;
        objNotiOnlineReward.SetActive(isActive);
        if (isActive)
        {
            recOnlineRewward.SetAsLastSibling();
        }
        else
        {
            recOnlineRewward.SetAsFirstSibling();
        }
        animPanelLeft.MoveNoti();
    }

    /// <summary>
    /// A selected SE index of zero or more hides the lock; a negative index shows it.
    /// </summary>
    private void CheckLock()
    {
        if(GameManager.Instance.profileUser.GetCurrentSESelect() >= 0)
        {
            lockSE.SetActive(false);
        }
        else
        {
            lockSE.SetActive(true);
        }
    }

    public void SetLockSatellite(bool isLock)
    {
        lockSatellite.SetActive(isLock);
    }

    public bool CheckNotiProgressQuest()
    {
        return false;
    }

    /// <summary>
    /// For each daily quest type except HomeComing, compares current progress with the target at
    /// the quest's current step. The config list is indexed by the enum's byte value. It returns
    /// true on the first quest whose target is met but not claimed. Example: target 10 and progress
    /// 12, unclaimed, gives true.
    /// </summary>
    public bool CheckNotiDailyQuest()
    {
        foreach (SkyForce.TypeDailyQuest item in Enum.GetValues(typeof(SkyForce.TypeDailyQuest)))
        {
            if (item == SkyForce.TypeDailyQuest.HomeComing)
            {
                continue;
            }

            int progressDaily = PlayerDataManager.Instance.GetDailyQuest(item);
            int indexProgress = PlayerDataManager.Instance.GetProgressDailyQuest(item);
            if (GameManager.Instance.dailyQuestDataConfig.listData[(byte)item].progress[indexProgress] <= progressDaily)
            {
                if (!PlayerDataManager.Instance.IsClamedDailyQuest(item))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Drives the badge on tab index 3 from the progress and daily quest checks.
    /// </summary>
    public void CheckNotiQuest()
    {
        if (CheckNotiProgressQuest() || CheckNotiDailyQuest())
        {
            UIMainMenuController.Instance.tabViewController.listElement[3].ojbNoti.SetActive(true);
        }
        else
        {
            UIMainMenuController.Instance.tabViewController.listElement[3].ojbNoti.SetActive(false);
        }
    }

    public void SetName()
    {
        // Writes through the controller's topUIMenuPanel reference and not through this, so it
        // only affects this panel when that reference points here.
        UIMainMenuController.Instance.topUIMenuPanel.txtName.text = GameManager.Instance.profileUser.username;
    }

    /// <summary>
    /// GetAvatar takes SetAvatar_ as a callback, and the sprite is applied only when that callback
    /// runs.
    /// </summary>
    public void SetAvatar()
    {
        GameManager.Instance.profileUser.GetAvatar(SetAvatar_);
    }

    public void SetAvatar_(Sprite spr)
    {
        UIMainMenuController.Instance.topUIMenuPanel.avatar.sprite = spr;
    }

    public void SetStar()
    {
        // Shows total stars over MaxLevelMap times nine; for example, 37 stars with MaxLevelMap 20
        // reads "37/180".
        txtStar.text =  $"{GameManager.Instance.profileUser.totalStar}/{GameManager.Instance.dataPlayer.MaxLevelMap * 9}";
                        
    }

    public void SetFlag()
    {
        flagLoader.LoadFlag(PlayfabHelper.CountryCode);
    }

    /// <summary>
    /// rankSprites is indexed by the rank enum's integer value, so its order must follow the
    /// PVPRank order. Text color and label both come from PVPRankHelper.
    /// </summary>
    public void SetRank()
    {
        SkyForce.PVPRank currentRank = GameManager.Instance.profileUser.GetCurrentRank();

        imgRank.sprite = PvpSprite.Instance.rankSprites[(int)currentRank];
        txtRank.color = SkyForce.PVPRankHelper.getColor(currentRank);
        txtRank.text = SkyForce.PVPRankHelper.getRankTxt(currentRank) + " " + SkyForce.PVPRankHelper.getLevelRankTxt(currentRank);
    }

    /// <summary>
    /// Hides all three right-side offers, then shows at most one. With show_first_purchase on, the
    /// daily-purchase path is used once IsFirstPurchaseDiamond is 1, and the first-purchase button
    /// otherwise. With it off, Premium comes first if GetPurchaseSuccessPack(11) is false and
    /// Premium can show; next comes the daily path if the key is 1; otherwise CheckShowPremium
    /// decides.
    /// </summary>
    public void CheckSaleRight()
    {
        btnFirstPurchase.gameObject.SetActive(false);
        btnDailyPurchase.gameObject.SetActive(false);
        btnPack1.Hide();
        if (RocketRemoteConfig.GetConfig("show_first_purchase").BooleanValue)
        {
            if (PlayerPrefs.GetInt("IsFirstPurchaseDiamond", 0) == 1)
            {
                CheckSaleDailyPurchase();
            }
            else
            {
                btnFirstPurchase.gameObject.SetActive(true);
            }
        }
        else
        {
            if (!PlayerDataManager.Instance.GetPurchaseSuccessPack(11) && Helper.isShowPack(SkyForce.IdPackIap.Premium_Pack))
            {
                btnPack1.Show(SkyForce.IdPackIap.Premium_Pack);
            }
            else if (PlayerPrefs.GetInt("IsFirstPurchaseDiamond", 0) == 1)
            {
                CheckSaleDailyPurchase();
            }
            else
            {
                CheckShowPremium();
            }
        }
    }

    /// <summary>
    /// On a new day since the stored daily-purchase check time, it shows the daily-purchase button;
    /// otherwise it falls through to CheckShowPremium.
    /// </summary>
    private void CheckSaleDailyPurchase()
    {
        bool  condition = Helper.CheckNewDay(PlayerDataManager.Instance.GetTimeCheckDailyPurchase());
        if (condition)
        {
            btnDailyPurchase.gameObject.SetActive(true);
        }
        else
        {
            CheckShowPremium();
        }
    }

    /// <summary>
    /// Walks arrPackTop in order and shows the first unbought, showable pack in btnPack1. With the
    /// remote flag off, reaching Premium_Pack while IsFirstPurchaseDiamond is 0 shows the
    /// first-purchase button instead and stops. If nothing qualifies, everything stays hidden as
    /// CheckSaleRight left it.
    /// </summary>
    private void CheckShowPremium()
    {
        if (RocketRemoteConfig.GetConfig("show_first_purchase").BooleanValue)
        {
            //=================remote config
            for (int i = 0; i < arrPackTop.Length; i++)
            {
                if (!PlayerDataManager.Instance.GetPurchaseSuccessPack((int)arrPackTop[i]) && Helper.isShowPack(arrPackTop[i]))
                {
                    btnPack1.Show(arrPackTop[i]);
                    return;
                }
            }
        }
        else
        {
            for (int i = 0; i < arrPackTop.Length; i++)
            {
                if (arrPackTop[i] == SkyForce.IdPackIap.Premium_Pack && PlayerPrefs.GetInt("IsFirstPurchaseDiamond", 0) == 0)
                {
                    btnFirstPurchase.gameObject.SetActive(true);
                    return;
                }
                else
                {
                    if (!PlayerDataManager.Instance.GetPurchaseSuccessPack((int)arrPackTop[i]) && Helper.isShowPack(arrPackTop[i]))
                    {
                        btnPack1.Show(arrPackTop[i]);
                        return;
                    }
                }
            }
        }
    }
    public void CheckSaleLeft(bool isBuySuccessedPack)
    {
        CheckSalePack(isBuySuccessedPack);
    }

    /// <summary>
    /// Only ever hides the beginner button; Start is the only place that shows it.
    /// </summary>
    public void CheckSaleSpecial()
    {
        if(PlayerDataManager.Instance.GetNumPackPurchaseSuccess(SkyForce.IdPackIap.Beginner_Pack) >= GameManager.Instance.dataPlayer.limitPackBegniner)
        {
            btnPack3.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Allocated on first use and cleared on each later call, so one list instance is reused.
    /// </summary>
    private List<SkyForce.IdPackIap> listIdPackSale;
    /// <summary>
    /// zoneCurrent is the reached zone plus one. Zones 1 and 2 use arrPack1, zone 3 uses arrPack2,
    /// zone 4 uses arrPack3, and any other value finds nothing. Remove_Ads serves as the "nothing
    /// found" marker. In that case DarkBat, Ocean and Rocket are collected when showable, and one
    /// is picked by GameManager.idShowPackMainMenu.
    /// </summary>
    private void CheckSalePack(bool isBuySuccessedPack)
    {
        if(listIdPackSale == null)
        {
            listIdPackSale = new List<SkyForce.IdPackIap>();
        }
        else
        {
            listIdPackSale.Clear();
        }

        btnPack2.Hide();
        
        int index = 0;
        int zoneCurrent = (Helper.CurrentZoneReached() + 1);
        SkyForce.IdPackIap idPack = SkyForce.IdPackIap.Remove_Ads;
        switch (zoneCurrent)
        {
            case 1:
            case 2:
                idPack = GetIDPackSale(arrPack1);
                break;
            case 3:
                idPack = GetIDPackSale(arrPack2);
                break;
            case 4: 
                idPack = GetIDPackSale(arrPack3);
                break;
            default:
                break;
        }

        if (idPack == SkyForce.IdPackIap.Remove_Ads)
        {
            if (Helper.isShowPack(SkyForce.IdPackIap.DarkBat_Pack))
            {
                listIdPackSale.Add(SkyForce.IdPackIap.DarkBat_Pack);
            }
            if (Helper.isShowPack(SkyForce.IdPackIap.Ocean_Pack))
            {
                listIdPackSale.Add(SkyForce.IdPackIap.Ocean_Pack);
            }
            if (Helper.isShowPack(SkyForce.IdPackIap.Rocket_Pack))
            {
                listIdPackSale.Add(SkyForce.IdPackIap.Rocket_Pack);
            }

            // With no fallback pack available, btnPack2 stays hidden from the Hide call above.
            if(listIdPackSale.Count == 0)
            {
                return;
            }
            
            index = GameManager.Instance.idShowPackMainMenu;
            // An out-of-range index wraps to the first entry; for example, two packs and index 3
            // pick index 0.
            if(index >= listIdPackSale.Count)
            {
                index = 0;
            }
            idPack = listIdPackSale[index];
        }

        btnPack2.Show(idPack);
    }

    /// <summary>
    /// Returns the first pack, in array order, that is unbought and showable. It returns Remove_Ads
    /// when none qualify, including for an empty array.
    /// </summary>
    private SkyForce.IdPackIap GetIDPackSale(SkyForce.IdPackIap[] arrPack)
    {
        for (int i = 0; i < arrPack.Length; i++)
        {
            if (!PlayerDataManager.Instance.GetPurchaseSuccessPack((int)arrPack[i]) && Helper.isShowPack(arrPack[i]))
            {
                return arrPack[i];
            }
        }
        return SkyForce.IdPackIap.Remove_Ads;
    }

    /// <summary>
    /// Set in the inspector; array order is the priority order used by CheckShowPremium and
    /// GetIDPackSale.
    /// </summary>
    public SkyForce.IdPackIap[] arrPackTop;
    public SkyForce.IdPackIap[] arrPack1;
    public SkyForce.IdPackIap[] arrPack2;
    public SkyForce.IdPackIap[] arrPack3;
    
    private void OnClickBigSale()
    {
        bigSaleController.Show(true, false);
    }

    private void OnNotiUpgrade(EventNotiUpgrade data)
    {
        CheckShowNotiUpgrade();
    }

    /// <summary>
    /// Expose world positions and GameObjects of menu elements. The SE and satellite positions come
    /// from their lock overlays.
    /// </summary>
    public Vector3 GetPosStart()
    {
        return btnPlay.transform.position;
    }

    public GameObject ObjStart()
    {
        return btnPlay.gameObject;
    }

    public Vector3 GetPosAirCraft()
    {
        return btnAircraft.transform.position;
    }

    public Vector3 GetPosAELeft()
    {
        return btnAELeft.transform.position;
    }

    public GameObject ObjAeLeft()
    {
        return btnAELeft.gameObject;
    }

    public Vector3 posBtnUpgradeAircraft()
    {
        return btnAircraft.transform.position;
    }

    public GameObject objUpgradeAircraft()
    {
        return btnAircraft.gameObject;
    }

    /// <summary>
    /// Returns a fixed point and does not read any object's transform.
    /// </summary>
    public Vector3 GetPosAvatar()
    { 
        return new Vector3(-3f, 5f, 0f);
    }

    public Vector3 GetPosBtnAELeft()
    {
        return btnAELeft.transform.position;
    }

    public Vector3 GetPosBtnAERight()
    {
        return btnAERight.transform.position;
    }

    public Vector3 GetPosSEOnMainmenu()
    {
        return lockSE.transform.position;
    }

    public Vector3 GetPosSatelliteOnMainMenu()
    {
        return lockSatellite.transform.position;
    }

    /// <summary>
    /// Shows the VIP tier number as given; Start passes the profile's VIP type cast to int.
    /// </summary>
    public void UpdateUIVip(int typeVip)
    {
        txtVip.text = typeVip.ToString();
    }
}
