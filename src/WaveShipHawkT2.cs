/*
 * Fires a fan of HawkT2Bullet projectiles, m_bulletNum of them spaced m_betweenAngle apart around
 * m_centerAngle, and calls Spawn on each with the lobby flag after it is fired. Shot runs
 * ProcessShot directly, so the whole fan leaves in one call.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class WaveShipHawkT2 : UbhBaseShot
{
    [Header("===== WaveShip1 Settings ====="), FormerlySerializedAs("_CenterAngle"), Range(0f, 360f)]
    public float m_centerAngle;

    [FormerlySerializedAs("_BetweenAngle"), Range(0f, 360f)]
    public float m_betweenAngle = 10f;

    public override void Shot()
    {
        ProcessShot();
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
                // The pool must supply HawkT2Bullet objects; any other type makes the cast throw.
                HawkT2Bullet bullet = (HawkT2Bullet)GetBullet(transform.position, transform.rotation);
                if (bullet == null)
                {
                    break;
                }
                // Even counts shift the base back half a spacing: 2 bullets at centre 90 and
                // spacing 10 use 85.
                float centerAngle = (m_bulletNum % 2 == 0) ? m_centerAngle - (m_betweenAngle / 2f) : m_centerAngle;
                float angle = UbhUtil.GetShiftedAngle(shiftedAngleIndex, centerAngle, m_betweenAngle);
                ShotBullet(bullet, m_bulletSpeed, angle);
                // Spawn receives the lobby flag only after ShotBullet has launched the bullet.
                bullet.Spawn(isLooby);
                if(isLooby)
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
