/*
 * Fires m_bulletNum parallel bullets at m_angle from a formation around the shooter. Odd counts
 * put one bullet in the middle and alternate the rest left and right on a downward parabola. Even
 * counts place bullets in left-right pairs, each pair further out and further back. Offsets are
 * built from localPosition and the spacing fields, then added to the world position.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class WaveShipH370 : UbhBaseShot
{
    [FormerlySerializedAs("_Angle"), Range(0f, 360f)]
    public float m_angle;
    /// <summary>
    /// Horizontal and vertical step between bullets in the formation.
    /// </summary>
    public float spaceBullets_X = 0.15f,spaceBullets_Y =0.15f;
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
        m_shooting = true;
        float y = 0;
        if (m_bulletNum % 2 != 0)
        {
            int xx1 = 1;
            for (int bulletCounter = 0; bulletCounter < m_bulletNum; bulletCounter++)
            {
                // Odd count: index 0 sits in the centre, odd indices go left and even ones right,
                // and xx1 grows after each right-hand bullet. With 5 bullets, spacing 0.15 and
                // local x 0, x is 0, -0.15, 0.15, -0.30, 0.30.
                int mu = bulletCounter % 2 == 0 ? 1 : -1;
                float x = bulletCounter == 0 ? transform.localPosition.x : transform.localPosition.x + spaceBullets_X*xx1*mu;
                // y is minus x squared, so x of -0.15 gives y of -0.0225 and the centre bullet
                // sits highest.
                float xx = -(x * x);
                Vector3 pos = Vector3.zero;
                pos.x = x;
                pos.y = xx;
                UbhBullet bullet = GetBullet(pos + transform.position, transform.rotation);
                if (bullet == null)
                {
                    break;
                }
                ShotBullet(bullet, m_bulletSpeed, m_angle);
                if (isLooby)
                {
                    AutoReleaseBullet(bullet);
                }
                if (bulletCounter > 0 && bulletCounter % 2 == 0)
                {
                    xx1++;
                }
            }
        }
        else
        {
            int xx1 = 1;
            // Even count: counters run from 1, odd counters go left and even ones right, and each
            // pair shares the y set by its odd counter.
            for (int bulletCounter = 1; bulletCounter <= m_bulletNum; bulletCounter++)
            {
                int mu = bulletCounter % 2 == 0 ? 1 : -1;
                // The first pair sits half a step from the centre and each later pair one step
                // further: with spacing 0.15, x is ±0.075, ±0.225, ±0.375.
                float x = transform.localPosition.x + ((bulletCounter == 1 || bulletCounter == 2) ? spaceBullets_X * 0.5f : ((xx1 * spaceBullets_X) + spaceBullets_X / 2)) * mu;
                if (bulletCounter % 2 != 0)
                {
                    // Each pair drops by 2·spaceBullets_Y: with 0.15 the rows sit at 0, -0.3 and
                    // -0.6 relative to local y.
                    y = transform.localPosition.y - spaceBullets_Y*(bulletCounter-1);
                }
                Vector3 pos = Vector3.zero;
                pos.x = x;
                pos.y = y;
                UbhBullet bullet = GetBullet(pos + transform.position, transform.rotation);
                if (bullet == null)
                {
                    break;
                }
                ShotBullet(bullet, m_bulletSpeed, m_angle);
                if (isLooby)
                {
                    AutoReleaseBullet(bullet);
                }
                // Starting at counter 4 rather than 2 keeps the second pair at xx1 = 1.
                if (bulletCounter > 3 && bulletCounter % 2 == 0)
                {
                    xx1++;
                }
            }
        }
        // fire completed.
        FiredShot();

        // Shot end because multi-way is fired at the same time. 
        FinishedShot();
    }
}
