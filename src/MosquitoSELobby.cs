/*
 * Same burst pattern as FlySELobby: three seconds of SELobby's timed firing, then a two-second
 * pause, repeated, starting in a burst after InitInfor.
 */
using UnityEngine;

public class MosquitoSELobby : SELobby
{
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
        if (isShot)
        {
            base.Shoot();
            if (tmpTime > timeShot)
            {
                isShot = false;
                tmpTime = 0;
            }
        }
        else
        {
            if (tmpTime > timeWaitShot)
            {
                isShot = true;
                tmpTime = 0;
            }
        }
    }
}
