/*
 * Tracks the PVP session countdown. StartCount runs a one-second ticker that lowers RemainTime.
 * CheckReset asks PlayfabHelper for the server's session number and remaining time, starts a new
 * local session when the server's number is ahead, and otherwise resyncs the countdown. The ticker
 * calls CheckReset by itself when enableAutoCheckReset is set.
 */
using System;
using UniRx;
using UnityEngine;

public class SessionManager
{
    static int sessionLong = 3600;
    public static UniRx.IObservable<long> tickObservable;
    static int remainTime;
    public static int RemainTime
    {
        get
        {
            return remainTime;
        }
    }
    public static bool enableAutoCheckReset;
    public static void StartCount(int remainTime)
    {
        // The ticker is created once; later calls only reset the remaining time.
        if (null == tickObservable)
        {
            SessionManager.remainTime = remainTime;
            tickObservable = Observable.Interval(System.TimeSpan.FromSeconds(1));
            tickObservable.Subscribe((long i) =>
            {
                SessionManager.remainTime--;//-5 reset session
                // This fires only when the count hits exactly -5, so there is one automatic check
                // per countdown until StartCount resets it.
                if (SessionManager.remainTime == -5 && enableAutoCheckReset)
                {
                    CheckReset();
                }
            });
        }
        else
        {
            SessionManager.remainTime = remainTime;
        }

    }
    public static System.Action NewSessionAction;
    public static void CheckReset(System.Action doneAction = null)
    {
        PlayfabHelper.GetSessionInfo((int pvpSessionNumber, int remainTime) =>
        {

            int n = Singleton<GameManager>.Instance.profileUser.GetPvpSessionNumber();
            if (n < pvpSessionNumber)
            {
                StartCount(remainTime);
                Singleton<GameManager>.Instance.profileUser.SetPvpSessionNumber(pvpSessionNumber);
                Singleton<GameManager>.Instance.profileUser.ResetForNewPvpSession();
                if (null != NewSessionAction) NewSessionAction();
                // No popup is shown when the stored number was -1. Otherwise, after 0.1 seconds,
                // the popup reports pvpSessionNumber - 1 as the session that just ended.
                if (n != -1)
                {
                    Observable.Timer(System.TimeSpan.FromSeconds(0.1)).Subscribe((i) =>
                    {
                        SingletonUICanvas<Popup>.Instance.Show(LocalizePvp.session_end, string.Format(LocalizePvp.popup_session_end, pvpSessionNumber - 1), false);
                    });
                }
            }
            else
            {
                // Here SessionManager.remainTime is the local count and the bare remainTime is the
                // server's value. If the local count has run out but more than 360 seconds
                // (3600/10) remain on the server, it retries in 3 seconds; otherwise it adopts the
                // server's time.
                if (SessionManager.remainTime <= -5)
                {
                    if (remainTime > (sessionLong / 10))
                    {
                        Observable.Timer(System.TimeSpan.FromSeconds(3)).Subscribe((i) =>
                        {
                            CheckReset();
                        });
                    }
                    else
                    {
                        StartCount(remainTime);
                    }
                }
                else
                {
                    StartCount(remainTime);
                }
            }
            // doneAction runs only on a successful reply, and the 3-second retry is called without
            // it.
            if (null != doneAction) doneAction();
        }, (error) =>
        {
            Debug.Log(error);
        });
    }
}
