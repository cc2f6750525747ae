/*
 * Offers a revive after the player dies, with a countdown that closes the panel by itself. Init
 * resets the timer and labels, each CheckTimeShowPanel call ticks the timer, and the diamond and
 * video buttons pause it. isClosed is the shared pause flag; other panels resume it through
 * SetStopCountTime(false) when a no-internet dialog or the diamond shop closes. Closing without a
 * revive opens the call-for-backup panel, or ends the game once isCallback is set.
 */
using System.Collections;
using System.Collections.Generic;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

public class NeedBackupPanel : UICanvas
{
    [SerializeField] private Button btnClose;
    [SerializeField] private Button btnContinueDiamond;
    [SerializeField] private Text txtNumberDiamond;
    [SerializeField] private Button btnContinueVideo;
    [SerializeField] private Text txtTime;
    [SerializeField] private Text txtRemainBackup;
    [SerializeField] private GameObject objDisableVideo;

    private float timeShow;
    private bool isClosed;

    private void Start()
    {
        btnClose.onClick.AddListener(OnClosePanel);
        btnContinueDiamond.onClick.AddListener(OnClickContinueByDiamond);
        btnContinueVideo.onClick.AddListener(OnClickContinueByVideo);
    }

    public override void OnEnableCanvas()
    {
        EventManager.Instance.AddListener<EventCloseNoEnternet>(OnClosePopupNoEnternet);
    }

    public override void OnDisableCanvas()
    {
        EventManager.Instance.RemoveListener<EventCloseNoEnternet>(OnClosePopupNoEnternet);
    }

    public override void Show(bool _isShown, bool isShowAnimation = false)
    {
        base.Show(_isShown, isShowAnimation);

        if (_isShown)
        {
            Init();
        }
    }

    /// <summary>
    /// numberBackup, the revives used so far, indexes the server spawn price list, so it must stay
    /// below that list's length. The remaining label shows maxBackup - numberBackup: 3 max and 1
    /// used shows 2/3.
    /// </summary>
    protected virtual void Init()
    {
        objDisableVideo.SetActive(false);
        timeShow = Singleton<GameManager>.Instance.dataUI.timeBackup;
        txtTime.text = ((int)timeShow).ToString();
        SetStopCountTime(false);

        // The video button is hidden when video is disabled for this run or interstitial 5 is not
        // loaded.
        if (Singleton<GameController>.Instance.isDisableVideo || !AlroRex.Sdk.Services.Manager.SdkManager.Instance.AdsManager.IsInterstitialLoaded(5))
        {
            objDisableVideo.SetActive(true);
            btnContinueVideo.gameObject.SetActive(false);
        }
        else
        {
            btnContinueVideo.gameObject.SetActive(true);
        }

        txtRemainBackup.text = string.Format("{0}/{1}", Singleton<GameManager>.Instance.dataUI.maxBackup - Singleton<GameController>.Instance.numberBackup, Singleton<GameManager>.Instance.dataUI.maxBackup);
        txtNumberDiamond.text = string.Format("{0}", ServerConfigManager.Instance.Config.genaralConfig.spawn[Singleton<GameController>.Instance.numberBackup]);
    }

    /// <summary>
    /// Each call subtracts Time.deltaTime unless the timer is paused or already at 1. The timer
    /// stops at 1 rather than 0 and closes the panel there, so the truncated number counts from
    /// timeBackup down to 1; at 1.7 seconds the video overlay appears.
    /// </summary>
    public void CheckTimeShowPanel()
    {
        if (timeShow <= 1 || IsStopCountTime())
        {
            return;
        }
        timeShow -= Time.deltaTime;
        if (timeShow <= 1.7f && !objDisableVideo.activeSelf)
        {
            objDisableVideo.SetActive(true);
        }
        if (timeShow <= 1)
        {
            timeShow = 1;
            OnClosePanel();
        }
        txtTime.text = string.Format("{0}", (int)timeShow);
    }

