/*
 * Fires the same fan as WaveShip1, m_bulletNum bullets spaced m_betweenAngle apart around
 * m_centerAngle, but from a coroutine, and every bullet is handed to AutoReleaseBullet, in game as
 * well as in the lobby.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

public class WaveShip4 : UbhBaseShot
{
    [Header("===== WaveShip1 Settings ====="), FormerlySerializedAs("_CenterAngle"), Range(0f, 360f)]
    public float m_centerAngle;

    [FormerlySerializedAs("_BetweenAngle"), Range(0f, 360f)]
    public float m_betweenAngle = 10f;
    public override void Shot()
    {
        StartCoroutine(ShotCoroutine());
    }
    /// <summary>
    /// Never yields a value, so the whole fan is fired inside the StartCoroutine call.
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
        int shiftedAngleIndex = 0;
        for (int bulletCounter = 0; bulletCounter < m_bulletNum; bulletCounter++)
        {
            UbhBullet bullet = GetBullet(transform.position, transform.rotation);
            if (bullet == null)
            {
                break;
            }
            // Example: 2 bullets with centre 180 and spacing 10 use a base of 175, while odd
            // counts keep 180.
            float centerAngle = (m_bulletNum % 2 == 0) ? m_centerAngle - (m_betweenAngle / 2f) : m_centerAngle;
            float angle = UbhUtil.GetShiftedAngle(shiftedAngleIndex, centerAngle, m_betweenAngle);
            ShotBullet(bullet, m_bulletSpeed, angle);
            // Called for every bullet, with no lobby check.
            AutoReleaseBullet(bullet);
            shiftedAngleIndex++;
        }

        // fire completed.
        FiredShot();

        // Shot end because multi-way is fired at the same time. 
        FinishedShot();
    }
}
