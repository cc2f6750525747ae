/*
 * A path-following enemy that fires the first wave of its MultiBulletController on a timer with a
 * chance roll.
 */
using UnityEngine;

public class EnemyA1 : EnemyMoveFollowPath
{
    private float tmpTimeShot;

    public MultiBulletController bulletController;

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        bulletController.InitBullet(this, false);
    }

    protected override void Shoot()
    {
        // A dead enemy skips the base shot and the timer.
        if (isDie)
        {
            return;
        }

        base.Shoot();
        // Each time the timer passes timeShoot it resets and rolls 0–99; shootPercent 30 gives a
        // 30% chance to fire.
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
