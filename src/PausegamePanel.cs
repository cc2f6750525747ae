/*
 * Runs the in-game pause popup: the player can resume, leave for the lobby or the level map, pick
 * swipe or touch control, put the skill buttons on the left or right, and buy bombs and shields
 * with coins in the middle of a level. Button listeners are wired once in Start. Each time the
 * panel is shown, SetInfo copies the saved profile choices onto the selection markers and
 * refreshes the power-up counts and prices. Every purchase ends by calling SetInfoSkill again, so
 * the labels and buy buttons match the new totals. Hiding the panel applies the saved skill
 * position to the top UI panel.
 */
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

public class PausegamePanel : UICanvas
{
    [SerializeField]
    private Button btnClosePopup;
    [SerializeField]
    private Button btnContinue;
    [SerializeField]
    private Button btnHome;
    [SerializeField]
    private Button btnLevelMap;
    [SerializeField]
    private Button btnSelectControlTouch;
    [SerializeField]
    private Button btnSelectControlSwipe;
    [SerializeField]
    private GameObject objSelectControlSwipe;
    [SerializeField]
    private GameObject objSelectControlTouch;
    [SerializeField]
    private Button btnCtrLeft;
    [SerializeField]
    private Button btnCtrRight;
    [SerializeField]
    private Button btnBuyBomb;
    [SerializeField]
    private Button btnBuyShield;
    [SerializeField]
    private GameObject objSelectCtrL;
    [SerializeField]
    private GameObject objSelectCtrR;
    [SerializeField]
    private Text txtNumberBomb;
    [SerializeField]
    private Text txtNumberOverdriveBomb;
    [SerializeField]
    private Text txtPriceBomb;
    [SerializeField]
    private Text txtPriceBombDisable;
    [SerializeField]
    private Text txtNumberShield;
    [SerializeField]
    private Text txtNumberOverdriveShield;
    [SerializeField]
    private Text txtPriceShield;
    [SerializeField]
    private Text txtPriceShieldDisable;
    [SerializeField]
    private GameObject objBuyMaxBomb;
    [SerializeField]
    private GameObject objBuyMaxShield;


    /// <summary>
    /// Bomb and shield counts copied from the level's game data by SetInfoSkill and raised locally
    /// on each purchase.
    /// </summary>
    private int numberBombInGame;
    private int numberShieldInGame;
    /// <summary>
    /// Purchase counters compared against the bomb and shield maximums. They start at 0 and are
    /// reloaded from PlayerDataManager only in Endless mode when a save point is being continued.
    /// Otherwise they keep their last value, and each purchase adds one.
    /// </summary>
    private int limitBuyBomb;
    private int limitBuyShield;

    // Start is called before the first frame update
    void Start()
    {
        // Listeners are added once here, so the handlers stay bound across every show and hide of
        // the panel.
        btnClosePopup.onClick.AddListener(OnClickClosePopup);
        btnContinue.onClick.AddListener(OnClickContinue);
        btnHome.onClick.AddListener(OnClickGoHome);
        btnLevelMap.onClick.AddListener(OnClickGoLevelMap);
        btnSelectControlSwipe.onClick.AddListener(OnSelectControlSwipe);
        btnSelectControlTouch.onClick.AddListener(OnSelectControlTouch);


        btnCtrLeft.onClick.AddListener(OnClickCtrL);
        btnCtrRight.onClick.AddListener(OnClickCtrR);

        btnBuyBomb.onClick.AddListener(OnClickBuyBomb);
        btnBuyShield.onClick.AddListener(OnClickBuyShield);
    }

    public override void OnEnableCanvas()
    {
        base.OnEnableCanvas();

    }

    /// <summary>
    /// base.Show updates isShow first, so the branch below sees the new state. Showing while
    /// already shown still reruns SetInfo, because the base returns early but isShow stays true.
    /// </summary>
    public override void Show(bool _isShown, bool isShowAnimation = false)
    {
        base.Show(_isShown, isShowAnimation);
        if (isShow)
        {
            SetInfo();
        }
        else
        {
            // On hide, the skill side the player may have changed with the left/right buttons is
            // applied to the in-game top panel.
            Singleton<GameController>.Instance.uiController.topUIPanel.SetPositionSkill(Singleton<GameManager>.Instance.profileUser.GetPositionSkill());
        }
    }

