/*
 * After a 0.2 s delay, rotates this object around z by a negative full turn every 10 seconds,
 * linearly and endlessly.
 */
using DG.Tweening;
using System;
using UniRx;
using UnityEngine;

public class SpinAround : MonoBehaviour
{
    void Start()
    {
        Observable.Timer(TimeSpan.FromSeconds(0.2f)).Subscribe(delegate (long l)
        {
            transform.DORotate(new Vector3(0, 0, -360), 10f, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
        });
    }
}
