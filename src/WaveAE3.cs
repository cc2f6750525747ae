/*
 * Fires all m_bulletNum bullets in one call, tagged by side. The lobby flag is handed to each
 * AE3Bullet through Init only after ShotBullet has launched it.
 */
using UbhUtilSpace;
using UnityEngine;

public class WaveAE3 : WaveAEShot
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
            AE3Bullet bullet = (AE3Bullet)GetBullet(transform.position, transform.rotation, false);
            if (bullet == null)
                break;
            bullet.tag = isAELeft ? "AELeftBullet" : "AERightBullet";
            ShotBullet(bullet, m_bulletSpeed, angle);
            bullet.Init(isLooby);

            if (isLooby)
                AutoReleaseBullet(bullet);
        }

        FiredShot();
        FinishedShot();
    }
}
