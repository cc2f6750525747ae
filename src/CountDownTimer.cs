/*
 * Per-frame countdown on a MonoBehaviour. StartCount records a real-time start, and Update turns
 * elapsed real seconds into whole-second ticks. It fires the tick callback on each new second and
 * the timeout callback once maxTime is reached. Because it reads realtimeSinceStartup, a timeScale
 * pause does not slow it.
 */
using System;
using UnityEngine;

public class CountDownTimer : MonoBehaviour {
    CountDownState state;
    int maxTime;
    int currentTime;
    private float startTime;

    private Action _tickCallback;
    private Action _timeoutCallback;
    void Awake() {
        state = CountDownState.INITED;
    }

    public void Update() {
        if (state == CountDownState.STARTED) {
            var elapsedSeconds = (int)Math.Floor((Time.realtimeSinceStartup - startTime));
            // Fires at most one tick per frame: after a 3-second stall, currentTime jumps from 1
            // to 4 and the tick callback runs once.
            if (elapsedSeconds >= currentTime + 1) {
                currentTime = elapsedSeconds;
                if (_tickCallback != null) {
                    _tickCallback();
                }
                // Leaving STARTED stops further ticks and lets StartCount run again.
                if (currentTime >= maxTime) {
                    state = CountDownState.TIMEOUT;
                    if (_timeoutCallback != null) {
                        _timeoutCallback();
                    }
                }
            }
        }
    }
    public void StartCount(int maxTime) {
        if (state == CountDownState.STARTED) {
            Debug.LogError("Clock already start");
            return;
        }
        state = CountDownState.STARTED;
        this.maxTime = maxTime;
        currentTime = 0;
        startTime = Time.realtimeSinceStartup;
    }

    public void SetTickCallback(Action callback) {
        _tickCallback = callback;
    }
    public void SetTimeOutCallback(Action callback) {
        _timeoutCallback = callback;
    }
    public int getCurrentTime() {
        return currentTime;
    }
    public int getCountDownTime() {
        // Can drop below zero after a stall; for example, maxTime 5 and currentTime 7 give -2.
        return maxTime - currentTime;
    }
}
