/*
 * Drives the level-select map screen. It builds the level markers from saved progress, scrolls the
 * map to the reached level, and styles the PvP, war, endless and boss buttons as locked or
 * unlocked by level thresholds. It also shows each mode's one-time unlock notice and keeps the
 * star-reward box up to date. Awake wires the buttons and runs Init once; Show re-runs the lighter
 * checks each time the canvas opens. zoneCurrent is written by SetUpLevelMap and read by GetPosY,
 * so the map must be built before CheckLevel scrolls it. Unlock notices are held back while a rate
 * prompt is pending and replayed through the EventCloseRateGame listener, which exists only while
 * the canvas is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using BrivaNix;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

public class MapLoader : UICanvas
{
    /// <summary>
    /// Shows total stars over the star requirement of zoneCurrent; SetUpLevelMap writes it after
    /// any zone step-back, so it describes the zone actually displayed.
    /// </summary>
    public Text txtStarPassZone;

    [SerializeField]
    private List<ElementLevelComingSoon> elementComingSoon;

    [SerializeField]
    private List<ElementLevel> listElementLevel;

    [SerializeField]
    private Button btnBackMenu;

    [SerializeField]
    private Transform gArrow;

    [SerializeField]
    private ArrowSelectLevel arrow;

    [SerializeField]
    private RectTransform recContent;

    [SerializeField]
    private Button WarButton;

    [SerializeField]
    private Text warTxt;

    [SerializeField]
    private Button PVPButton;

    [SerializeField]
    private Text PVPTxt;

    [SerializeField]
    private Button btnModeEndless;

    [SerializeField]
    private Text EnlessTxt;

    [SerializeField]
    private Button btnModeBoss;

    [SerializeField]
    private Text BossTxt;

    [SerializeField]
    private Button pvpShopButton;

    [SerializeField]
    private Button btnRewardStar;

    [SerializeField]
    private GameObject gRewardStar;

    [SerializeField]
    private Text txtProgressRewardStar;

    [SerializeField]
    private GameObject gNotiStarReward;

    [SerializeField]
    private Animation gNotiAnimStarReward;

    [SerializeField]
    private Text txtDiamondReward;

    /// <summary>
    /// Zero-based zone of the reached level, (levelReached - 1) / MaxLevelZone, sometimes lowered
    /// by one in SetUpLevelMap; GetPosY uses it to offset the scroll position.
    /// </summary>
    private int zoneCurrent;

    [SerializeField]
    private GameObject objBoxDeviceLeft;

    [SerializeField]
    private GameObject objBoxDeviceRight;

    [SerializeField]
    private InfoBoxFragShip infoBoxFragShip;

    [SerializeField]
    private InfoBoxRewardShip infoBoxRewardShip;

    [Header("War Zone")]
    [Header("Active Buttons Mode")]
    [SerializeField]
    private Sprite iconWarEnable;

    [SerializeField]
    private Sprite iconWarDisable;

    /// <summary>
    /// Cached in Awake so CheckActiveIconMode can swap the sprite without looking up the component
    /// each time.
    /// </summary>
    private Image WarButtonImg;

    [Header("PVP")]
    [SerializeField]
    private Sprite iconPVPEnable;

    [SerializeField]
    private Sprite iconPVPDisable;

    private Image PVPButtonImg;

    [Header("Enless")]
    [SerializeField]
    private Sprite iconEnLessEnable;

    [SerializeField]
    private Sprite iconEnLessDisable;

    private Image EnLessButtonImg;

    [Header("Boss Mode")]
    [SerializeField]
    private Sprite iconBossEnable;

    [SerializeField]
    private Sprite iconBossDisable;

    private Image BossButtonImg;

    [Space(5f)]
    [SerializeField]
    private Color disableColor = new Color(255f, 255f, 255f, 255f);
    [SerializeField]
    private Color enableColor = new Color(255f, 192f, 97f, 255f);

    protected override void Awake()
    {
        // The Image components are cached before Init, because Init ends with CheckActiveIconMode,
        // which writes their sprites.
        base.Awake();
        WarButtonImg = WarButton.GetComponent<Image>();
        PVPButtonImg = PVPButton.GetComponent<Image>();
        EnLessButtonImg = btnModeEndless.GetComponent<Image>();
        BossButtonImg = btnModeBoss.GetComponent<Image>();
        Init();
        StartCoroutine(WaitShowTut());
        btnBackMenu.onClick.AddListener(OnClickBtnBackMenu);
        Helper.AddListenerWithSound(PVPButton, delegate
        {
            Singleton<PVPControler>.Instance.ShowLobbyFromMainMenu();
        });

        //War
        Helper.AddListenerWithSound(WarButton, delegate
        {
            // A player whose reached level equals levelUnlock still counts as locked; only a
            // strictly greater level passes, the same test CheckActiveIconMode uses for the icon.
            if (Singleton<PlayerDataManager>.Instance.GetLevelReached() <= Helper.WarConfig.levelUnlock)
            {
                DialogAttentionController.Instance.ShowDialog(TypeTitlePopup.Attention, TypeContentPopup.ConditionUnlockPVP, string.Format(Localization.Get(Singleton<GameManager>.Instance.txtCollection.dictContentPopup[TypeContentPopup.ConditionUnlockPVP]), Helper.WarConfig.levelUnlock), TypeButtonPopup.Blue);
                return;
            }
            // The waiting overlay is hidden in both the response callback and the exception
            // callback, so it closes whichever way the request ends.
            SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, null, 10f);
            BrivaNixAPI.GetWarSessionInfo(new GetWarSessionInfoRequest(), delegate(GetWarSessionInfoResponse response)
            {
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                // A null error means success; sessionInfo is assigned before Show so the lobby has
                // the data when it opens.
                if (response.error == null)
                {
                    SingletonUICanvas<War_Lobby>.Instance.sessionInfo = response.sessionInfo;
                    SingletonUICanvas<War_Lobby>.Instance.Show(true);
                }
                else
                {
                    // The server returned an error, which is reported differently from the
                    // exception path below, where no response was received.
                    SingletonUICanvas<Popup>.Instance.Show(LocalizePvp.cannot_connect, LocalizePvp.cannot_connect_try_again, true);
                }
            }, delegate(System.Exception exception)
            {
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                SingletonUICanvas<Popup>.Instance.Show(LocalizePvp.no_internet, LocalizePvp.check_internet_try_again, true);
            });
        });
        //END War

        Helper.AddListenerWithSound(pvpShopButton, delegate
        {
            Singleton<UIMainMenuController>.Instance.OpenPanelShopPvP();
        });
        // The endless and boss listeners are guarded against missing references, but Awake has
        // already called GetComponent on both buttons above.
        if (btnModeEndless != null)
        {
            btnModeEndless.onClick.AddListener(OnClickBtnModeEndless);
        }
        if (btnModeBoss != null)
        {
            btnModeBoss.onClick.AddListener(OnClickModeBoss);
        }
        // With the remote flag on, only the click listener is added and the box keeps its scene
        // state; with it off, the whole reward-star group is hidden and never gets a listener.
        if (RocketRemoteConfig.GetConfig("show_StartBox").BooleanValue)
        {
            if (btnRewardStar != null)
            {
                btnRewardStar.onClick.AddListener(OnClickRewardStar);
            }
        }
        else if (gRewardStar != null)
        {
            gRewardStar.SetActive(false);
        }
    }

    public override void OnEnableCanvas()
    {
        base.OnEnableCanvas();
        // Each enable runs the tutorial and the delayed tutorial check again, as Awake does on
        // first load.
        Singleton<GameManager>.Instance.tutorialController.ShowTutorial();
        StartCoroutine(WaitShowTut());
        // Added here and removed in OnDisableCanvas so unlock notices are replayed only while this
        // canvas is active.
        EventManager.Instance.AddListener<EventCloseRateGame>(OnCloseRateGame);
    }

    public override void OnDisableCanvas()
    {
        base.OnDisableCanvas();
        EventManager.Instance.RemoveListener<EventCloseRateGame>(OnCloseRateGame);
    }

    public override void Show(bool _isShown, bool isShowAnimation = false)
    {
        base.Show(_isShown, isShowAnimation);
        // isShow is read after base.Show, so these checks run only when the canvas ends up
        // visible.
        if (isShow)
        {
            // The map markers are not rebuilt here, so CheckLevel scrolls using the zoneCurrent
            // from the last SetUpLevelMap run.
            CheckActiveIconMode();
            CheckResetReceiveFragShip();
            CheckLevel();
            CheckShowNotiUnlockPVPMode();
            CheckShowNotiUnlockEndlessMode();
            CheckShowNotiUnlockModeBoss();
            CheckShowNotiUnlockPassZone();
            CheckShowNotiUnlockWarZone();
        }
    }

    public void CheckActiveIconMode()
    {
        // Each mode is locked while the reached level is at or below its threshold. The thresholds
        // come from three sources: PvP from ServerConfig.PvpConfig, boss and endless from the
        // general server config, and war from Helper.WarConfig.
        int levelReached = Singleton<PlayerDataManager>.Instance.GetLevelReached();
        if (levelReached <= ServerConfig.PvpConfig.levelUnlock)
        {
            PVPButtonImg.sprite = iconPVPDisable;
            PVPTxt.color = disableColor;
        }
        else
        {
            PVPButtonImg.sprite = iconPVPEnable;
            PVPTxt.color = enableColor;
        }
        if (levelReached <= ServerConfigManager.Instance.Config.genaralConfig.lvlBossMode)
        {
            BossButtonImg.sprite = iconBossDisable;
            BossTxt.color = disableColor;
        }
        else
        {
            BossButtonImg.sprite = iconBossEnable;
            BossTxt.color = enableColor;
        }
        if (levelReached <= ServerConfigManager.Instance.Config.genaralConfig.lvlEndlessMode)
        {
            EnLessButtonImg.sprite = iconEnLessDisable;
            EnlessTxt.color = disableColor;
        }
        else
        {
            EnLessButtonImg.sprite = iconEnLessEnable;
            EnlessTxt.color = enableColor;
        }
        if (levelReached <= Helper.WarConfig.levelUnlock)
        {
            WarButtonImg.sprite = iconWarDisable;
            warTxt.color = disableColor;
        }
        else
        {
            WarButtonImg.sprite = iconWarEnable;
            warTxt.color = enableColor;
        }
    }

    public void Init()
    {
        // Runs first so that any daily reset of fragment counters is in place before
        // SetPosBoxFragShip checks them.
        CheckResetReceiveFragShip();
        // Must come before SetUpLevelMap, because it may save a higher reached level that the map
        // then reads.
        CheckActiveZone2();
        SetUpLevelMap();
        // SetUpLevelMap has already set zoneCurrent, which CheckLevel needs for its scroll offset.
        SetProgressRewardStar();
        CheckLevel();
        CheckShowNotiUnlockPVPMode();
        CheckShowNotiUnlockEndlessMode();
        CheckShowNotiUnlockModeBoss();
        CheckShowNotiUnlockPassZone();
        CheckShowNotiUnlockWarZone();
        CheckActiveIconMode();
    }

    private void OnClickRewardStar()
    {
        int progressStarReward = Singleton<PlayerDataManager>.Instance.GetProgressStarReward();
        // Passes the popup whether the reward can be claimed now, the same progress text shown on
        // the map, and the diamond amount for the current progress step.
        Singleton<UIMainMenuController>.Instance.popupController.popupStarsBox.Init(CheckRewardStar(), txtProgressRewardStar.text, GetDiamondStarReward(progressStarReward));
        Singleton<UIMainMenuController>.Instance.popupController.popupStarsBox.Show(true);
    }

    public void SetProgressRewardStar()
    {
        bool flag = CheckRewardStar();
        int progressStarReward = Singleton<PlayerDataManager>.Instance.GetProgressStarReward();
        // Builds rich text with the owned star total coloured, e.g. 120 stars against a target of
        // 150 gives the coloured 120 followed by /150.
        txtProgressRewardStar.text = "<color=#FFE300FF>" + Singleton<GameManager>.Instance.profileUser.totalStar + "</color>/" + GetNumStarReward(progressStarReward);
        // The notice badge and its animation are both on only when the star total has reached the
        // target.
        gNotiStarReward.SetActive(flag);
        gNotiAnimStarReward.enabled = flag;
        txtDiamondReward.text = "x" + GetDiamondStarReward(progressStarReward);
    }

    private bool CheckRewardStar()
    {
        int progressStarReward = Singleton<PlayerDataManager>.Instance.GetProgressStarReward();
        // Claimable as soon as the total reaches the target; an equal count is enough.
        if (Singleton<GameManager>.Instance.profileUser.totalStar >= GetNumStarReward(progressStarReward))
        {
            return true;
        }
        return false;
    }

    private int GetNumStarReward(int progress)
    {
        // The target grows by starNext1 per step for the first four steps, then by starNext2. With
        // base 10, starNext1 5 and starNext2 8, progress 3 gives 10 + 15 = 25 and progress 6 gives
        // 10 + 20 + 16 = 46. Both branches give the same value at progress 4, so the curve has no
        // jump there.
        if (progress > 4)
        {
            return Singleton<UIMainMenuController>.Instance.dataLobby.rewardStarConfig.numStarRewardBase + 4 * Singleton<UIMainMenuController>.Instance.dataLobby.rewardStarConfig.starNext1 + (progress - 4) * Singleton<UIMainMenuController>.Instance.dataLobby.rewardStarConfig.starNext2;
        }
        return Singleton<UIMainMenuController>.Instance.dataLobby.rewardStarConfig.numStarRewardBase + progress * Singleton<UIMainMenuController>.Instance.dataLobby.rewardStarConfig.starNext1;
    }

    private int GetDiamondStarReward(int progress)
    {
        // Grows linearly with progress and is capped at 50; with base 5, diamondNext 10 and
        // progress 5 the sum is 55, so 50 is returned.
        int num = Singleton<UIMainMenuController>.Instance.dataLobby.rewardStarConfig.numDiamondRewardBase + progress * Singleton<UIMainMenuController>.Instance.dataLobby.rewardStarConfig.diamondNext;
        if (num > 50)
        {
            num = 50;
        }
        return num;
    }

    private void CheckLevel()
    {
        int levelReached = Singleton<PlayerDataManager>.Instance.GetLevelReached();
        // Only the vertical position moves; x is reset to 0 each time.
        recContent.anchoredPosition = new Vector2(0f, GetPosY(levelReached));
    }

    private float GetPosY(int _level)
    {
        float num = 0f;
        // Levels past the end of the map are clamped to the last level, then the value is made
        // zero-based for the list index.
        if (_level <= Singleton<GameManager>.Instance.dataPlayer.MaxLevelMap)
        {
            _level--;
        }
        else
        {
            _level = Singleton<GameManager>.Instance.dataPlayer.MaxLevelMap - 1;
        }
        // Negates the element's local y plus zoneCurrent times 1280. A local y of 300 gives -300
        // in zone 0 and -1580 in zone 1.
        num = (0f - (listElementLevel[_level].transform.localPosition.y + (float)(zoneCurrent * 1280)));
        // A positive result is clamped to 0, so a marker with local y of -100 in zone 0 leaves the
        // content at the top rather than pushing it past it.
        if (num > 0f)
        {
            return 0f;
        }
        return num;
    }

    private int GetGroupLevel(int level)
    {
        // Splits levels into blocks of seven, each spanning three groups: remainders 1–3 go to the
        // first group, 4–5 to the second, and 6 or 0 to the third. Level 9 gives 3, level 12 gives
        // 4, and level 14 gives 5.
        int num = level % 7;
        int num2 = 3 * (level - num) / 7;
        if (num == 0)
        {
            // A remainder of 0 is the last level of the previous block, so the block base is taken
            // from level - 7; level 7 therefore gives group 2, not 5.
            num2 = 3 * (level - 7) / 7;
        }
        if (num == 1 || num == 2 || num == 3)
        {
            return num2;
        }
        if (num == 4 || num == 5)
        {
            return 1 + num2;
        }
        return 2 + num2;
    }

    private void SetUpLevelMap()
    {
        int levelReached = Singleton<PlayerDataManager>.Instance.GetLevelReached();
        bool state = false;
        int num = 0;
        int num2 = 0;
        int num3 = 0;
        // With a MaxLevelZone of 20, for example, levels 1–20 give zone 0 and 21–40 give zone 1.
        zoneCurrent = (Singleton<PlayerDataManager>.Instance.GetLevelReached() - 1) / Singleton<GameManager>.Instance.dataPlayer.MaxLevelZone;
        // Applies only when the reached level is the first level of a zone after the first, e.g.
        // level 21 with 20 levels per zone.
        if (levelReached % Singleton<GameManager>.Instance.dataPlayer.MaxLevelZone == 1 && levelReached > Singleton<GameManager>.Instance.dataPlayer.MaxLevelZone)
        {
            // Too few stars for the previous zone: the view steps back one zone and one level, and
            // that zone's panel shows the star shortfall, so the new zone's first level appears
            // locked.
            if (Singleton<GameManager>.Instance.profileUser.totalStar < ServerConfigManager.Instance.Config.genaralConfig.GetStar(zoneCurrent - 1))
            {
                zoneCurrent--;
                levelReached--;
                elementComingSoon[zoneCurrent].SetUpLevel(true);
                elementComingSoon[zoneCurrent].SetNotEnoughtStar(zoneCurrent);
            }
            else if (levelReached >= Singleton<GameManager>.Instance.dataPlayer.MaxLevelMap && Singleton<PlayerDataManager>.Instance.GetStarMode(Singleton<GameManager>.Instance.dataPlayer.MaxLevelMap, TypeMode.Easy) > 0)
            {
                zoneCurrent--;
                levelReached--;
                elementComingSoon[zoneCurrent].SetComingSoon();
                elementComingSoon[zoneCurrent].SetUpLevel(true);
            }
        }
        txtStarPassZone.text = Singleton<GameManager>.Instance.profileUser.totalStar + "/" + ServerConfigManager.Instance.Config.genaralConfig.GetStar(zoneCurrent);
        for (int i = 0; i < listElementLevel.Count; i++)
        {
            int num4 = i + 1;
            // Levels up to the possibly adjusted reached level are unlocked; star totals are read
            // only for them and summed across the three difficulty modes.
            state = ((i + 1 <= levelReached) ? true : false);
            if (state)
            {
                num = Singleton<PlayerDataManager>.Instance.GetStarMode(num4, TypeMode.Easy);
                num2 = Singleton<PlayerDataManager>.Instance.GetStarMode(num4, TypeMode.Normal);
                num3 = Singleton<PlayerDataManager>.Instance.GetStarMode(num4, TypeMode.Heroeic);
            }
            if (num4 == levelReached)
            {
                // The arrow is reparented onto the reached level's element with worldPositionStays
                // false, so it keeps its local offset relative to the new parent.
                arrow.transform.SetParent(listElementLevel[i].transform, false);
                arrow.Init(num4);
            }
            listElementLevel[i].SetUpLevel(state, num + num2 + num3,num4);
        }
        // A separate pass after all elements are set up attaches reward boxes as children of the
        // level elements.
        for (int j = 0; j < listElementLevel.Count; j++)
        {
            int lvl = j + 1;
            SetPositionBoxDevice(lvl);
            SetPosBoxFragShip(lvl);
            SetPosBoxShip(lvl);
        }
    }

    private void SetPositionBoxDevice(int lvl)
    {
        for (int i = 0; i < Singleton<GameManager>.Instance.dataPlayer.listLevelHaveBoxDevice.Count; i++)
        {
            if (lvl == Singleton<GameManager>.Instance.dataPlayer.listLevelHaveBoxDevice[i])
            {
                GameObject gameObject;
                // The element's local position is passed to ScreenToWorldPoint; a negative world x
                // picks the right-facing box prefab, otherwise the left one.
                if (Singleton<UIMainMenuController>.Instance.mainCam.ScreenToWorldPoint(listElementLevel[lvl - 1].transform.localPosition).x < 0f)
                {
                    gameObject = Object.Instantiate(objBoxDeviceRight);
                    gameObject.transform.SetParent(listElementLevel[lvl - 1].transform, false);
                }
                else
                {
                    gameObject = Object.Instantiate(objBoxDeviceLeft);
                    gameObject.transform.SetParent(listElementLevel[lvl - 1].transform, false);
                }
                // Stops after the first match, so a level listed twice still gets only one box.
                break;
            }
        }
    }

    private void SetPosBoxFragShip(int lvl)
    {
        // Each of the three fragment lists can add its own box, so a level found in several lists
        // gets several boxes. All are skipped once every counter for that level is nonzero.
        for (int i = 0; i < Singleton<GameManager>.Instance.rewardCompletelevel.listLvlFragLinnet.Count; i++)
        {
            if (lvl == Singleton<GameManager>.Instance.rewardCompletelevel.listLvlFragLinnet[i] && !IsReceicedAllFragShip(lvl))
            {
                InfoBoxFragShip infoBoxFragShip = Object.Instantiate(this.infoBoxFragShip);
                infoBoxFragShip.transform.SetParent(listElementLevel[lvl - 1].transform, false);
                infoBoxFragShip.SetInfo(TypeGift.Frag_Linnet, lvl);
                break;
            }
        }
        for (int j = 0; j < Singleton<GameManager>.Instance.rewardCompletelevel.listLvlFragLack.Count; j++)
        {
            if (lvl == Singleton<GameManager>.Instance.rewardCompletelevel.listLvlFragLack[j] && !IsReceicedAllFragShip(lvl))
            {
                InfoBoxFragShip infoBoxFragShip2 = Object.Instantiate(infoBoxFragShip);
                infoBoxFragShip2.transform.SetParent(listElementLevel[lvl - 1].transform, false);
                infoBoxFragShip2.SetInfo(TypeGift.Frag_Lark, lvl);
                break;
            }
        }
        for (int k = 0; k < Singleton<GameManager>.Instance.rewardCompletelevel.listLvlFragEagle.Count; k++)
        {
            if (lvl == Singleton<GameManager>.Instance.rewardCompletelevel.listLvlFragEagle[k] && !IsReceicedAllFragShip(lvl))
            {
                InfoBoxFragShip infoBoxFragShip3 = Object.Instantiate(infoBoxFragShip);
                infoBoxFragShip3.transform.SetParent(listElementLevel[lvl - 1].transform, false);
                infoBoxFragShip3.SetInfo(TypeGift.Frag_Eagle, lvl);
                break;
            }
        }
    }

    private void SetPosBoxShip(int lvl)
    {
        for (int i = 0; i < Singleton<GameManager>.Instance.rewardCompletelevel.listLvlReceiveShip.Count; i++)
        {
            // A ship box is placed only while the upgrade level for that aircraft id is 0; the id
            // and mode are cast to byte for the player data and box APIs.
            if (lvl == Singleton<GameManager>.Instance.rewardCompletelevel.listLvlReceiveShip[i].lvlUnlock && Singleton<PlayerDataManager>.Instance.GetCurrentLevelShipUpgrade((byte)Singleton<GameManager>.Instance.rewardCompletelevel.listLvlReceiveShip[i].idAirCraft) == 0)
            {
                InfoBoxRewardShip infoBoxRewardShip = Object.Instantiate(this.infoBoxRewardShip);
                infoBoxRewardShip.transform.SetParent(listElementLevel[lvl - 1].transform, false);
                infoBoxRewardShip.SetInfo((byte)Singleton<GameManager>.Instance.rewardCompletelevel.listLvlReceiveShip[i].idAirCraft, lvl, (byte)Singleton<GameManager>.Instance.rewardCompletelevel.listLvlReceiveShip[i].typeMode);
                break;
            }
        }
    }

    private void OnClickBtnBackMenu()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        Singleton<UIMainMenuController>.Instance.ClosePanelChooseMap();
    }

    public Vector3 posLevel1()
    {
        // Used by WaitShowTut to point the start-game tutorial at the first level element.
        return listElementLevel[0].transform.position;
    }

    public GameObject ObjLevel1()
    {
        return listElementLevel[0].gameObject;
    }

    public Vector3 posLevel2()
    {
        return listElementLevel[1].transform.position;
    }

    public GameObject ObjLevel2()
    {
        return listElementLevel[1].gameObject;
    }

    public void CheckActiveZone2()
    {
        // When the reached level equals MaxLevelZone and the map's last level has an easy-mode
        // star, the saved reached level is raised to MaxLevelZone + 1 before the map is built.
        if (Singleton<PlayerDataManager>.Instance.GetLevelReached() == Singleton<GameManager>.Instance.dataPlayer.MaxLevelZone && Singleton<PlayerDataManager>.Instance.GetStarMode(Singleton<GameManager>.Instance.dataPlayer.MaxLevelMap, TypeMode.Easy) > 0)
        {
            Singleton<PlayerDataManager>.Instance.SaveLevelReached(Singleton<GameManager>.Instance.dataPlayer.MaxLevelZone + 1);
        }
    }

    private IEnumerator WaitShowTut()
    {
        // Waits 0.2 seconds of scaled time before checking the start-game tutorial against level
        // 1's position.
        yield return new WaitForSeconds(0.2f);
        Singleton<GameManager>.Instance.tutorialController.CheckShowTutorialStartGame(Singleton<UIMainMenuController>.Instance.mainCam, posLevel1(), ObjLevel1(), Vector3.zero, Vector3.one);
    }

    private void OnClickBtnModeEndless()
    {
        int levelReached = Singleton<PlayerDataManager>.Instance.GetLevelReached();
        // Uses the same at-or-below lock rule as the icon, and inserts the threshold into the
        // localized message with string.Format.
        if (levelReached <= ServerConfigManager.Instance.Config.genaralConfig.lvlEndlessMode)
        {
            string content = string.Format(Localization.Get(Singleton<GameManager>.Instance.txtCollection.dictContentPopup[TypeContentPopup.UnlockEndless]), ServerConfigManager.Instance.Config.genaralConfig.lvlEndlessMode);
            DialogAttentionController.Instance.ShowDialog(TypeTitlePopup.Attention, TypeContentPopup.UnlockEndless, content, TypeButtonPopup.Blue);
        }
        else
        {
            Singleton<UIMainMenuController>.Instance.uiEndless.ShowPrestartEndlessPanel(true);
        }
    }

    private void OnClickModeBoss()
    {
        int levelReached = Singleton<PlayerDataManager>.Instance.GetLevelReached();
        if (levelReached <= ServerConfigManager.Instance.Config.genaralConfig.lvlBossMode)
        {
            string content = string.Format(Localization.Get(Singleton<GameManager>.Instance.txtCollection.dictContentPopup[TypeContentPopup.ConditionUnlockBossMode]), ServerConfigManager.Instance.Config.genaralConfig.lvlBossMode);
            DialogAttentionController.Instance.ShowDialog(TypeTitlePopup.Attention, TypeContentPopup.ConditionUnlockBossMode, content, TypeButtonPopup.Blue);
        }
        else
        {
            // Prepares the boss level data before showing the boss map.
            OpenSelectLevelBoss();
        }
    }

    private void OpenSelectLevelBoss()
    {
        Singleton<GameManager>.Instance.modeBossController.SetupLevelModeBoss();
        Singleton<UIMainMenuController>.Instance.ShowMapLoaderModeBoss(true);
    }

    private void CheckShowNotiPassZone()
    {
    }

    private void CheckShowNotiUnlockEndlessMode()
    {
        // These four wrappers suppress their notice while a rate prompt is pending;
        // OnCloseRateGame calls the underlying methods once the prompt closes.
        if (!isShowRate())
        {
            ShowNotiUnlockEndless();
        }
    }

    private void CheckShowNotiUnlockModeBoss()
    {
        if (!isShowRate())
        {
            ShowNotiUnlockBossMode();
        }
    }

    private void CheckShowNotiUnlockPVPMode()
    {
        if (!isShowRate())
        {
            ShowNotiUnlockPVPMode();
        }
    }

    private void CheckShowNotiUnlockWarZone()
    {
        if (!isShowRate())
        {
            ShowNotiUnlockWarZone();
        }
    }

    private void CheckShowNotiUnlockPassZone()
    {
    }

    private void ShowNotiUnlockEndless()
    {
        // The PlayerPrefs flag is set before the dialog opens, so each notice shows at most once
        // for as long as that key is stored.
        if (Singleton<PlayerDataManager>.Instance.GetLevelReached() > ServerConfigManager.Instance.Config.genaralConfig.lvlEndlessMode && PlayerPrefs.GetInt("NotiEndless", 0) == 0)
        {
            PlayerPrefs.SetInt("NotiEndless", 1);
            DialogAttentionController.Instance.ShowDialog(TypeTitlePopup.Attention, TypeContentPopup.NotiUnlockEndless, TypeButtonPopup.Blue, 99);
        }
    }

    private void ShowNotiUnlockBossMode()
    {
        if (Singleton<PlayerDataManager>.Instance.GetLevelReached() > ServerConfigManager.Instance.Config.genaralConfig.lvlBossMode && PlayerPrefs.GetInt("NotiModeBoss", 0) == 0)
        {
            PlayerPrefs.SetInt("NotiModeBoss", 1);
            DialogAttentionController.Instance.ShowDialog(TypeTitlePopup.Attention, TypeContentPopup.UnlockBossMode, TypeButtonPopup.Blue, 99);
        }
    }

    private void ShowNotiUnlockPVPMode()
    {
        if (Singleton<PlayerDataManager>.Instance.GetLevelReached() > ServerConfig.PvpConfig.levelUnlock && PlayerPrefs.GetInt("NotiPVP", 0) == 0)
        {
            PlayerPrefs.SetInt("NotiPVP", 1);
            DialogAttentionController.Instance.ShowDialog(TypeTitlePopup.Attention, TypeContentPopup.NotiUnlockPVP, TypeButtonPopup.Blue, 99);
        }
    }

    private void ShowNotiUnlockWarZone()
    {
        if (Singleton<PlayerDataManager>.Instance.GetLevelReached() > Helper.WarConfig.levelUnlock && PlayerPrefs.GetInt("NotiWarZone", 0) == 0)
        {
            PlayerPrefs.SetInt("NotiWarZone", 1);
            // Reuses the PvP notice content type but passes its own localized text for the war
            // mode.
            DialogAttentionController.Instance.ShowDialog(TypeTitlePopup.Attention, TypeContentPopup.NotiUnlockPVP, Localization.Get("lb_noti_unlock_war_mode"), TypeButtonPopup.Blue);
        }
    }

    private void OnCloseRateGame(EventCloseRateGame data)
    {
        ShowNotiUnlockPVPMode();
        ShowNotiUnlockEndless();
        ShowNotiUnlockBossMode();
        ShowNotiUnlockWarZone();
        CheckShowNotiPassZone();
    }

    private bool isShowRate()
    {
        // A rate prompt counts as pending when the GameManager flag is set and the stored RateGame
        // value is anything but 2, including the default 0.
        if (Singleton<GameManager>.Instance.isShowRateGame && PlayerPrefs.GetInt("RateGame", 0) != 2)
        {
            return true;
        }
        return false;
    }

    private void CheckResetReceiveFragShip()
    {
        // On a new day the per-level fragment counters are reset and the current local time is
        // saved as a culture-formatted string for the next comparison.
        bool flag = Helper.CheckNewDay(Singleton<PlayerDataManager>.Instance.GetTimeLoginReceiveFragShip());
        if (flag)
        {
            Helper.ResetReceiveFragShip();
            Singleton<PlayerDataManager>.Instance.SetTimeLoginReceiveFragShip(System.DateTime.Now.ToString());
        }
    }

    private bool IsReceicedAllFragShip(int lvl)
    {
        // Checks three fragment slots, 0 through 2; any zero counter means the level still has a
        // fragment to give.
        for (int i = 0; i < 3; i++)
        {
            if (Singleton<PlayerDataManager>.Instance.GetNumberReceiveFragShip(lvl, i) == 0)
            {
                return false;
            }
        }
        return true;
    }
}
