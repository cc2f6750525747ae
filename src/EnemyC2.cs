/*
 * A path-following enemy that fires through a BaseBulletController on a timer with a chance roll.
 * PoolBullet prepares three of its bullet prefabs in the shared object pool.
 */
using UnityEngine;

public class EnemyC2 : EnemyMoveFollowPath
{
    public BaseBulletController bulletController;
    private float tmpTimeShot;

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        bulletController.InitBullet(this, false);
    }

    public override void PoolBullet()
    {
        // The cast needs the assigned controller to be a BulletController, or it throws.
        BulletController _bulletController = (BulletController)bulletController;
        UbhSingletonMonoBehavior<UbhObjectPool>.instance.CreatePool(_bulletController.bullet.m_bulletPrefab, 3);
    }

    protected override void Shoot()
    {
        base.Shoot();
        // Once the time passes timeShoot, the timer resets and a 0–99 roll under shootPercent
        // fires.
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