    /// <summary>
    /// Any control type other than SWIPE shows the touch marker, and any skill side other than LEFT
    /// shows the right marker.
    /// </summary>
    private void SetInfo()
    {
        if (Singleton<GameManager>.Instance.profileUser.GetTypeControl() == TypeControl.SWIPE)
        {
            SetupUiControl(true);
        }
        else
        {
            SetupUiControl(false);
        }
        if (Singleton<GameManager>.Instance.profileUser.GetPositionSkill() == PositionSkill.LEFT)
        {
            SetupUiControlSkill(true);
        }
        else
        {
            SetupUiControlSkill(false);
        }
        SetInfoSkill();

    }


    /// <summary>
    /// Each flag ends up true when that item cannot be bought: too few coins for the price from
    /// Helper.GetPricePowup, the in-game count already at the maximum, or the purchase counter at
    /// the maximum. A true flag shows the max object and hides the buy button. For example, with
    /// bombMax 3, two bombs held and limitBuyBomb 3, the bomb button is hidden even when coins
    /// suffice.
    /// </summary>
    private void SetInfoSkill(bool isGetSavePoint = true)
    {
        bool isCanBuyBomb = false;
        bool isCanBuyShield = false;
        numberBombInGame = Singleton<GameController>.Instance.data.numBomb;
        numberShieldInGame = Singleton<GameController>.Instance.data.numShield;

        // The stored remaining-purchase values are used only in Endless mode, when isGetSavePoint
        // is true and the endless controller reports that a save point is being continued.
        if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.Endless
            && isGetSavePoint
            && Singleton<GameManager>.Instance.endlessModeController.isContinusSavePointEndless)
        {

            limitBuyBomb = Singleton<PlayerDataManager>.Instance.GetRemainingCanBuyBombEndless();
            limitBuyShield = Singleton<PlayerDataManager>.Instance.GetRemainingCanBuyShieldEndless();
        }

        if (Singleton<GameManager>.Instance.profileUser.GetCoin() < Helper.GetPricePowup(Singleton<GameManager>.Instance.dataPlayer.priceBomb)
            || numberBombInGame >= Singleton<GameManager>.Instance.dataUI.bombMax
            || limitBuyBomb >= Singleton<GameManager>.Instance.dataUI.bombMax)
        {
            isCanBuyBomb = true;
        }
        if (Singleton<GameManager>.Instance.profileUser.GetCoin() < Helper.GetPricePowup(Singleton<GameManager>.Instance.dataPlayer.priceShield)
            || numberShieldInGame >= Singleton<GameManager>.Instance.dataUI.shieldMax
             || limitBuyShield >= Singleton<GameManager>.Instance.dataUI.shieldMax)
        {
            isCanBuyShield = true;
        }


        // Two formats: x{count} for the stock, and count/max, such as 2/3, for the overdrive
        // label. The disabled price text copies the enabled one, so both variants show the same
        // price.
        txtNumberBomb.text = string.Format("x{0}", numberBombInGame);
        txtNumberOverdriveBomb.text = string.Format("{0}/{1}", numberBombInGame, Singleton<GameManager>.Instance.dataUI.bombMax);
        txtPriceBomb.text = Helper.GetPricePowup(Singleton<GameManager>.Instance.dataPlayer.priceBomb).ToString();
        txtPriceBombDisable.text = txtPriceBomb.text;
        objBuyMaxBomb.SetActive(isCanBuyBomb);
        btnBuyBomb.gameObject.SetActive(!isCanBuyBomb);

