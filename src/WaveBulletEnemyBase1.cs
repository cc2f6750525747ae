using System.Collections;
using UbhUtilSpace;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Shot bullets in a straight line in the direction of the angle property like a blizzard.
/// Shot BulletNum bullets continuously.
/// </summary>
public class WaveBulletEnemyBase1 : UbhBaseShot
{
    public bool isFollowShip;
    private float angle = 180;

    [Header("===== LinearShot Settings =====")]
    /// <summary>
    /// Angle of the shot.
    /// </summary>
    [Range(0f, 360f), FormerlySerializedAs("_Angle")]
    public float m_angle = 180f;
    /// <summary>
    /// Delay time for sequential bullets.
    /// </summary>
    [SerializeField, FormerlySerializedAs("_BetweenDelay")]
    public float m_betweenDelay = 0.1f;

    protected Vector3 difference;
    public bool isHoldInfoParent = true;

    /// <summary>
    /// Initialize with the owning character and take its bullet speed.
    /// </summary>
    public override void Init(UnityEngine.Object character, bool isLobby = false)
    {
        base.Init(character, isLobby);

        // With isHoldInfoParent set, the character must be an EnemyController, and its bulletSpeed
        // replaces the serialized m_bulletSpeed.
        if(isHoldInfoParent)
        {
            EnemyController enemyParents = (EnemyController)character;
            m_bulletSpeed = enemyParents.bulletSpeed;
        }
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
        // The aim is fixed once per volley, so every bullet flies toward where the ship was when
        // the volley started.
        if (isFollowShip)
        {
            difference = Singleton<GameController>.Instance.shipController.transform.position - transform.position;
            difference = difference.normalized;
            // Atan2 measures from +X, while shot angles here put 0 at straight up, so 90 is
            // subtracted. For example, a ship directly below gives -90 - 90 = -180, the same
            // direction as the default 180.
            angle = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg - 90;
        }

        // There is no wait before the first bullet, so N bullets span (N-1) × m_betweenDelay. For
        // example, 5 bullets at 0.1 take 0.4 seconds.
        for (int i = 0; i < m_bulletNum; ++i)
        {
            // Wait until the next bullet can be fired.
            if (0 < i && 0f < m_betweenDelay)
            {
                FiredShot();
                yield return UbhUtil.WaitForSeconds(m_betweenDelay);
            }

            UbhBullet bullet = GetBullet(transform.position, transform.rotation, false);
            if (bullet == null)
                break;

            if (isFollowShip)
            {
                ShotBullet(bullet, m_bulletSpeed, angle);
            }
            else
            ShotBullet(bullet, m_bulletSpeed, m_angle);
        }

        FiredShot();
        FinishedShot();
    }
}
