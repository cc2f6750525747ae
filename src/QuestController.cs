/*
 * Coordinates the daily and progress quest panels and two reset timers. Init does its main work
 * once per object, guarded by isInitQuest. It initialises both child controllers, and it resets
 * daily quests when no reset time is saved or a new day has begun. It then sets the daily
 * countdown to the time left until 23:59:59. If the video quest is claimed, Init also restores its
 * cooldown from the saved value. Update counts both timers down in unscaled time, resetting daily
 * quests when the day ends and the video quest when its cooldown runs out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SkyForce;
using Sirenix.OdinInspector;

public class QuestController : SerializedMonoBehaviour
{
    public List<Sprite> listBG;
    public Sprite sprGiftVideo;

    [SerializeField] private GameObject panelReset;
    [SerializeField] private Text txtTimeReset;

    [SerializeField] private Transform content;
    public DailyQuestController dailyQuestController;
    public ProgressQuestController progressQuestController;

    [SerializeField] private GameObject gNotiDailyQuest;

    private TimeSpan timeSpan;
    private float _time;
    private float tmpTimeReset;
    private float tmpTimeResetVideo;
    private bool isClaimedVideo;

    public bool isInitQuest;

    private float timeReset = 86400;
    private float timeResetVideo = 15*60;

    public void Init()
    {
        // The video cooldown is read from server config before the guard, so it is refreshed on
        // every Init call, even after the first.
        timeResetVideo = ServerConfigManager.Instance.Config.genaralConfig.t1;

        if (isInitQuest)
            return;
        isInitQuest = true;
        dailyQuestController.Init();
        progressQuestController.Init();

        string _timeResetDailyQuest = Singleton<PlayerDataManager>.Instance.GetTimeResetDailyQuest();

        if (string.IsNullOrEmpty(_timeResetDailyQuest))
        {
            ResetDailyQuest();
        }
        else
        {
            bool checkNewDay = Helper.CheckNewDay(_timeResetDailyQuest);
            if (checkNewDay)
            {
                ResetDailyQuest();
            }
        }
        DateTime now = DateTime.Now;
        // The countdown aims at 23:59:59, one second before midnight. At 22:00:00 it starts at
        // 7199 seconds.
        DateTime dateTimeReset = new DateTime(now.Year, now.Month, now.Day, 23, 59, 59);
        TimeSpan tmpTimespan = dateTimeReset - now;
        tmpTimeReset = (float)tmpTimespan.TotalSeconds;

        isClaimedVideo = Singleton<PlayerDataManager>.Instance.IsClamedDailyQuest(TypeDailyQuest.Video);
        if (isClaimedVideo)
        {
            string _timeResetDailyQuestVideo = Singleton<PlayerDataManager>.Instance.GetTimeResetDailyQuestVideo();
            if (string.IsNullOrEmpty(_timeResetDailyQuestVideo))
            {
                ResetDailyVideo();
            }
            else
            {
                // The saved value is turned into seconds and compared with the cooldown. With a
                // 900-second cooldown, 300 leaves 600 to wait, while 900 or more resets at once
                // and starts a full cooldown.
                tmpTimeResetVideo = Helper.GetSeconds(_timeResetDailyQuestVideo);
                if (tmpTimeResetVideo >= timeResetVideo)
                {
                    ResetDailyVideo();
                    tmpTimeResetVideo = timeResetVideo;
                }
                else
                {
                    tmpTimeResetVideo = timeResetVideo - tmpTimeResetVideo;
                }
            }
        }

        OpenPanelDailyQuest();
        CheckNotiDailyQuest();
    }

    public void ActiveTimeResetVideo()
    {
        isClaimedVideo = true;
        tmpTimeResetVideo = timeResetVideo;
        // The timestamp is saved as text in the device's current culture format.
        Singleton<PlayerDataManager>.Instance.SaveTimeResetDailyQuestVideo(DateTime.Now.ToString());
    }

    public void OnEnableCanvas()
    {
        CheckNotiDailyQuest();
        Singleton<UIMainMenuController>.Instance.topUIMenuPanel.CheckNotiQuest();
    }

    public void OpenPanelDailyQuest()
    {
        dailyQuestController.Show(true);
        progressQuestController.Show(true);
    }    

    public void UpdateUIQuest()
    {
        if (dailyQuestController != null)
        {
            dailyQuestController.UpdateQuest();
        }
    }

    private void TimeCountDown()
    {
        _time += Time.unscaledDeltaTime;
        // _time gathers frame time until it reaches a second, so the label changes about once per
        // second. The whole gathered amount is then subtracted, so no elapsed time is lost.
        if (_time >= 1.0f)
        {
            tmpTimeReset -= _time;
            timeSpan = TimeSpan.FromSeconds(tmpTimeReset);
            txtTimeReset.text = Helper.FormatTime(timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
            // After the countdown passes zero, the next countdown is a flat 86400 seconds rather
            // than being aligned to the clock again.
            if (tmpTimeReset <= 0)
            {
                ResetDailyQuest();
                tmpTimeReset = timeReset;
            }
            _time = 0;
        }
    }

    private void TimeCountDownVideo()
    {
        // The video cooldown runs only while the video is marked as claimed.
        if (isClaimedVideo)
        {
            tmpTimeResetVideo -= Time.unscaledDeltaTime;
            if (tmpTimeResetVideo <= 0)
            {
                ResetDailyVideo();
                tmpTimeResetVideo = timeResetVideo;
            }
        }
    }

    protected void Update()
    {
        TimeCountDown();
        TimeCountDownVideo();
    }

    public void ResetDailyQuest()
    {
        Singleton<PlayerDataManager>.Instance.SaveTimeResetDailyQuest(DateTime.Now.ToString());
        dailyQuestController.UpdateQuest();
    }

    public void ResetDailyVideo()
    {
        // Does nothing unless the video is claimed. Clearing isClaimedVideo at the end stops the
        // video countdown until ActiveTimeResetVideo runs again.
        if (isClaimedVideo)
        {
            Singleton<PlayerDataManager>.Instance.SetClamedDailyQuest(TypeDailyQuest.Video, false);
            // VIP4 and higher reset the video quest value to 1, and lower tiers reset it to 0.
            if (Singleton<GameManager>.Instance.profileUser.GetTypeVip() >= TypeVip.VIP4)
            {
                Singleton<PlayerDataManager>.Instance.SetDailyQuest(TypeDailyQuest.Video, 1);
            }
            else
            {
                Singleton<PlayerDataManager>.Instance.SetDailyQuest(TypeDailyQuest.Video, 0);
            }
            Singleton<PlayerDataManager>.Instance.SetProgressDailyQuest(TypeDailyQuest.Video, 0);
            Singleton<GameManager>.Instance.profileUser.listStatisticDailyQuest[TypeDailyQuest.Video].progress = 0;
            isClaimedVideo = false;

            dailyQuestController.UpdateQuest();
        }
    }

    public void CheckNotiDailyQuest()
    {
        gNotiDailyQuest.SetActive(Singleton<UIMainMenuController>.Instance.topUIMenuPanel.CheckNotiDailyQuest());
    }

    public void CheckNotiProgressQuest()
    {

    }

}
