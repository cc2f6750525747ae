/*
 * Runs a butterfly enemy's beam on a timer: Shoot, called each frame, alternates between keeping
 * one prefab bullet object visible for timeShowBullet seconds and hidden for timeShotCountdown
 * seconds, sharing the tmpTimeShot timer.
 */
using UnityEngine;
// Bướm - Map 4
public class ButterflySE : SEController
{
    [SerializeField] GameObject gBullet;
    bool isShot;
    [SerializeField] float timeShowBullet = 3;
    public override void InitInfor()
    {
        base.InitInfor();
        gBullet.GetComponent<SE4Bullet>().Init(this);
        isShot = false;
        // Starts the timer one second short of the countdown, so the first beam appears about one
        // second after init.
        tmpTimeShot = timeShotCountdown - 1;
    }
    public override void Shoot()
    {
        tmpTimeShot += Time.deltaTime;
        if(isShot)
        {//bật đạn
            if (tmpTimeShot > timeShowBullet){//tắt đạn
                isShot = false;
                tmpTimeShot = 0;
                gBullet.SetActive(false);
            }
        }else if(tmpTimeShot > timeShotCountdown){ // bắn đạn
            isShot = true;
            tmpTimeShot = 0;
            gBullet.SetActive(true);
        }
    }
    void nDisable(){
        gBullet.SetActive(false);
    }
}
