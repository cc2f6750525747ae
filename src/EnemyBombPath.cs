/*
 * Drives a path-following enemy that, every timeShoot seconds, has a shootPercent chance to fire
 * all waves of its multi-bullet controller at once.
 */
using UnityEngine;

public class EnemyBombPath : EnemyMoveFollowPath
{
    float tmpTimeShot;
    public MultiBulletController muiltBulletController;
    int index;
    override public void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        tmpTimeShot = 0f;
        muiltBulletController.InitBullet(this, false);
    }

    protected override void Shoot()
    {
        if (isDie) return;
        // The timer resets even when the chance roll fails, so a failed roll still waits a full
        // period before the next try.
        tmpTimeShot += Time.deltaTime;
        if (tmpTimeShot > timeShoot)
        {
            tmpTimeShot = 0;
            if (Random.Range(0, 100) < shootPercent)
            {
                for (int i = 0; i < muiltBulletController.listWave.Count; i++)
                {
                    muiltBulletController.listWave[i].Shot();
                }
            }
        }
    }
}
