// Replacement for UniBulletHell core (UbhMonoBehaviour, UbhSingletonMonoBehavior, UbhTimer, UbhUtil): base component, lazily created singletons, the bullet clock and angle helpers.
using System;
using System.Collections;
using UnityEngine;

public class UbhMonoBehaviour : MonoBehaviour
{
}

public class UbhSingletonMonoBehavior<T> : UbhMonoBehaviour where T : UbhMonoBehaviour
{
    private static T s_instance;

    // The live one in the scene, or a new object holding it.
    public static T instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<T>();
                if (s_instance == null)
                {
                    s_instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return s_instance;
        }
    }
}

// The clock bullets move by: the game's scaled delta, so pausing the game (timeScale 0) stops them.
public sealed class UbhTimer
{
    public static readonly UbhTimer instance = new UbhTimer();

    public float deltaTime
    {
        get { return Time.deltaTime; }
    }
}

public static class UbhUtil
{
    public enum AXIS
    {
        X_AND_Y
    }

    // Fan spacing: index 0 is the base angle, then base+step, base-step, base+2·step, base-2·step...
    public static float GetShiftedAngle(int wayIndex, float baseAngle, float betweenAngle)
    {
        int steps = (wayIndex + 1) / 2;
        return baseAngle + (wayIndex % 2 == 1 ? steps : -steps) * betweenAngle;
    }

    // Z angle (0 = up, counter-clockwise) that turns a bullet from 'from' toward 'to'.
    public static float GetAngleFromTwoPosition(Transform from, Transform to, AXIS axis)
    {
        Vector3 d = to.position - from.position;
        return GetAngle(d.x, d.y);
    }

    internal static float GetAngle(float dx, float dy)
    {
        float angle = MathF.Atan2(-dx, dy) * 180f / MathF.PI;
        return angle < 0f ? angle + 360f : angle;
    }

    // Waits on the bullet clock (stops while the game is paused).
    public static IEnumerator WaitForSeconds(float seconds)
    {
        for (float elapsed = 0f; elapsed < seconds; elapsed += UbhTimer.instance.deltaTime)
        {
            yield return null;
        }
    }
}

namespace UbhUtilSpace
{
}

namespace UbhUtils
{
}
