/*
 * Fires m_bulletNum bullets at once, one from each muzzle transform supplied by the owning
 * character, all travelling at the fixed angle m_angle. Init must run first, because it fills
 * listPosShot from either the lobby or the in-game character type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class WaveSE1 : UbhBaseShot
{
    [FormerlySerializedAs("_Angle"), Range(0f, 360f)]
    public float m_angle;
    List<Transform> listPosShot;
    /// <summary>
    /// The cast follows the flag: a lobby call needs a FlySELobby, otherwise a FlySE, and any other
    /// object makes the cast throw.
    /// </summary>
    public override void Init(Object character, bool isLobby = false)
    {
        base.Init(character, isLobby);
        if (isLobby)
        {
            FlySELobby FlySELobby = (FlySELobby)character;
            listPosShot = FlySELobby.listPosShot;
        }
        else
        {
            FlySE FlySE = (FlySE)character;
            listPosShot = FlySE.listPosShot;
        }
    }
    public override void Shot()
    {
        StartCoroutine(ShotCoroutine());
    }
    /// <summary>
    /// Contains no yield return, so StartCoroutine runs it to completion within the same call.
    /// </summary>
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

        // listPosShot needs at least m_bulletNum entries; bullet i leaves from muzzle i.
        for (int bulletCounter = 0; bulletCounter < m_bulletNum; bulletCounter++)
        {
            UbhBullet bullet = GetBullet(listPosShot[bulletCounter].position, transform.rotation);
            if (bullet == null)
            {
                break;
            }
            ShotBullet(bullet, m_bulletSpeed, m_angle);
            // Only bullets fired in the lobby are handed to AutoReleaseBullet.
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
