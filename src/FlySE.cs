/*
 * Fires a fly enemy's bullets in bursts: Shoot fires through the base cadence for about timeShot
 * seconds, then pauses for timeWaitShot seconds, and repeats.
 */
using System.Collections.Generic;
using UnityEngine;
// ruồi bắn trực tiếp hàng loạt
public class FlySE : SEController
{
    public List<Transform> listPosShot;
    float tmpTime;
    bool isShot;
    float timeWaitShot = 2;
    float timeShot = 3;

    public override void InitInfor()
    {
        base.InitInfor();
        isShot = true;
    }
    public override void Shoot()
    {
        // One timer serves both phases and is reset on each switch.
        tmpTime += Time.deltaTime;
        if(isShot)
        {
            base.Shoot();
            if(tmpTime > timeShot){
                isShot = false;
                tmpTime = 0;
            }
        }else if(tmpTime > timeWaitShot){
            isShot = true;
            tmpTime = 0;
        }
    }
}
