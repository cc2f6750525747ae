using UnityEngine;

/// <summary>
/// Side weapon shot: m_bulletNum bullets at once, straight along m_angle, tagged by the side the
/// weapon sits on.
/// </summary>
public class WaveAE1 : WaveAEShot
{
    [Range(0f, 360f)]
    public float m_angle;

    public override void Shot()
    {
        if (m_bulletNum <= 0 || m_bulletSpeed <= 0f)
            return;

        if (m_shooting)
            return;

        m_shooting = true;

        for (int i = 0; i < m_bulletNum; i++)
        {
            UbhBullet bullet = GetBullet(transform.position, transform.rotation, false);
            if (bullet == null)
                break;
            bullet.tag = isAELeft ? "AELeftBullet" : "AERightBullet";
            ShotBullet(bullet, m_bulletSpeed, m_angle);

            if (isLooby)
                AutoReleaseBullet(bullet);
        }

        FiredShot();
        FinishedShot();
    }
}
