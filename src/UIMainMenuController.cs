/*
 * Runs the main-menu scene. On Start it prepares lobby state, then sends the player to whichever
 * screen the lobby mode asks for. It opens and closes dozens of panels that are loaded from
 * Resources on first use and kept in fields afterwards. Opening a panel pushes a close action onto
 * the game manager's m_objectCloseStack, and close paths pop it; Escape runs the top entry without
 * removing it, so that entry's action has to pop itself. HideMain and ShowMain switch the main
 * canvas through the isShowingMainMenu flag, and ShowMain restores it only once the stack is
 * empty. Daily premium and permanent reward popups are shown one after another through popupQueue
 * and isShowPopup.
 */
using Newtonsoft.Json;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using SkyForce;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Marked as a named singleton. Other code reaches this controller through
/// Singleton&lt;UIMainMenuController&gt;.Instance, the same way this class reaches GameManager and
/// PlayerDataManager.
/// </summary>
[Singleton("UIMainMenuController", false)]
public class UIMainMenuController : Singleton<UIMainMenuController>
{
    /// <summary>
    /// Every canvas that CreateLayer instantiates gets this camera as its worldCamera, so loaded
    /// panels render through it.
    /// </summary>
    public Camera mainCam;
    public Canvas canvasMain;
    /// <summary>
    /// HideMain and ShowMain switch canvasScaler and raycaster together with canvasMain. Only the
    /// scaler stays on when HideMain is asked to keep the ship scenery active.
    /// </summary>
    public CanvasScaler canvasScaler;
    public GraphicRaycaster raycaster;
    public TabViewController tabViewController;
    public DataLobby dataLobby;
    /// <summary>
    /// Root of the main-menu scenery. HideMain leaves it active only when isActiveShip is true.
    /// </summary>
    public GameObject ojbMainMenu;
    /// <summary>
    /// Indexed by the profile's selected ship index. The same entry is reused on the main menu and
    /// on the upgrade screen, and it is moved rather than duplicated.
    /// </summary>
    public List<AnimationShip> listShipsMainMenu;
    /// <summary>
    /// Indexed by SE id and shared between the upgrade screen and the main menu, so each show call
    /// first moves the object to the right anchor.
    /// </summary>
    public List<ElementSEMainMenu> listSEOnUpgrade;
    /// <summary>
    /// Indexed by AE id. An id can sit in either the left or the right slot, and -1 stands for an
    /// empty slot throughout the AE methods.
    /// </summary>
    public List<ElementAEMainMenu> listAE;
    /// <summary>
    /// Indexed by satellite id, with one object shared between the main-menu spot and the upgrade
    /// screen.
    /// </summary>
    public List<ElementSatelliteMenu> listElementSatellite;
    public UIBottomMainMenuController uiBottomMainMenuController;
    [SerializeField]
    private Transform posStartShip;
    public TopUIMenuPanel topUIMenuPanel;
    public CanvasTipPanel tipPanel;
    [SerializeField]
    private NotResourcesPanel notResourcesPanel;
    public UITopMainMenu uiTopMainMenu;
    /// <summary>
    /// The panel properties below stay null until their first open loads the prefab, and then keep
    /// that instance for reuse. The null checks in each opener decide between loading and just
    /// calling Show(true).
    /// </summary>
    public AircraftSelectPanel aircraftSelectPanel { get; set; }
    public SatelliteSelectPanel satelliteSelectPanel { get; set; }
    public AESelectPanel aESelectPanel { get; set; }
    public SESelectPanel sESelectPanel { get; set; }
    public MapLoader mapLoader { get; set; }
    public PreStartGamePanel prestartGamePanel { get; set; }
    public PopupInfoEvoleShip popupInfoEvoleShip { get; set; }
    public ShopIAP shopIAP { get; set; }
    public UpgradeSkillSatellitePanel upgradeSkillSatellitePanel { get; set; }
    public UpgradePassiveSkillPanel upgradePassiveSkillPanel { get; set; }
    public UnlockShipPanel unlockShipPanel { get; set; }
    public UnlockSEPanel unlockSEPanel { get; set; }
    public UnlockAEPanel unlockAEPanel { get; set; }
    public UnlockSatellitePanel unlockSatellitePanel { get; set; }
    public PopUpStartPvP popUpStartPvP { get; set; }
    public PopUpReciecePvP popUpReceiveShipPvP { get; set; }
    public RateGamePanel rateGamePanel { get; set; }

    /// <summary>
    /// Cached popup for OpenPanelShopCoinTop. It is loaded asynchronously on first open and
    /// initialized only that once.
    /// </summary>
    private BuyResourcePopup _buyResourcePopup;
    public PremiumPanel premiumPanel { get; set; }
    public OnlineRewardPanel onlineRewardPanel { get; set; }
    public ShopCoinController shopCoinController { get; set; }
    public ShopPackController shopPackController { get; set; }
    /// <summary>
    /// Private caches, each filled on first open by its matching Open method and reused after that.
    /// </summary>
    DailyBonusController dailyBonusController;
    ShopEnergyController shopEnergyController;
    SkinShipController uiSkinShip;
    ChestController chestController;
    UIOpenChest uiOpenChest;
    private PopupController _popupController;
    /// <summary>
    /// Creates the popup canvas on first access if Start has not already done so. ShowPack and the
    /// other pack methods go through this property.
    /// </summary>
    public PopupController popupController
    {
        get
        {
            if (_popupController == null)
            {
                GameObject gameObject = CreateLayer("UI/CanvasPopup");
                _popupController = gameObject.GetComponent<PopupController>();
            }
            return _popupController;
        }
    }
    public GiftCodePanel giftCodePanel { get; set; }
    public GiftPanel giftPanel { get; set; }
    public ShopPVPController shopPVPController { get; set; }
    public ShopWarZoneController shopWarZoneController { get; set; }

    public MapLoaderModeBoss mapLoaderModeBoss { get; set; }
    public PreStartModeBoss preStartModeBoss { get; set; }
    public PopupInfoFragShip popupInfoFragShip { get; set; }
    public PopupInfoRewardShip popupInfoRewardShip { get; set; }


    public CanvasEventGame uiEventGame;
    public UIPopupBuyItemEvent uiPopupBuyItemEvent;

    public UIPopupBuyTurn uIPopupBuyTurn;

    public QuestController questController;
    public SalePanel salePanel;
    public Transform transPosSEUpgrade;
    public TypeNotEnough typeNotEnoughResource { get; set; }

    public UIDevices uiDevices;
    public OptionController optionController;
    public AircraftController aircraftController;
    private bool isSelectAELeft = false;
    private DateTime dateTimeCurrent;
    /// <summary>
    /// Reward popups waiting for the current one to close. It is created in Start, so
    /// CheckShowPremiumReward and CheckShowPermanent must not run before Start.
    /// </summary>
    private Queue<Action> popupQueue;
    /// <summary>
    /// True while the premium or permanent reward panel is open or queued popups are still being
    /// worked off. It is cleared only when a close finds popupQueue empty.
    /// </summary>
    private bool isShowPopup;
    private bool isShowPopupNoti;
    public UIEndless uiEndless;
    /// <summary>
    /// Loading overlay. ActiveLoading(false) destroys it instead of hiding it.
    /// </summary>
    public GameObject gLoading;

