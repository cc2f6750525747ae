/*
 * Fires a fan of m_bulletNum bullets from this object's position, spaced m_betweenAngle apart
 * around m_centerAngle. Shot calls ProcessShot directly, so the whole fan leaves in one call;
 * ShotCoroutine holds the same body but Shot does not start it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

public class WaveShip1 : UbhBaseShot
{
    /// <summary>
    /// Direction of the middle of the fan, limited to 0–360 in the Inspector.
    /// </summary>
    [Header("===== WaveShip1 Settings ====="), FormerlySerializedAs("_CenterAngle"), Range(0f, 360f)]
    public float m_centerAngle;

    /// <summary>
    /// Spacing between neighbouring bullets, in degrees.
    /// </summary>
    [FormerlySerializedAs("_BetweenAngle"), Range(0f, 360f)]
    public float m_betweenAngle = 10f;
    public override void Shot()
    {
        ProcessShot();
    }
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
            float centerAngle = (m_bulletNum % 2 == 0) ? m_centerAngle - (m_betweenAngle / 2f) : m_centerAngle;
            float angle = UbhUtil.GetShiftedAngle(shiftedAngleIndex, centerAngle, m_betweenAngle);
            ShotBullet(bullet, m_bulletSpeed, angle);
            if (isLooby)
            {
                AutoReleaseBullet(bullet);
            }
            shiftedAngleIndex++;
        }

        // fire completed.
        FiredShot();

        // Shot end because multi-way is fired at the same time. 
        FinishedShot();
    }
    void ProcessShot()
    {
        if (m_bulletNum <= 0 || m_bulletSpeed <= 0f)
        {
            return;
        }
        if (m_shooting)
        {
            return;
        }
        m_shooting = true;
        int shiftedAngleIndex = 0;
        for (int bulletCounter = 0; bulletCounter < m_bulletNum; bulletCounter++)
        {
            UbhBullet bullet = GetBullet(transform.position, transform.rotation);
            // An empty pool ends the fan early, but the code still reaches FiredShot and
            // FinishedShot.
            if (bullet == null)
            {
                break;
            }
            // For an even count the base angle moves back half a spacing: 4 bullets with centre 90
            // and spacing 10 use a base of 85, while 3 bullets keep 90. The value depends only on
            // fields, so it is the same on every pass.
            float centerAngle = (m_bulletNum % 2 == 0) ? m_centerAngle - (m_betweenAngle / 2f) : m_centerAngle;
            float angle = UbhUtil.GetShiftedAngle(shiftedAngleIndex, centerAngle, m_betweenAngle);
            ShotBullet(bullet, m_bulletSpeed, angle);
            // Only lobby bullets are auto-released.
            if (isLooby)
            {
                AutoReleaseBullet(bullet);
            }
            shiftedAngleIndex++;
        }

        // fire completed.
        FiredShot();

        // Shot end because multi-way is fired at the same time. 
        FinishedShot();
    }
}
