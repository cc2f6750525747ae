/*
 * Fires m_bulletNum bullets in one frame, one from each spawn point in pos. All share a single
 * angle toward the player's ship, and the bullet speed is taken from the owning EnemyController.
 */
using System.Collections;
using UbhUtilSpace;
using UnityEngine;

public class WaveBulletStraightEnemy : UbhBaseShot
{
    public Transform[] pos;
    protected float angle;
    protected Vector3 difference;
    [HideInInspector]
    public Vector3 posTarget = new Vector3(-1000, -1000);

    /// <summary>
    /// Initialize with the owning character and take its bullet speed.
    /// </summary>
    public override void Init(UnityEngine.Object character, bool isLobby = false)
    {
        base.Init(character, isLobby);

        // The character must be an EnemyController, or the cast throws.
        EnemyController enemyParents = (EnemyController)character;
        m_bulletSpeed = enemyParents.bulletSpeed;
    }

    public override void Shot()
    {
        StartCoroutine(ShotCoroutine());
    }

    // Process for shooting continuous bullets.
    protected virtual IEnumerator ShotCoroutine()
    {
        if (m_bulletNum <= 0 || m_bulletSpeed <= 0f)
        {
            Debug.LogWarning("Cannot shot because BulletNum or BulletSpeed is not set.");
            yield break;
        }

        if (m_shooting)
            yield break;

        m_shooting = true;


        // The aim is taken once before the loop, so every bullet uses the ship's position at the
        // moment of the call.
        difference = Singleton<GameController>.Instance.shipController.transform.position - transform.position;
        difference = difference.normalized;
        angle = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg - 90;

        for (int i = 0; i < m_bulletNum; i++)
        {
            // Bullet i spawns at pos[i], so pos needs at least m_bulletNum entries.
            UbhBullet bullet = GetBullet(pos[i].position, transform.rotation, false);
            if (bullet == null)
            {
                break;
            }
            ShotBullet(bullet, m_bulletSpeed, angle);
        }

        FiredShot();
        FinishedShot();
    }
}
