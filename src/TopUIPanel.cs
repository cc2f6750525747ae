/*
 * Drives the in-game top HUD: the avatar, flag, score, HP bar, timed item icons, the skill buttons
 * and their stock counts, pause or exit buttons, and the Halloween pumpkin counter. Init has to
 * run first, because it subscribes to HP events, wires button listeners for the current game mode
 * and loads starting booster counts. Stock counts live in the GameController data; each Add method
 * changes the count and redraws its label. Using a skill spends one from both that count and the
 * player profile, then starts a cooldown coroutine that disables the button while its icon fills
 * back up.
 */
using System;
using UnityEngine.UI;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using SkyForce;

public class TopUIPanel : MonoBehaviour {
    #region Variable

    #region Init Variable
    public GameObject gDefence;
    public Image imgAvatar;
    public Image imgIconShield_;
    public Image imgIconMagnet;
    public Image imgIconHealth;
    public Image imgIconPow;
    public Image imgIconLevelPlus;
    public GameObject gIconShield, gMagnet, gHealth, gPow, gLevelPlus, objBoxDevice;
    public Text txtScore;

    //1vs1
    public Sprite sprShieldOff;
    public Sprite sprShieldOn;
    public List<Image> listNumShield;

    //Button skills
    public Button btnBomb;
    public GameObject objIconBomb;
    public Image imgIconBomb;
    public Text txtQuantityBomb;

    public Button btnShield;
    public GameObject objIconShield;
    public Text txtQuantityShield;
    public Image imgIconShield;

    public Button btnPow;
    public GameObject objIconPow;
    public Text txtQuantityPow;
    public Image imgIconBoosterPow;

    public Button btnBoosterHP;
    public GameObject objIconBoosterHP;
    public Text txtQuantityBoosterHP;
    public Image imgIconBoosterHP;

    public Button btnSkillSatellite;
    public Image imgIconSkillSatellite;

    /// <summary>
    /// Only this bar's x scale changes on HP events, so the bar narrows horizontally.
    /// </summary>
    [SerializeField] private RectTransform rectTransformImgHp;
    /// <summary>
    /// Reused scale vector, set to one in Init so y and z stay 1 while OnEventUpdateHp writes only
    /// x.
    /// </summary>
    private Vector3 v3Tmp;
    #endregion Variable


    #region Mode Varibale
    [SerializeField] private Button btnPause;
    [SerializeField] private Text txtCountDown;
    [SerializeField] private Button btnExit;
    [SerializeField] private Image imgBG;
    [SerializeField] private GameObject objVictory;
    [SerializeField] private RectTransform transSkill, transSkillModeBoss;
    /// <summary>
    /// Offset from the screen edge for the skill groups; both sides use the same 65 units, mirrored
    /// by sign in SetPositionSkill.
    /// </summary>
    float posXLeft = 65f, posXRight = 65f;
    /// <summary>
    /// Read from the profile in InitButton; None hides the satellite button, and any other value is
    /// cast to an int to index the icon lists.
    /// </summary>
    private TypeSatellite typeSatelliteSelect = TypeSatellite.None;
    [SerializeField] private FlagLoader flagLoader;
    /// <summary>
    /// Objects turned off when a 1vs1 or War PVP match is being played.
    /// </summary>
    [SerializeField] private GameObject[] HideIn1vs1PVP;

    // Endlesss
    [SerializeField] private GameObject objTotalTimeEndless;
    [SerializeField] private Text txtTotalTimeEndless;

    // Temp mode default
    [SerializeField] private Button btnLvlMax;
    #endregion Mode Variable
    #endregion Variable

    #region Mode Event Hfalloween

    public GameObject objPumpkin;
    public Text txtPumpkin;
    /// <summary>
    /// Single reusable tween for the animated pumpkin count, created on first use and kept alive so
    /// it can be replayed.
    /// </summary>
    Tweener tweenCoin;
    #endregion Mode Event Hfalloween

