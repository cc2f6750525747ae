/*
 * Starts a two-second UniRx timer with an empty tick handler.
 */
using System;
using UniRx;
using UnityEngine;

public class TestLogUtil : MonoBehaviour
{
    void Start()
    {
        Observable.Timer(TimeSpan.FromSeconds(2)).Subscribe((i =>
        {
        }));
    }
}