    /// <summary>
    /// Startup order matters. The close stack is cleared and the popup queue created before
    /// InitLobby can open the daily bonus. isShowingMainMenu is set before any routing code calls
    /// HideMain. The lobby-mode switch runs after the ship models are placed.
    /// </summary>
    void Start()
    {
        Singleton<GameManager>.Instance.profileUser.profileDevice.Init(true);
        Helper.CheckOldDataEvolveShip();
        // Registers ActionPop as the game manager's end-of-pop callback. ActionPop acts only when
        // the close stack is empty and the menu is hidden.
        Singleton<GameManager>.Instance.actionEndPop = ActionPop;
        // Frees assets left unused by the previous scene and kills all existing DOTween tweens, so
        // tweens started elsewhere don't carry into this menu.
        Resources.UnloadUnusedAssets();
        DG.Tweening.DOTween.Clear(false);
        Analytics.LogSceneName("MainMenu");
        tabViewController.Init();

        // Created here as well as lazily in the property, so the popup canvas exists before
        // anything needs it. The queue and isShowPopup reset next, ahead of the daily bonus and
        // reward checks that use them.
        _popupController = CreateLayer("UI/CanvasPopup").GetComponent<PopupController>();
        isShowPopup = false;
        popupQueue = new Queue<Action>();
        // Must be true before the routing below. HideMain switches the main canvas off only when
        // this flag is set.
        this.isShowingMainMenu = true;
        // Places the selected ship with animation flag false, along with the equipped SE, AE pair
        // and satellite, at their main-menu anchors.
        SetChangeShipOnMainMenu(Singleton<GameManager>.Instance.profileUser.GetCurrentPlayerSelect(), false);
        Singleton<GameManager>.Instance.profileUser.TotalStar();
        // Empties the close stack so that Escape in this scene starts from nothing and only runs
        // entries pushed here.
        Singleton<GameManager>.Instance.m_objectCloseStack.Clear();
        InitLobby();
        questController.Init();
        Singleton<SoundManager>.Instance.PlayMusicMainMenu();

        var levelShipUpgrade = Singleton<PlayerDataManager>.Instance.GetCurrentLevelShipUpgrade(0);
        // An upgrade level of 0 at index 0 grants LinnetAircraft to the profile before the routing
        // below runs.
        if (levelShipUpgrade == 0)
        {
            Singleton<GameManager>.Instance.profileUser.AddAircraft(TypeAircraft.LinnetAircraft);
        }

        // TryShip overrides the requested lobby mode. The aircraft screen opens, and typeModeLobby
        // is reset to None so the switch below does nothing.
        if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.TryShip)
        {
            ShowAircraftSelectPanel();
            Singleton<GameManager>.Instance.typeModeLobby = TypeModeLobby.None;
        }
        // Routes to the screen the previous scene asked for. None, or any value without a case
        // here, leaves the main menu showing.
        switch (Singleton<GameManager>.Instance.typeModeLobby)
        {

            // ChooseLevel opens the map list, while boss mode uses its own map loader. gLoading
            // stays up until OpenPanelChooseMap's first-load callback calls ActiveLoading(false),
            // because mapLoader is still null at this point.
            case TypeModeLobby.ChooseLevel:
                if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.BossMode)
                {
                    this.ShowMapLoaderModeBoss(true);
                }
                else
                {
                    ActiveLoading(true);
                    OpenPanelChooseMap();
                }
                break;
            // ChooseMode goes one step further, to the pre-start panel. In normal modes
            // OpenPanelChooseLevel also opens the map beneath it. In boss mode, closing the
            // pre-start panel opens the boss map loader because that loader was never created.
            case TypeModeLobby.ChooseMode:
                if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.BossMode)
                {
                    this.ShowPreStartModeBoss(true);
                }
                else
                {
                    ActiveLoading(true);
                    OpenPanelChooseLevel();
                }
                break;
            case TypeModeLobby.UpgradeShip:
                ActiveLoading(true);
                ShowAircraftSelectPanel();
                break;
            // The three PVP cases hand control to PVPControler and hide the main canvas. The war
            // lobby case below leaves the main canvas as it is.
            case TypeModeLobby.PVPLobby:
                PVPControler.Instance.ShowLobbyFromMainMenu();
                HideMain();
                break;
            case TypeModeLobby.PVPQuickPlay1vs1:
                PVPControler.Instance.ShowQuickPlay1vs1();
                HideMain();
                break;
            case TypeModeLobby.PVPQuickPlay1vs3:
                PVPControler.Instance.ShowQuickPlay1vs3();
                HideMain();
                break;
            case TypeModeLobby.PVPWar:
                War_Lobby.Instance.Show(true, false);
                break;
        }
        // After routing, the code opens any pending gift, may prompt for a rating, sets up the
        // device and endless UIs, and runs the aircraft unlock check.
        CheckRewardThreeDay();
        IsShowRateGame();
        PopupActivePvP();
        uiDevices.Init(this);
        uiEndless.Init(this);
        Singleton<GameManager>.Instance.profileUser.CheckUnlockAircraft();
    }
    private void CheckRewardThreeDay()
    {
        // The queued gift is a JSON payload that OpenPanelGiftCode parses. Clearing the queue
        // afterwards means the gift opens once, not again the next time this scene loads.
        if (!string.IsNullOrEmpty(Singleton<GameManager>.Instance.YourGiftQueue))
        {
            OpenPanelGiftCode(Singleton<GameManager>.Instance.YourGiftQueue, Singleton<GameManager>.Instance.YourGiftMessage, Singleton<GameManager>.Instance.YourGiftUrl);
            Singleton<GameManager>.Instance.YourGiftQueue = null;
        }
    }

    private void PopupActivePvP()
    {
    }

    /// <summary>
    /// Applies the daily reset when Helper.CheckNewDay reports a new day since the saved login
    /// time, then initializes the top bar in either case.
    /// </summary>
    private void InitLobby()
    {
        // Read before any change, so the new-day branch increments the old stored value: a stored
        // 3 becomes 4.
        var daySP = Singleton<PlayerDataManager>.Instance.GetDayStarterPack();
        var newDay = Helper.CheckNewDay(Singleton<PlayerDataManager>.Instance.GetTimeLogin());
        // On a new day, video counts, energy purchases and daily quests reset, and the daily bonus
        // opens with isNewDay true. The login time is saved next, so a second load on the same day
        // skips this branch.
        if (newDay == true)
        {
            ResetVideoReward();
            Singleton<PlayerDataManager>.Instance.SetNumEnergyPuchase(0);
            OpenPanelDailyBonus(newDay);
            Singleton<GameManager>.Instance.profileUser.ResetDailyQuest();
            Singleton<PlayerDataManager>.Instance.SaveTimeLogin(System.DateTime.Now.ToString());

            // Resets per-day purchase records: the success flags for the listed pack ids become
            // false, and the counts for the three IdPackIap packs become 0.
            Singleton<PlayerDataManager>.Instance.SaveIdPackPurchaseSuccess(12, false);
            Singleton<PlayerDataManager>.Instance.SaveNumPackPurchaseSuccessDarkPack(0, IdPackIap.Big_Coin_Pack);
            Singleton<PlayerDataManager>.Instance.SaveIdPackPurchaseSuccess(16, false);
            Singleton<PlayerDataManager>.Instance.SaveNumPackPurchaseSuccessDarkPack(0, IdPackIap.Super_Coin_Pack);
            Singleton<PlayerDataManager>.Instance.SaveIdPackPurchaseSuccess(17, false);
            Singleton<PlayerDataManager>.Instance.SaveNumPackPurchaseSuccessDarkPack(0, IdPackIap.Materials_Pack);
            Singleton<PlayerDataManager>.Instance.SaveIdPackPurchaseSuccess(18, false);

            // Resets the DontShowSaleOffToDay pref to 0 for the new day.
            PlayerPrefs.SetInt("DontShowSaleOffToDay", 0);
            Singleton<PlayerDataManager>.Instance.SetDayStarterPack(daySP+1);
        }
        else if (daySP == 0)
        {
            Singleton<PlayerDataManager>.Instance.SetDayStarterPack(1);
        }

        uiTopMainMenu.Init();
    }

    /// <summary>
    /// Sets the watch-video count of each slot 0 through 4 to 5. Both the slot count and the value
    /// are fixed here.
    /// </summary>
    private void ResetVideoReward()
    {
        for (int i = 0; i < 5; i++)
        {
            Singleton<PlayerDataManager>.Instance.SetNumberWatchVideo(i, 5);
        }
    }

    /// <summary>
    /// Polls Escape and ticks the top bar's energy countdown once per frame.
    /// </summary>
    void Update()
    {
        BackAndroid();
        uiTopMainMenu.TimeCountDownEnergy();
    }

    /// <summary>
    /// true shows the overlay, and false destroys it. Once Unity has destroyed it, the null check
    /// fails, every later call does nothing, and the overlay cannot be shown again in this scene.
    /// </summary>
    private void ActiveLoading(bool isActive)
    {
        if (this.gLoading != null)
        {
            if (isActive)
            {
                this.gLoading.SetActive(true);
            }
            else
            {
                Destroy(this.gLoading);
            }
        }
    }

    /// <summary>
    /// Opens the ship screen through aircraftController. The pushed entry calls
    /// aircraftController.Back when Escape fires.
    /// </summary>
    public void ShowAircraftSelectPanel()
    {
        Singleton<GameManager>.Instance.m_objectCloseStack.Push(() =>
        {
            this.aircraftController.Back();
        });
        this.aircraftController.Show(true, false);
        this.aircraftController.ShowAircraftSelectPanel(true);
    }

    /// <summary>
    /// Opening shows the waiting overlay, which also blocks Escape in BackAndroid while the prefab
    /// loads. Both branches then hide the main-menu models and top UI, select tab 2, and hide the
    /// main canvas while keeping the scenery active. This method pushes no close entry of its own.
    /// </summary>
    public void OpenAircraftSelectPanel(bool isShow)
    {
        if (isShow)
        {
            SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, null, 10f);

            if (this.aircraftSelectPanel == null)
            {
                // The callback runs at least one frame later. Only this first-load path destroys
                // gLoading.
                CreateLayer("UI/UIShip/CanvasSelectAircraft", delegate (GameObject obj)
                {
                    this.DisableShipOnMainMenu();
                    this.aircraftSelectPanel = obj.GetComponent<AircraftSelectPanel>();
                    this.ShowTopUIMainMenuPanel(false);
                    this.aircraftSelectPanel.Show(isShow);
                    SingletonUICanvas<WaitingCanvas>.Instance.Hide();

                    this.tabViewController.OnChooseElementFromSelection(2);
                    this.ActiveLoading(false);
                    this.HideMain(true);
                }, true);
            }
            else
            {
                this.DisableShipOnMainMenu();
                this.ShowTopUIMainMenuPanel(false);
                this.aircraftSelectPanel.Show(isShow);
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                this.tabViewController.OnChooseElementFromSelection(2);
                this.HideMain(true);
            }
        }
        else
        {
            // Closing hands off to the panel's back handler and then asks ShowMain to restore the
            // menu. ShowMain holds back while close entries remain.
            if (this.aircraftSelectPanel != null)
            {
                this.aircraftSelectPanel.OnClickBack();
                this.aircraftSelectPanel.Show(isShow);
                this.ShowMain();
            }
        }
    }

    /// <summary>
    /// Toggle pattern shared by many Show*(bool) methods. true pushes an entry that calls this
    /// method with false and creates the panel on first use; false pops that entry. In both cases
    /// the panel's Show receives the flag.
    /// </summary>
    public void ShowUnlockShipPanel(bool isShow)
    {
        if (isShow)
        {
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(() =>
            {
                this.ShowUnlockShipPanel(false);
            });
            if (this.unlockShipPanel == null)
            {
                GameObject gameObject = CreateLayer("UI/UIShip/CanvasUnlockShip");
                this.unlockShipPanel = gameObject.GetComponent<UnlockShipPanel>();
            }
        }
        else
        {
            Singleton<GameManager>.Instance.PopStack();
        }
        this.unlockShipPanel.Show(isShow);
    }


    /// <summary>
    /// Swaps the visible ship model on the upgrade screen. With equal indexes the model is
    /// activated only if it was hidden, so repeated calls don't restart its upgrade animation.
    /// Otherwise the current model hides and the new one shows: 2 to 5 hides entry 2 and shows
    /// entry 5.
    /// </summary>
    public void SetChangeShipOnUpgrade(int index, int indexCurrent, bool isShoot = true)
    {
        if (index == indexCurrent)
        {
            if (!this.listShipsMainMenu[index].gameObject.activeSelf)
            {
                this.listShipsMainMenu[index].gameObject.SetActive(true);
                this.listShipsMainMenu[index].SetAniOnUpgrade(isShoot);
            }
        }
        else
        {
            this.listShipsMainMenu[indexCurrent].gameObject.SetActive(false);
            this.listShipsMainMenu[index].gameObject.SetActive(true);
            this.listShipsMainMenu[index].SetAniOnUpgrade(isShoot);
        }
    }

    /// <summary>
    /// Places and animates the saved selection with animation flag true. Unlike
    /// SetChangeShipOnMainMenu, it leaves the SE, AE and satellite as they are.
    /// </summary>
    private void ShowShipCurrentOnMainMenu()
    {
        int play_selected = Singleton<GameManager>.Instance.profileUser.GetCurrentPlayerSelect();
        listShipsMainMenu[play_selected].transform.position = posStartShip.position;
        listShipsMainMenu[play_selected].gameObject.SetActive(true);
        this.listShipsMainMenu[play_selected].ShowAnimationShip();
        this.listShipsMainMenu[play_selected].SetAnimation(true);
    }

    /// <summary>
    /// Moves the ship to posStartShip, then places the equipped SE, AE pair and satellite at their
    /// main-menu anchors. The helpers skip any negative id, which means nothing is equipped.
    /// </summary>
    public void SetChangeShipOnMainMenu(int index, bool isStart = true)
    {
        this.listShipsMainMenu[index].transform.position = this.posStartShip.position;
        this.listShipsMainMenu[index].gameObject.SetActive(true);
        this.listShipsMainMenu[index].ShowAnimationShip();
        this.listShipsMainMenu[index].SetAnimation(isStart);
        this.SetChangeSEMainMenu(Singleton<GameManager>.Instance.profileUser.GetCurrentSESelect());
        this.SetAEMainMenu(Singleton<GameManager>.Instance.profileUser.GetCurrentAELeftSelect(), Singleton<GameManager>.Instance.profileUser.GetCurrentAERightSelect());
        this.SetChangeSatelliteMainMenu(Singleton<GameManager>.Instance.profileUser.GetCurrentSatelliteSelect());
    }

    /// <summary>
    /// Hides what SetChangeShipOnMainMenu showed, using the saved selections. If a selection
    /// changed without the models being swapped, the old model stays visible. AEs are all hidden,
    /// whatever is equipped.
    /// </summary>
    public void DisableShipOnMainMenu()
    {

        listShipsMainMenu[Singleton<GameManager>.Instance.profileUser.GetCurrentPlayerSelect()].gameObject.SetActive(false);
        SetDisableSEMainMenu(Singleton<GameManager>.Instance.profileUser.GetCurrentSESelect());
        SetDisableSatelliteMainMenu(Singleton<GameManager>.Instance.profileUser.GetCurrentSatelliteSelect());
        DisableAllAE();
    }

    public void DisableShipOnUpgrade(int index)
    {
        this.listShipsMainMenu[index].gameObject.SetActive(false);
    }

    public void UpdateInfoShip()
    {
        if (this.aircraftSelectPanel != null)
        {
            this.aircraftSelectPanel.SetInfoAllShip();
            this.aircraftSelectPanel.SetInfoShip(this.aircraftSelectPanel.GetCurrentSelect());
        }
    }

    /// <summary>
    /// Uses aircraftSelectPanel's current selection as the list index, so the aircraft panel must
    /// already exist.
    /// </summary>
    public void UpdateUISkinSkip()
    {
        listShipsMainMenu[aircraftSelectPanel.GetCurrentSelect()].ship.UpdateInfoShip();
    }

    /// <summary>
    /// The close entry passes idShip back to this method. Closing acts only while the popup is
    /// showing, so a second close neither pops nor hides anything.
    /// </summary>
    public void ShowPopupInfoEvoleShip(bool isShow,int idShip = 0)
    {
        if (isShow)
        {
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(delegate ()
            {
                this.ShowPopupInfoEvoleShip(false, idShip);
            });
            if (popupInfoEvoleShip == null)
            {
                GameObject gameObject = CreateLayer("UI/UIShip/PopupInfoEvolveShip");
                popupInfoEvoleShip = gameObject.GetComponent<PopupInfoEvoleShip>();
            }
            popupInfoEvoleShip.Show(true);
            popupInfoEvoleShip.SetInfo(idShip);
        }
        else
        {
            if (popupInfoEvoleShip != null && popupInfoEvoleShip.isShow)
            {
                Singleton<GameManager>.Instance.PopStack();
                popupInfoEvoleShip.DisableLight();
                popupInfoEvoleShip.Show(false);
            }
        }
    }

    /// <summary>
    /// SetLayout takes lvl before type, the reverse of this method's parameter order.
    /// </summary>
    public void ShowPopupInfoFragShip(bool isShow, int type = 0, int lvl = 0)
    {
        if (isShow)
        {
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(delegate ()
            {
                ShowPopupInfoFragShip(false);
            });
            if(popupInfoFragShip == null)
            {
                GameObject gameObject = CreateLayer("UI/UIChooseMap/PopupInfoFragShip");
                popupInfoFragShip = gameObject.GetComponent<PopupInfoFragShip>();
            }
            popupInfoFragShip.SetLayout(lvl, type);
        }
        else
        {
            Singleton<GameManager>.Instance.PopStack();
        }
        popupInfoFragShip.Show(isShow);
    }

    /// <summary>
    /// SetLayout receives mode, id and lvl, in that order, which differs from this method's
    /// parameter order.
    /// </summary>
    public void ShowPopupInfoRewardShip(bool isShow, int id = 0, int lvl = 0, int mode = 0)
    {
        if (isShow)
        {
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(delegate ()
            {
                ShowPopupInfoRewardShip(false);
            });
            if (popupInfoRewardShip == null)
            {
                GameObject gameObject = CreateLayer("UI/UIChooseMap/PopupInfoShip");
                popupInfoRewardShip = gameObject.GetComponent<PopupInfoRewardShip>();
            }
            popupInfoRewardShip.SetLayout(mode, id, lvl);
        }
        else
        {
            Singleton<GameManager>.Instance.PopStack();
           
        }
        popupInfoRewardShip.Show(isShow);

    }

    /// <summary>
    /// The close entry reads sESelectPanel when it runs, not when it is pushed, so it still works
    /// after the first async load even though the field is null at push time. Closing also removes
    /// every bullet UbhBulletManager has shown before restoring the menu.
    /// </summary>
    public void ShowSESelectPanel(bool isShow)
    {
        if (isShow)
        {
            SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, null, 10f);
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(() =>
            {
                this.sESelectPanel.OnClickBack();
            });
            if (this.sESelectPanel == null)
            {
                CreateLayer("UI/UISE/CanvasSelectSE", (GameObject obj) =>
                {
                    this.sESelectPanel = obj.GetComponent<SESelectPanel>();
                    this.DisableShipOnMainMenu();
                    this.ShowTopUIMainMenuPanel(false);
                    sESelectPanel.Show(isShow);
                    SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                    this.HideMain(true);
                }, true);
            }
            else
            {
                this.DisableShipOnMainMenu();
                this.ShowTopUIMainMenuPanel(false);
                sESelectPanel.Show(isShow);
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                this.HideMain(true);
            }
        }
        else
        {
            Singleton<GameManager>.Instance.PopStack();
            UbhBulletManager.instance.RemoveAllBulletAppear();
            this.sESelectPanel.Show(isShow);
            this.ShowMain();
        }
    }

    /// <summary>
    /// Same swap rule as the ship version. The SE is moved to transPosSEUpgrade each time it is
    /// shown, because the same object may last have been placed on the main menu.
    /// </summary>
    public void SetChangeSEOnUpgrade(int index, int indexCurrent)
    {
        if (index == indexCurrent)
        {
            if (!this.listSEOnUpgrade[index].gameObject.activeSelf)
            {
                this.listSEOnUpgrade[index].gameObject.transform.position = this.transPosSEUpgrade.position;
                this.listSEOnUpgrade[index].gameObject.SetActive(true);
                this.listSEOnUpgrade[index].SetInfo(true);
            }
        }
        else
        {
            this.listSEOnUpgrade[indexCurrent].gameObject.SetActive(false);
            this.listSEOnUpgrade[index].gameObject.transform.position = this.transPosSEUpgrade.position;
            this.listSEOnUpgrade[index].gameObject.SetActive(true);
            this.listSEOnUpgrade[index].SetInfo(true);
        }
    }
    public void DisableSEOnUpgrade(int index)
    {
        this.listSEOnUpgrade[index].gameObject.SetActive(false);
    }

    /// <summary>
    /// A negative id means no SE is equipped, and nothing is placed.
    /// </summary>
    public void SetChangeSEMainMenu(int id)
    {
        if (id < 0)
        {
            return;
        }
        listSEOnUpgrade[id].transform.position = this.topUIMenuPanel.GetPosSEOnMainmenu();
        listSEOnUpgrade[id].gameObject.SetActive(true);
        this.listSEOnUpgrade[id].SetInfo(false);
    }
    public void SetDisableSEMainMenu(int id)
    {
        if (id < 0)
        {
            return;
        }
        listSEOnUpgrade[id].gameObject.SetActive(false);
    }

    public void UpdateInfoSE()
    {
        if (this.sESelectPanel != null && this.sESelectPanel.isInit)
        {
            this.sESelectPanel.SetInfoAllShip();
            this.sESelectPanel.SetInfo(this.sESelectPanel.GetCurrentSelect());
        }
    }

    /// <summary>
    /// Picks the left or right upgrade anchor from aESelectPanel, so that panel must already be
    /// loaded.
    /// </summary>
    public void SetChangeAEOnUpgrade(int indexSelect, int indexCurrent, bool isLeft)
    {
        if (isLeft)
        {
            this.SetPosAEOnUpgrade(indexSelect, indexCurrent, aESelectPanel.GetPosAELeftUpgrade());
        }
        else
        {
            this.SetPosAEOnUpgrade(indexSelect, indexCurrent, aESelectPanel.GetPosAERightUpgrade());
        }
    }

    /// <summary>
    /// Hides every AE in the list, not just the equipped pair, so models left active on the upgrade
    /// screen are cleared too.
    /// </summary>
    public void DisableAllAE()
    {
        for (int i = 0; i < listAE.Count; i++)
        {
            if (listAE[i].gameObject.activeSelf)
            {
                listAE[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// An indexCurrent of -1 means the slot was empty. With equal ids nothing is shown; with a new
    /// id only the selected AE appears. For example, current 4 and select 1 hides entry 4 and moves
    /// entry 1 to pos.
    /// </summary>
    private void SetPosAEOnUpgrade(int indexSelect, int indexCurrent, Vector3 pos)
    {
        if (indexSelect == indexCurrent)
        {
            if (indexCurrent == -1)
            {
                return;
            }
            this.listAE[indexSelect].gameObject.transform.position = pos;
            this.listAE[indexSelect].gameObject.SetActive(true);
        }
        else
        {
            if (indexCurrent >= 0)
            {
                this.listAE[indexCurrent].gameObject.SetActive(false);
            }
            this.listAE[indexSelect].gameObject.transform.position = pos;
            this.listAE[indexSelect].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Repositions the AE in the slot opposite to isLeft: a left change uses the right anchor, and
    /// a right change uses the left one.
    /// </summary>
    public void SetAEWhenChangeSelectAEOther(int idAESelect, int idAESave, bool isLeft)
    {
        if (isLeft)
        {
            this.SetAEWhenChangeSelectAE(idAESelect, idAESave, aESelectPanel.GetPosAERightUpgrade());
        }
        else
        {
            this.SetAEWhenChangeSelectAE(idAESelect, idAESave, aESelectPanel.GetPosAELeftUpgrade());
        }
    }

    /// <summary>
    /// Hides idAESelect and shows idAESave at pos, and an idAESave of -1 leaves the slot empty. For
    /// example, select 2 and saved 6 hides entry 2 and moves entry 6 to pos; equal ids 6 and 6 just
    /// reshow entry 6 there.
    /// </summary>
    private void SetAEWhenChangeSelectAE(int idAESelect, int idAESave, Vector3 pos)
    {
        if (idAESelect == idAESave)
        {
            if (idAESave == -1)
            {
                return;
            }
            this.listAE[idAESave].gameObject.transform.position = pos;
            this.listAE[idAESave].gameObject.SetActive(true);
        }
        else
        {
            if (idAESelect >= 0)
            {
                this.listAE[idAESelect].gameObject.SetActive(false);
            }
            if (idAESave >= 0)
            {
                this.listAE[idAESave].gameObject.transform.position = pos;
                this.listAE[idAESave].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// The left and right AEs use separate anchors on the top panel. A negative id leaves that slot
    /// empty.
    /// </summary>
    public void SetAEMainMenu(int idAELeft, int idAERight)
    {
        if (idAELeft >= 0)
        {
            this.listAE[idAELeft].transform.position = this.topUIMenuPanel.GetPosAELeft();
            this.listAE[idAELeft].gameObject.SetActive(true);
        }
        if (idAERight >= 0)
        {
            this.listAE[idAERight].transform.position = this.topUIMenuPanel.GetPosBtnAERight();
            this.listAE[idAERight].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Does nothing until the panel exists and reports isInit, so calls made before its first load
    /// change nothing.
    /// </summary>
    public void UpdateInfoAE()
    {
        if (this.aESelectPanel != null && this.aESelectPanel.isInit)
        {
            this.aESelectPanel.SetInfoAllShip();
            this.aESelectPanel.SetInfo(this.aESelectPanel.GetCurrentSelect());
        }
    }

    /// <summary>
    /// Unlike the SE path, opening here neither hides the main-menu models nor hides the top UI; it
    /// only hides the main canvas. Closing clears bullets and restores the menu, as the SE panel
    /// does.
    /// </summary>
    public void ShowAESelectPanel(bool isShow)
    {
        if (isShow)
        {
            SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, null, 10f);
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(()=> {
                this.aESelectPanel.OnClickBack();
            });
            if (this.aESelectPanel == null)
            {
                CreateLayer("UI/UIAE/CanvasSelectAE", delegate (GameObject obj)
                {
                    this.aESelectPanel = obj.GetComponent<AESelectPanel>();
                    this.aESelectPanel.Show(isShow);
                    SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                    this.HideMain(true);
                }, true);
            }
            else
            {
                this.aESelectPanel.Show(isShow);
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                this.HideMain(true);
            }
        }
        else
        {
            Singleton<GameManager>.Instance.PopStack();
            UbhBulletManager.instance.RemoveAllBulletAppear();
            this.aESelectPanel.Show(isShow);
            this.ShowMain();
        }
    }

    /// <summary>
    /// Moves the satellite to the selection panel's upgrade anchor. SetInfo(true) runs before
    /// activation, and in the swap case also on the outgoing entry after it is hidden.
    /// </summary>
    public void SetChangeSatelliteOnUpgrade(int index, int indexCurrent)
    {
        if (index == indexCurrent)
        {
            if (!this.listElementSatellite[index].gameObject.activeSelf)
            {
                this.listElementSatellite[index].gameObject.transform.position = this.satelliteSelectPanel.posSatelliteUpgarde();
                this.listElementSatellite[index].SetInfo(true);
                this.listElementSatellite[index].gameObject.SetActive(true);
            }
        }
        else
        {
            this.listElementSatellite[indexCurrent].gameObject.SetActive(false);
            this.listElementSatellite[indexCurrent].SetInfo(true);

            this.listElementSatellite[index].gameObject.transform.position = this.satelliteSelectPanel.posSatelliteUpgarde();
            this.listElementSatellite[index].SetInfo(true);
            this.listElementSatellite[index].gameObject.SetActive(true);
        }
    }

    public void DisableSatelliteOnUpgrade(int index)
    {
        this.listElementSatellite[index].gameObject.SetActive(false);
        this.listElementSatellite[index].SetInfo(true);
    }

    /// <summary>
    /// A negative id locks the satellite slot on the top panel. A valid id places the model and
    /// then unlocks the slot.
    /// </summary>
    public void SetChangeSatelliteMainMenu(int id)
    {
        if (id < 0)
        {
            topUIMenuPanel.SetLockSatellite(true);
            return;
        }
        listElementSatellite[id].transform.position = this.topUIMenuPanel.GetPosSatelliteOnMainMenu();
        listElementSatellite[id].SetInfo(false);
        listElementSatellite[id].gameObject.SetActive(true);
        this.topUIMenuPanel.SetLockSatellite(false);

    }
    public void SetDisableSatelliteMainMenu(int id)
    {
        if (id < 0)
        {
            return;
        }
        listElementSatellite[id].gameObject.SetActive(false);
    }

    public void UpdateInfoSatellite()
    {
        if (this.satelliteSelectPanel != null && this.satelliteSelectPanel.isInit)
        {
            this.satelliteSelectPanel.SetInfoAllShip();
            this.satelliteSelectPanel.SetInfo(this.satelliteSelectPanel.GetCurrentSelect());
        }
    }

    /// <summary>
    /// The close entry is pushed only when the chest isn't already showing, so repeated opens don't
    /// stack duplicate entries for Escape to work through. The same guard appears in several
    /// openers below.
    /// </summary>
    public void OpenPanelChest()
    {
        SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, null, 10f);
        if (chestController == null || !chestController.isShow)
        {
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(ClosePanelChest);
        }

        if (chestController == null)
        {
            CreateLayer("UI/UIChest/CanvasChest", delegate (GameObject obj)
            {
                chestController = obj.GetComponent<ChestController>();
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                this.HideMain();
            }, true);
        }
        else
        {
            chestController.Show(true);
            SingletonUICanvas<WaitingCanvas>.Instance.Hide();
            this.HideMain();
        }
    }

    /// <summary>
    /// Single-gift form of ShowPanelGift. Both share uiOpenChest and its close entry, and neither
    /// hides the main canvas.
    /// </summary>
    public void ShowPanelGiftChest(Gift dataGift, TypeTreasure typeTreasure)
    {
        SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, null, 10f);
        if (uiOpenChest == null || !uiOpenChest.isShow)
        {
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(ClosePanelGiftChest);
        }

        if (uiOpenChest == null)
        {
            CreateLayer("UI/UIChest/CanvasOpenChest", delegate (GameObject obj)
            {
                uiOpenChest = obj.GetComponent<UIOpenChest>();
                uiOpenChest.ShowGift(dataGift, typeTreasure);
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
            }, true);
        }
        else
        {
            uiOpenChest.Show(true);
            uiOpenChest.ShowGift(dataGift, typeTreasure);
            SingletonUICanvas<WaitingCanvas>.Instance.Hide();
        }
    }

    public void ShowPanelGift(List<Gift> dataGift, TypeTreasure typeTreasure)
    {
        SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, null, 10f);
        if (uiOpenChest == null || !uiOpenChest.isShow)
        {
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(ClosePanelGiftChest);
        }

        if (uiOpenChest == null)
        {
            CreateLayer("UI/UIChest/CanvasOpenChest", delegate (GameObject obj)
            {
                uiOpenChest = obj.GetComponent<UIOpenChest>();
                uiOpenChest.ShowGift(dataGift, typeTreasure);
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
            }, true);
        }
        else
        {
            uiOpenChest.Show(true);
            uiOpenChest.ShowGift(dataGift, typeTreasure);
            SingletonUICanvas<WaitingCanvas>.Instance.Hide();
        }
    }


    /// <summary>
    /// Hides the panel and clears its gifts before popping. It doesn't call ShowMain, because
    /// opening never hid the menu.
    /// </summary>
    public void ClosePanelGiftChest()
    {
        if (uiOpenChest != null && uiOpenChest.isShow)
        {
            uiOpenChest.Show(false);
            uiOpenChest.HideAllGift();
            Singleton<GameManager>.Instance.PopStack();
        }
    }

    /// <summary>
    /// Pops before hiding, so ShowMain sees one entry fewer and restores the menu only if this was
    /// the last one.
    /// </summary>
    public void ClosePanelChest()
    {
        if (chestController != null && chestController.isShow)
        {
            Singleton<GameManager>.Instance.PopStack();
            chestController.Show(false);
            this.ShowMain();
        }
    }

    /// <summary>
    /// isNewDay reaches Init only on the first load. Reopening an existing panel shows it again
    /// without reinitializing.
    /// </summary>
    public void OpenPanelDailyBonus(bool isNewDay = false)
    {
        SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, null, 10f);
        if (dailyBonusController == null || !dailyBonusController.isShow)
        {
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(ClosePanelDailyBonus);
        }
        if (dailyBonusController == null)
        {
            CreateLayer("UI/UIDailyBonus/CanvasDailyBonus", delegate (GameObject obj)
            {
                dailyBonusController = obj.GetComponent<DailyBonusController>();
                dailyBonusController.Init(isNewDay);
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
            }, true);
        }
        else
        {
            SingletonUICanvas<WaitingCanvas>.Instance.Hide();
            dailyBonusController.Show(true);
        }

    }

    /// <summary>
    /// After closing, a first-login sync prompt may appear. Either way, the premium and permanent
    /// reward checks run immediately, not after the dialog is answered.
    /// </summary>
    public void ClosePanelDailyBonus()
    {
        Singleton<GameManager>.Instance.PopStack();
        dailyBonusController.Show(false);

        // isSyncFirstLogin is cleared before the dialog shows, so the prompt appears once. The
        // first callback pulls cloud data through PlayfabHelper, and the second goes on to
        // CheckTutorial.
        if (Singleton<GameManager>.Instance.isSyncFirstLogin)
        {
            Singleton<GameManager>.Instance.isSyncFirstLogin = false;
            SingletonUIPopup<DialogBehaviour>.Instance.ShowDialog(TypeTitlePopup.Warning, TypeContentPopup.Sync,
                () =>
                {
                    PlayfabHelper.SysncDataFromCloud();
                }, CheckTutorial, Localization.Get("btn_sync"), Localization.Get("btn_keep"),
                TypeButtonPopup.Orange, TypeButtonPopup.Blue);
        }
        else
        {
            CheckTutorial();
        }
        CheckShowPremiumReward();
        CheckShowPermanent();
    }

    private void CheckTutorial()
    {
    }

    /// <summary>
    /// The push is unconditional, so opening while already shown adds a second entry, and
    /// ClosePanelEnergy removes only one.
    /// </summary>
    public void OpenPanelShopEnergy()
    {
        Singleton<GameManager>.Instance.m_objectCloseStack.Push(ClosePanelEnergy);
        if (shopEnergyController == null)
        {
            GameObject gameObject = CreateLayer("UI/UIShop/UIShopEnergy/CanvasShopEnergy");
            shopEnergyController = gameObject.GetComponent<ShopEnergyController>();
        }
        shopEnergyController.Show(true);
    }

    public void ClosePanelEnergy()
    {
        this.shopEnergyController.Show(false);
        Singleton<GameManager>.Instance.PopStack();
    }

    /// <summary>
    /// Uses the guarded push like the chest panel. The async load initializes the popup once, and
    /// later opens only reshow it.
    /// </summary>
    public void OpenPanelShopCoinTop()
    {
        if (_buyResourcePopup == null || !_buyResourcePopup.isShow)
        {
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(ClosePanelShopCoinTop);
        }
        if (_buyResourcePopup == null)
        {
            CreateLayer("UI/UIShop/CanvasBuyResourcePopup", delegate (GameObject obj)
            {
                _buyResourcePopup = obj.GetComponent<BuyResourcePopup>();
                _buyResourcePopup.Init();
                _buyResourcePopup.Show(true);
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
            }, true);
        }
        else
        {
            _buyResourcePopup.Show(true);
            SingletonUICanvas<WaitingCanvas>.Instance.Hide();
        }
    }

    /// <summary>
    /// Pops whenever the popup exists, whether or not it is currently showing.
    /// </summary>
    public void ClosePanelShopCoinTop()
    {
        if (_buyResourcePopup != null)
        {
            Singleton<GameManager>.Instance.PopStack();
            _buyResourcePopup.Show(false);
        }
    }

    public void OpenPanelShopCoin()
    {
        SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, null, 10f);
        // The coin and diamond shops share one controller and one close action; each opening sets
        // its own shop type.
        Singleton<GameManager>.Instance.m_objectCloseStack.Push(ClosePanelShop);
        if (shopCoinController == null)
        {
            CreateLayer("UI/UIShop/UIShopIngame/CanvasShopCoin", delegate (GameObject obj)
            {
                shopCoinController = obj.GetComponent<ShopCoinController>();
                shopCoinController.Init();
                shopCoinController.SetInfo(TypeShop.CSHOP);
                shopCoinController.Show(true);
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
            }, true);
        }
        else
        {
            shopCoinController.SetInfo(TypeShop.CSHOP);
            shopCoinController.Show(true);
            SingletonUICanvas<WaitingCanvas>.Instance.Hide();
        }
    }


    public void OpenPanelShopDiamond()
    {
        SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, null, 10f);
        Singleton<GameManager>.Instance.m_objectCloseStack.Push(ClosePanelShop);
        if (shopCoinController == null)
        {
            CreateLayer("UI/UIShop/UIShopIngame/CanvasShopCoin", delegate (GameObject obj)
            {
                shopCoinController = obj.GetComponent<ShopCoinController>();
                shopCoinController.Init();
                shopCoinController.SetInfo(TypeShop.DSHOP);
                shopCoinController.Show(true);
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
            }, true);
        }
        else
        {
            shopCoinController.SetInfo(TypeShop.DSHOP);
            shopCoinController.Show(true);
            SingletonUICanvas<WaitingCanvas>.Instance.Hide();
        }
    }

    /// <summary>
    /// Pushes unconditionally, as the coin and diamond shops do. Init runs only on the first load.
    /// </summary>
    public void OpenPanelShopPack()
    {
        SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, null, 10f);
        Singleton<GameManager>.Instance.m_objectCloseStack.Push(ClosePanelShopPack);
        if (shopPackController == null)
        {
            CreateLayer("UI/UIShop/UIShopIngame/CanvasShopPack", delegate (GameObject obj)
            {
                shopPackController = obj.GetComponent<ShopPackController>();
                shopPackController.Init();
                shopPackController.Show(true);
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
            }, true);
        }
        else
        {
            shopPackController.Show(true);
            SingletonUICanvas<WaitingCanvas>.Instance.Hide();
        }
    }

    /// <summary>
    /// Shared by the coin and diamond shops. It pops one entry and hides the controller whichever
    /// shop type is showing.
    /// </summary>
    public void ClosePanelShop()
    {
        Singleton<GameManager>.Instance.PopStack();
        shopCoinController.Show(false);

    }

    public void ClosePanelShopPack()
    {
        Singleton<GameManager>.Instance.PopStack();
        shopPackController.Show(false);
    }

    /// <summary>
    /// Guarded push, so reopening while shown adds no extra entry. Init runs only when the prefab
    /// first loads.
    /// </summary>
    public void OpenPanelShopPvP()
    {
        SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, null, 10f);
        if (shopPVPController == null || !shopPVPController.isShow)
        {
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(ClosePanelShopPvP);
        }
        if (shopPVPController == null)
        {
            CreateLayer("UI/UIShop/UIShopIngame/CanvasShopPvp", delegate (GameObject obj)
            {
                shopPVPController = obj.GetComponent<ShopPVPController>();
                shopPVPController.Init();
                shopPVPController.Show(true);
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
            }, true);
        }
        else
        {
            shopPVPController.Show(true);
            SingletonUICanvas<WaitingCanvas>.Instance.Hide();
        }
    }

    public void ClosePanelShopPvP()
    {
        if (shopPVPController != null)
        {
            Singleton<GameManager>.Instance.PopStack();
            shopPVPController.Show(false);
        }
    }

    /// <summary>
    /// Same pattern as the PvP shop, for the war zone prefab.
    /// </summary>
    public void OpenPanelShopWar()
    {
        SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, null, 10f);
        if (shopWarZoneController == null || !shopWarZoneController.isShow)
        {
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(ClosePanelShopWar);
        }
        if (shopWarZoneController == null)
        {
            CreateLayer("UI/UIShop/UIShopIngame/CanvasShopWasZone", delegate (GameObject obj)
            {
                shopWarZoneController = obj.GetComponent<ShopWarZoneController>();
                shopWarZoneController.Init();
                shopWarZoneController.Show(true);
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
            }, true);
        }
        else
        {
            shopWarZoneController.Show(true);
            SingletonUICanvas<WaitingCanvas>.Instance.Hide();
        }
    }

    public void ClosePanelShopWar()
    {
        if (shopWarZoneController != null)
        {
            Singleton<GameManager>.Instance.PopStack();
            shopWarZoneController.Show(false);
        }
    }

    /// <summary>
    /// The remote config flag show_shop_iap_new picks one of two prefab variants, on first load
    /// only. Once cached, the same instance is reused whatever the flag says later. The first-load
    /// path hides the main canvas but doesn't call Show.
    /// </summary>
    public void OpenPanelIAP()
    {
        SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, null, 10f);
        if (shopIAP == null || !shopIAP.isShow)
        {
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(ClosePanelIAP);
        }
        if (shopIAP == null)
        {
            if(RocketRemoteConfig.GetConfig("show_shop_iap_new").BooleanValue)
            {
                CreateLayer("UI/UIShop/UIShopPurchase/CanvasShopPurchase2", delegate (GameObject obj)
                {
                    shopIAP = obj.GetComponent<ShopIAP>();
                    SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                    this.HideMain();
                }, true);
            }
            else
            {
                CreateLayer("UI/UIShop/UIShopPurchase/CanvasShopPurchase", delegate (GameObject obj)
                {
                    shopIAP = obj.GetComponent<ShopIAP>();
                    SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                    this.HideMain();
                }, true);
            }
            
        }
        else
        {
            shopIAP.Show(true);
            SingletonUICanvas<WaitingCanvas>.Instance.Hide();
            this.HideMain();
        }
    }

    /// <summary>
    /// If the VIP detail view is open, only that view closes and the stack entry stays, so the next
    /// Escape closes the shop itself. After a full close, the aircraft panel's expand-level info is
    /// refreshed if that panel exists.
    /// </summary>
    public void ClosePanelIAP()
    {
        if (shopIAP != null && shopIAP.isShow)
        {
            if (shopIAP.IsShowDetailVip())
            {
                shopIAP.ActiveDetailVip(false);
                return;
            }
            Singleton<GameManager>.Instance.PopStack();
            shopIAP.Show(false);
            this.ShowMain();
            if (aircraftSelectPanel != null)
                this.aircraftSelectPanel.SetInfoExpandLevel(aircraftSelectPanel.GetCurrentSelect());
        }
    }

    /// <summary>
    /// Pushes unconditionally and switches to the map scene music on every open.
    /// ClosePanelChooseMap switches back to the menu music.
    /// </summary>
    public void OpenPanelChooseMap()
    {
        SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, null, 10f);
        Singleton<GameManager>.Instance.m_objectCloseStack.Push(ClosePanelChooseMap);
        if (mapLoader == null)
        {
            CreateLayer("UI/UIChooseMap/CanvasSelectLevel", delegate (GameObject obj)
            {
                mapLoader = obj.GetComponent<MapLoader>();
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                HideMain();
                ActiveLoading(false);
            }, true);
        }
        else
        {
            mapLoader.Show(true);
            SingletonUICanvas<WaitingCanvas>.Instance.Hide();
            HideMain();
        }
        Singleton<SoundManager>.Instance.PlayMusic("Scene ChooseMap", true);
    }

    /// <summary>
    /// Unlike the other openers, the close entry is pushed only once the panel is ready. On first
    /// load without a map loader, OpenPanelChooseMap runs inside the callback first, so its entry
    /// lies below this one: Escape closes the level panel, then the map, then returns to the menu.
    /// </summary>
    public void OpenPanelChooseLevel()
    {
        SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, null, 10f);

        if (prestartGamePanel == null)
        {
            CreateLayer("UI/UIChooseMap/CanvasPreStartGame", delegate (GameObject obj)
            {
                prestartGamePanel = obj.GetComponent<PreStartGamePanel>();
                if(this.mapLoader == null)
                {
                    OpenPanelChooseMap();
                }
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                Singleton<GameManager>.Instance.m_objectCloseStack.Push(ClosePanelChooseLevel);
            }, true);
        }
        else
        {
            SingletonUICanvas<WaitingCanvas>.Instance.Hide();
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(ClosePanelChooseLevel);
            prestartGamePanel.Show(true);
        }
        // Music changes only when the map isn't already showing. On the first-load path mapLoader
        // is still null at this point, so the track is started here.
        if(mapLoader == null || !mapLoader.isShow)
        {
            Singleton<SoundManager>.Instance.PlayMusic("Scene ChooseMap", true);
        }
    }

    public void ClosePanelChooseLevel()
    {
        if (prestartGamePanel != null && prestartGamePanel.isShow)
        {
            Singleton<GameManager>.Instance.PopStack();
            prestartGamePanel.Show(false);
        }
    }

    /// <summary>
    /// ShowMain and the music switch run even when the map wasn't showing. ShowMain still holds
    /// back while other entries remain.
    /// </summary>
    public void ClosePanelChooseMap()
    {
        if (mapLoader != null && mapLoader.isShow)
        {
            Singleton<GameManager>.Instance.PopStack();
            mapLoader.Show(false);
        }
        this.ShowMain();
        Singleton<SoundManager>.Instance.PlayMusicMainMenu();
    }

    /// <summary>
    /// Peeks instead of popping: the top action goes back on the stack before it runs, so that
    /// action has to pop its own entry, as the Close methods do through PopStack.
    /// </summary>
    void Back()
    {
        if (Singleton<GameManager>.Instance.m_objectCloseStack.Count > 0)
        {
            Action onCloseLayer = Singleton<GameManager>.Instance.m_objectCloseStack.Pop();
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(onCloseLayer);
            onCloseLayer();
        }
    }

    /// <summary>
    /// Escape is ignored while the waiting overlay shows or while the game manager's isNoBack is
    /// set. With an empty stack, the first Escape switches to tab 2, and only a further Escape on
    /// tab 2 opens the exit dialog.
    /// </summary>
    void BackAndroid()
    {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (SingletonUICanvas<WaitingCanvas>.Instantiated && SingletonUICanvas<WaitingCanvas>.Instance.isShow)
            {
                return;
            }

            if (Singleton<GameManager>.Instance.isNoBack)
            {
                return;
            }

            if (Singleton<GameManager>.Instance.m_objectCloseStack.Count > 0)
            {
                Action onCloseLayer = Singleton<GameManager>.Instance.m_objectCloseStack.Pop();
                Singleton<GameManager>.Instance.m_objectCloseStack.Push(onCloseLayer);
                onCloseLayer();
            }
            else
            {
                if (tabViewController.currentIndexChooser != 2)
                {
                    tabViewController.OnChooseElementFromSelection(2);
                    return;
                }

                SingletonUIPopup<DialogBehaviour>.Instance.ShowDialogExit();
            }
        }
    }

    public bool IsShowRateGame()
    {
        // Opens the rate panel at most once each time the game manager raises isShowRateGame, and
        // never once the RateGame pref holds 2. The return value reports whether it opened.
        if (Singleton<GameManager>.Instance.isShowRateGame && PlayerPrefs.GetInt("RateGame", 0) != 2)
        {
            Singleton<GameManager>.Instance.isShowRateGame = false;
            ShowRateGamePanel(true);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Guarded push. A newly created panel is not sent Show(true); only an existing one is.
    /// </summary>
    public void OpenPanelGiftCode()
    {
        if (giftCodePanel == null || !giftCodePanel.isShow)
        {
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(ClosePanelGiftCode);
        }
        if (giftCodePanel == null)
        {
            GameObject gameObject = CreateLayer("UI/UIGiftCode/CanvasGiftCode");
            giftCodePanel = gameObject.GetComponent<GiftCodePanel>();
        }
        else
        {
            giftCodePanel.Show(true);
        }
    }

    public void ClosePanelGiftCode()
    {
        if (giftCodePanel != null && giftCodePanel.isShow)
        {
            Singleton<GameManager>.Instance.PopStack();
            giftCodePanel.Show(false);
        }
    }

    /// <summary>
    /// ShowGift runs after both branches, so a newly created panel receives its items, title and
    /// url in the same call.
    /// </summary>
    public void OpenPanelGift(List<GiftItemData> listData,string title = null,string url = null)
    {
        if (giftPanel == null || !giftPanel.isShow)
        {
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(ClosePanelGift);
        }
        if (giftPanel == null)
        {
            GameObject gameObject = CreateLayer("UI/UIGiftCode/CanvasGift");
            giftPanel = gameObject.GetComponent<GiftPanel>();
        }
        else
        {
            giftPanel.Show(true);
        }
        giftPanel.ShowGift(listData, title, url);
    }

    public void ClosePanelGift()
    {
        if (giftPanel != null && giftPanel.isShow)
        {
            Singleton<GameManager>.Instance.PopStack();
            giftPanel.Show(false);
        }
    }

    /// <summary>
    /// Turns a JSON object of gift name and amount into gift items. Each key is parsed as a
    /// GiftCodeType name; a key that fails to parse becomes NONE and is dropped, as is a key that
    /// names NONE. A JSON null gives an empty list, and the gift panel still opens.
    /// </summary>
    public void OpenPanelGiftCode(string data, string title = null, string url = null)
    {
        var dictionary = JsonConvert.DeserializeObject<Dictionary<string, object>>(data);
        var giftData = new List<GiftItemData>();
        if (dictionary != null)
        {
            foreach (var item in dictionary)
            {
                var key = item.Key;
                // The value is turned into text and parsed, so a JSON 250 becomes 250. A value
                // that isn't an integer throws, and no panel opens.
                var value = int.Parse(item.Value.ToString());
                GiftCodeType gift_type;
                try
                {
                    gift_type = Helper.ParseEnum<GiftCodeType>(key);
                }
                catch (Exception)
                {
                    gift_type = GiftCodeType.NONE;
                }
                if (gift_type != GiftCodeType.NONE)
                {
                    giftData.Add(new GiftItemData { giftType = gift_type, Value = value });
                }
            }
        }
        OpenPanelGift(giftData, title, url);
    }

    /// <summary>
    /// idPack indexes listDataShopPack directly, so it must be inside that list. The purchase
    /// callback captures the pack data looked up here, and the close entry closes popUpShopPackage
    /// through the lazily created popupController.
    /// </summary>
    public void ShowPack(int idPack)
    {
        Singleton<GameManager>.Instance.m_objectCloseStack.Push(() =>
        {
            popupController.popUpShopPackage.Close();
        });
        
        var data = Singleton<GameManager>.Instance.dataShopPack.listDataShopPack[idPack];
        popupController.popUpShopPackage.Init(() =>
        {
            Singleton<GameManager>.Instance.iapController.PurchaseProduct(data.typePack, false);
        }, data);
        popupController.popUpShopPackage.Show(true, false);
    }

    /// <summary>
    /// Same popup and close entry as ShowPack, set up through InitPackSpecial with no purchase
    /// callback passed from here.
    /// </summary>
    public void ShowPackSpecial(IdPackIap idPack)
    {
        Singleton<GameManager>.Instance.m_objectCloseStack.Push(() =>
        {
            popupController.popUpShopPackage.Close();
        });
        popupController.popUpShopPackage.InitPackSpecial(idPack);
        popupController.popUpShopPackage.Show(true, false);
    }

    /// <summary>
    /// Same popup and close entry as ShowPack, set up for the given aircraft through InitPackEvol.
    /// </summary>
    public void ShowPackEvol(TypeAircraft type)
    {
        Singleton<GameManager>.Instance.m_objectCloseStack.Push(() =>
        {
            popupController.popUpShopPackage.Close();
        });
        popupController.popUpShopPackage.InitPackEvol(type);
        popupController.popUpShopPackage.Show(true, false);
    }

    /// <summary>
    /// Shared by the premium and permanent rewards; the caller runs Init after this. Closing hands
    /// the slot to the next queued popup, if any, and leaves isShowPopup true; only an empty queue
    /// sets it back to false.
    /// </summary>
    public void ShowPremiumReward(bool isShow)
    {
        if (isShow)
        {
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(() =>
            {
                this.ShowPremiumReward(false);
            });
            if (premiumPanel == null)
            {
                GameObject gameObject = CreateLayer("UI/UIPremium/CanvasPremium");
                premiumPanel = gameObject.GetComponent<PremiumPanel>();
            }
            isShowPopup = true;
            premiumPanel.Show(isShow);
            
        }
        else
        {
            Singleton<GameManager>.Instance.PopStack();
            premiumPanel.Show(isShow);
            if (popupQueue.Count > 0)
            {
                var deQueue = popupQueue.Dequeue();
                deQueue();
            }
            else
            {
                isShowPopup = false;
            }
        }
    }

    /// <summary>
    /// Grants one premium reward per new day while the counter is between 1 and 29. Below 1 nothing
    /// happens; at 30 or above, pack id 11's success flag is set to false and nothing opens. When
    /// due, the panel opens with the current day, and the check time and day plus one are saved, or
    /// all of that is queued while another reward popup shows. Day 5 shows reward 5 and stores 6.
    /// </summary>
    public void CheckShowPremiumReward()
    {
        var day = Singleton<PlayerDataManager>.Instance.GetNumerDailyPremium();
        if (day < 1)
        {
            return;
        }
        else if (day >= 30)
        {
            Singleton<PlayerDataManager>.Instance.SaveIdPackPurchaseSuccess(11, false);
            return;
        }
        var show = Helper.CheckNewDay(Singleton<PlayerDataManager>.Instance.GetTimeCheckDailyPremium());
        if (show == true)
        {
            if (isShowPopup)
            {
                popupQueue.Enqueue(delegate ()
                {
                    this.ShowPremiumReward(true);
                    premiumPanel.Init(day, Singleton<GameManager>.Instance.iapConfig.dailyPremium.listRewardPack, "Premium");
                    Singleton<PlayerDataManager>.Instance.SaveTimePremiumDaily(System.DateTime.Now.ToString());
                    Singleton<PlayerDataManager>.Instance.SaveNumberDayPremium(day + 1);
                });
            }
            else
            {
                this.ShowPremiumReward(true);
                premiumPanel.Init(day, Singleton<GameManager>.Instance.iapConfig.dailyPremium.listRewardPack, "Premium");
                Singleton<PlayerDataManager>.Instance.SaveTimePremiumDaily(System.DateTime.Now.ToString());
                Singleton<PlayerDataManager>.Instance.SaveNumberDayPremium(day + 1);
            }

        }
    }

    /// <summary>
    /// Same flow, with no upper limit; only day 0 skips it. When ClosePanelDailyBonus finds both
    /// due, the premium reward opens first. The permanent one waits in popupQueue until premium
    /// closes, then reuses premiumPanel with the permanent reward list.
    /// </summary>
    public void CheckShowPermanent()
    {
        var day = Singleton<PlayerDataManager>.Instance.GetNumberDailyPermanent();
        if (day == 0)
        {
            return;
        }
        var show = Helper.CheckNewDay(Singleton<PlayerDataManager>.Instance.GetTimeCheckDailyPermanent());
        if (show == true)
        {
            if (isShowPopup)
            {
                popupQueue.Enqueue(delegate ()
                {
                    this.ShowPremiumReward(true);
                    premiumPanel.Init(day, Singleton<GameManager>.Instance.iapConfig.dailyPermanent.listRewardPack, "Permanent");
                    Singleton<PlayerDataManager>.Instance.SaveTimePermanentDaily(System.DateTime.Now.ToString());
                    Singleton<PlayerDataManager>.Instance.SaveNumberDayPermanent(day + 1);
                });
            }
            else
            {
                this.ShowPremiumReward(true);
                premiumPanel.Init(day, Singleton<GameManager>.Instance.iapConfig.dailyPermanent.listRewardPack,"Permanent");
                Singleton<PlayerDataManager>.Instance.SaveTimePermanentDaily(System.DateTime.Now.ToString());
                Singleton<PlayerDataManager>.Instance.SaveNumberDayPermanent(day + 1);
            }

        }
    }

    /// <summary>
    /// The four overloads differ only in the type passed to Init. If the popup is already showing,
    /// the call returns before Init and before pushing. Otherwise it is created or reshown,
    /// initialized, and its ClosePopup is pushed.
    /// </summary>
    public void OpenPopUpRecieveShipPvP(TypeAircraft type)
    {
        if (this.popUpReceiveShipPvP == null)
        {
            GameObject gameObject = CreateLayer("Pvp/Popup_Recieve_ShipPvP");
            this.popUpReceiveShipPvP = gameObject.GetComponent<PopUpReciecePvP>();
        }
        else
        {
            if (popUpReceiveShipPvP.isShow)
            {
                return;
            }
            this.popUpReceiveShipPvP.Show(true);
        }
        popUpReceiveShipPvP.Init(type);
        Singleton<GameManager>.Instance.m_objectCloseStack.Push(popUpReceiveShipPvP.ClosePopup);
    }
    public void OpenPopUpRecieveShipPvP(TypeAE type)
    {
        if (this.popUpReceiveShipPvP == null)
        {
            GameObject gameObject = CreateLayer("Pvp/Popup_Recieve_ShipPvP");
            this.popUpReceiveShipPvP = gameObject.GetComponent<PopUpReciecePvP>();
        }
        else
        {
            if (popUpReceiveShipPvP.isShow)
            {
                return;
            }
            this.popUpReceiveShipPvP.Show(true);
        }
        popUpReceiveShipPvP.Init(type);
        Singleton<GameManager>.Instance.m_objectCloseStack.Push(popUpReceiveShipPvP.ClosePopup);
    }
    public void OpenPopUpRecieveShipPvP(TypeSE type)
    {
        if (this.popUpReceiveShipPvP == null)
        {
            GameObject gameObject = CreateLayer("Pvp/Popup_Recieve_ShipPvP");
            this.popUpReceiveShipPvP = gameObject.GetComponent<PopUpReciecePvP>();
        }
        else
        {
            if (popUpReceiveShipPvP.isShow)
            {
                return;
            }
            this.popUpReceiveShipPvP.Show(true);
        }
        popUpReceiveShipPvP.Init(type);
        Singleton<GameManager>.Instance.m_objectCloseStack.Push(popUpReceiveShipPvP.ClosePopup);
    }

    public void OpenPopUpRecieveShipPvP(TypeSatellite type)
    {
        if (this.popUpReceiveShipPvP == null)
        {
            GameObject gameObject = CreateLayer("Pvp/Popup_Recieve_ShipPvP");
            this.popUpReceiveShipPvP = gameObject.GetComponent<PopUpReciecePvP>();
        }
        else
        {
            if (popUpReceiveShipPvP.isShow)
            {
                return;
            }
            this.popUpReceiveShipPvP.Show(true);
        }
        popUpReceiveShipPvP.Init(type);
        Singleton<GameManager>.Instance.m_objectCloseStack.Push(popUpReceiveShipPvP.ClosePopup);
    }

    /// <summary>
    /// The push is unconditional, unlike the receive-ship popup, so a repeated open adds another
    /// ClosePopup entry.
    /// </summary>
    public void OpenPopUpStartPvP()
    {
        if (this.popUpStartPvP == null)
        {
            GameObject gameObject = CreateLayer("Pvp/PopUpBeginPvP");
            this.popUpStartPvP = gameObject.GetComponent<PopUpStartPvP>();
        }
        else
        {
            this.popUpStartPvP.Show(true);
        }
        Singleton<GameManager>.Instance.m_objectCloseStack.Push(this.popUpStartPvP.ClosePopup);
    }

    /// <summary>
    /// The close entry reads onlineRewardPanel when it runs, and goes through the panel's close
    /// handler, which is separate from this method's false branch.
    /// </summary>
    public void ShowOnlineRewardPanel(bool isShow)
    {
        if (isShow)
        {
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(delegate ()
            {
                this.onlineRewardPanel.OnClickClose();
            });
            if (onlineRewardPanel == null)
            {
                GameObject gameObject = CreateLayer("UI/OnlineReward/CanvasOnlineReward");
                onlineRewardPanel = gameObject.GetComponent<OnlineRewardPanel>();
            }
        }
        else
        {
            Singleton<GameManager>.Instance.PopStack();

        }
        onlineRewardPanel.Show(isShow);
    }

    /// <summary>
    /// Stores whatever time the caller supplies. GetCurrentDateTime returns default(DateTime) until
    /// this has been called.
    /// </summary>
    public void SetDateTimeCurrent(DateTime dateTime)
    {
        this.dateTimeCurrent = dateTime;
    }

    public DateTime GetCurrentDateTime()
    {
        return this.dateTimeCurrent;
    }
    /// <summary>
    /// Guarded push. The waiting overlay is shown only for the first async load; reopening just
    /// sets up the pack for typeShip and shows the panel.
    /// </summary>
    public void OpenUISkinShip(TypeAircraft typeShip)
    {
        if (uiSkinShip == null || !uiSkinShip.isShow)
        {
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(CloseUISkinShip);
        }
        if (uiSkinShip == null)
        {
            SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, null, 10f);
            CreateLayer("UI/UISkinShip/CanvasSkinShip", delegate (GameObject obj)
            {
                uiSkinShip = obj.GetComponent<SkinShipController>();
                uiSkinShip.SetupIdPack(typeShip);
                uiSkinShip.Show(true);
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
            }, true);
        }
        else
        {
            uiSkinShip.SetupIdPack(typeShip);
            uiSkinShip.Show(true);
        }
    }

    public void CloseUISkinShip()
    {
        if (uiSkinShip != null && uiSkinShip.isShow)
        {
            uiSkinShip.Show(false);
            Singleton<GameManager>.Instance.PopStack();
        }
        
    }

    /// <summary>
    /// The close entry goes through the panel's own close handler. The false branch pops and hides.
    /// </summary>
    public void ShowMapLoaderModeBoss(bool isShow)
    {
        if (isShow)
        {
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(delegate ()
            {
                mapLoaderModeBoss.OnClickClosePanel();
            });
            if (mapLoaderModeBoss == null)
            {
                GameObject gameObject = CreateLayer("UI/UIChooseMap/CanvasSelectBossMode");
                mapLoaderModeBoss = gameObject.GetComponent<MapLoaderModeBoss>();
            }
        }
        else
        {
            Singleton<GameManager>.Instance.PopStack();

        }
        mapLoaderModeBoss.Show(isShow);
    }

    /// <summary>
    /// On close, if the boss map loader was never created, as when the lobby jumps straight to the
    /// pre-start panel, the map loader opens so that closing lands on the boss map list.
    /// </summary>
    public void ShowPreStartModeBoss(bool isShow)
    {
        if (isShow)
        {
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(delegate()
            {
                preStartModeBoss.OnClickClose();
            });
            if (preStartModeBoss == null)
            {
                GameObject gameObject = CreateLayer("UI/UIChooseMap/CanvasPreStartModeBoss");
                preStartModeBoss = gameObject.GetComponent<PreStartModeBoss>();
            }
        }
        else
        {
            Singleton<GameManager>.Instance.PopStack();
        }
        preStartModeBoss.Show(isShow);
        if (isShow == false && mapLoaderModeBoss == null)
        {
            ShowMapLoaderModeBoss(true);
        }
    }

    /// <summary>
    /// Pushes on every open, while the close only pops when the panel is showing, so the count of
    /// entries and of closes can differ after repeated opens.
    /// </summary>
    public void ShowPanelBigEvent()
    {
        Singleton<GameManager>.Instance.m_objectCloseStack.Push(ClosePanelBigEvent);
        if (uiEventGame == null)
        {
            GameObject gameObject = CreateLayer("UI/UIEventGame/CanvasBigEvent");
            uiEventGame = gameObject.GetComponent<CanvasEventGame>();
        }
        else
        {
            uiEventGame.Show(true);
        }
    }

    public void ClosePanelBigEvent()
    {
        if (uiEventGame != null && uiEventGame.isShow == true)
        {
            uiEventGame.Show(false);
            Singleton<GameManager>.Instance.PopStack();
        }
    }

    public void ShowPopupUIBuyItemEvent()
    {
        Singleton<GameManager>.Instance.m_objectCloseStack.Push(ClosePopupUIBuyItemEvent);
        if (uiPopupBuyItemEvent == null)
        {
            GameObject gameObject = CreateLayer("UI/UIEventGame/PopupBuyItemEvent");
            uiPopupBuyItemEvent = gameObject.GetComponent<UIPopupBuyItemEvent>();
        }
        else
        {
            uiPopupBuyItemEvent.Show(true);
        }
    }

    public void ClosePopupUIBuyItemEvent()
    {
        if (uiPopupBuyItemEvent != null && uiPopupBuyItemEvent.isShow == true)
        {
            uiPopupBuyItemEvent.Show(false);
            Singleton<GameManager>.Instance.PopStack();
        }
    }

    public void ShowPopupUIBuyTurnEvent()
    {
        Singleton<GameManager>.Instance.m_objectCloseStack.Push(ClosePopupUIBuyTurnEvent);
        if (uIPopupBuyTurn == null)
        {
            GameObject gameObject = CreateLayer("UI/UIEventGame/PopupBuyTurn");
            uIPopupBuyTurn = gameObject.GetComponent<UIPopupBuyTurn>();
        }
        else
        {
            uIPopupBuyTurn.Show(true);
        }
    }

    public void ClosePopupUIBuyTurnEvent()
    {
        if (uIPopupBuyTurn != null && uIPopupBuyTurn.isShow == true)
        {
            uIPopupBuyTurn.Show(false);
            Singleton<GameManager>.Instance.PopStack();
        }
    }

    /// <summary>
    /// Loads synchronously from Resources, instantiates the prefab, moves it to the last sibling,
    /// and binds its Canvas to mainCam with no extra shader channels. The prefab needs a Canvas on
    /// its root, or the next line throws, and a wrong path makes Instantiate throw.
    /// </summary>
    public UnityEngine.GameObject CreateLayer(string path)
    {
        var prefab = Resources.Load(path) as GameObject;
        GameObject gameObject = UnityEngine.GameObject.Instantiate(prefab as GameObject);
        gameObject.transform.SetAsLastSibling();
        Canvas canvas = gameObject.GetComponent<Canvas>();
        canvas.worldCamera = mainCam;
        canvas.additionalShaderChannels = AdditionalCanvasShaderChannels.None; 
        return gameObject;
    }

    /// <summary>
    /// Same canvas setup as the path overload, for a prefab already in hand.
    /// </summary>
    public GameObject CreateLayer(GameObject prefabs)
    {
        GameObject gameObject = UnityEngine.GameObject.Instantiate(prefabs as GameObject);
        gameObject.transform.SetAsLastSibling();
        Canvas canvas = gameObject.GetComponent<Canvas>();
        canvas.worldCamera = mainCam;
        canvas.additionalShaderChannels = AdditionalCanvasShaderChannels.None;
        return gameObject;
    }

    /// <summary>
    /// Returns at once, and the callback runs after the coroutine finishes, at least one frame
    /// later. That is why callers keep the waiting overlay up in the meantime. The coroutine runs
    /// on this component, so deactivating or destroying it before the load ends means the callback
    /// never runs.
    /// </summary>
    public void CreateLayer(string path, Action<GameObject> action, bool isCanvas = true)
    {
        StartCoroutine(LoadBundle(path, action, isCanvas));
    }

    /// <summary>
    /// Uses Resources.LoadAsync and instantiates once the request completes. isCanvas false skips
    /// the canvas binding, so prefabs without a Canvas can load through this path too.
    /// </summary>
    IEnumerator LoadBundle(string path, Action<GameObject> action, bool isCanvas)
    {
        ResourceRequest request = Resources.LoadAsync(path);

        yield return request;
        GameObject gameObject = UnityEngine.GameObject.Instantiate(request.asset) as GameObject;
        if (isCanvas)
        {
            gameObject.transform.SetAsLastSibling();
            Canvas canvas = gameObject.GetComponent<Canvas>();
            canvas.worldCamera = mainCam;
            canvas.additionalShaderChannels = AdditionalCanvasShaderChannels.None;

        }

        action(gameObject);
    }

    /// <summary>
    /// The top menu panel and the tip panel always switch together.
    /// </summary>
    public void ShowTopUIMainMenuPanel(bool isShow)
    {
        this.topUIMenuPanel.Show(isShow);
        this.tipPanel.Show(isShow);
    }

    /// <summary>
    /// Same pattern as the SE panel, but closing doesn't clear bullets. The close entry reads the
    /// field when it runs, so it also works after the first async load.
    /// </summary>
    public void ShowSatelliteSelectPanel(bool isShow)
    {
        if (isShow)
        {
            SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, null, 10f);
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(()=>{
                this.satelliteSelectPanel.OnClickBack();
            });

            if (this.satelliteSelectPanel == null)
            {
                CreateLayer("UI/UISatellite/CanvasSelectSatellite", delegate (GameObject obj)
                {
                    this.satelliteSelectPanel = obj.GetComponent<SatelliteSelectPanel>();
                    this.satelliteSelectPanel.Show(isShow);
                    SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                    this.HideMain(true);
                }, true);
            }
            else
            {
                this.satelliteSelectPanel.Show(isShow);
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                this.HideMain(true);
            }
        }
        else
        {
            Singleton<GameManager>.Instance.PopStack();
            this.satelliteSelectPanel.Show(isShow);
            this.ShowMain();
        }
    }

    /// <summary>
    /// The type is stored before either branch, and the close entry reads the field when it runs,
    /// so closing passes whatever type is current at that moment.
    /// </summary>
    public void ShowNotEnoughResourcesPanel(bool isShow, TypeNotEnough type)
    {
        typeNotEnoughResource = type;
        if(isShow)
        {
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(() =>
            {
                ShowNotEnoughResourcesPanel(false, typeNotEnoughResource);
            });
        }
        else
        {
            Singleton<GameManager>.Instance.PopStack();
        }
        notResourcesPanel.Show(isShow);
    }

    /// <summary>
    /// Toggle pattern, with the panel loaded synchronously on first open.
    /// </summary>
    public void ShowUpgradePassiveSkillPanel(bool isShow)
    {
        if (isShow)
        {
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(() =>
            {
                this.ShowUpgradePassiveSkillPanel(false);
            });
            if (upgradePassiveSkillPanel == null)
            {
                GameObject gameObject = CreateLayer("UI/UIUpgradeSkill/CanvasUpgrdePassiveSkill");
                upgradePassiveSkillPanel = gameObject.GetComponent<UpgradePassiveSkillPanel>();
            }
        }
        else
        {
            Singleton<GameManager>.Instance.PopStack();
        }
        upgradePassiveSkillPanel.Show(isShow);
    }

    /// <summary>
    /// Toggle pattern, with the panel loaded synchronously on first open.
    /// </summary>
    public void ShowUpgradeSkillSatellitePanel(bool isShow)
    {
        if (isShow)
        {
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(() =>
            {
                this.ShowUpgradeSkillSatellitePanel(false);
            });
            if (upgradeSkillSatellitePanel == null)
            {
                GameObject gameObject = CreateLayer("UI/UIUpgradeSkill/CanvasUpgrdeSkillSatellite");
                upgradeSkillSatellitePanel = gameObject.GetComponent<UpgradeSkillSatellitePanel>();
            }
        }
        else
        {
            Singleton<GameManager>.Instance.PopStack();
        }
        upgradeSkillSatellitePanel.Show(isShow);
    }

    /// <summary>
    /// Toggle pattern for the SE unlock panel; closing pops before hiding.
    /// </summary>
    public void ShowUnlockSEPanel(bool isShow)
    {
        if (isShow)
        {
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(() =>
            {
                this.ShowUnlockSEPanel(false);
            });
            if (unlockSEPanel == null)
            {
                GameObject gameObject = CreateLayer("UI/UISE/CanvasUnlockSE");
                unlockSEPanel = gameObject.GetComponent<UnlockSEPanel>();
            }
        }
        else
        {
            Singleton<GameManager>.Instance.PopStack();

        }
        unlockSEPanel.Show(isShow);
    }

    /// <summary>
    /// Toggle pattern for the AE unlock panel; closing pops before hiding.
    /// </summary>
    public void ShowUnlockAEPanel(bool isShow)
    {
        if (isShow)
        {
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(() =>
            {
                this.ShowUnlockAEPanel(false);
            });
            if (unlockAEPanel == null)
            {
                GameObject gameObject = CreateLayer("UI/UIAE/CanvasUnlockAE");
                unlockAEPanel = gameObject.GetComponent<UnlockAEPanel>();
            }
        }
        else
        {
            Singleton<GameManager>.Instance.PopStack();

        }
        unlockAEPanel.Show(isShow);
    }

    /// <summary>
    /// The stored flag is only set and read through this pair of methods; nothing else in this
    /// class uses it.
    /// </summary>
    public void SetSelectAELeft(bool isSelect)
    {
        this.isSelectAELeft = isSelect;
    }

    public bool IsSelectAELeft()
    {
        return this.isSelectAELeft;
    }

    /// <summary>
    /// Toggle pattern for the satellite unlock panel; closing pops before hiding.
    /// </summary>
    public void ShowUnlockSatellitePanel(bool isShow)
    {
        if (isShow)
        {
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(() =>
            {
                this.ShowUnlockSatellitePanel(false);
            });
            if (unlockSatellitePanel == null)
            {
                GameObject gameObject = CreateLayer("UI/UISatellite/CanvasUnlockSatellite");
                unlockSatellitePanel = gameObject.GetComponent<UnlockSatellitePanel>();
            }
        }
        else
        {
            Singleton<GameManager>.Instance.PopStack();

        }
        unlockSatellitePanel.Show(isShow);
    }

    /// <summary>
    /// Closing calls SetData on the panel before hiding it.
    /// </summary>
    public void ShowRateGamePanel(bool isShow)
    {
        if (isShow)
        {
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(()=>
            {
                ShowRateGamePanel(false);
            });
            if(rateGamePanel == null)
            {
                GameObject gameObject = CreateLayer("UI/UIRateGame/CanvasRateGame");
                rateGamePanel = gameObject.GetComponent<RateGamePanel>();
            }
        }
        else
        {
            Singleton<GameManager>.Instance.PopStack();
            rateGamePanel.SetData();
        }
        rateGamePanel.Show(isShow);
    }

    /// <summary>
    /// salePanel is a scene reference, so there is no creation step. The close entry goes through
    /// the panel's close button handler.
    /// </summary>
    public void ShowSalePanel(bool isShow)
    {
        if (isShow)
        {
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(()=> {
                this.salePanel.OnClickBtnClose();
            });
        }
        else
        {
            Singleton<GameManager>.Instance.PopStack();
        }
        salePanel.Show(isShow);
    }

    /// <summary>
    /// Only the first call while the menu shows switches everything off. Later calls can turn the
    /// scaler and scenery back on when isActiveShip is true, but never off: HideMain(true) followed
    /// by HideMain(false) leaves the scenery active.
    /// </summary>
    public void HideMain(bool isActiveShip = false)
    {
        if (isShowingMainMenu)
        {
            isShowingMainMenu = false;
            canvasMain.enabled = false;
            raycaster.enabled = false;
            canvasScaler.enabled = isActiveShip;
            ojbMainMenu.SetActive(isActiveShip);
            uiBottomMainMenuController.SetOrderLayerCanvas(false);
            this.ShowTopUIMainMenuPanel(false);
        }
        else
        {
            if (isActiveShip)
            {
                canvasScaler.enabled = isActiveShip;
                ojbMainMenu.SetActive(isActiveShip);
            }
            
        }
    }
    /// <summary>
    /// Does nothing while the menu is already showing. Otherwise it restores the menu only when no
    /// close entries remain, unless isShowNow forces it, so closing one panel that sits over
    /// another leaves the menu hidden.
    /// </summary>
    public void ShowMain(bool isShowNow = false)
    {
        if (isShowingMainMenu)
        {
            return;
        }

        if (Singleton<GameManager>.Instance.m_objectCloseStack.Count == 0 || isShowNow)
        {
            isShowingMainMenu = true;
            canvasMain.enabled = true;
            raycaster.enabled = true;
            canvasScaler.enabled = true;
            uiBottomMainMenuController.SetOrderLayerCanvas(true);
            ojbMainMenu.SetActive(true);
            this.ShowTopUIMainMenuPanel(true);
        }
    }

    /// <summary>
    /// Set true in Start, and changed only by HideMain and ShowMain, which use it to avoid
    /// repeating a switch.
    /// </summary>
    public bool isShowingMainMenu
    {
        get;set;
    }

    /// <summary>
    /// Registered in Start as the game manager's actionEndPop. It restores the menu when the stack
    /// has emptied and the menu is hidden.
    /// </summary>
    void ActionPop()
    {
        if(Singleton<GameManager>.Instance.m_objectCloseStack.Count == 0 && !isShowingMainMenu)
        {
            this.ShowMain();
        }
    }
}
