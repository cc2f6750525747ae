/*
 * Variant of the revive offer that also shows how far the player got in the zone. Init runs the
 * base setup, then resets a fill bar and a flag, and Update grows both toward the completion
 * percentage. Closing and paying hide the percent panel instead of the base one, and the video
 * path is the base one unchanged.
 */
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

public class NeedBackupPanel2 : NeedBackupPanel
{
    [SerializeField] private Image imgProcessComplete;
    [SerializeField] private RectTransform transFlag;

    private float processComplete;
    private float anchoredPositionX;

    private float maxX = 400;

    private float tmpX;
    private float tmpProcess;
    private Vector3 v3Tmp = Vector3.zero;
    /// <summary>
    /// isRunAni gates ShowAnimation; Init turns it on, and it turns off once the fill and the flag
    /// both reach their targets.
    /// </summary>
    private bool isRunAni;

    [SerializeField] private Text txtGirlShow;

    /// <summary>
    /// These register this class's own private handler, since the base class's handler is private.
    /// </summary>
    public override void OnEnableCanvas()
    {
        EventManager.Instance.AddListener<EventCloseNoEnternet>(OnClosePopupNoEnternet);
    }

    public override void OnDisableCanvas()
    {
        EventManager.Instance.RemoveListener<EventCloseNoEnternet>(OnClosePopupNoEnternet);
    }

    protected override void Init()
    {
        base.Init();
        processComplete = Singleton<GameController>.Instance.PercentPlayerCompleteZone() / 100f;
        // The percentage becomes a fill fraction and a flag offset out of maxX; 60 gives a fill of
        // 0.6 and an x of 240.
        anchoredPositionX = Singleton<GameController>.Instance.PercentPlayerCompleteZone() * maxX / 100f;
        v3Tmp.x = 0;
        tmpProcess = 0;
        tmpX = 0;
        imgProcessComplete.fillAmount = tmpProcess;
        // Writing the Vector3 to anchoredPosition keeps only x and y, so the flag starts at (0,
        // 0).
        transFlag.anchoredPosition = v3Tmp;
        isRunAni = true;

        // From 70 percent on, the second label is shown.
        if (Singleton<GameController>.Instance.PercentPlayerCompleteZone() >= 70)
        {
            txtGirlShow.text = Localization.Get("lb_backup_2");
        }
        else
        {
            txtGirlShow.text = Localization.Get("lb_backup_1");
        }
    }

    protected override void Update()
    {
        base.Update();
        ShowAnimation();
    }

    /// <summary>
    /// The fill grows by 1 per second and the flag by maxX units per second, so both reach their
    /// targets together after processComplete seconds; at 60 percent that is 0.6 s. The animation
    /// ends only when both are clamped.
    /// </summary>
    private void ShowAnimation()
    {
        if (!isRunAni)
        {
            return;
        }
        tmpProcess += Time.deltaTime;
        if (tmpProcess >= processComplete)
        {
            tmpProcess = processComplete;
        }
        imgProcessComplete.fillAmount = tmpProcess;
        tmpX += maxX * Time.deltaTime;
        if (tmpX >= anchoredPositionX)
        {
            tmpX = anchoredPositionX;
        }
        v3Tmp.x = tmpX;
        transFlag.anchoredPosition = v3Tmp;

        if (tmpProcess >= processComplete && tmpX >= anchoredPositionX)
        {
            isRunAni = false;
        }
    }

    /// <summary>
    /// Same as the base close, except it hides the percent panel.
    /// </summary>
    public override void OnClosePanel()
    {
        SetStopCountTime(true);
        Singleton<GameController>.Instance.uiController.ShowNeedBackupPercentPanel(false);
        Singleton<GameController>.Instance.isVictory = false;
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

    /// <summary>
    /// Same purchase flow as the base, but without the base's remaining-time check, and it hides
    /// the percent panel on success.
    /// </summary>
    protected override void OnClickContinueByDiamond()
    {
        if (Singleton<GameManager>.Instance.profileUser.GetDiamond() >= ServerConfigManager.Instance.Config.genaralConfig.spawn[Singleton<GameController>.Instance.numberBackup])
        {
            Singleton<GameManager>.Instance.profileUser.AddDiamond(-ServerConfigManager.Instance.Config.genaralConfig.spawn[Singleton<GameController>.Instance.numberBackup], "respawn_" + Singleton<GameController>.Instance.numberBackup);
            Singleton<GameController>.Instance.isReviveByDiamond = true;
            Singleton<GameController>.Instance.isDisableVideo = true;
            Singleton<GameController>.Instance.numberBackup += 1;

            if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.Endless)
            {
                Singleton<PlayerDataManager>.Instance.SetNumberBackupEndless(Singleton<GameController>.Instance.numberBackup);
            }

            Singleton<GameController>.Instance.uiController.ShowNeedBackupPercentPanel(false);
            Singleton<GameController>.Instance.fsmController.ChangeState(GameState.PrepareRevive);
        }
        else
        {
            int diamondBuy = ServerConfigManager.Instance.Config.genaralConfig.spawn[Singleton<GameController>.Instance.numberBackup] - Singleton<GameManager>.Instance.profileUser.GetDiamond();
            Singleton<GameController>.Instance.uiController.ShowNotEnoughDiamondsPanel(true, diamondBuy);
        }
        SetStopCountTime(true);

        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }

    protected override void OnClickContinueByVideo()
    {
        base.OnClickContinueByVideo();
    }

    private void OnClosePopupNoEnternet(EventCloseNoEnternet data)
    {
        SetStopCountTime(false);
    }
}
