/*
 * Popup listing the online rewards. It refreshes every slot when shown. While open, once per
 * second it updates the played-time label and refreshes any of the five rewards whose threshold
 * has passed but is not yet claimed. On close it resets the rewards if at least a day has passed
 * since login, then stores whether every reward is now claimed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OnlineRewardPanel : UIPopup
{
    [SerializeField] private List<ElementOnlineReward> listElementOnlineReward;
    [SerializeField] private Text txtTimeCount;

    private DateTime dateTimeLogin;
    private DateTime dateTimeNow;

    /// <summary>
    /// Seconds collected toward the next once-per-second refresh.
    /// </summary>
    private float _time;
    private TimeSpan timeSpan;

    [SerializeField] private Button btnClose;

    private bool isShowNoti = false;

    // Start is called before the first frame update
    void Start()
    {
        btnClose.onClick.AddListener(OnClickClose);
    }

    public override void Show(bool _isShown, bool isShowAnimation = false)
    {
        base.Show(_isShown, isShowAnimation);
        if (isShow)
        {
            Init();
        }
    }

    public void Init()
    {
        // Starting at 1 makes the first Update refresh right away instead of after a second.
        _time = 1f;
        isShowNoti = false;
        SetupAllElementReward();
    }

    protected override void Update()
    {
        if (!isShow) return;
        
        TimeCountDownReward();
    }

    void TimeCountDownReward()
    {
        // Once every reward is recorded as claimed, the timer label stops updating.
        if (Singleton<GameManager>.Instance.isClaimedAllReward) return;

        _time += Time.unscaledDeltaTime;
        
        // Any excess over one second is dropped, so refreshes run about once per second of
        // unscaled time.
        if (_time >= 1f)
        {
            timeSpan = TimeSpan.FromSeconds(Singleton<GameManager>.Instance.timeOnlineInGame);
            txtTimeCount.text = Helper.FormatTime(timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
            _time = 0f;

            CheckNotiOnlineReward();
        }
    }

    void CheckNotiOnlineReward()
    {
        // Fixed count of five. Index i must match both listElementOnlineReward and the lobby
        // minute list.
        for (int i = 0; i < 5; i++)
        {
            // Minutes times 60 is compared with seconds played: a 10-minute reward unlocks at 600
            // seconds.
            if (Singleton<GameManager>.Instance.timeOnlineInGame >= Singleton<UIMainMenuController>.Instance.dataLobby.listTimeRewarded[i] * 60 &&
               !Singleton<PlayerDataManager>.Instance.GetClaimedOnlineReward(i))
            {
                listElementOnlineReward[i].SetInfo((int)Singleton<GameManager>.Instance.timeOnlineInGame);
            }
        }
    }

    public void SetupAllElementReward()
    {
        for (int i = 0; i < listElementOnlineReward.Count; i++)
        {
            listElementOnlineReward[i].SetInfo((int)Singleton<GameManager>.Instance.timeOnlineInGame);
        }
    }

    public void OnClickClose()
    {
        // IsNewDay also sets dateTimeNow, so it must run before ResetOnlineReward uses that value.
        if (IsNewDay())
        {
            Singleton<GameManager>.Instance.ResetOnlineReward(dateTimeNow);
            Singleton<GameManager>.Instance.isClaimedAllReward = false;
        }

        // Always recomputed, so it also overwrites the false set just above.
        Singleton<GameManager>.Instance.isClaimedAllReward = Helper.IsClaimAllOnlineReward();


        Singleton<UIMainMenuController>.Instance.ShowOnlineRewardPanel(false);
    }

    /// <summary>
    /// The time since login is measured in whole ticks. For example, 23 hours gives about 0.96
    /// days, which returns false, while 25 hours gives about 1.04 days, which returns true.
    /// </summary>
    bool IsNewDay()
    {
        dateTimeLogin = Singleton<GameManager>.Instance.GetDateTimeLogin();
        dateTimeNow = Singleton<UIMainMenuController>.Instance.GetCurrentDateTime();

        long currTicks = dateTimeNow.Ticks;
        long prevTicks = dateTimeLogin.Ticks;
        long difference = currTicks - prevTicks;
        TimeSpan ts = new TimeSpan(difference);
        double dayMinus = ts.TotalDays;

        if (dayMinus >= 1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns true only when all five saved claimed flags are set.
    /// </summary>
    bool IsClaimedAll()
    {
        for (int i = 0; i < 5; i++)
        {
            if (!Singleton<PlayerDataManager>.Instance.GetClaimedOnlineReward(i))
            {
                return false;
            }
        }

        return true;
    }
}
