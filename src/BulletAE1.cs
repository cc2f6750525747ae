/*
 * Fires an n-way sine-wave volley for a side attachment and tags each bullet by side. Init records
 * which side the owning attachment sits on, and ShotCoroutine spawns the bullets line by line.
 */
using System.Collections;
using UnityEngine;

public class BulletAE1 : UbhSinWaveBulletNwayShot
{
    protected bool isAELeft;

    public override void Init(Object character, bool isLobby = false)
    {
        this.character = character;
        isLooby = isLobby;
        // In the lobby no cast is made and isAELeft is left unchanged, false by default, so
        // bullets are tagged as right-side.
        if (!isLobby)
        {
            AEController aeController = (AEController)character;
            isAELeft = aeController.isAELeft;
        }
    }

    public override IEnumerator ShotCoroutine()
    {
        if (m_bulletNum <= 0 || m_bulletSpeed <= 0f || m_wayNum <= 0)
        {
            yield break;
        }
        // m_shooting blocks a second volley while this coroutine runs.
        if (m_shooting)
        {
            yield break;
        }
        m_shooting = true;
        int wayIndex = 0;
        for (int i = 0; i < m_bulletNum; i++)
        {
            // After each full line of m_wayNum bullets, the shot is reported and the next line
            // waits m_nextLineDelay.
            if (m_wayNum <= wayIndex)
            {
                wayIndex = 0;
                if (0f < m_nextLineDelay)
                {
                    FiredShot();
                    yield return UbhUtil.WaitForSeconds(m_nextLineDelay);
                }
            }
            UbhBullet bullet;
            if (isUsePosParent)
            {
                bullet = GetBullet(transform.position, transform.rotation, false);
            }
            else
            {
                bullet = GetBullet(pos, transform.rotation, false);
            }
            if (bullet == null)
            {
                // A null bullet ends the loop early, but the shot is still reported and finished
                // below.
                break;
            }
            bullet.tag = isAELeft ? "AELeftBullet" : "AERightBullet";
            // An even way count shifts the base by half a gap; e.g. center 90, gap 10 and two ways
            // give 85.
            float baseAngle = (m_wayNum % 2 == 0) ? (m_centerAngle - m_betweenAngle / 2f) : m_centerAngle;
            float angle = UbhUtil.GetShiftedAngle(wayIndex, baseAngle, m_betweenAngle);
            ShotBullet(bullet, m_bulletSpeed, angle, false, null, 0f, true, m_waveSpeed, m_waveRangeSize, null, false);
            AutoReleaseBullet(bullet);
            wayIndex++;
        }
        FiredShot();
        FinishedShot();
        yield break;
    }
}
