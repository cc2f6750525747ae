/*
 * Keeps one shared countdown of session seconds that a UniRx interval decrements once a second,
 * and raises OnTimeOut shortly after the count passes zero.
 */
using System;
using BrivaNix;
using UniRx;
using UnityEngine;
using UnityEngine.Networking;

public static class WarSessionManager
{
    public static UniRx.IObservable<long> tickObservable;
    private static int remainTime;
    public static int RemainTime { get { return remainTime; } }
    public static Action OnTimeOut;
    private static int sessionLong = 3600; //60m
    /// <summary>
    /// Only the first call creates and subscribes the interval; later calls just reset the count.
    /// OnTimeOut fires once, when the count reaches exactly -3, which is three seconds after zero.
    /// </summary>
    public static void StartCount(int remainTime)
    {
        if (tickObservable == null)
        {
            WarSessionManager.remainTime = remainTime;
            tickObservable = Observable.Interval(TimeSpan.FromSeconds(1));
            tickObservable.Subscribe(i =>
            {
                WarSessionManager.remainTime --;
                if (WarSessionManager.remainTime == -3)
                {
                    if (OnTimeOut != null)
                    {
                        OnTimeOut();
                    }
                }
            });
        } else
        {
            WarSessionManager.remainTime = remainTime; 
        }
    }
}
