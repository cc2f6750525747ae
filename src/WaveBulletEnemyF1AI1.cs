/*
 * Fires m_bulletNum BulletF1AI2 bullets at once, all with angle 0. Each is given its own start
 * target in a row below the shooter and a growing delay bonus.
 */
using System.Collections;
using UbhUtilSpace;
using UnityEngine;
using UnityEngine.Serialization;

public class WaveBulletEnemyF1AI1 : UbhBaseShot
{
    /// <summary>
    /// 中心角度。Way数が偶数の場合は中心の間が中心になります。
    /// </summary>
    [Header("===== WaveShip1 Settings =====")]
    [Range(0f, 360f), FormerlySerializedAs("_CenterAngle")]
    public float m_centerAngle = 0;
    /// <summary>
    /// 弾の生成間隔角度
    /// </summary>
    [Range(0f, 360f), FormerlySerializedAs("_BetweenAngle")]
    public float m_betweenAngle = 10f;

    private Vector3 target = Vector3.zero;
    private float distanceX = 0.5f;

    public override void Shot()
    {
        StartCoroutine(ShotCoroutine());
    }

    /// <summary>
    /// Spaces targets distanceX apart, centred on the shooter's x and one unit below it. With 3
    /// bullets the x offsets are -0.5, 0 and +0.5; with 4 they are -0.75, -0.25, +0.25 and +0.75.
    /// </summary>
    private void GetPosTarget(int index)
    {
        target.x = distanceX * (index * 2 - m_bulletNum + 1) / 2 + transform.position.x;
        target.y = transform.position.y - 1;
        target.z = transform.position.z;
    }

    private IEnumerator ShotCoroutine()
    {
        if (m_bulletNum <= 0 || m_bulletSpeed <= 0f)
            yield break;

        if (m_shooting)
            yield break;

        m_shooting = true;
        int index = 0;
        for (int i = 0; i < m_bulletNum; i++)
        {
            BulletF1AI2 bullet = (BulletF1AI2)GetBullet(transform.position, transform.rotation, false);
            if (bullet == null)
                break;

            GetPosTarget(i);

            bullet.targetStart = target;
            // The float cast keeps the division from truncating, so the bonuses run 0, 0.25, 0.5
            // and so on.
            bullet.timeDelayBonus = (float)i / 4;
            ShotBullet(bullet, m_bulletSpeed, 0);
            index++;
        }
        FiredShot();
        FinishedShot();
    }
}
