/*
 * Fires an n-way spread from the fixed position pos rather than from this object. Bullets beyond
 * m_wayNum start a new row, and each new row waits m_nextLineDelay, so the shot runs as a
 * coroutine.
 */
using System.Collections;
using UbhUtilSpace;
using UnityEngine;
using UnityEngine.Serialization;

public class WaveAE3Special : WaveAEShot
{
    public Vector3 pos;

    [Header("===== NwayShot Settings =====")]
    /// <summary>
    /// 生成する弾数
    /// </summary>
    [FormerlySerializedAs("_WayNum")]
    public int m_wayNum = 5;
    /// <summary>
    /// 中心角度。Way数が偶数の場合は中心の間が中心になります。
    /// </summary>
    [Range(0f, 360f), FormerlySerializedAs("_CenterAngle")]
    public float m_centerAngle = 180f;
    /// <summary>
    /// 弾の生成間隔角度
    /// </summary>
    [Range(0f, 360f), FormerlySerializedAs("_BetweenAngle")]
    public float m_betweenAngle = 10f;
    /// <summary>
    /// WayNumで指定した弾数より多い弾数を生成する場合、次の段を生成する際のディレー
    /// </summary>
    [FormerlySerializedAs("_NextLineDelay")]
    public float m_nextLineDelay = 0.1f;

    public override void Shot()
    {
        StartCoroutine(ShotCoroutine());
    }

    private IEnumerator ShotCoroutine()
    {
        if (m_bulletNum <= 0 || m_bulletSpeed <= 0f || m_wayNum <= 0)
        {
            Debug.LogWarning("Cannot shot because BulletNum or BulletSpeed or WayNum is not set.");
            yield break;
        }

        if (m_shooting)
            yield break;

        m_shooting = true;

        int wayIndex = 0;
        for (int i = 0; i < m_bulletNum; ++i)
        {
            // Starts a new row every m_wayNum bullets. For example, 12 bullets with 5 ways give
            // rows of 5, 5 and 2, with a wait before the 6th and 11th bullets. When
            // m_nextLineDelay is zero the rows go out in the same frame.
            if (m_wayNum <= wayIndex)
            {
                wayIndex = 0;
                if (0f < m_nextLineDelay)
                {
                    FiredShot();
                    yield return UbhUtil.WaitForSeconds(m_nextLineDelay);
                }
            }

            // Spawns at pos with no rotation, unlike the other AE shots, which use this object's
            // transform.
            UbhBullet bullet = GetBullet(pos, Quaternion.identity, false);
            if (bullet == null)
                break;
            bullet.tag = isAELeft ? "AELeftBullet" : "AERightBullet";

            // With an even way count the base is moved back half a step. For example, 4 ways,
            // centre 180 and spacing 10 give a base of 175; 5 ways keep 180.
            float baseAngle = m_wayNum % 2 == 0 ? m_centerAngle - m_betweenAngle / 2f : m_centerAngle;
            float angle = UbhUtil.GetShiftedAngle(wayIndex, baseAngle, m_betweenAngle);

            ShotBullet(bullet, m_bulletSpeed, angle);

            // Every bullet here goes to AutoReleaseBullet, not only in the lobby.
            AutoReleaseBullet(bullet);

            ++wayIndex;
        }

        FiredShot();
        FinishedShot();
    }
}
