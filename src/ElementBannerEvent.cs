/*
 * Draws one event banner whose sprite and countdown text follow the live state of the event record
 * in EventGameManager for this type. While the event is incoming or running, a once-per-second
 * ticker refreshes the time label. A second helper reruns Init when the next state is reached, so
 * the banner redraws itself through each stage until it settles on the disabled sprite and
 * "Ended".
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Events;

public class ElementBannerEvent : MonoBehaviour
{
    [Header("Banner Event")]
    public Image BannerImg;
    [Header("Text thời gian đếm ngược")]
    public Text timeTxt;
    [Header("Button Show Event")]
    public Button buttonShowEvent;
    public TypeEventGame typeEvent;

    public void Init(StateEvenGame state, TypeEventGame typeEvent, Sprite iconBanner, UnityAction action, Sprite iconBannerDisable = null)
    {
        this.typeEvent = typeEvent;
        string timeTo = string.Empty;
        // Init can run again on the same banner when the state advances, so the old listener is
        // cleared first; without this, one click would fire the callback once per rerun.
        buttonShowEvent.onClick.RemoveAllListeners();
        buttonShowEvent.onClick.AddListener(() =>
        {
            action.Invoke();
        });

         // The state is read here from the manager's record, not from the state parameter, and the
         // lambdas below keep checking this same ea.
         var ea = EventGameManager.Instance.eventsActive[typeEvent];
        #region EventComming
            if (ea.state== StateEvenGame.InComming)
            {
                BannerImg.sprite = iconBanner;
                //thời gian đếm ngược về sự kiện bắt đầu
                StartCoroutine(Helper.StartThread(() =>
                {
                    // timeTo is a local captured by the lambda and passed by ref, so the formatter
                    // writes into it on each tick before the label is rebuilt.
                    TimeManager.ShowTimeOnlyDay(ref timeTo, (long)ea.timeLeftEndEvent);
                    timeTxt.text = "Comming: " + timeTo;
                },
                () => { return ea.state == StateEvenGame.Activing; }, null, 1f));

                //thay banner form bình thường sang có hiệu ứng
                StartCoroutine(Helper.StartAction(() =>
                {
                    // The rerun is paired with a check for Activing, so it goes through the
                    // Activing branch and switches the label from "Comming:" to "End In:".
                    Init(state, typeEvent, iconBanner, action, iconBannerDisable);
                },
                () => { return ea.state == StateEvenGame.Activing; }));
            }
        #endregion EventComming
        else if (ea.state == StateEvenGame.Activing)
        {
            BannerImg.sprite = iconBanner;

            //thời gian đếm ngược về sự kiện kết thúc
            StartCoroutine(Helper.StartThread(() =>
             {
                 TimeManager.ShowTimeOnlyDay(ref timeTo, (long)ea.timeLeftEndEvent);
                 timeTxt.text = "End In: " + timeTo;
             },
                () => { return ea.state == StateEvenGame.End; }, null, 1f));

            //thay banner form bình thường
            StartCoroutine(Helper.StartAction(() =>
            {
                Init(state, typeEvent, iconBanner, action, iconBannerDisable);
            },
            () => { return ea.state == StateEvenGame.End; }));
        }
        else if(ea.state == StateEvenGame.End)
        {
            // Only the End branch uses iconBannerDisable; it defaults to null, so a caller that
            // omits it gets an empty sprite here.
            BannerImg.sprite = iconBannerDisable;
            timeTxt.text = "Ended";
        }

    }

    
}
