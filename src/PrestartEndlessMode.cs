/*
 * Pre-game panel for endless mode. On show it turns the total endless play time into claimable
 * milestones, a gift progress fill and booster setups. It also starts a countdown to local
 * midnight. Update ticks the countdown once per unscaled second while the panel is visible. At
 * zero it resets the daily rewards and rebuilds the panel. Play checks the level requirement and a
 * saved point before loading the endless scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PrestartEndlessMode : UICanvas
{
    [SerializeField] private List<ElementRewardEndless> listElementRewardEndless = new List<ElementRewardEndless>();
    public List<Sprite> listSpriteEpic = new List<Sprite>();

    [SerializeField] private Text txtTimeCollected;
    [SerializeField] private Button btnPlay;
    [SerializeField] private Button btnback;

    private TimeSpan timeSpan;
    [SerializeField] Image imgPercentReciveGift;
    bool isInitReward;

    public List<ElementBoosterModeBoss> listElementBoosters;

    [SerializeField] Text txtResetTime;

    /// <summary>
    /// Countdown state: isCoutdown enables ticking, totalTimeReset holds the seconds left and _time
    /// accumulates frame time toward the next whole second.
    /// </summary>
    private bool isCoutdown;
    private float totalTimeReset;
    private float _time;

    private TimeSpan timeSpanCountDown;

    // Start is called before the first frame update
    void Start()
    {
        btnPlay.onClick.AddListener(OnClickBtnPlay);
        btnback.onClick.AddListener(OnClickBtnBack);
    }

    void InitElementReward()
    {
        for (int i = 0; i < listElementRewardEndless.Count; i++)
        {
            listElementRewardEndless[i].Init(this);
        }
    }

    public override void Show(bool _isShown, bool isShowAnimation = false)
    {
        base.Show(_isShown, isShowAnimation);

        if (isShow)
        {
            // Reward elements get their back-reference only once, on the first show.
            if (!isInitReward)
            {
                isInitReward = true;
                InitElementReward();
            }
            SetWhenShow();
        }
    }

    private void SetInfo()
    {
        // timePlayEndless is in seconds; 5400 gives 1 hour 30 and is formatted without seconds.
        timeSpan = TimeSpan.FromSeconds(Singleton<GameManager>.Instance.endlessModeController.timePlayEndless);
        txtTimeCollected.text = Helper.FormatTimeIgnorSecond(timeSpan.Hours, timeSpan.Minutes);
        int totalCountTimeReward = 0;
        for (int i = 0, count = listElementRewardEndless.Count; i < count; i++)
        {
            // Element i is compared with config entry i's timeClaim in minutes, so the config
            // needs at least as many entries as there are elements.
            bool isCanClaim = timeSpan.TotalMinutes >= Singleton<GameManager>.Instance.endlessModeController. dataReward.listDataRewardEndless[i].timeClaim;
            listElementRewardEndless[i].SetInfo(i, isCanClaim);
            if (isCanClaim)
            {
                totalCountTimeReward++;
            }
        }

        float totalFillAmountGiftEndless = 0;
        // Maps the number of reached milestones to a fixed fill; for example, 3 gives 0.508, and
        // any count above 5 fills completely.
        switch (totalCountTimeReward)
        {
            case 0:
                totalFillAmountGiftEndless = 0;
                break;
            case 1:       
                totalFillAmountGiftEndless = 0.018f;
                break;
            case 2:
                totalFillAmountGiftEndless = 0.286f;
                break;
            case 3:
                totalFillAmountGiftEndless = 0.508f;
                break;

            case 4:
                totalFillAmountGiftEndless = 0.727f;
                break;

            case 5:
                totalFillAmountGiftEndless = 1.0f;
                break;

            default:
                totalFillAmountGiftEndless = 1.0f;
                break;
        }

        imgPercentReciveGift.fillAmount = totalFillAmountGiftEndless;

        for (int i = 0; i < listElementBoosters.Count; i++)
        {
            listElementBoosters[i].Setup();
        }

        // The countdown is cleared here; SetWhenShow re-arms it right after through
        // CheckTotalTimeReset.
        isCoutdown = false;
        totalTimeReset = 0;
        _time = 0;
    }

    private void SetWhenShow()
    {
        SetInfo();
        CheckTotalTimeReset();
    }

    protected override void Update()
    {
        base.Update();

        // No ticking while hidden; the next show recomputes the remaining time from the clock.
        if (!isShow || !isCoutdown)
            return;

        // Unscaled time keeps the countdown running when Time.timeScale is 0.
        _time += Time.unscaledDeltaTime;
        if(_time >= 1.0f)
        {
            // Exactly one second is taken per tick and _time is reset to 0, so any time past 1.0
            // in that frame is dropped.
            totalTimeReset--;
            if(totalTimeReset <= 0)
            {
                totalTimeReset = 0;
                // At midnight the daily rewards are reset, and SetWhenShow rebuilds the panel and
                // starts a fresh countdown.
                Singleton<GameManager>.Instance.endlessModeController.ResetRewardNewDay();
                SetWhenShow();
            }
            timeSpanCountDown = TimeSpan.FromSeconds(totalTimeReset);
            txtResetTime.text = Helper.FormatTime(timeSpanCountDown.Hours, timeSpanCountDown.Minutes, timeSpanCountDown.Seconds);
            _time = 0;
        }
    }

    private void OnClickBtnPlay()
    {
        int levelRecahed = Singleton<PlayerDataManager>.Instance.GetLevelReached();
        // Players at level 5 or below get the unlock notice instead of a game.
        if (levelRecahed <= 5)
        {
            DialogAttentionController.Instance.ShowDialog(TypeTitlePopup.Attention, TypeContentPopup.UnlockEndless, TypeButtonPopup.Blue, 99);
            return;
        }

        // With a saved point, the dialog offers to continue it or to restart; otherwise a restart
        // runs directly.
        if (Singleton<PlayerDataManager>.Instance.IsSavePointEndless())
        {
            SingletonUIPopup<DialogBehaviour>.Instance.ShowDialog(
                TypeTitlePopup.Attention,
                TypeContentPopup.SavePointEndless,
                ContinusSavePointEndlessMode,
                RestartEndlessMode,  
                Localization.Get("btn_yes"),
                Localization.Get("btn_restart"), 
                TypeButtonPopup.Orange,
                TypeButtonPopup.Green
                );
        }  
        else
        {
            RestartEndlessMode();
        }      
    }

    private void OnClickBtnBack()
    {
        Singleton<UIMainMenuController>.Instance.uiEndless.ShowPrestartEndlessPanel(false);
    }

    private void RestartEndlessMode()
    {
        Analytics.LogGameEndless();
        Singleton<GameManager>.Instance.endlessModeController.RestartEndlessMode();
        // Both paths log the start and load scene index 2.
        Singleton<LoadingManager>.Instance.LoadLevelAsync(2, false, false);
    }

    private void ContinusSavePointEndlessMode()
    {
        Analytics.LogGameEndless();
        Singleton<GameManager>.Instance.endlessModeController.ContinusSavePointEndlessMode();
        Singleton<LoadingManager>.Instance.LoadLevelAsync(2, false, false);
    }

    public void SetupEpicClaimed(int indexEpic)
    {
        // Called after a milestone is claimed, so that element refreshes without rebuilding the
        // whole panel.
        listElementRewardEndless[indexEpic].SetInfo(indexEpic, true);
    }

    private void CheckTotalTimeReset()
    {
        DateTime now = System.DateTime.Now;
        var today = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);

        long elapsedTicks = now.Ticks - today.Ticks;
        TimeSpan maxTotalEndLessTime = new TimeSpan(elapsedTicks);
        double timeCurret = maxTotalEndLessTime.TotalSeconds;
        // Seconds left until local midnight: at 18:00, 64800 seconds have passed, leaving 86400
        // minus 64800, which is 21600.
        totalTimeReset = 86400f - (float)timeCurret;
        isCoutdown = true;
    }
}
