using System.Collections;
using System.Collections.Generic;
using UbhUtilSpace;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Shot bullets in a straight line toward the player's ship.
/// Shot BulletNum bullets continuously.
/// </summary>
public class WaveBulletEnemyBase2 : UbhBaseShot
{
    private float angle;
    private Vector3 difference;
    /// <summary>
    /// Delay time for sequential bullets.
    /// </summary>
    [SerializeField, FormerlySerializedAs("_BetweenDelay")]
    public float m_betweenDelay = 0.1f;

    /// <summary>
    /// Initialize with the owning character and take its bullet speed.
    /// </summary>
    public override void Init(UnityEngine.Object character, bool isLobby = false)
    {
        base.Init(character, isLobby);

        // The character must be an EnemyController, and its bulletSpeed overrides the serialized
        // speed.
        EnemyController enemyparents = (EnemyController)character;
        m_bulletSpeed = enemyparents.bulletSpeed;
    }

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
                FiredShot();
                yield return UbhUtil.WaitForSeconds(m_betweenDelay);
            }

            BulletBase2 bullet = (BulletBase2)GetBullet(transform.position, transform.rotation, false);
            if (bullet == null)
                break;

            // The aim is recomputed for every bullet, so later bullets in the volley follow the
            // ship's current position.
            difference = Singleton<GameController>.Instance.shipController.transform.position - transform.position;
            difference = difference.normalized;
            // Subtracting 90 turns the Atan2 angle, measured from +X, into this scale where 0 is
            // up. For example, a ship straight to the right gives 0 - 90 = -90.
            angle = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg - 90;
            // The bullet also receives the unit direction vector, not only the angle.
            bullet.Init(difference);

            ShotBullet(bullet, m_bulletSpeed, angle);
        }

        FiredShot();
        FinishedShot();
    }
}
