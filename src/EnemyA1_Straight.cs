/*
 * The straight-moving form of EnemyA1; it fires the first wave of its MultiBulletController on a
 * timer with a chance roll.
 */
using UnityEngine;

public class EnemyA1_Straight : EnemyMoveStraight
{
    public MultiBulletController bulletController;
    private float tmpTimeShot;

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        bulletController.InitBullet(this, false);
    }

    protected override void Shoot()
    {
        base.Shoot();
        // The timer resets at every interval whether or not the roll to fire succeeds.
        tmpTimeShot += Time.deltaTime;
        if (tmpTimeShot > timeShoot)
        {
            tmpTimeShot = 0;
            if (Random.Range(0, 100) < shootPercent)
            {
                bulletController.listWave[0].Shot();
            }
        }
    }
}
