/*
 * Fires m_bulletNum bullets one after another, m_betweenDelay apart, as a coroutine. Each bullet
 * is aimed separately at the player's ship from the GameController singleton, so later bullets
 * follow the ship's movement between shots.
 */
using System.Collections;
using System.Collections.Generic;
using UbhUtilSpace;
using UnityEngine;
using UnityEngine.Serialization;

public class WaveBulletEnemyTankT1 : UbhBaseShot
{
    private float angle;
    private Vector3 difference;

    /// <summary>
    /// Delay time for sequential bullets.
    /// </summary>
    [SerializeField, FormerlySerializedAs("_BetweenDelay")]
    public float m_betweenDelay = 0.1f;

    /// <summary>
    /// Initialize with the owning character.
    /// </summary>
    public override void Init(UnityEngine.Object character, bool isLobby = false)
    {
        base.Init(character, isLobby);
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
                // FiredShot is called before each wait, so the base is notified once per bullet,
                // not only at the end.
                FiredShot();
                yield return UbhUtil.WaitForSeconds(m_betweenDelay);
            }

            UbhBullet bullet = GetBullet(transform.position, transform.rotation, false);
            // A null bullet from GetBullet ends the sequence early, but FiredShot and FinishedShot
            // still run below.
            if (bullet == null)
                break;

            // The offset is not normalised because Atan2 depends only on direction.
            difference = Singleton<GameController>.Instance.shipController.transform.position - transform.position;

            // Subtracting 90 turns the x-axis angle into one where straight up is 0. For example,
            // a ship directly below gives Atan2 = -90, so the angle is -180.
            angle = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg - 90;
            ShotBullet(bullet, m_bulletSpeed, angle);
        }

        FiredShot();
        FinishedShot();
    }
}
