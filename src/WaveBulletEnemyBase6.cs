using UnityEngine;

/// <summary>
/// A ring: m_bulletNum bullets at once, evenly round the full circle from posShoot, which the
/// owner sets before each shot.
/// </summary>
public class WaveBulletEnemyBase6 : UbhBaseShot
{
    public Vector3 posShoot;

    public override void Shot()
    {
        if (m_bulletNum <= 0 || m_bulletSpeed <= 0f)
            return;

        if (m_shooting)
            return;

        m_shooting = true;

        float betweenAngle = 360f / m_bulletNum;
        for (int i = 0; i < m_bulletNum; i++)
        {
            UbhBullet bullet = GetBullet(posShoot, transform.rotation, false);
            if (bullet == null)
                break;
            ShotBullet(bullet, m_bulletSpeed, 180f + betweenAngle * i);
        }

        FiredShot();
        FinishedShot();
    }
}
