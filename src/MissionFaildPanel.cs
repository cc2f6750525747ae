/*
 * Runs the defeat screen. Show records the loss, saves the better of the best and current score,
 * credits the run's coins and picks which buttons and sale packs to show. The score and coin
 * counters then count up in Update once SetStartAniScore or SetStartAniCoin is called, each
 * stepping a tenth of its target per frame. Share and rewarded-video results arrive as events
 * registered in OnEnableCanvas, and each restarts the coin counter.
 */
using System.Collections;
using System.Collections.Generic;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

/// <summary>
/// Panel show when player fail to a level
/// </summary>
public class MissionFaildPanel : UICanvas
{
    [SerializeField] private GameObject fx;
    [SerializeField] private Button btnReplay;
    [SerializeField] private Button btnHome;
    [SerializeField] private Button btnLevelMap;
    [SerializeField] private Button btnWatchVideo;
    [SerializeField] private Button btnShareFb;
    [SerializeField] private Button btnRank;
    [SerializeField] private Text txtBestScore;
    [SerializeField] private Text txtCurrentScore;
    [SerializeField] private Text txtCurrentCoin;
    [SerializeField] private SkullMissionFaild skull;
    [SerializeField] private GameObject objDisableX2Coin;
    [SerializeField] private GameObject objDisableShare;
    [SerializeField] private GameObject objNotiUpgrade;

    private bool isStartAniScore;
    private int countScore;
    private int amountScore;

    private int amountCoin;
    private int tmpCoin;
    private bool isStartAniCoin;

    private int bestScore;
    /// <summary>
    /// Divisor for the counting animations: each frame adds target / ratio, so a count finishes in
    /// about ratio frames.
    /// </summary>
    private int ratio = 10;



    [SerializeField] private InfoPackSale[] btnSales;
    [SerializeField] private GameObject objTextPurchase;
    private int typePackPurchased;

    [SerializeField] private GameObject objX2Coins;


    [SerializeField] private IdPackIap[] arrPack1;
    [SerializeField] private IdPackIap[] arrPack2;
    [SerializeField] private IdPackIap[] arrPack3;
    [SerializeField] private IdPackIap[] arrPack4;
    [SerializeField] private IdPackIap[] arrPack5;
    [SerializeField] private IdPackIap[] arrPack6;

    private void Start()
    {
        btnReplay.onClick.AddListener(OnClickReplay);
        btnHome.onClick.AddListener(OnClickGoHome);
        btnLevelMap.onClick.AddListener(OnClickGoLevelMap);
        btnShareFb.onClick.AddListener(OnClickShareFb);
        btnWatchVideo.onClick.AddListener(OnClickBtnWatchVideo);
        objDisableShare.SetActive(false);
        btnRank.onClick.AddListener(OnClickBtnRank);

        // This runs once in Start, so in Endless mode the double-coin object stays hidden for the
        // life of the panel.
        if(Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.Endless)
        {
            objX2Coins.SetActive(false);
        }
    }

    public void CheckButtonSalePack(bool isBuySuccessedPack = false)
    {
        for (int i = 0; i < btnSales.Length; i++)
        {
            btnSales[i].Hide();
        }

        IdPackIap[] listAvaibleBtnPackSale;

        // The reached zone plus one picks the list: 1 and 2 use arrPack1, 3 to 6 use arrPack2 to
        // arrPack5, and anything else uses arrPack6.
        switch (Helper.CurrentZoneReached() + 1)
        {
            case 1:
            case 2:
                listAvaibleBtnPackSale = GetIDPackSale(arrPack1);
                break;
            case 3:
                listAvaibleBtnPackSale = GetIDPackSale(arrPack2);
                break;
            case 4:
                listAvaibleBtnPackSale = GetIDPackSale(arrPack3);
                break;
            case 5:
                listAvaibleBtnPackSale = GetIDPackSale(arrPack4);
                break;
            case 6:
                listAvaibleBtnPackSale = GetIDPackSale(arrPack5);
                break;
            default:
                listAvaibleBtnPackSale = GetIDPackSale(arrPack6);
                break;
        }

        // GetIDPackSale always returns three entries, so btnSales must hold at least three
        // buttons.
        for (int i = 0; i < listAvaibleBtnPackSale.Length; i++)
        {
            btnSales[i].Show(listAvaibleBtnPackSale[i]);
        }
    }

