/*
 * Fires m_bulletNum bullets at one angle, each from its own transform in listPos, and swaps the
 * prefab to bulletPow while the DarkBat ship is powered up. Shot picks the prefab and then runs
 * ProcessShot in the same call.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class WaveShipDarkBat : UbhBaseShot
{
    public GameObject bulletPow,bulletNormal;
    [FormerlySerializedAs("_Angle"), Range(0f, 360f)]
    public float m_angle;
    /// <summary>
    /// Only set outside the lobby, so lobby shots always use bulletNormal.
    /// </summary>
    DarkBatAircraft ship;
    /// <summary>
    /// Assigned in the Inspector; needs at least m_bulletNum entries, because bullet i leaves from
    /// listPos[i].
    /// </summary>
    [SerializeField] Transform[] listPos;
    public override void Shot()
    {
        if (ship != null && ship.parameterShip.isPow)
        {
            // Falls back to bulletNormal when no power-up prefab is assigned.
            if(bulletPow == null)
            {
                m_bulletPrefab = bulletNormal; ;
            }
            else
            {
                m_bulletPrefab = bulletPow;
            }
        }
        else
        {
            m_bulletPrefab = bulletNormal;
        }
        ProcessShot();
    }
    public override void Init(Object character, bool isLobby = false)
    {
        base.Init(character, isLobby);
        if (!isLobby)
        {
            ship = (DarkBatAircraft)character;
        }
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
            UbhBullet bullet = GetBullet(listPos[bulletCounter].position, transform.rotation);
            if (bullet == null)
            {
                break;
            }
            ShotBullet(bullet, m_bulletSpeed, m_angle);
            // Only lobby bullets are auto-released.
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
