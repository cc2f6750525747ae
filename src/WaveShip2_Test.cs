/*
 * Fires a horizontal row of m_bulletNum bullets centred on the shooter, all at m_angle, and
 * switches the prefab on each shot between the normal bullet, a periodic variant and a power-up
 * bullet.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class WaveShip2_Test : UbhBaseShot
{
    [FormerlySerializedAs("_Angle"), Range(0f, 360f)]
    public float m_angle;
    public GameObject prefabBullet0;
    public GameObject prefabBullet1;
    public GameObject prefabBulletPow;
    /// <summary>
    /// Shots since the last variant bullet, compared against timeRandomBullet.
    /// </summary>
    int tmpTimeBullet;
    LinnetAircraft ship;
    public float m_Distance = 1f;
    /// <summary>
    /// Reused for every spawn; only x and y are written, so z stays 0.
    /// </summary>
    Vector3 pos = Vector3.zero;
    /// <summary>
    /// Starts at 3, then after each variant is redrawn as 2, 3 or 4, because the int overload of
    /// Random.Range excludes its maximum.
    /// </summary>
    public int timeRandomBullet = 3;
    public override void Init(Object character, bool isLobby = false)
    {
        base.Init(character, isLobby);
        if (!isLobby)
        {
            ship = (LinnetAircraft)character;
        }
    }
    public override void Shot()
    {
        // ship is only set outside the lobby, so lobby shots never use prefabBulletPow.
        if (ship != null && ship.parameterShip.isPow)
        {
            m_bulletPrefab = prefabBulletPow;
        }
        else
        {
            if (tmpTimeBullet >= timeRandomBullet)
            {
                tmpTimeBullet = 0;
                timeRandomBullet = Random.Range(2, 5);
                m_bulletPrefab = prefabBullet1;
            }
            else
            {
                tmpTimeBullet++;
                m_bulletPrefab = prefabBullet0;
            }
        }
        ProcessShot();
    }

    void ProcessShot()
    {
        if (m_bulletNum <= 0 || m_bulletSpeed <= 0f)
        {
            return;
        }
        if (m_shooting)
        {
            return;
        }
        m_shooting = true;
        for (int bulletCounter = 0; bulletCounter < m_bulletNum; bulletCounter++)
        {
            // Offsets are multiples of m_Distance/2, placed evenly around the shooter: 3 bullets
            // with distance 1 sit at -1, 0 and +1, and 2 bullets at -0.5 and +0.5.
            pos.x = (((2 * bulletCounter) + 1 - m_bulletNum)) * m_Distance / 2 + transform.position.x;
            pos.y = transform.position.y;
            UbhBullet bullet = GetBullet(pos, transform.rotation);
            if (bullet == null)
            {
                break;
            }
            ShotBullet(bullet, m_bulletSpeed, m_angle);
            if (isLooby)
            {
                AutoReleaseBullet(bullet);
            }
        }
        // fire completed.
        FiredShot();
        // Shot end because multi-way is fired at the same time. 
        FinishedShot();
    }
}