    /// <summary>
    /// Walks the zone list in order and keeps the first three packs that are not yet bought and
    /// that both Helper checks allow. The result is prefilled with DarkBat, Ocean and Rocket, so
    /// slots the walk does not fill keep those packs; for example, one match gives that pack
    /// followed by Ocean and Rocket.
    /// </summary>
    private IdPackIap[] GetIDPackSale(IdPackIap[] arrPack)
    {
        IdPackIap[] arrTmp = new IdPackIap[3] { IdPackIap.DarkBat_Pack, IdPackIap.Ocean_Pack, IdPackIap.Rocket_Pack };

        int t = 0;
        for (int i = 0; i < arrPack.Length; i++)
        {
            if (!Singleton<PlayerDataManager>.Instance.GetPurchaseSuccessPack((int)arrPack[i]) && Helper.isShowPack(arrPack[i]) && Helper.isShowPackCanBuyNow(arrPack[i]))
            {
                arrTmp[t] = arrPack[i];
                t++;
                // Stops after the third match, since the result has only three slots.
                if (t > 2)
                {
                    break;
                }
            }
        }


        return arrTmp;
    }

    public void CheckPurchaseSuccessed(int pack)
    {
        typePackPurchased = pack;
        CheckButtonSalePack(true);
    }

    /// <summary>
    /// Listeners added here are removed in OnDestroy, not when the canvas is disabled.
    /// </summary>
    public override void OnEnableCanvas()
    {
        base.OnEnableCanvas();
        EventManager.Instance.AddListener<EventShareSuccess>(FeedShareSuccess);
        EventManager.Instance.AddListener<EventX2CoinSuccess>(X2CoinVideoSuccess);
    }

    private void OnDestroy()
    {
        EventManager.Instance.RemoveListener<EventShareSuccess>(FeedShareSuccess);
        EventManager.Instance.RemoveListener<EventX2CoinSuccess>(X2CoinVideoSuccess);
    }

    public override void Show(bool _isShown, bool isShowAnimation = false)
    {
        base.Show(_isShown, isShowAnimation);

        // All setup runs only when the panel is being shown; hiding it just passes through to the
        // base.
        if (isShow)
        {
            Analytics.SetUserProperty("current_level_lose", Singleton<PlayerDataManager>.Instance.GetLevelReached().ToString());
            // The skull appears one second after the panel opens, measured in scaled time.
            StartCoroutine(WaitShowStar());
            SetInfo();
            CheckButtonSalePack();

            fx.SetActive(true);
        }
    }

    protected override void Update()
    {
        base.Update();
        ShowAniScore();
        ShowAniCoin();
    }

