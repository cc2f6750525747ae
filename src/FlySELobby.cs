/*
 * Runs SELobby's timed firing in bursts: for three seconds every Shoot call runs the base
 * countdown, then firing pauses two seconds, and the cycle repeats, starting with a burst after
 * InitInfor.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlySELobby : SELobby
{
    public List<Transform> listPosShot;
    float tmpTime;
    bool isShot;
    float timeWaitShot = 2f;
    float timeShot = 3f;

    public override void InitInfor()
    {
        base.InitInfor();
        isShot = true;
    }

    public override void Shoot()
    {
        tmpTime += Time.deltaTime;
        if(isShot)
        {
            // The base countdown keeps counting only during bursts, so time in the pause does not
            // bring the next shot closer.
            base.Shoot();
            if (tmpTime > timeShot)
            {
                isShot = false;
                tmpTime = 0;
            }
        }
        else
        {
            if(tmpTime > timeWaitShot)
            {
                isShot = true;
                tmpTime = 0;
            }
        }
    }
}
