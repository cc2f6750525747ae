/*
 * Fires m_bulletNum BulletBase3 bullets one after another, m_betweenDelay apart. They optionally
 * spawn at a random offset, and each bullet finds its own target before launch.
 */
using System.Collections;
using System.Collections.Generic;
using UbhUtilSpace;
using UnityEngine;

public class WaveBulletRocketMiniTank : UbhBaseShot
{
    public bool isRandomPos = false;
    private Vector3 posRandom;
    private float angle;
    [SerializeField]
    private float m_betweenDelay = 0.1f;

    public override void Shot()
    {
        StartCoroutine(ShotCoroutine());
    }

    // Process for shooting continuous bullets.
    private IEnumerator ShotCoroutine()
    {
        if (m_bulletNum <= 0 || m_bulletSpeed <= 0f)
        {
            Debug.LogWarning("Cannot shot because BulletNum or BulletSpeed is not set.");
            yield break;
        }

        if (m_shooting)
            yield break;

        m_shooting = true;

        for (int i = 0; i < m_bulletNum; ++i)
        {
            // Wait until the next bullet can be fired.
            if (0 < i && 0f < m_betweenDelay)
            {
                // FiredShot runs before each wait, and the first bullet never waits.
                FiredShot();
                yield return UbhUtil.WaitForSeconds(m_betweenDelay);
            }

            BulletBase3 bullet = null;

            if (isRandomPos)
            {
                // Random.Range with floats gives an offset from -0.3 to 0.3 on each axis. z is
                // forced to 0 rather than taken from this object.
                posRandom.x = transform.position.x + Random.Range(-0.3f, 0.3f);
                posRandom.y = transform.position.y + Random.Range(-0.3f, 0.3f);
                posRandom.z = 0;
                bullet = (BulletBase3)GetBullet(posRandom, transform.rotation, false);
            }
            else
            {
                bullet = (BulletBase3)GetBullet(transform.position, transform.rotation, false);
            }

            // A null bullet ends the loop early, and FiredShot and FinishedShot still run
            // afterwards.
            if (bullet == null)
                break;

            // The angle is fixed at 180; steering is left to FindTarget on the bullet.
            angle = 180;
            bullet.FindTarget();

            ShotBullet(bullet, m_bulletSpeed, angle);
        }

        FiredShot();
        FinishedShot();
    }
}