    public virtual void OnClosePanel()
    {
        SetStopCountTime(true);
        Singleton<GameController>.Instance.uiController.ShowNeedBackupPanel(false);
        Singleton<GameController>.Instance.isVictory = false;
        // Without an earlier callback the player gets the call-for-backup panel; with one, the
        // game ends.
        if (!Singleton<GameController>.Instance.isCallback)
        {
            Singleton<GameController>.Instance.uiController.ShowCallForBackupPanel(true);
        }
        else
        {
            Singleton<GameController>.Instance.GameOver();
        }
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }

    protected virtual void OnClickContinueByDiamond()
    {
        // Clicks in the last 1.3 seconds are ignored, as the timer is about to close the panel.
        if (timeShow <= 1.3f)
        {
            return;
        }
        if (Singleton<GameManager>.Instance.profileUser.GetDiamond() >= ServerConfigManager.Instance.Config.genaralConfig.spawn[Singleton<GameController>.Instance.numberBackup])
        {
            // The spend is logged with the count before the increment, and numberBackup then moves
            // on, so the next offer uses the next price.
            Singleton<GameManager>.Instance.profileUser.AddDiamond(-ServerConfigManager.Instance.Config.genaralConfig.spawn[Singleton<GameController>.Instance.numberBackup], "respawn_" + Singleton<GameController>.Instance.numberBackup);
            Singleton<GameController>.Instance.isReviveByDiamond = true;
            // Paying with diamonds sets isDisableVideo, which Init checks to hide the video option
            // on later offers.
            Singleton<GameController>.Instance.isDisableVideo = true;
            Singleton<GameController>.Instance.numberBackup += 1;

            if(Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.Endless)
            {
                Singleton<PlayerDataManager>.Instance.SetNumberBackupEndless(Singleton<GameController>.Instance.numberBackup);
            }

            Singleton<GameController>.Instance.uiController.ShowNeedBackupPanel(false);
            Singleton<GameController>.Instance.fsmController.ChangeState(GameState.PrepareRevive);
        }
        else
        {
            // The shortfall goes to the shop panel: a price of 20 with 12 diamonds opens it for 8.
            int diamondBuy = ServerConfigManager.Instance.Config.genaralConfig.spawn[Singleton<GameController>.Instance.numberBackup] - Singleton<GameManager>.Instance.profileUser.GetDiamond();
            Singleton<GameController>.Instance.uiController.ShowNotEnoughDiamondsPanel(true, diamondBuy);
        }
        // The countdown stays paused in both branches; the diamond shop's close resumes it.
        SetStopCountTime(true);
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }

    protected virtual void OnClickContinueByVideo()
    {
        // Video clicks are ignored when 1.5 seconds or less remain.
        if (timeShow <= 1.5f)
        {
            return;
        }
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        SetStopCountTime(true);
        objDisableVideo.SetActive(true);

        // With no connection, the countdown stays paused until the error dialog's close event
        // reaches OnClosePopupNoEnternet.
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            SingletonUIPopup<DialogBehaviour>.Instance.ShowDialog(TypeTitlePopup.Error, TypeContentPopup.Network, TypeButtonPopup.Blue, 99);
            return;
        }
  
        if (Singleton<GameController>.Instance.numberBackup == 0)
        {
            Singleton<GameController>.Instance.isWatchVideoFirst = true;
        }

        Singleton<GameController>.Instance.typeRewardVideoIngame = TypeRewardVideoIngame.Rivive;
        // The lambda passed as the second callback restarts the countdown.
        AlroRex.Sdk.Services.Manager.SdkManager.Instance.AdsManager.ShowInterstitial(5, onAdsClosed: null, () => SetStopCountTime(false), onAdNotLoaded: null, Singleton<GameController>.Instance.OnAdReward);
    }

    public void SetStopCountTime(bool isStop)
    {
        isClosed = isStop;
    }

    protected bool IsStopCountTime()
    {
        return isClosed;
    }

    private IEnumerator test()
    {
        yield return StartCoroutine(Helper.WaitForRealSeconds(2f));
        Time.timeScale = 1;
        yield return StartCoroutine(Helper.WaitForRealSeconds(0.5f));

        Singleton<GameController>.Instance.Rivive();
    }

    private void OnClosePopupNoEnternet(EventCloseNoEnternet data)
    {
        SetStopCountTime(false);
    }
}
