/*
 * Fires a mosquito enemy's bullets in bursts, about timeShot seconds of base-rate shots, then
 * timeWaitShot seconds of rest.
 */
using UnityEngine;
// muỗi bắn trực tiếp hàng loạt
public class MosquitoSE : SEController
{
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
