/*
 * Fires a single bullet from this object's position at m_angle on each shot; m_bulletNum only has
 * to be positive and does not set how many bullets leave.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

public class WaveSE2 : UbhBaseShot
{
    [FormerlySerializedAs("_Angle"), Range(0f, 360f)]
    public float m_angle;
    public override void Shot()
    {
        StartCoroutine(ShotCoroutine());
    }
    /// <summary>
    /// Never yields a value, so the shot finishes inside the StartCoroutine call.
    /// </summary>
    IEnumerator ShotCoroutine()
    {
        if (m_bulletNum <= 0 || m_bulletSpeed <= 0f)
        {
            yield break;
        }
        if (m_shooting)
        {
            yield break;
        }
        m_shooting = true;

        UbhBullet bullet = GetBullet(transform.position, transform.rotation);
        if (bullet == null)
        {
            yield break;
        }
        ShotBullet(bullet, m_bulletSpeed, m_angle);
        // Only lobby bullets are passed to AutoReleaseBullet.
        if (isLooby)
        {
            AutoReleaseBullet(bullet);
        }

        // fire completed.
        FiredShot();

        // Shot end because multi-way is fired at the same time. 
        FinishedShot();
    }
}
