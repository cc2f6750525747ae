/*
 * Runs the victory screen shown after a level is won. Show(true) reads the saved star count, then
 * SetInfo pays out the level coins, grades the three missions, stores best score and completion
 * count, and prepares the reward and bonus widgets. After that, Show unlocks the next level or
 * mode and saves any higher star total. ShowTitleAndStar then plays a timed reveal and starts the
 * score count-up. Update advances the score and coin counters one step per frame, and the share,
 * double-coin and item-move events restart the coin counter or pulse the coin icon. Each button
 * reloads a scene with a different lobby target.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using AlroRex.Sdk.Services.Manager;
using SkyForce;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public class VictoryPanel : UICanvas
{
    [SerializeField] private Button btnNext;
    [SerializeField] private GameObject objDisableBtnNext;
    [SerializeField] private Button btnHome;
    [SerializeField] private Button btnSelectLevel;
    [SerializeField] private Button btnReplay;
    [SerializeField] private Button btnX2Coin;
    [SerializeField] private Button btnShareFb;
    [SerializeField] private Button btnRank;
    [SerializeField] private StarVictory starVictory;
    [SerializeField] private Text txtBestScore;
    [SerializeField] private Text txtCurrentScore;
    [SerializeField] private Text txtCurrentCoin;
    [SerializeField] private List<ElementReward> listElementRewad;
    [SerializeField] private List<ElementMission> listMission;
    [SerializeField] private GameObject objNotiUpgrade;
    [SerializeField] private GameObject objTitle;
    [SerializeField] private Animator animatorStar;
    [SerializeField] private Animator aniGroup;
    [SerializeField] private List<GameObject> listObjStars;
    [SerializeField] private GameObject objGroup;
    [SerializeField] private GameObject objPhaohoagiay;

    /// <summary>
    /// Placeholder shown in place of the double-coin button when no interstitial is loaded or the
    /// button has already been used.
    /// </summary>
    public GameObject objDisableX2Coin;
    public GameObject objDisableFeedShare;
    public Transform transCoin;

    /// <summary>
    /// Running value shown in txtCurrentScore during the score count-up. It climbs toward
    /// data.score.Value.
    /// </summary>
    private int countScore;
    /// <summary>
    /// Per-frame increment of the score count-up, set by SetStartAniScore.
    /// </summary>
    private int amountScore;
    /// <summary>
    /// Per-frame increment of the coin count-up, set by SetStartAniCoin.
    /// </summary>
    private int amountCoin;
    /// <summary>
    /// Coin value currently displayed. SetInfo starts it at the full data.coin, so the coin counter
    /// only moves visibly after data.coin grows later, for example through a share reward.
    /// </summary>
    private int tmpCoin;
    /// <summary>
    /// Divisor that sets how many frames a count-up takes: a total of 300 gives a step of 20, which
    /// reaches the target in 15 frames.
    /// </summary>
    private int ratio = 15;
    /// <summary>
    /// Star count for this level and mode: the stored value plus one for each mission finished in
    /// this win.
    /// </summary>
    private int numStarMode;
    private bool isStartAniScore;
    private bool isStartAniCoin;
    private int bestScore;
    /// <summary>
    /// Seconds elapsed since noBackHome was set by Show. Update clears the flag once this passes 5.
    /// </summary>
    private float tmpTime;

    /// <summary>
    /// Button listeners are wired once here. The event-bus listeners are handled separately, in
    /// OnEnableCanvas and OnDestroy.
    /// </summary>
    private void Start()
    {
        btnNext.onClick.AddListener(OnClickBtnNext);
        btnHome.onClick.AddListener(OnClickBtnHome);
        btnSelectLevel.onClick.AddListener(OnClickBtnSelectLevel);
        btnReplay.onClick.AddListener(OnClickBtnReplay);
        btnX2Coin.onClick.AddListener(OnClickX2Coin);
        btnShareFb.onClick.AddListener(OnClickBtnFeedShare);
        btnRank.onClick.AddListener(OnClickBtnRank);
    }

    /// <summary>
    /// Subscribes to share success, item-move finish and double-coin success each time the canvas
    /// is enabled. OnDestroy removes the same three handlers.
    /// </summary>
    public override void OnEnableCanvas()
    {
        base.OnEnableCanvas();

        EventManager.Instance.AddListener<EventShareSuccess>(FeedShareSuccess);
        EventManager.Instance.AddListener<EventAniItemMoveFinish>(PlayAniMoveFinish);
        EventManager.Instance.AddListener<EventX2CoinSuccess>(X2CoinVideoSuccess);
    }

    private void OnDestroy()
    {
        EventManager.Instance.RemoveListener<EventShareSuccess>(FeedShareSuccess);
        EventManager.Instance.RemoveListener<EventAniItemMoveFinish>(PlayAniMoveFinish);
        EventManager.Instance.RemoveListener<EventX2CoinSuccess>(X2CoinVideoSuccess);
    }

    /// <summary>
    /// The order of steps matters. numStarMode is set to the stored stars before SetInfo, so the
    /// mission checks inside SetInfo add to it. The comparison at the end then tells whether this
    /// win earned new stars that must be saved.
    /// </summary>
    public override void Show(bool _isShown, bool isShowAnimation = false)
    {
        base.Show(_isShown, isShowAnimation);

        if (_isShown)
        {
            tmpTime = 0f;
            // Sets a flag that Update clears again after 5 seconds on this panel.
            Singleton<GameController>.Instance.noBackHome = true;
            int currentStar = Singleton<PlayerDataManager>.Instance.GetStarMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), (TypeMode)Singleton<GameManager>.Instance.profileUser.GetCurrentModeSelect());
            numStarMode = currentStar;
            SetInfo();
            int levelReached = Singleton<PlayerDataManager>.Instance.GetLevelReached();

            // The next level is unlocked only when the player wins the highest level reached so
            // far. For example, reached 6 and selected 6 saves 7, while replaying level 3 changes
            // nothing.
            if (levelReached == Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect())
            {
                Singleton<PlayerDataManager>.Instance.SaveLevelReached(levelReached + 1);
            }

            // This reads the reached level after the possible increment above, so it reports the
            // updated value.
            Analytics.SetUserProperty("current_level_win", Singleton<PlayerDataManager>.Instance.GetLevelReached().ToString());
            int mode = Singleton<PlayerDataManager>.Instance.GetMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect());

            // Unlocks the next mode for this level only when the player just won the highest mode
            // unlocked so far, and only while that stored mode is below 2. This caps the saved
            // mode at 2.
            if (mode < 2 && mode == Singleton<GameManager>.Instance.profileUser.GetCurrentModeSelect())
            {
                Singleton<PlayerDataManager>.Instance.SaveMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), Singleton<GameManager>.Instance.profileUser.GetCurrentModeSelect() + 1);
            }

            // currentStar still holds the value read before SetInfo, so this is true only when at
            // least one mission was newly completed during this win.
            if (numStarMode > currentStar)
            {
                Singleton<PlayerDataManager>.Instance.SaveStarMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), (TypeMode)Singleton<GameManager>.Instance.profileUser.GetCurrentModeSelect(), numStarMode);
            }

            // Starts the reveal first. CheckShowRate and SetDisableBtnNextLevel run in the same
            // frame, before the coroutine's first wait ends.
            StartCoroutine(ShowTitleAndStar());
            CheckShowRate();
            SetDisableBtnNextLevel();
        }
    }

    /// <summary>
    /// Requests the rate prompt once per device for level 5 and once for level 7. The PlayerPrefs
    /// flags stop it from being raised on later wins of the same level.
    /// </summary>
    private void CheckShowRate()
    {
        if (Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect() == 5 &&
            PlayerPrefs.GetInt("RateGameLvl4", 0) == 0)
        {
            PlayerPrefs.SetInt("RateGameLvl4", 1);
            Singleton<GameManager>.Instance.isShowRateGame = true;
        }

        if (Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect() == 7 &&
            PlayerPrefs.GetInt("RateGameLvl7", 0) == 0)
        {
            PlayerPrefs.SetInt("RateGameLvl7", 1);
            Singleton<GameManager>.Instance.isShowRateGame = true;
        }
    }

    /// <summary>
    /// The level coins in data.coin are credited to the profile first. ShowInfoMission then credits
    /// each new mission reward to the profile and also adds it to data.coin. That way the "+N"
    /// shown at the end and the skin bonus both include mission coins.
    /// </summary>
    private void SetInfo()
    {
        // A win resets this level's loss counter to 0.
        Singleton<PlayerDataManager>.Instance.SetNumLose(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), 0);
        Singleton<GameManager>.Instance.profileUser.AddCoin(Singleton<GameController>.Instance.data.coin, Analytics.WIN, false);
        ShowInfoMission();
        int numberCompletedLevel = Singleton<PlayerDataManager>.Instance.GetNumberCompletedLevel(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), Singleton<GameManager>.Instance.profileUser.GetCurrentModeSelect());
        numberCompletedLevel++;
        Singleton<PlayerDataManager>.Instance.SaveNumberCompletedLevel(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), Singleton<GameManager>.Instance.profileUser.GetCurrentModeSelect(), numberCompletedLevel);
        // Best score is kept per game mode, not per level. The max below stores the higher of the
        // saved score and this run's score, so a lower run never overwrites it.
        bestScore = Singleton<PlayerDataManager>.Instance.GetBestScore((byte)Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect());
        bestScore = bestScore > Singleton<GameController>.Instance.data.score.Value ? bestScore : Singleton<GameController>.Instance.data.score.Value;
        Singleton<PlayerDataManager>.Instance.SaveBestScore((byte)Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect(), bestScore);
        txtBestScore.text = bestScore.ToString();
        // Starts at "0" because the score count-up in Update fills it in after ShowTitleAndStar
        // reaches SetStartAniScore.
        txtCurrentScore.text = "0";

        for (int i = 0; i < listElementRewad.Count; i++)
        {
            // Each reward element gets the completion count already incremented for this win,
            // along with the zone, level and mode.
            listElementRewad[i].SetInfo(numberCompletedLevel, 
                Singleton<GameManager>.Instance.profileUser.GetCurrentZoneSelect(), 
                Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), 
                Singleton<GameManager>.Instance.profileUser.GetCurrentModeSelect());
        }

        // Placement 5 is the same one OnClickX2Coin shows. The double-coin button is offered only
        // when that interstitial is loaded; otherwise the placeholder replaces it.
        if (SdkManager.Instance.AdsManager.IsInterstitialLoaded(5))
        {
            objDisableX2Coin.SetActive(false);
            btnX2Coin.gameObject.SetActive(true);
        }
        else
        {
            objDisableX2Coin.SetActive(true);
            btnX2Coin.gameObject.SetActive(false);
        }

        if (Helper.IsShowNotiUpgradeShip())
        {
            objNotiUpgrade.SetActive(true);
        }
        else
        {
            objNotiUpgrade.SetActive(false);
        }

        Analytics.LogEndGameWin(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), Singleton<GameManager>.Instance.profileUser.GetCurrentModeSelect());

        // With a non-default skin (idSkin above 0), adds 10% of data.coin, truncated, to both the
        // profile and data.coin. Because mission coins are already included, 155 coins gives
        // (int)15.5 = 15 extra, for a total of 170. Both lines use the value from before the
        // increment.
        if (Singleton<GameController>.Instance.shipController.idSkin > 0)
        {
            Singleton<GameManager>.Instance.profileUser.AddCoin((int)(Singleton<GameController>.Instance.data.coin * 0.1f), "skin_ship", false);
            Singleton<GameController>.Instance.data.coin += (int)(Singleton<GameController>.Instance.data.coin * 0.1f);
        }

        txtCurrentCoin.text = $"+{Singleton<GameController>.Instance.data.coin}";
        // tmpCoin is set to the final total, so the later coin count-up started from the score
        // animation has nothing visible left to add.
        tmpCoin = Singleton<GameController>.Instance.data.coin;
    }

    /// <summary>
    /// Only hides the Next button and shows its placeholder; neither branch turns it back on. It is
    /// called after Show has saved the new reached level.
    /// </summary>
    private void SetDisableBtnNextLevel()
    {
        if (Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect() == Singleton<GameManager>.Instance.dataPlayer.MaxLevelMap)
        {
            btnNext.gameObject.SetActive(false);
            objDisableBtnNext.SetActive(true);
        }
        else if (Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect() % Singleton<GameManager>.Instance.dataPlayer.MaxLevelZone == 0 
                 && Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect() == Singleton<PlayerDataManager>.Instance.GetLevelReached() - 1 
                 && (Helper.CurrentZoneFollowStar() + 1) * Singleton<GameManager>.Instance.dataPlayer.MaxLevelZone <= Singleton<PlayerDataManager>.Instance.GetLevelReached())
        {
            btnNext.gameObject.SetActive(false);
            objDisableBtnNext.SetActive(true);
        }
    }

    /// <summary>
    /// The base update runs first, then both counters advance one step per frame. There is no time
    /// scaling, so count-up speed depends on frame rate.
    /// </summary>
    protected override void Update()
    {
        base.Update();
        ShowAniScore();
        ShowAniCoin();

        // The timer runs only while the flag is set, whether Show or other code set it, and resets
        // to 0 when it fires.
        if (Singleton<GameController>.Instance.noBackHome)
        {
            tmpTime += Time.deltaTime;

            if (tmpTime > 5f)
            {
                tmpTime = 0f;
                Singleton<GameController>.Instance.noBackHome = false;
            }
        }
    }

    /// <summary>
    /// Adds amountScore each frame until the real score is reached, then clamps to the score,
    /// stops, and opens every reward chest once. With a score of 0 the first step overshoots, so
    /// the counter finishes on its first frame.
    /// </summary>
    private void ShowAniScore()
    {
        if (isStartAniScore)
        {
            countScore += amountScore;

            if (countScore >= Singleton<GameController>.Instance.data.score.Value)
            {
                countScore = Singleton<GameController>.Instance.data.score.Value;
                isStartAniScore = false;

                for (int i = 0; i < listElementRewad.Count; i++)
                {
                    listElementRewad[i].ShowAnimationOpenChest();
                }
            }

            txtCurrentScore.text = countScore.ToString();
            // A SetAniCoin coroutine is started on every frame of the score count-up, including
            // the final one. The first of these starts the coin count-up 1.7 seconds later, and
            // the later ones only set it again.
            StartCoroutine(SetAniCoin());
        }
    }

    /// <summary>
    /// Steps tmpCoin toward data.coin and clamps on overshoot. For example, with a 150 display and
    /// a 200 target, the step is max(1, 200 / 15) = 13, giving 163, 176, 189, then 200.
    /// </summary>
    private void ShowAniCoin()
    {
        if (isStartAniCoin)
        {
            tmpCoin += amountCoin;

            if (tmpCoin >= Singleton<GameController>.Instance.data.coin)
            {
                tmpCoin = Singleton<GameController>.Instance.data.coin;
                isStartAniCoin = false;
            }

            txtCurrentCoin.text = $"+{tmpCoin}";
        }
    }

    /// <summary>
    /// Sets the lobby to ChooseMode and advances the selected level by one, then loads scene 1. The
    /// lobby is expected to open mode selection for the next level.
    /// </summary>
    private void OnClickBtnNext()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        Singleton<GameManager>.Instance.typeModeLobby = TypeModeLobby.ChooseMode;
        int levelSelect = Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect() + 1;
        Singleton<GameManager>.Instance.profileUser.SetCurrentLevelSelect(levelSelect);
        Singleton<LoadingManager>.Instance.LoadLevelAsync(1, true, false);
    }

    /// <summary>
    /// Sends the lobby to the ship-upgrade view. The sound is requested after the load starts,
    /// unlike the other buttons.
    /// </summary>
    private void OnClickBtnHome()
    {
        Singleton<GameManager>.Instance.typeModeLobby = TypeModeLobby.UpgradeShip;
        Singleton<LoadingManager>.Instance.LoadLevelAsync(1, true, false);
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }

    private void OnClickBtnSelectLevel()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        Singleton<GameManager>.Instance.typeModeLobby = TypeModeLobby.ChooseLevel;
        Singleton<LoadingManager>.Instance.LoadLevelAsync(1, true, false);
    }

    /// <summary>
    /// Loads scene 2 without touching the level or mode selection, so the same selection is used
    /// again.
    /// </summary>
    private void OnClickBtnReplay()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        Singleton<LoadingManager>.Instance.LoadLevelAsync(2, false, false);
    }

    private void OnClickBtnRank()
    {
        Context.ShowLeaderBoard();
    }

    /// <summary>
    /// Timed reveal: title, star graphic and effect object appear at once. The star animator starts
    /// after 1 s, the group animator at 1.5 s, the score count-up at 1.8 s, and the tutorial checks
    /// at 2.3 s.
    /// </summary>
    private IEnumerator ShowTitleAndStar()
    {
        objTitle.SetActive(true);
        // The star object is picked by index numStarMode - 1, so one star shows the first entry
        // and three stars the third.
        listObjStars[numStarMode - 1].SetActive(true);
        objPhaohoagiay.SetActive(true);
        yield return new WaitForSeconds(1f);
        animatorStar.enabled = true;
        yield return new WaitForSeconds(0.5f);
        aniGroup.enabled = true;
        yield return new WaitForSeconds(0.3f);
        SetStartAniScore(true);
        yield return new WaitForSeconds(0.5f);

        // Both tutorial checks are evaluated, each pointed at the Home button's position and
        // object. isNoBack is cleared only if neither tutorial is shown.
        bool isShowTutUpgradeAir = Singleton<GameManager>.Instance.tutorialController.CheckShowTutUpgradeAircraft(Singleton<GameController>.Instance.mainCam,
            posBtnHome(), objBtnHome(), Vector3.zero, Vector3.one);
        bool isShowTutUpgradeAE = Singleton<GameManager>.Instance.tutorialController.CheckShowTutEquipAE(Singleton<GameController>.Instance.mainCam,
            posBtnHome(), objBtnHome(), Vector3.zero, Vector3.one);

        if (!isShowTutUpgradeAir && !isShowTutUpgradeAE)
        {
            Singleton<GameManager>.Instance.isNoBack = false;
        }
    }

    /// <summary>
    /// The step is one fifteenth of the score, with a minimum of 1, so a score of 7 still advances
    /// by 1 per frame instead of 0.
    /// </summary>
    public void SetStartAniScore(bool isStart)
    {
        amountScore = Mathf.Max(1, Singleton<GameController>.Instance.data.score.Value / ratio);
        isStartAniScore = isStart;
    }

    /// <summary>
    /// Recomputes the step from the current data.coin each time it is called. This lets a count-up
    /// restarted after a reward size itself to the new total.
    /// </summary>
    public void SetStartAniCoin(bool isStart)
    {
        amountCoin = Mathf.Max(1, Singleton<GameController>.Instance.data.coin / ratio);
        isStartAniCoin = isStart;
    }

    /// <summary>
    /// Normal levels use mission entries 0, 2 and 3 for the three slots. Progress is stored by
    /// level, mode and slot index 0 to 2. Each newly completed slot adds a star, credits the
    /// profile, adds the same amount to data.coin for the displayed total, and saves the slot as
    /// done. A slot that was already done shows as unlocked but pays nothing.
    /// </summary>
    private void ShowMissionNormal(TypeMode typeMode)
    {
        listMission[0].SetName(Singleton<GameManager>.Instance.missionMode.listMissionMode[0].name);
        listMission[0].txtCoin.text = Singleton<GameManager>.Instance.missionMode.listMissionMode[0].quantity.ToString();
        bool isCompleteMission = Singleton<PlayerDataManager>.Instance.GetProgesstMissionMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), typeMode, 0);

        // Slot 0 has no condition, so it completes on the first win of this level and mode.
        if (!isCompleteMission)
        {
            numStarMode++;
            isCompleteMission = true;
            Singleton<GameManager>.Instance.profileUser.AddCoin(Singleton<GameManager>.Instance.missionMode.listMissionMode[0].quantity, Analytics.MISSION, false);
            Singleton<GameController>.Instance.data.coin += Singleton<GameManager>.Instance.missionMode.listMissionMode[0].quantity;
            Singleton<PlayerDataManager>.Instance.SaveProgressMissionMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), (TypeMode)Singleton<GameManager>.Instance.profileUser.GetCurrentModeSelect(), 0, true);
        }

        listMission[0].gLock.SetActive(!isCompleteMission);
        listMission[0].gUnlock.SetActive(isCompleteMission);

        listMission[1].SetName(Singleton<GameManager>.Instance.missionMode.listMissionMode[2].name);
        listMission[1].txtCoin.text = Singleton<GameManager>.Instance.missionMode.listMissionMode[2].quantity.ToString();
        isCompleteMission = Singleton<PlayerDataManager>.Instance.GetProgesstMissionMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), typeMode, 1);

        if (!isCompleteMission)
        {
            // Completes when enemies killed reach the mission total; exceeding it also counts.
            if (Singleton<GameController>.Instance.data.numEnemyDie >= Singleton<GameController>.Instance.data.GetTotalEnemyMission())
            {
                numStarMode++;
                isCompleteMission = true;
                Singleton<GameManager>.Instance.profileUser.AddCoin(Singleton<GameManager>.Instance.missionMode.listMissionMode[2].quantity, Analytics.MISSION, false);
                Singleton<GameController>.Instance.data.coin += Singleton<GameManager>.Instance.missionMode.listMissionMode[2].quantity;
                Singleton<PlayerDataManager>.Instance.SaveProgressMissionMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), (TypeMode)Singleton<GameManager>.Instance.profileUser.GetCurrentModeSelect(), 1, true);
            }
        }

        listMission[1].gLock.SetActive(!isCompleteMission);
        listMission[1].gUnlock.SetActive(isCompleteMission);

        listMission[2].SetName(Singleton<GameManager>.Instance.missionMode.listMissionMode[3].name);
        listMission[2].txtCoin.text = Singleton<GameManager>.Instance.missionMode.listMissionMode[3].quantity.ToString();
        isCompleteMission = Singleton<PlayerDataManager>.Instance.GetProgesstMissionMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), typeMode, 2);

        if (!isCompleteMission)
        {
            // Requires every station to be repaired, as an exact match of the two counts.
            if (Singleton<GameController>.Instance.data.numStationsRepared == Singleton<GameController>.Instance.data.numStations)
            {
                numStarMode++;
                isCompleteMission = true;
                Singleton<GameManager>.Instance.profileUser.AddCoin(Singleton<GameManager>.Instance.missionMode.listMissionMode[3].quantity, Analytics.MISSION, false);
                Singleton<GameController>.Instance.data.coin += Singleton<GameManager>.Instance.missionMode.listMissionMode[3].quantity;
                Singleton<PlayerDataManager>.Instance.SaveProgressMissionMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), (TypeMode)Singleton<GameManager>.Instance.profileUser.GetCurrentModeSelect(), 2, true);
            }
        }

        listMission[2].gLock.SetActive(!isCompleteMission);
        listMission[2].gUnlock.SetActive(isCompleteMission);
    }

    /// <summary>
    /// Boss levels use mission entries 1, 4 and 5. The rules match ShowMissionNormal: slot 0 is
    /// granted on the first win, and slots 1 and 2 need a condition.
    /// </summary>
    private void ShowMissionBoss(TypeMode typeMode)
    {
        listMission[0].SetName(Singleton<GameManager>.Instance.missionMode.listMissionMode[1].name);
        listMission[0].txtCoin.text = Singleton<GameManager>.Instance.missionMode.listMissionMode[1].quantity.ToString();
        bool isCompleteMission = Singleton<PlayerDataManager>.Instance.GetProgesstMissionMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), typeMode, 0);

        if (!isCompleteMission)
        {
            numStarMode++;
            isCompleteMission = true;
            Singleton<GameManager>.Instance.profileUser.AddCoin(Singleton<GameManager>.Instance.missionMode.listMissionMode[1].quantity, Analytics.MISSION, false);
            Singleton<GameController>.Instance.data.coin += Singleton<GameManager>.Instance.missionMode.listMissionMode[1].quantity;
            Singleton<PlayerDataManager>.Instance.SaveProgressMissionMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), (TypeMode)Singleton<GameManager>.Instance.profileUser.GetCurrentModeSelect(), 0, true);
        }

        listMission[0].gLock.SetActive(!isCompleteMission);
        listMission[0].gUnlock.SetActive(isCompleteMission);

        listMission[1].SetName(Singleton<GameManager>.Instance.missionMode.listMissionMode[4].name);
        listMission[1].txtCoin.text = Singleton<GameManager>.Instance.missionMode.listMissionMode[4].quantity.ToString();
        isCompleteMission = Singleton<PlayerDataManager>.Instance.GetProgesstMissionMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), typeMode, 1);

        if (!isCompleteMission)
        {
            // Completes when the run lasted 60 seconds or less; exactly 60 still counts.
            if (Singleton<GameController>.Instance.data.timePlay <= 60f)
            {
                numStarMode++;
                isCompleteMission = true;
                Singleton<GameManager>.Instance.profileUser.AddCoin(Singleton<GameManager>.Instance.missionMode.listMissionMode[4].quantity, Analytics.MISSION, false);
                Singleton<GameController>.Instance.data.coin += Singleton<GameManager>.Instance.missionMode.listMissionMode[4].quantity;
                Singleton<PlayerDataManager>.Instance.SaveProgressMissionMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), (TypeMode)Singleton<GameManager>.Instance.profileUser.GetCurrentModeSelect(), 1, true);
            }
        }

        listMission[1].gLock.SetActive(!isCompleteMission);
        listMission[1].gUnlock.SetActive(isCompleteMission);

        listMission[2].SetName(Singleton<GameManager>.Instance.missionMode.listMissionMode[5].name);
        listMission[2].txtCoin.text = Singleton<GameManager>.Instance.missionMode.listMissionMode[5].quantity.ToString();
        isCompleteMission = Singleton<PlayerDataManager>.Instance.GetProgesstMissionMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), typeMode, 2);

        if (!isCompleteMission)
        {
            // Requires the ship to end with full health, as an exact equality of current and max
            // HP.
            if (Singleton<GameController>.Instance.shipController.currentHp == Singleton<GameController>.Instance.shipController.maxHp)
            {
                numStarMode++;
                isCompleteMission = true;
                Singleton<GameManager>.Instance.profileUser.AddCoin(Singleton<GameManager>.Instance.missionMode.listMissionMode[5].quantity, Analytics.MISSION, false);
                Singleton<GameController>.Instance.data.coin += Singleton<GameManager>.Instance.missionMode.listMissionMode[5].quantity;
                Singleton<PlayerDataManager>.Instance.SaveProgressMissionMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), (TypeMode)Singleton<GameManager>.Instance.profileUser.GetCurrentModeSelect(), 2, true);
            }
        }

        listMission[2].gLock.SetActive(!isCompleteMission);
        listMission[2].gUnlock.SetActive(isCompleteMission);
    }

    /// <summary>
    /// Special levels reuse entry 0 and the kill condition for the first two slots, and the
    /// full-health condition from entry 5 for the third.
    /// </summary>
    private void ShowMissionSpecial(TypeMode typeMode)
    {
        listMission[0].SetName(Singleton<GameManager>.Instance.missionMode.listMissionMode[0].name);
        listMission[0].txtCoin.text = Singleton<GameManager>.Instance.missionMode.listMissionMode[0].quantity.ToString();
        bool isCompleteMission = Singleton<PlayerDataManager>.Instance.GetProgesstMissionMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), typeMode, 0);

        if (!isCompleteMission)
        {
            numStarMode++;
            isCompleteMission = true;
            Singleton<GameManager>.Instance.profileUser.AddCoin(Singleton<GameManager>.Instance.missionMode.listMissionMode[0].quantity, Analytics.MISSION, false);
            Singleton<GameController>.Instance.data.coin += Singleton<GameManager>.Instance.missionMode.listMissionMode[0].quantity;
            Singleton<PlayerDataManager>.Instance.SaveProgressMissionMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), (TypeMode)Singleton<GameManager>.Instance.profileUser.GetCurrentModeSelect(), 0, true);
        }

        listMission[0].gLock.SetActive(!isCompleteMission);
        listMission[0].gUnlock.SetActive(isCompleteMission);

        listMission[1].SetName(Singleton<GameManager>.Instance.missionMode.listMissionMode[2].name);
        listMission[1].txtCoin.text = Singleton<GameManager>.Instance.missionMode.listMissionMode[2].quantity.ToString();
        isCompleteMission = Singleton<PlayerDataManager>.Instance.GetProgesstMissionMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), typeMode, 1);

        if (!isCompleteMission)
        {
            if (Singleton<GameController>.Instance.data.numEnemyDie >= Singleton<GameController>.Instance.data.GetTotalEnemyMission())
            {
                numStarMode++;
                isCompleteMission = true;
                Singleton<GameManager>.Instance.profileUser.AddCoin(Singleton<GameManager>.Instance.missionMode.listMissionMode[2].quantity, Analytics.MISSION, false);
                Singleton<GameController>.Instance.data.coin += Singleton<GameManager>.Instance.missionMode.listMissionMode[2].quantity;
                Singleton<PlayerDataManager>.Instance.SaveProgressMissionMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), (TypeMode)Singleton<GameManager>.Instance.profileUser.GetCurrentModeSelect(), 1, true);
            }
        }

        listMission[1].gLock.SetActive(!isCompleteMission);
        listMission[1].gUnlock.SetActive(isCompleteMission);

        listMission[2].SetName(Singleton<GameManager>.Instance.missionMode.listMissionMode[5].name);
        listMission[2].txtCoin.text = Singleton<GameManager>.Instance.missionMode.listMissionMode[5].quantity.ToString();
        isCompleteMission = Singleton<PlayerDataManager>.Instance.GetProgesstMissionMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), typeMode, 2);

        if (!isCompleteMission)
        {
            if (Singleton<GameController>.Instance.shipController.currentHp == Singleton<GameController>.Instance.shipController.maxHp)
            {
                numStarMode++;
                isCompleteMission = true;
                Singleton<GameManager>.Instance.profileUser.AddCoin(Singleton<GameManager>.Instance.missionMode.listMissionMode[5].quantity, Analytics.MISSION, false);
                Singleton<GameController>.Instance.data.coin += Singleton<GameManager>.Instance.missionMode.listMissionMode[5].quantity;
                Singleton<PlayerDataManager>.Instance.SaveProgressMissionMode(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), (TypeMode)Singleton<GameManager>.Instance.profileUser.GetCurrentModeSelect(), 2, true);
            }
        }

        listMission[2].gLock.SetActive(!isCompleteMission);
        listMission[2].gUnlock.SetActive(isCompleteMission);
    }

    /// <summary>
    /// Picks the mission set from the level's position in its zone. A remainder of 0 (the zone's
    /// last level) gives the boss set, 4 gives the special set, and anything else the normal set.
    /// If MaxLevelZone were 7, level 14 would use the boss set and level 11 the special set.
    /// </summary>
    private void ShowInfoMission()
    {
        int levelSelect = Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect();
        int levelSelectInZone = levelSelect % Singleton<GameManager>.Instance.dataPlayer.MaxLevelZone;
        // The daily-quest switch uses GameController.mode, not the profile's mode selection that
        // drives the mission grading above.
        TypeMode currentMode = Singleton<GameController>.Instance.mode;

        if (levelSelectInZone == 0)
        {
            ShowMissionBoss((TypeMode)Singleton<GameManager>.Instance.profileUser.GetCurrentModeSelect());
        }
        else if (levelSelectInZone == 4)
        {
            ShowMissionSpecial((TypeMode)Singleton<GameManager>.Instance.profileUser.GetCurrentModeSelect());
        }
        else
        {
            ShowMissionNormal((TypeMode)Singleton<GameManager>.Instance.profileUser.GetCurrentModeSelect());
        }

        // Only Easy and Normal advance a daily quest, by 1. Other modes advance none.
        switch (currentMode)
        {
            case TypeMode.Easy:
                Singleton<GameManager>.Instance.profileUser.UpdateDailyQuest(TypeDailyQuest.Launch, 1);
                break;
            case TypeMode.Normal:
                Singleton<GameManager>.Instance.profileUser.UpdateDailyQuest(TypeDailyQuest.Finish, 1);
                break;
        }

        // Only these four level numbers advance a progress quest; every other level skips this
        // switch.
        switch (levelSelect)
        {
            case 7:
                Singleton<GameManager>.Instance.profileUser.UpdateProgressQuest(TypeProgressQuest.BigBoss1, 1);
                break;
            case 14:
                Singleton<GameManager>.Instance.profileUser.UpdateProgressQuest(TypeProgressQuest.BigBoss2, 1);
                break;
            case 21:
                Singleton<GameManager>.Instance.profileUser.UpdateProgressQuest(TypeProgressQuest.BigBoss3, 1);
                break;
            case 28:
                Singleton<GameManager>.Instance.profileUser.UpdateProgressQuest(TypeProgressQuest.BigBoss4, 1);
                break;
        }
    }

    /// <summary>
    /// Hides the button and shows its placeholder at once, so it can't be tapped again. The reward
    /// type is recorded before ShowInterstitial on placement 5 receives GameController.OnAdReward
    /// as its reward callback.
    /// </summary>
    void OnClickX2Coin()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        objDisableX2Coin.SetActive(true);
        btnX2Coin.gameObject.SetActive(false);
        Singleton<GameController>.Instance.typeRewardVideoIngame = TypeRewardVideoIngame.X2_Coin;
        SdkManager.Instance.AdsManager.ShowInterstitial(5, null, null, null, Singleton<GameController>.Instance.OnAdReward);
    }

    void OnClickBtnFeedShare()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        Singleton<GameManager>.Instance.facebookController.FeedShare();
    }

    /// <summary>
    /// Delay that starts the coin count-up; ShowAniScore starts it on every frame of the score
    /// count-up.
    /// </summary>
    private IEnumerator SetAniCoin()
    {
        yield return new WaitForSeconds(1.7f);
        SetStartAniCoin(true);
    }

    /// <summary>
    /// Replaces the share button with its placeholder. The share reward goes to both data.coin and
    /// the profile, and the count-up then runs from the old displayed total to the new one.
    /// </summary>
    void FeedShareSuccess(EventShareSuccess data)
    {
        objDisableFeedShare.SetActive(true);
        btnShareFb.gameObject.SetActive(false);
        Singleton<GameController>.Instance.data.coin += Singleton<GameManager>.Instance.dataPlayer.rewardCoinShare;
        Singleton<GameManager>.Instance.profileUser.AddCoin(Singleton<GameManager>.Instance.dataPlayer.rewardCoinShare, "share_win", false);
        SetStartAniCoin(true);
    }

    /// <summary>
    /// Pulses the coin icon each time an item-move animation reports it has finished.
    /// </summary>
    void PlayAniMoveFinish(EventAniItemMoveFinish data)
    {
        PlayAnimationScale(transCoin.gameObject);
    }

    /// <summary>
    /// Scales to 1.2 on x and y over 0.1 s, then back to 1 over 0.05 s; z stays 1 throughout.
    /// SetAutoKill(false) applies to the first tween, which is kept after it completes.
    /// </summary>
    void PlayAnimationScale(GameObject obj)
    {
        obj.transform.DOScale(new Vector3(1.2f, 1.2f, 1f), 0.1f).OnComplete(() =>
        {
            obj.transform.DOScale(Vector3.one, 0.05f);
        }).SetAutoKill(false);
    }

    /// <summary>
    /// Only restarts the coin count-up toward the current data.coin. This handler adds no coins
    /// itself.
    /// </summary>
    void X2CoinVideoSuccess(EventX2CoinSuccess data)
    {
        SetStartAniCoin(true);
    }

    /// <summary>
    /// Gives the tutorial checks the Home button's world position.
    /// </summary>
    Vector3 posBtnHome()
    {
        return btnHome.transform.position;
    }

    GameObject objBtnHome()
    {
        return btnHome.gameObject;
    }
}