        txtNumberShield.text = string.Format("x{0}", numberShieldInGame);
        txtNumberOverdriveShield.text = string.Format("{0}/{1}", numberShieldInGame, Singleton<GameManager>.Instance.dataUI.shieldMax);
        txtPriceShield.text = Helper.GetPricePowup(Singleton<GameManager>.Instance.dataPlayer.priceShield).ToString();
        txtPriceShieldDisable.text = txtPriceShield.text;
        objBuyMaxShield.SetActive(isCanBuyShield);
        btnBuyShield.gameObject.SetActive(!isCanBuyShield);
    }

    public override void OnDisableCanvas()
    {
        base.OnDisableCanvas();
    }

    /// <summary>
    /// Public so that UIController can push it onto the close stack. It hides the panel through
    /// UIController, which pops that stack entry, and then moves the state machine to
    /// PrepareResumGame.
    /// </summary>
    public void OnClickClosePopup()
    {
        Singleton<GameController>.Instance.uiController.ShowPauseGamePanel(false);
        Singleton<GameController>.Instance.fsmController.ChangeState(GameState.PrepareResumGame);

        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }

    void OnClickContinue()
    {
        Singleton<GameController>.Instance.uiController.ShowPauseGamePanel(false);
        Singleton<GameController>.Instance.fsmController.ChangeState(GameState.PrepareResumGame);
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");

    }

    /// <summary>
    /// The time scale is set to 1 before scene index 1 loads, so the loaded scene runs at normal
    /// speed whatever the current scale is. OnClickGoLevelMap differs only in setting typeModeLobby
    /// to ChooseLevel instead of None.
    /// </summary>
    void OnClickGoHome()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        Singleton<GameManager>.Instance.typeModeLobby = TypeModeLobby.None;
        Helper.SetTimeScale(1);
        Singleton<LoadingManager>.Instance.LoadLevelAsync(1, true, false);

    }
    void OnClickGoLevelMap()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        Singleton<GameManager>.Instance.typeModeLobby = TypeModeLobby.ChooseLevel;
        Helper.SetTimeScale(1);
        Singleton<LoadingManager>.Instance.LoadLevelAsync(1, true, false);
    }

    /// <summary>
    /// The marker changes at once, and the choice is saved as the enum's int value; SetInfo reads
    /// it back on the next show.
    /// </summary>
    void OnSelectControlSwipe()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        SetupUiControl(true);
        Singleton<GameManager>.Instance.profileUser.SaveTypeControl((int)TypeControl.SWIPE);

    }
    void OnSelectControlTouch()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        SetupUiControl(false);
        Singleton<GameManager>.Instance.profileUser.SaveTypeControl((int)TypeControl.TOUCH);
    }

    private void SetupUiControl(bool isSwipe)
    {
        objSelectControlSwipe.SetActive(isSwipe);
        objSelectControlTouch.SetActive(!isSwipe);
    }

    /// <summary>
    /// Saves the skill side. The top panel picks it up only when this panel is hidden through
    /// Show(false).
    /// </summary>
    void OnClickCtrL()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        SetupUiControlSkill(true);
        Singleton<GameManager>.Instance.profileUser.SavePositionSkill((int)PositionSkill.LEFT);
    }
    void OnClickCtrR()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        SetupUiControlSkill(false);
        Singleton<GameManager>.Instance.profileUser.SavePositionSkill((int)PositionSkill.RIGHT);
    }

    private void SetupUiControlSkill(bool isLeft)
    {
        objSelectCtrL.SetActive(isLeft);
        objSelectCtrR.SetActive(!isLeft);
    }

    /// <summary>
    /// Charges the price from Helper.GetPricePowup as a negative AddCoin with source shop_pause,
    /// then adds one bomb to the profile and to the top panel and raises the purchase counter. In
    /// Endless mode the counter and the game data's bomb count are stored in PlayerDataManager,
    /// where SetInfoSkill reads them back when a save point is being continued.
    /// </summary>
    void OnClickBuyBomb()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        Singleton<GameManager>.Instance.profileUser.AddCoin(-Helper.GetPricePowup(Singleton<GameManager>.Instance.dataPlayer.priceBomb), "shop_pause", false);
        Singleton<GameManager>.Instance.profileUser.AddBomb(1);
        numberBombInGame++;
        limitBuyBomb++;
        Singleton<GameController>.Instance.uiController.topUIPanel.AddBomb(1);

        if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.Endless)
        {
            Singleton<PlayerDataManager>.Instance.SetRemainingCanBuyBombEndless(limitBuyBomb);
            Singleton<PlayerDataManager>.Instance.SetNumberBombIngameEndless(Singleton<GameController>.Instance.data.numBomb);
        }
        SetInfoSkill();
    }

    /// <summary>
    /// Same flow as OnClickBuyBomb, using the shield price, counters and Endless storage.
    /// </summary>
    void OnClickBuyShield()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        Singleton<GameManager>.Instance.profileUser.AddCoin(-Helper.GetPricePowup(Singleton<GameManager>.Instance.dataPlayer.priceShield), "shop_pause", false);
        Singleton<GameManager>.Instance.profileUser.AddShield(1);
        numberShieldInGame++;
        limitBuyShield++;
        Singleton<GameController>.Instance.uiController.topUIPanel.AddShield(1);

        if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.Endless)
        {
            Singleton<PlayerDataManager>.Instance.SetRemainingCanBuyShieldEndless(limitBuyShield);
            Singleton<PlayerDataManager>.Instance.SetNumberShieldIngameEndless(Singleton<GameController>.Instance.data.numShield);
        }
        SetInfoSkill();
    }
}
