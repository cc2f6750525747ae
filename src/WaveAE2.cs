/*
 * Fires all m_bulletNum bullets in one call from this object's position. Each bullet is tagged by
 * side and given an enemy collider to follow, searched within a 7-unit radius. Sky enemies are
 * tried before water enemies.
 */
using UbhUtilSpace;
using UnityEngine;

public class WaveAE2 : WaveAEShot
{
    private float angle;
    private Collider2D g_target;

    public override void Shot()
    {
        if (m_bulletNum <= 0 || m_bulletSpeed <= 0f)
            return;

        // m_shooting is set before the loop, so a second call made while it is true returns
        // without firing.
        if (m_shooting)
            return;

        m_shooting = true;

        for (int i = 0; i < m_bulletNum; i++)
        {
            AE2Bullet bullet = (AE2Bullet)GetBullet(transform.position, transform.rotation, false);
            if (bullet == null)
                break;
            bullet.tag = isAELeft ? "AELeftBullet" : "AERightBullet";

            // The search runs again for every bullet. If no EnemySky collider is found it falls
            // back to EnemyWater, and g_target stays null when neither layer has one in range.
            g_target = Physics2D.OverlapCircle(transform.position, 7f, 1 << LayerMask.NameToLayer("EnemySky"));
            if (g_target == null)
                g_target = Physics2D.OverlapCircle(transform.position, 7f, 1 << LayerMask.NameToLayer("EnemyWater"));

            bullet.InitFollow(transform.position, g_target);

            ShotBullet(bullet, m_bulletSpeed, angle);

            if (isLooby)
                AutoReleaseBullet(bullet);
        }

        FiredShot();
        FinishedShot();
    }
}
