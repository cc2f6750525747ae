/*
 * A shot pattern that fires m_bulletNum bullets in sequence from a coroutine. Each bullet is aimed
 * at m_angle plus the current z rotation of rotationGun. Bullets spawn at posSpawn unless it still
 * holds (-10000, -10000), in which case the shooter's own position is used. Init can take the
 * bullet speed from the EnemyController parent. A shot is refused when the count or speed is not
 * positive, or when a previous shot is still running.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class WaveBulletTowerS1 : UbhBaseShot
{
    public Transform rotationGun;

    [Header("===== LinearShot Settings =====")]

    /// <summary> 発射角度 </summary>
    [Range(0, 360)]
    [FormerlySerializedAs("_Angle")]
    public float m_angle = 180f;
    float angle = 180;
    /// <summary> 発射間隔 </summary>
    [FormerlySerializedAs("_BetweenDelay")]
    public float m_betweenDelay = .1f;

    public bool isHoldInfoParent = true;

    public Vector2 posSpawn = new Vector2(-10000, -10000f);

    public override void Init(UnityEngine.Object character, bool isLobby = false)
    {
        base.Init (character,isLobby);
        if (isHoldInfoParent)
        {
            // When isHoldInfoParent is set, the character must be an EnemyController or the cast
            // throws.
            EnemyController parent = (EnemyController) character;
            m_bulletSpeed = parent.bulletSpeed;
        }
    }

    /// <summary>
    /// 指定したパラメーターで弾を発射する
    /// </summary>
    public override void Shot()
    {
        StartCoroutine(ShotCoroutine());
    }

    /// <summary>
    /// 指定したパラメーターで弾を発射するコルーチン
    /// </summary>
    private System.Collections.IEnumerator ShotCoroutine()
    {
        if (m_bulletNum <= 0 || m_bulletSpeed <= 0.0f)
        {
            Debug.LogWarning("Cannot shot because BulletNum or BulletSpeed is not set.");
            yield break;
        }

        if (m_shooting)
        {
            yield break;
        }
        m_shooting = true;

        for (int i = 0; i < m_bulletNum; i++)
        {
            // 二発目以降は間隔をあけて発射する
            if (0 < i && 0.0f < m_betweenDelay)
            {
                // From the second bullet on, FiredShot is called before each wait, and once more
                // after the loop ends.
                FiredShot();
                yield return UbhUtil.WaitForSeconds(m_betweenDelay);
            }

            Vector3 _Pos = transform.position;
            // (-10000, -10000) marks posSpawn as unset.
            if (posSpawn != new Vector2(-10000,-10000))
            {
                _Pos = posSpawn;
            }

            var bullet = GetBullet(_Pos, transform.rotation);


            // 弾が指定されていなければ終了

            if (bullet == null)
            {
                // A missing bullet ends the loop early, but FiredShot and FinishedShot still run
                // afterwards.
                break;
            }
            // The gun rotation is read for each bullet, so a turning gun sweeps the wave; m_angle
            // 180 with the gun at 30 gives 210.
            angle = m_angle + rotationGun.transform.eulerAngles.z;
            ShotBullet(bullet, m_bulletSpeed, angle);
        }

        FiredShot();
        FinishedShot();
    }
}
