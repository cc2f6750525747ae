/*
 * Fires up to three ShipBullet3 projectiles, each from one of the owning aircraft's muzzles, with
 * isFollowTarget cleared. Init takes the muzzle list from the lobby or in-game aircraft and caches
 * a count capped at 3. Each shot recomputes that cap, picks which muzzles to use from m_bulletNum,
 * and fires one bullet from each.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class WaveShip3 : UbhBaseShot
{
    /// <summary>
    /// Bullets actually fired per shot: m_bulletNum capped at 3.
    /// </summary>
    int bulletNum;
    public List<Transform> listPosShot;
    /// <summary>
    /// Holds the muzzles chosen for the current shot; entries are overwritten each shot but never
    /// cleared, and only the first bulletNum are read.
    /// </summary>
    private Transform[] listPos = new Transform[3];
    public override void Init(Object character, bool isLobby = false)
    {
        base.Init(character, isLobby);
        if (isLobby)
        {
            SwallowAircraftLobby SwallowAircraftLobby = (SwallowAircraftLobby)character;
            listPosShot = SwallowAircraftLobby.listPosShot;
        }
        else
        {
            SwallowAircraft SwallowAircraft = (SwallowAircraft)character;
            listPosShot = SwallowAircraft.listPosShot;
        }
        bulletNum = (m_bulletNum > 3) ? 3 : m_bulletNum;
    }
    public override void Shot()
    {
        StartCoroutine(ShotCoroutine());
    }
    IEnumerator ShotCoroutine()
    {
        if (m_bulletNum <= 0 || m_bulletSpeed <= 0f)
        {
            yield break;
        }
        if (m_shooting)
        {
            yield break;
        }
        m_shooting = true;

        // Recomputed here so that a change to m_bulletNum after Init still takes effect.
        if (m_bulletNum > 3)
        {
            bulletNum = 3;
        }
        else
        {
            bulletNum = m_bulletNum;
        }
        // One bullet uses the middle muzzle (index 1), two use the outer muzzles 0 and 2, and
        // three or more use all three, so listPosShot needs at least three entries.
        switch (m_bulletNum)
        {
            case 1:
                listPos[0] = listPosShot[1];
                break;
            case 2:
                listPos[0] = listPosShot[0];
                listPos[1] = listPosShot[2];
                break;
            default:
                listPos[0] = listPosShot[0];
                listPos[1] = listPosShot[1];
                listPos[2] = listPosShot[2];
                break;
        }
        for (int bulletCounter = 0; bulletCounter < bulletNum; bulletCounter++)
        {
            UbhBullet bullet = GetBullet(listPos[bulletCounter].position, transform.rotation);
            if (bullet == null)
            {
                break;
            }
            // The pooled object must be a ShipBullet3, or the cast throws; isFollowTarget is
            // cleared here, unlike WaveShip3Special, which calls InitFollow.
            ShipBullet3 shipBullet3 = (ShipBullet3)bullet;
            shipBullet3.isFollowTarget = false;
            // Uses the ShotBullet overload that takes no angle.
            ShotBullet(bullet, m_bulletSpeed);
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