    /// <summary>
    /// Shared anchored position for both skill groups; only x is rewritten in SetPositionSkill, so
    /// the y of 336.7 is kept for every layout.
    /// </summary>
    Vector3 v3Pos = new Vector3(0, 336.7f, 0);
    /// <summary>
    /// Set from outside through SetExitClickCallback and run when the exit button is pressed; if it
    /// was never set, the click only plays a sound.
    /// </summary>
    Action exitButtonClick;

    /// <summary>
    /// Shield amount passed to the ship each time the shield skill is used.
    /// </summary>
    int numShieldBase = 2;

    /// <summary>
    /// Cooldown lengths in seconds; each countdown coroutine fills its icon from 0 to 1 over this
    /// time.
    /// </summary>
    float timeCountDownShield = 10f;
    float timeCountDownBomb = 10f;
    float timeCountDownPow = 10f;
    float timeCountDownHP = 10f;
    /// <summary>
    /// Sets up the HUD for the current match, so it should run before the other methods. The HP
    /// listener added here is removed in OnDestroy.
    /// </summary>
    public void Init() {
        gDefence.SetActive(false);
        gIconShield.SetActive(false);
        gMagnet.SetActive(false);
        gHealth.SetActive(false);
        gPow.SetActive(false);
        gLevelPlus.SetActive(false);
        // The avatar arrives through a callback, so imgAvatar updates whenever the profile
        // supplies the sprite, not necessarily before Init returns.
        GameManager.Instance.profileUser.GetAvatar(SetAvatar);
        EventManager.Instance.AddListener<EventUpdateHp>(OnEventUpdateHp);

        v3Tmp = Vector3.one;

        InitButton();
        flagLoader.LoadFlag(PlayfabHelper.CountryCode);
        InitBooster();
        ShowUIScoreModeEndless();
        ActiveBoxDevice(false);
        // The total-time box shows only in Endless mode; UpdateUiTotalTime fills it in.
        if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() != GameMode.Endless) {
            objTotalTimeEndless.SetActive(false);
        }
        else
        {
            objTotalTimeEndless.SetActive(true);

        }
        InitUIPumpkin();
    }

    private void InitUIPumpkin()
    {
        // Outside the Halloween event the counter is hidden. Inside it, the counter starts at 0
        // out of 100 plus the player's pumpkin bonus, e.g. a bonus of 20 gives "0/120".
        if(GameManager.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.EventHalloween)
        {
            objPumpkin.SetActive(true);
            int TotalPumpkin = 100 + GameManager.Instance.dataPlayer.pumpkinBonus;
            txtPumpkin.text = string.Format("0/{0}", TotalPumpkin);
        }
        else objPumpkin.SetActive(false);
    }

    /// <summary>
    /// Adds pumpkins to the shared GameController count and caps it at the total. With a total of
    /// 120, a count of 110 and 15 more gives 125, which is capped to 120. A normal pickup writes
    /// the text at once; a bonus win animates from the old count to the new one.
    /// </summary>
    public void UpdateUiPumpkin(int pumpkinBonus, bool bonusWin = false)
    {
        int TotalPumpkin = 100 + GameManager.Instance.dataPlayer.pumpkinBonus;
        int valueStart = GameController.Instance.numberPumpkin;
        GameController.Instance.numberPumpkin += pumpkinBonus;
        GameController.Instance.numberPumpkin = GameController.Instance.numberPumpkin > TotalPumpkin ? TotalPumpkin : GameController.Instance.numberPumpkin;
        
        if (!bonusWin) txtPumpkin.text = string.Format("{0}/{1}", GameController.Instance.numberPumpkin, TotalPumpkin);
        else
        {
            SetTextCoin(valueStart, GameController.Instance.numberPumpkin, TotalPumpkin);
        }
    }

    public void SetTextCoin(int valueStart, int valueEnd, int totalPumpkin)
    {
        // The tween is built only once, with auto-kill off, so it survives finishing. Later calls
        // just move its start and end values and play it again.
        tweenCoin = tweenCoin ?? DOTween.To(null, x =>
        {
            txtPumpkin.text = string.Format("{0}/{1}", x, totalPumpkin);
        }, valueEnd, 0.3f).SetAutoKill(false);
        tweenCoin.ChangeStartValue(valueStart);
        tweenCoin.ChangeEndValue(valueEnd);

        tweenCoin.Play();
    }

    void InitBooster()
    {
        // Picks the starting booster stock by mode. PVP modes allow one bomb and one shield, Boss
        // and Endless also load HP and Pow boosters, and every other mode falls back to the normal
        // bomb and shield setup.
        switch (GameManager.Instance.profileUser.GetCurrentGameModeSelect())
        {
            case GameMode.Campain:
                InitPowerup();
                break;
            case GameMode.PVP_1vs1:
            case GameMode.PVP_1vs3:
            case GameMode.PVP_War:
                InitPowerupPVP();
                break;
            case GameMode.Endless:
                InitBoosterModeEndless();
                break;
            case GameMode.TryShip:
                InitPowerup();
                break;
            case GameMode.BossMode:
                InitBoosterModeBoss();
                break;
            default:
                InitPowerup();
                break;
        }
    }
    private void InitButton()
    {
        // Places the skill groups on the side saved in the profile before any button is wired.
        SetPositionSkill(GameManager.Instance.profileUser.GetPositionSkill());
        btnBomb.onClick.AddListener(UseBomb);
        btnShield.onClick.AddListener(UseShield);
        btnLvlMax.onClick.AddListener(OnClickBtnLvlMax);
        typeSatelliteSelect = (TypeSatellite)Singleton<GameManager>.Instance.profileUser.GetCurrentSatelliteSelect();
        if (typeSatelliteSelect == TypeSatellite.None)
        {
            btnSkillSatellite.gameObject.SetActive(false);
        }
        else
        {
            btnSkillSatellite.gameObject.SetActive(true);
            btnSkillSatellite.onClick.AddListener(UseSkillSatellite);
            // The button shows the inactive icon and the child image shows the active one. The
            // ship's satellite controller gets the child image to work with.
            btnSkillSatellite.image.sprite = GameController.Instance.data.listIconSkillSatelliteDeactive[(int)typeSatelliteSelect];
            imgIconSkillSatellite.sprite = GameController.Instance.data.listIconSkillSatelliteActive[(int)typeSatelliteSelect];
            Singleton<GameController>.Instance.shipController.satelliteController.imgShield = imgIconSkillSatellite;
        }

        flagLoader.LoadFlag(PlayfabHelper.CountryCode);
        // 1vs1 and War PVP get neither pause nor exit. 1vs3 gets only exit, which runs the
        // callback from SetExitClickCallback. Every other mode gets only pause, which switches the
        // game into its pause state.
        if (GameManager.Instance.profileUser.IsPlayingPvp1vs1OrWar())
        {
            btnExit.gameObject.SetActive(false);
            btnPause.gameObject.SetActive(false);

            for (int i = 0; i < HideIn1vs1PVP.Length; i++)
            {
                HideIn1vs1PVP[i].SetActive(false);
            }
        }
        else if (GameManager.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.PVP_1vs3)
        {
            btnExit.gameObject.SetActive(true);
            btnPause.gameObject.SetActive(false);
            btnExit.onClick.AddListener(OnClickExitGame);
        }
        else
        {
            btnExit.gameObject.SetActive(false);
            btnPause.gameObject.SetActive(true);
            btnPause.onClick.AddListener(OnClickPauseGame);
        }

        // Pow and HP booster buttons are only wired in Boss and Endless modes; in the other modes
        // their whole group is hidden.
        if (GameManager.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.BossMode
            || GameManager.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.Endless)
        {
            btnPow.onClick.AddListener(UseBoosterPow);
            btnBoosterHP.onClick.AddListener(UseBoosterHP);
        }
        else
        {
            transSkillModeBoss.gameObject.SetActive(false);
        }

        // TryShip swaps the bomb and shield buttons for the max-level button.
        if(Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.TryShip)
        {
            btnLvlMax.gameObject.SetActive(true);
            btnBomb.gameObject.SetActive(false);
            btnShield.gameObject.SetActive(false);
        }
        else
        {
            btnLvlMax.gameObject.SetActive(false);
        }
    }

    private void ShowUIScoreModeEndless()
    {
        // Calling ShowScore with 0 adds nothing to the score but redraws the label, for a match
        // that starts with a score above zero.
        if (GameController.Instance.data.score.Value > 0)
        {
            ShowScore(0);
        }
    }

    private void HideAllUIShield()
    {
        // Always resets the first 10 entries, so listNumShield needs at least 10 images.
        for (int i = 0; i < 10; i++)
        {
            listNumShield[i].sprite = sprShieldOff;
        }
    }

    /// <summary>
    /// Lights the first numShield icons and dims the rest; numShield must not exceed the list size.
    /// In 1vs1 or War PVP the new count is also logged and sent to the room.
    /// </summary>
    public void SetUIShield(int numShield)
    {
        HideAllUIShield();
        for (int i = 0; i < numShield; i++)
        {
            listNumShield[i].sprite = sprShieldOn;
        }
        if (GameManager.Instance.profileUser.IsPlayingPvp1vs1OrWar()) SetUIShieldPvp1vs1(numShield);
    }
    public void SetUIShieldPvp1vs1(int numShield)
    {
        EventShield e = new EventShield();
        // The PVP play time is rounded to two decimals, e.g. 12.346 → 1234.6 → 1235 → 12.35.
        e.t = Mathf.Round(GameController.Instance.data.pvpTimePlay * 100) / 100.0f;
        e.i = numShield;
        GameController.Instance.dataLevelComplete.eShield.Add(e);

        ClientRoom.getCurrentRoom().updateShieldInfo(numShield);
    }

    private void InitPowerup()
    {
        int numBomb = 0;
        numBomb = GameManager.Instance.profileUser.GetBomb();
        // Profile stock is capped at 3 per match, so a player holding 7 bombs starts with 3. Only
        // the in-match count is capped, not the profile.
        if (numBomb > 3)
            numBomb = 3;

        AddBomb(numBomb);

        int numShield = 0;
        numShield = GameManager.Instance.profileUser.GetShield();
        if (numShield > 3)
            numShield = 3;

        AddShield(numShield);
    }

    private void InitBoosterModeBoss()
    {
        int numBomb = 0;
        numBomb = GameManager.Instance.profileUser.GetBomb();
        if (numBomb > 3)
            numBomb = 3;

        AddBomb(numBomb);

        int numShield = 0;
        numShield = GameManager.Instance.profileUser.GetShield();
        if (numShield > 3)
            numShield = 3;

        AddShield(numShield);

        int numBoosterHP = 0;
        numBoosterHP = GameManager.Instance.profileUser.getNumberBoosterHP();
        if (numBoosterHP > 3)
            numBoosterHP = 3;

        AddBoosterHP(numBoosterHP);

        int numBoosterPow = 0;
        numBoosterPow = GameManager.Instance.profileUser.getNumberPow();
        if (numBoosterPow > 3)
            numBoosterPow = 3;

        AddPow(numBoosterPow);
    }

    private void InitBoosterModeEndless()
    {
        // A saved Endless run restores its in-match bomb and shield counts with no cap. HP and Pow
        // still come from the profile, capped at 3.
        if (PlayerDataManager.Instance.IsSavePointEndless())
        {
            AddBomb(PlayerDataManager.Instance.GetNumberBombIngameEndless());
            AddShield(PlayerDataManager.Instance.GetNumberShieldIngameEndless());
            int numBoosterHP = 0;
            numBoosterHP = GameManager.Instance.profileUser.getNumberBoosterHP();
            if (numBoosterHP > 3)
                numBoosterHP = 3;

            AddBoosterHP(numBoosterHP);

            int numBoosterPow = 0;
            numBoosterPow = GameManager.Instance.profileUser.getNumberPow();
            if (numBoosterPow > 3)
                numBoosterPow = 3;

            AddPow(numBoosterPow);
        }
        else
        {
            int numBomb = 0;
            numBomb = GameManager.Instance.profileUser.GetBomb();
            if (numBomb > 3)
                numBomb = 3;

            AddBomb(numBomb);

            int numShield = 0;
            numShield = GameManager.Instance.profileUser.GetShield();
            if (numShield > 3)
                numShield = 3;

            AddShield(numShield);

            int numBoosterHP = 0;
            numBoosterHP = GameManager.Instance.profileUser.getNumberBoosterHP();
            if (numBoosterHP > 3)
                numBoosterHP = 3;

            AddBoosterHP(numBoosterHP);

            int numBoosterPow = 0;
            numBoosterPow = GameManager.Instance.profileUser.getNumberPow();
            if (numBoosterPow > 3)
                numBoosterPow = 3;

            AddPow(numBoosterPow);
        }

    }

    private void InitPowerupPVP()
    {
        int numBomb = 0;
        numBomb = GameManager.Instance.profileUser.GetBomb();
        // PVP allows at most one bomb and one shield, whatever the profile holds.
        if (numBomb > 1)
            numBomb = 1;

        AddBomb(numBomb);

        int numShield = 0;
        numShield = GameManager.Instance.profileUser.GetShield();
        if (numShield > 1)
            numShield = 1;

        AddShield(numShield);
    }

    /// <summary>
    /// Adds count to the shared in-match total rather than setting it, so loading 3 bombs when 1 is
    /// already held shows "x4". A negative count spends stock, and the icon hides once the total is
    /// zero or below.
    /// </summary>
    public void AddBomb(int count)
    {
        GameController.Instance.data.numBomb += count;
        txtQuantityBomb.text = "x" + GameController.Instance.data.numBomb;
        if (GameController.Instance.data.numBomb <= 0)
            objIconBomb.SetActive(false);
        else
            objIconBomb.SetActive(true);
    }
    public void AddShield(int count)
    {
        GameController.Instance.data.numShield += count;
        txtQuantityShield.text = "x" + GameController.Instance.data.numShield;
        if (GameController.Instance.data.numShield <= 0)
            objIconShield.SetActive(false);
        else
            objIconShield.SetActive(true);
    }

    public void AddPow(int count)
    {
        GameController.Instance.data.numPow += count;
        txtQuantityPow.text = "x" + GameController.Instance.data.numPow;
        if (GameController.Instance.data.numPow <= 0)
            objIconPow.SetActive(false);
        else
            objIconPow.SetActive(true);
    }

    public void AddBoosterHP(int count)
    {
        GameController.Instance.data.numBoosterHP += count;
        txtQuantityBoosterHP.text = "x" + GameController.Instance.data.numBoosterHP;
        if (GameController.Instance.data.numBoosterHP <= 0)
            objIconBoosterHP.SetActive(false);
        else
            objIconBoosterHP.SetActive(true);
    }
    private void OnDestroy()
    {
        EventManager.Instance.RemoveListener<EventUpdateHp>(OnEventUpdateHp);
    }

    /// <summary>
    /// hp.ratioHp becomes the bar's x scale, so 0.25 shows a bar a quarter wide.
    /// </summary>
    void OnEventUpdateHp(EventUpdateHp hp)
    {
        v3Tmp.x = hp.ratioHp;
        rectTransformImgHp.localScale = v3Tmp;
    }

    /// <summary>
    /// The icon is only changed when its visibility actually flips, and each flip refills its timer
    /// to full. CountDownShield then drains it.
    /// </summary>
    public void ActiveShield(bool isActive)
    {
        if (isActive)
        {
            if (!gIconShield.activeSelf)
            {
                gIconShield.SetActive(isActive);
                imgIconShield_.fillAmount = 1f;
            }
        }
        else
        {
            if (gIconShield.activeSelf)
            {
                gIconShield.SetActive(isActive);
                imgIconShield_.fillAmount = 1f;
            }
        }
        
    }
    public void CountDownShield(float fillAmount)
    {
        imgIconShield_.fillAmount = fillAmount;
    }

    public void ActivePowItem(bool isActive)
    {
        gPow.SetActive(isActive);
        imgIconPow.fillAmount = 1f;
    }

    public void CountDownPowItem(float fillAmount)
    {
        imgIconPow.fillAmount = fillAmount;
    }

    public void ActiveHealthItem(bool isActive)
    {
        gHealth.SetActive(isActive);
        imgIconHealth.fillAmount = 1f;
    }

    public void CountDownHealthItem(float fillAmount)
    {
        imgIconHealth.fillAmount = fillAmount;
    }

    public void ActiveMagnetItem(bool isActive)
    {
        gMagnet.SetActive(isActive);
        imgIconMagnet.fillAmount = 1f;
    }

    public void CountDownMagnetItem(float fillAmount)
    {
        imgIconMagnet.fillAmount = fillAmount;
    }

    public void ActiveLevelPlusItem(bool isActive)
    {
        gLevelPlus.SetActive(isActive);
        imgIconLevelPlus.fillAmount = 1f;
    }

    public void CountDownLevelPlusItem(float fillAmount)
    {
        imgIconLevelPlus.fillAmount = fillAmount;
    }

    public void OnClickPauseGame()
    {
        // The pause only goes through the game's state machine; this panel does not stop time
        // itself.
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        Singleton<GameController>.Instance.fsmController.ChangeState(GameState.PauseGame);
    }

    public void SetExitClickCallback(Action callback)
    {
        exitButtonClick = callback;
    }

    public void OnClickExitGame()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        exitButtonClick?.Invoke();
    }

    public void SetInteractableBtnPause(bool isInteractable)
    {
        btnPause.interactable = isInteractable;
    }

    public void ShowScore(int scoreBonus)
    {
        // The score goes up by the bonus first. In PVP the new total is then logged with the
        // rounded play time and, if the PVP controller exists, sent to it.
        GameController.Instance.data.score.Value = GameController.Instance.data.score.Value + scoreBonus;
        if (txtScore != null)
        {
            txtScore.text = GameController.Instance.data.score.Value + string.Empty;
        }
        if (GameManager.Instance.profileUser.IsPlayingPvp())
        {
            EventScore e = new EventScore();
            e.t = Mathf.Round(GameController.Instance.data.pvpTimePlay * 100) / 100.0f;
            e.s = GameController.Instance.data.score.Value;
            GameController.Instance.dataLevelComplete.eScore.Add(e);

            

            if (PvpIngameController.Instance)
            {
                PvpIngameController.Instance.SendScore(GameController.Instance.data.score.Value);
            }
        }
    }

    /// <summary>
    /// Does nothing when no bombs are left. Otherwise it spends one from both the match and the
    /// profile, starts the 10-second cooldown and spawns the bomb. Bullets are cleared one second
    /// later.
    /// </summary>
    private void UseBomb()
    {
        if (GameController.Instance.data.numBomb > 0)
        {
            Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");

            AddBomb(-1);
            GameManager.Instance.profileUser.AddBomb(-1);

            StartCoroutine(CountDownBomb());

            GameController.Instance.skillBomb.InstanceBomb();
            StartCoroutine(ClearAllBullet());
        }
    }

    IEnumerator ClearAllBullet()
    {
        // The one-second delay means bullets vanish after the bomb appears, not as it is spawned.
        yield return new WaitForSeconds(1f);
        UbhSingletonMonoBehavior<UbhBulletManager>.instance.RemoveAllBulletAppear();
        GameController.Instance.poolController.RemoveBulletNotUbhEnemy();
    }

    private void UseShield()
    {
        if (GameController.Instance.data.numShield > 0)
        {
            AddShield(-1);
            GameManager.Instance.profileUser.AddShield(-1);

            // Adds the shield to the ship and shows the defence object. The cooldown stops the
            // button from being pressed again for 10 seconds.
            GameController.Instance.shipController.shipData.AddShieldUnTime(numShieldBase);
            StartCoroutine(CountDownShield());
            gDefence.SetActive(true);
            Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        }
    }

    /// <summary>
    /// Has no stock or cooldown here; every click fires the satellite, and the Flashlight type also
    /// shakes the camera.
    /// </summary>
    private void UseSkillSatellite()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        GameController.Instance.shipController.satelliteController.Shoot();
        if (typeSatelliteSelect == TypeSatellite.Flashlight) 
        {
            EventManager.Instance.Raise(new EventShakingCamera());
        }
    }

    private void UseBoosterPow()
    {
        if (GameController.Instance.data.numPow > 0)
        {
            Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");

            AddPow(-1);
            GameManager.Instance.profileUser.AddPow(-1);
            StartCoroutine(CountDownBoosterPow());

            GameController.Instance.itemController.ActivePowItem(GameController.Instance.shipController);
        }
    }

    private void UseBoosterHP()
    {
        if (GameController.Instance.data.numBoosterHP > 0)
        {
            Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");

            AddBoosterHP(-1);
            GameManager.Instance.profileUser.AddBoosterHp(-1);
            StartCoroutine(CountDownBoosterHP());

            // The restored HP is a share of max HP, e.g. 0.3 × 1000 = 300.
            float hp = GameManager.Instance.dataUI.percentBackupVideo * GameController.Instance.shipController.maxHp;
            GameController.Instance.itemController.ActiveHealthItem(GameController.Instance.shipController, hp);
        }
    }

    /// <summary>
    /// Runs on unscaled time, so it keeps counting while the game is paused. The lower clamp makes
    /// sure every frame takes some time off. The label shows the whole seconds left, truncated:
    /// from 3, the first frame already shows "2", then "1", and it is blank once less than one
    /// second remains.
    /// </summary>
    public IEnumerator SetUICountDown(float timeCountDown)
    {
        float time = timeCountDown;
        while (time > 0f)
        {
            time -= Mathf.Clamp(Time.unscaledDeltaTime, 0.00001f, Time.maximumDeltaTime);
            txtCountDown.text = (int)time <= 0 ? string.Empty : ((int)time).ToString();
            yield return null;
        }
    }

    public void SetAlphaPanelBG(float alpha)
    {
        // The fade takes 0.4 seconds and ignores time scale, so it also plays while paused.
        imgBG.CrossFadeAlpha(alpha, 0.4f, true);
    }

    public void ShowNotiVictory()
    {
        // Endless has no victory banner. Other modes show it, lock the pause button and stop the
        // play-time flag.
        if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.Endless)
            return;
        Singleton<SoundManager>.Instance.PlayFxSoundItem("Victory");
        ActiveBtnPause(false);
        objVictory.SetActive(true);
        Singleton<GameController>.Instance.data.isActiveTimePlay = false;
    }

    public void SetPositionSkill(PositionSkill pos)
    {
        // LEFT anchors the main skills bottom-left at x = 65 and the boss-mode skills bottom-right
        // at x = -65; RIGHT swaps them. Any other value leaves the layout unchanged.
        switch (pos)
        {
            case PositionSkill.LEFT:
                transSkill.anchorMax = new Vector2(0, 0);
                transSkill.anchorMin = new Vector2(0, 0);
                v3Pos.x = posXLeft;
                transSkill.anchoredPosition = v3Pos;

                transSkillModeBoss.anchorMax = new Vector2(1, 0);
                transSkillModeBoss.anchorMin = new Vector2(1, 0);
                v3Pos.x = -posXLeft;
                transSkillModeBoss.anchoredPosition = v3Pos;
                break;
            case PositionSkill.RIGHT:
                transSkill.anchorMax = new Vector2(1, 0);
                transSkill.anchorMin = new Vector2(1, 0);
                v3Pos.x = -posXRight;
                transSkill.anchoredPosition = v3Pos;

                transSkillModeBoss.anchorMax = new Vector2(0, 0);
                transSkillModeBoss.anchorMin = new Vector2(0, 0);
                v3Pos.x = posXRight;
                transSkillModeBoss.anchoredPosition = v3Pos;
                break;
        }
    }

    public void ActiveBtnPause(bool isActive)
    {
        btnPause.interactable = isActive;
    }

    public IEnumerator CountDownShield()
    {
        float tmpTime = 0;
        btnShield.interactable = false;
        // Uses scaled deltaTime, so the cooldown freezes while time scale is 0. With a 10-second
        // cooldown at 60 fps, the icon is about half full after 300 frames.
        while (tmpTime < timeCountDownShield)
        {
            tmpTime += Time.deltaTime;
            imgIconShield.fillAmount = tmpTime / timeCountDownShield;
            yield return null;
        }
        imgIconShield.fillAmount = 1f;
        btnShield.interactable = true;
    }

    public IEnumerator CountDownBomb()
    {
        float tmpTime = 0;
        btnBomb.interactable = false;
        while (tmpTime < timeCountDownBomb)
        {
            tmpTime += Time.deltaTime;
            imgIconBomb.fillAmount = tmpTime / timeCountDownBomb;
            yield return null;
        }
        imgIconBomb.fillAmount = 1f;
        btnBomb.interactable = true;
    }

    public IEnumerator CountDownBoosterPow()
    {
        float tmpTime = 0;
        btnPow.interactable = false;
        while (tmpTime < timeCountDownPow)
        {
            tmpTime += Time.deltaTime;
            imgIconBoosterPow.fillAmount = tmpTime / timeCountDownPow;
            yield return null;
        }
        imgIconBoosterPow.fillAmount = 1f;
        btnPow.interactable = true;
    }

    public IEnumerator CountDownBoosterHP()
    {
        float tmpTime = 0;
        btnBoosterHP.interactable = false;
        while (tmpTime < timeCountDownHP)
        {
            tmpTime += Time.deltaTime;
            imgIconBoosterHP.fillAmount = tmpTime / timeCountDownHP;
            yield return null;
        }
        imgIconBoosterHP.fillAmount = 1f;
        btnBoosterHP.interactable = true;
    }

    /// <summary>
    /// Only bomb, shield and satellite are toggled; the Pow and HP buttons keep their state.
    /// </summary>
    public void ActiveBtnSkill(bool isActive)
    {
        btnBomb.interactable = isActive;
        btnShield.interactable = isActive;
        btnSkillSatellite.interactable = isActive;
    }

    public void ActiveBoxDevice(bool isActive)
    {
        objBoxDevice.SetActive(isActive);
    }

    public void UpdateUiTotalTime(int time)
    {
        // The seconds are dropped. 3725 seconds shows 1 hour 2 minutes. Hours only run 0–23, so
        // 90000 seconds (1 day 1 hour) shows 1 hour.
        TimeSpan t = TimeSpan.FromSeconds(time);
        txtTotalTimeEndless.text = Helper.FormatTimeIgnorSecond(t.Hours, t.Minutes);
    }

    void SetAvatar(Sprite spr)
    {
        imgAvatar.sprite = spr;
    }

    void OnClickBtnLvlMax()
    {
        GameController.Instance.itemController.ActiveMaxLevel(GameController.Instance.shipController);
    }

}
