/*
 * Overrides the straight enemy shot so every bullet is aimed at the point posShoot. Each bullet
 * spawns at its own entry of pos, and all of them share one angle computed from this object's
 * position toward posShoot.
 */
using System.Collections;
using UnityEngine;

public class WaveBulletStraightEnemy2 : WaveBulletStraightEnemy
{
    /// <summary>
    /// World-space aim point; the direction to it is measured from transform.position, not from
    /// each bullet's spawn point.
    /// </summary>
    public Vector3 posShoot;
    protected override IEnumerator ShotCoroutine()
    {
        if (m_bulletNum <= 0 || m_bulletSpeed <= 0f)
        {
            Debug.LogWarning("Cannot shot because BulletNum or BulletSpeed is not set.");
            yield break;
        }

        // Already shooting.
        if (m_shooting)
        {
            yield break;
        }

        // Has been shot.
        m_shooting = true;

        // pos must hold at least m_bulletNum transforms, since bullet i spawns at pos[i].
        for (int bulletCounter = 0; bulletCounter < m_bulletNum; bulletCounter++)
        {
            UbhBullet bullet = GetBullet(pos[bulletCounter].position, transform.rotation);
            if (bullet == null)
            {
                break;
            }

            difference = posShoot - transform.position;
            difference = difference.normalized;

            // Atan2 gives 0 degrees along +x, and subtracting 90 makes straight up 0. Example:
            // posShoot directly below gives difference (0,-1), Atan2 -90 and angle -180; directly
            // to the right gives -90.
            angle = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg - 90f;

            ShotBullet(bullet, m_bulletSpeed, angle);

        }

        // fire completed.
        FiredShot();

        // Shot end because multi-way is fired at the same time. 
        FinishedShot();
    }
}
