/*
 * Fires a fan like WaveShip1 but picks a prefab for each bullet from two arrays, prefabs00 and
 * prefabs10. Shot first sets an index into those arrays: the last entry while the ship is powered
 * up, otherwise 0 for most shots and 1 once every few shots on a random period. ProcessShot then
 * calls SetBullet for each bullet, which picks the array by the bullet's slot in the fan, before
 * requesting that bullet.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class WaveShip2_Special : UbhBaseShot
{
    [Header("===== WaveShip1 Settings ====="), FormerlySerializedAs("_CenterAngle"), Range(0f, 360f)]
    public float m_centerAngle;

    [FormerlySerializedAs("_BetweenAngle"), Range(0f, 360f)]
    public float m_betweenAngle = 10f;
    /// <summary>
    /// Both arrays are read with the same indexBullet, so prefabs10 must be at least as long as
    /// prefabs00, and each needs at least two entries for the variant bullet.
    /// </summary>
    public GameObject[] prefabs00,prefabs10;
    /// <summary>
    /// Number of plain shots before a variant; redrawn after each variant.
    /// </summary>
    public float timeRandomBullet;
    private float tmpTimeBullet;
    int indexBullet;
    /// <summary>
    /// Stays null in the lobby, so lobby shots never take the power-up index.
    /// </summary>
    LinnetAircraft ship;
    public override void Init(Object character, bool isLobby = false)
    {
        base.Init(character, isLobby);
        if (!isLobby)
        {
            ship = (LinnetAircraft)character;
        }
    }
    /// <summary>
    /// Maps slot i to an array by total count: 1 uses prefabs00; 2 uses prefabs10; 3 puts prefabs00
    /// at slot 0 and prefabs10 at slots 1–2; 4 puts prefabs10 at slots 0–1 and prefabs00 at 2–3; 5
    /// or more put prefabs00 at slots 0, 3 and 4 and prefabs10 everywhere else.
    /// </summary>
    void SetBullet(int i)
    {
        switch (m_bulletNum)
        {
            case 1:
                m_bulletPrefab = prefabs00[indexBullet];
                break;
            
            case 2:
                m_bulletPrefab = prefabs10[indexBullet];
                break;
            
            case 3:
                if (i == 0)
                {
                    m_bulletPrefab = prefabs00[indexBullet];
                }
                else
                {
                    m_bulletPrefab = prefabs10[indexBullet];
                }
                break;
            case 4:
                if (i == 0 || i == 1)
                {
                    m_bulletPrefab = prefabs10[indexBullet];
                }
                else
                {
                    m_bulletPrefab = prefabs00[indexBullet];
                }
                break;

            default:
                if (i == 0 || i == 3 || i == 4)
                {
                    m_bulletPrefab = prefabs00[indexBullet];
                }
                else
                {
                    m_bulletPrefab = prefabs10[indexBullet];
                }
                break;
        }
    }
    public override void Shot()
    {
        if (ship != null && ship.parameterShip.isPow)
        {
            indexBullet = prefabs00.Length - 1;
        }
        else
        {
            // With timeRandomBullet 3 the counter goes 0→1, 1→2, 2→3 using index 0, then the
            // fourth shot resets it and uses index 1. Random.Range with int bounds excludes the
            // upper value, so the next period is 2, 3 or 4.
            if (tmpTimeBullet >= timeRandomBullet)
            {
                tmpTimeBullet = 0;
                timeRandomBullet = Random.Range(2, 5);
                indexBullet = 1;
            }
            else
            {
                tmpTimeBullet++;
                indexBullet = 0;
            }
        }
        ProcessShot();
    }

    void ProcessShot()
    {
        if(m_bulletNum <= 0 || m_bulletSpeed <= 0f)
        {
            return;
        }
        if(m_shooting)
        {
            return;
        }
        m_shooting = true;
        int shiftedAngleIndex = 0;
        for(int bulletCounter = 0; bulletCounter < m_bulletNum; bulletCounter++)
        {
            // Runs before GetBullet so that m_bulletPrefab already holds this slot's prefab when
            // the bullet is requested.
            SetBullet(bulletCounter);
            UbhBullet bullet = GetBullet(transform.position, transform.rotation);
            if(bullet == null)
            {
                break;
            }
            float centerAngle = (m_bulletNum % 2 == 0) ? m_centerAngle - (m_betweenAngle/2f): m_centerAngle;
            float angle = UbhUtil.GetShiftedAngle(shiftedAngleIndex, centerAngle, m_betweenAngle);
            ShotBullet(bullet, m_bulletSpeed, angle);
            if(isLooby)
            {
                AutoReleaseBullet(bullet);
            }
            shiftedAngleIndex++;
        }
        // fire completed.
        FiredShot();
        // Shot end because multi-way is fired at the same time. 
        FinishedShot();
    }
}
