/*
 * Fires all m_bulletNum bullets in the same frame at a fixed angle of 180. Each BulletBase3 is
 * asked to FindTarget before ShotBullet launches it.
 */
using UbhUtilSpace;
using UnityEngine;

public class WaveBulletEnemyBase3 : UbhBaseShot
{
    private float angle;

    public override void Shot()
    {
        if (m_bulletNum <= 0 || m_bulletSpeed <= 0f)
            return;

        if (m_shooting)
            return;

        m_shooting = true;

        for (int i = 0; i < m_bulletNum; i++)
        {
            BulletBase3 bullet = (BulletBase3)GetBullet(transform.position, transform.rotation, false);
            if (bullet == null)
                break;

            angle = 180;
            bullet.FindTarget();
            ShotBullet(bullet, m_bulletSpeed, angle);
        }

        FiredShot();
        FinishedShot();
    }
}
