/*
 * Variant that always ping-pongs along the spline whatever wrap mode Init was given. It ignores
 * isComplete and the facing rotation, and it never completes.
 */
using UnityEngine;

/// <summary>
/// **** Dành cho mấy con ping pong
/// </summary>

public class SplineAnimatorPingpong : SplineAnimator
{
    public override void UpdateSpline()
    {
        passedTime += Time.deltaTime * speed;
        target = spline.GetPositionOnSpline(WrapValue(passedTime, 0f, 1f, WrapMode.PingPong), this);

        if (target != Vector3.zero)
        {
            transform.position = target;
        }
    }

    public override void CompletePath()
    {
    }
}
