/*
 * Fires a fan of up to five bullets, each from a muzzle picked out of the five-slot listPosShot so
 * that the pattern stays symmetric. The switch copies the chosen muzzles into listPos, and each
 * bullet then takes its position from listPos and its angle from the fan spread around
 * m_centerAngle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class WaveShipPH90_1 : UbhBaseShot
{
    /// <summary>
    /// Centre of the fan, serialized under its former name _Angle.
    /// </summary>
    [FormerlySerializedAs("_Angle"), Range(0f, 360f)]
    public float m_centerAngle;
    LinnetAircraft ship;
    /// <summary>
    /// Assigned in the Inspector; the switch reads indices 0 to 4, with index 2 as the centre
    /// muzzle.
    /// </summary>
    public List<Transform> listPosShot;
    [FormerlySerializedAs("_BetweenAngle"), Range(0f, 360f)]
    public float m_betweenAngle = 10f;
    /// <summary>
    /// Holds the muzzles for the current shot; entries are overwritten but never cleared, and only
    /// the first m_bulletNum are read.
    /// </summary>
    private Transform[] listPos = new Transform[5];
    public override void Init(Object character, bool isLobby = false)
    {
        base.Init(character, isLobby);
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
        
        // 1 uses the centre; 2 the inner pair 1 and 3; 3 the inner pair plus the centre; 4 both
        // pairs without the centre; 5 all muzzles. Counts outside 1 to 5 match no case.
        switch (m_bulletNum)
        {
            case 1:
                listPos[0] = listPosShot[2];
                break;
            case 2:
                listPos[0] = listPosShot[1];
                listPos[1] = listPosShot[3];
                break;
            case 3:
                listPos[0] = listPosShot[1];
                listPos[1] = listPosShot[2];
                listPos[2] = listPosShot[3];
                break;
            case 4:
                listPos[0] = listPosShot[0];
                listPos[1] = listPosShot[1];
                listPos[2] = listPosShot[3];
                listPos[3] = listPosShot[4];
                break;
            case 5:
                listPos[0] = listPosShot[0];
                listPos[1] = listPosShot[1];
                listPos[2] = listPosShot[2];
                listPos[3] = listPosShot[3];
                listPos[4] = listPosShot[4];
                break;
        }
        int shiftedAngleIndex = 0;
            for (int bulletCounter = 0; bulletCounter < m_bulletNum; bulletCounter++)
            {
                UbhBullet bullet = GetBullet(listPos[bulletCounter].position, transform.rotation);
                if (bullet == null)
                {
                    break;
                }
                // Example: 4 bullets at centre 180 and spacing 10 use a base of 175, while 5 keep
                // 180.
                float centerAngle = (m_bulletNum % 2 == 0) ? m_centerAngle - (m_betweenAngle / 2f) : m_centerAngle;
                float angle = UbhUtil.GetShiftedAngle(shiftedAngleIndex, centerAngle, m_betweenAngle);
                ShotBullet(bullet, m_bulletSpeed, angle);
                // Only lobby bullets are auto-released.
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
