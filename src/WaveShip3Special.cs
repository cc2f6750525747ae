/*
 * Fires the bullets beyond the third as a ring of ShipBullet3 projectiles that share one target.
 * Shots only happen when m_bulletNum is above 3; with m_bulletNum n, n-3 bullets leave the ship
 * transform spaced evenly over 360 degrees around a base of 180. One target is looked up per shot,
 * EnemySky first and then EnemyWater within radius 7, and it is handed to every bullet through
 * InitFollow.
 */
using System.Collections;
using UnityEngine;

public class WaveShip3Special : UbhBaseShot
{
    float m_betweenAngle;
    int bulletnum;
    /// <summary>
    /// The lobby aircraft's own transform, or in game the shipData transform; bullets spawn there
    /// rather than at this object.
    /// </summary>
    Transform transformShip;
    Collider2D g_target;
    float m_centerAngle = 180f;
    Vector2 radaPos = Vector2.zero;

    public override void Init(Object character, bool isLobby = false)
    {
        base.Init(character, isLobby);
        if(isLobby)
        {
            SwallowAircraftLobby SwallowAircraftLobby = (SwallowAircraftLobby)character;
            transformShip = SwallowAircraftLobby.transform;
        }
        else
        {
        SwallowAircraft SwallowAircraft = (SwallowAircraft)character;
            transformShip = SwallowAircraft.shipData.transformShip;
        }
        // Recomputed at the start of each shot, so this value only matters until the first shot.
        bulletnum = m_bulletNum - 3;
    }
    public override void Shot()
    {
        StartCoroutine(ShotCoroutine());
    }
    IEnumerator ShotCoroutine()
    {
        if (m_bulletNum <= 3 || m_bulletSpeed <= 0f)
        {
            yield break;
        }
        if (m_shooting)
        {
            yield break;
        }
        bulletnum = m_bulletNum - 3;
        m_shooting = true;
        // Integer division. Example: m_bulletNum 7 gives 4 bullets and spacing 90, and because the
        // count is even the base shifts to 135.
        m_betweenAngle = 360/bulletnum;
        int shiftedAngleIndex = 0;
        radaPos.x = transform.position.x + 0.5f;
        radaPos.y = transform.position.y + 1.5f;
        // Looked up once per shot, so all bullets share the same target, which may be null.
        g_target = Physics2D.OverlapCircle(transform.position, 7, 1 << LayerMask.NameToLayer("EnemySky"));
        if (g_target == null)
        {
            g_target = Physics2D.OverlapCircle(transform.position, 7, 1 << LayerMask.NameToLayer("EnemyWater"));
        }
        for (int bulletCounter = 0; bulletCounter < bulletnum; bulletCounter++)
        {
            // Spawns at transformShip but uses this object's rotation.
            UbhBullet bullet = GetBullet(transformShip.position, transform.rotation);
            if (bullet == null)
            {
                break;
            }
            float centerAngle = (bulletnum % 2 == 0) ? m_centerAngle - (m_betweenAngle / 2f) : m_centerAngle;
            float angle = UbhUtil.GetShiftedAngle(shiftedAngleIndex, centerAngle, m_betweenAngle);
            ShipBullet3 shipBullet3 = (ShipBullet3)bullet;
            shipBullet3.InitFollow(transformShip.position,g_target);
            ShotBullet(bullet, m_bulletSpeed, angle);
            if (isLooby)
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
