/*
 * Fires SE3Bullet projectiles that alternate 30 degrees to one side and the other, each set up
 * through InitFollow with a target found by an overlap test around the shooter.
 */
using UnityEngine;

public class WaveSE3 : UbhBaseShot
{
    float angle;
    Collider2D g_target;
    public override void Shot()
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
        for (int bulletCounter = 0; bulletCounter < m_bulletNum; bulletCounter++)
        {
            // Even indices get 30 and odd ones -30, so 4 bullets go 30, -30, 30, -30.
            angle = (bulletCounter % 2 == 0) ? 30 : -30;
            // The pooled object must be an SE3Bullet, or the cast throws.
            SE3Bullet bullet = (SE3Bullet)GetBullet(transform.position, transform.rotation);
            if (bullet == null)
            {
                return;
            }
            // Searches radius 17 on the EnemySky layer first and falls back to EnemyWater; the
            // result can still be null and is passed on as it is. The search repeats for every
            // bullet.
            g_target = Physics2D.OverlapCircle(transform.position, 17, 1 << LayerMask.NameToLayer("EnemySky"));
            if (g_target == null)
            {
                g_target = Physics2D.OverlapCircle(transform.position, 17, 1 << LayerMask.NameToLayer("EnemyWater"));
            }
            bullet.InitFollow(transform.position, g_target);
            ShotBullet(bullet, m_bulletSpeed, angle);
            if (isLooby)
            {
                AutoReleaseBullet(bullet);
            }
        }

        // fire completed.
        FiredShot();

        // Shot end because multi-way is fired at the same time. 
        FinishedShot();
    }
}