    /// <summary>
    /// Replay loads scene index 2, while home and level map both load index 1 and differ only in
    /// the typeModeLobby set beforehand.
    /// </summary>
    private void OnClickReplay()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        Singleton<LoadingManager>.Instance.LoadLevelAsync(2);
    }

    private void OnClickGoHome()
    {
        Singleton<GameManager>.Instance.typeModeLobby = TypeModeLobby.UpgradeShip;
        Singleton<LoadingManager>.Instance.LoadLevelAsync(1, true);
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }

    private void OnClickGoLevelMap()
    {
        Singleton<GameManager>.Instance.typeModeLobby = TypeModeLobby.ChooseLevel;
        Singleton<LoadingManager>.Instance.LoadLevelAsync(1, true);
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }

    /// <summary>
    /// Every call counts one more loss for the selected level and credits the run's coins, so it
    /// must run once per defeat; Show calls it each time the panel opens.
    /// </summary>
    private void SetInfo()
    {
        Singleton<PlayerDataManager>.Instance.SetNumLose(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), Singleton<PlayerDataManager>.Instance.GetNumLose(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect()) + 1);
        bestScore = Singleton<PlayerDataManager>.Instance.GetBestScore((byte)Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect());
        // Keeps the higher of the stored best and this run's score and writes it back, so the best
        // never decreases; for example, stored 500 and run 620 saves 620.
        bestScore = bestScore > Singleton<GameController>.Instance.data.score.Value ? bestScore : Singleton<GameController>.Instance.data.score.Value;
        Singleton<PlayerDataManager>.Instance.SaveBestScore((byte)Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect(), bestScore);
        txtBestScore.text = bestScore.ToString();
        // The score text starts at 0 and ShowAniScore counts it up later, while the coin text
        // shows the full amount at once.
        txtCurrentScore.text = "0";
        txtCurrentCoin.text = string.Format("+{0}", Singleton<GameController>.Instance.data.coin);
        // tmpCoin starts at the credited amount, so a later coin animation counts up only across
        // coins added after this point.
        tmpCoin = Singleton<GameController>.Instance.data.coin;
        Singleton<GameManager>.Instance.profileUser.AddCoin(Singleton<GameController>.Instance.data.coin, Analytics.LOSE);

        // The double-coin video is offered only when interstitial 5 is loaded and the run scored
        // something; otherwise the disabled overlay replaces the button.
        if (AlroRex.Sdk.Services.Manager.SdkManager.Instance.AdsManager.IsInterstitialLoaded(5) && Singleton<GameController>.Instance.data.score.Value != 0)
        {
            objDisableX2Coin.SetActive(false);
            btnWatchVideo.gameObject.SetActive(true);
        }
        else
        {
            objDisableX2Coin.SetActive(true);
            btnWatchVideo.gameObject.SetActive(false);
        }

        if(Helper.IsShowNotiUpgradeShip())
        {
            objNotiUpgrade.SetActive(true);
        } else
        {
            objNotiUpgrade.SetActive(false);
        }

        if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.Endless)
        {
            Singleton<GameManager>.Instance.endlessModeController.RestartEndlessMode();
        }

        // A skin id above 0 earns an extra tenth of the run's coins, truncated. For example, 55
        // coins gives 5 more, so data.coin becomes 60 while tmpCoin stays 55, and a later coin
        // animation shows the bonus.
        if (Singleton<GameController>.Instance.shipController.idSkin > 0)
        {
            Singleton<GameManager>.Instance.profileUser.AddCoin((int)(Singleton<GameController>.Instance.data.coin * 0.1f), "skin_ship");
            Singleton<GameController>.Instance.data.coin += (int)(Singleton<GameController>.Instance.data.coin * 0.1f);
        }

        Analytics.LogEndGameLose(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), Singleton<GameManager>.Instance.profileUser.GetCurrentModeSelect());
    }

    /// <summary>
    /// Each frame adds amountScore and clamps at the run's score; a score of 237 steps by 23 and
    /// lands on 237 in the eleventh frame.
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
            }
            txtCurrentScore.text = countScore.ToString();
        }
    }

    private IEnumerator WaitShowStar()
    {
        yield return new WaitForSeconds(1f);
        skull.gameObject.SetActive(true);
    }

    private void PostScore()
    {
        if (bestScore < Singleton<GameController>.Instance.data.score.Value)
        {

        }

    }

    public void SetStartAniScore(bool isStart)
    {
        // At least one point per frame, so a score below 10 still finishes.
        amountScore = Mathf.Max(1, Singleton<GameController>.Instance.data.score.Value / ratio);
        isStartAniScore = isStart;
    }

    /// <summary>
    /// Reads the current data.coin, so calling it after coins are added makes the step a tenth of
    /// the new total. For example, 60 coins steps by 6, and under 10 coins steps by 1.
    /// </summary>
    public void SetStartAniCoin(bool isStart)
    {
        amountCoin = Singleton<GameController>.Instance.data.coin / ratio;
        if (amountCoin == 0)
        {
            amountCoin = 1;
        }
        isStartAniCoin = isStart;
    }

    /// <summary>
    /// Counts tmpCoin toward data.coin and clamps there; because tmpCoin already holds the earlier
    /// total, only newly added coins are animated.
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
            txtCurrentCoin.text = string.Format("+{0}", tmpCoin);
        }
    }

    private void OnClickShareFb()
    {
        Singleton<GameManager>.Instance.facebookController.FeedShare();
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }

    private void OnClickBtnWatchVideo()
    {
        objDisableX2Coin.SetActive(true);
        // The reward type is set before the ad is shown, so it is already in place when OnAdReward
        // is handed to the ad call.
        Singleton<GameController>.Instance.typeRewardVideoIngame = TypeRewardVideoIngame.X2_Coin;
        AlroRex.Sdk.Services.Manager.SdkManager.Instance.AdsManager.ShowInterstitial(5, onAdsClosed: null, onAdClicked: null, onAdNotLoaded: null, Singleton<GameController>.Instance.OnAdReward);
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }

    private void OnClickBtnRank()
    {
        Context.ShowLeaderBoard();
    }

    /// <summary>
    /// After a successful share, hides the share button, credits the share reward to both the run's
    /// coin count and the profile, then animates the added coins.
    /// </summary>
    private void FeedShareSuccess(EventShareSuccess data)
    {
        objDisableShare.SetActive(true);
        btnShareFb.gameObject.SetActive(false);
        Singleton<GameController>.Instance.data.coin += Singleton<GameManager>.Instance.dataPlayer.rewardCoinShare;
        Singleton<GameManager>.Instance.profileUser.AddCoin(Singleton<GameManager>.Instance.dataPlayer.rewardCoinShare, "share_lose");
        SetStartAniCoin(true);
    }

    /// <summary>
    /// Only restarts the coin counter from tmpCoin up to the current data.coin; no coins are
    /// credited here.
    /// </summary>
    private void X2CoinVideoSuccess(EventX2CoinSuccess data)
    {
        SetStartAniCoin(true);
    }
}
