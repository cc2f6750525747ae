/*
 * The straight-moving form of EnemyC2; it fires through a BaseBulletController on a timer with a
 * chance roll.
 */
using UnityEngine;

public class EnemyC2_Straight : EnemyMoveStraight
{
    public BaseBulletController bulletController;
    private float tmpTimeShot;

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        bulletController.InitBullet(this, false);
    }

    protected override void Shoot()
    {
        base.Shoot();
        // The shot timer resets every interval, and a shot fires only on a roll under
        // shootPercent.
        tmpTimeShot += Time.deltaTime;
        if (tmpTimeShot > timeShoot)
        {
            tmpTimeShot = 0;
            if (Random.Range(0, 100) < shootPercent)
            {
                bulletController.Shoot();
            }
        }
    }
}
