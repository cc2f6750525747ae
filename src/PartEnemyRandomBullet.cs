/*
 * A part that picks one bullet wave at random on each InitPartEnemy and fires only that wave,
 * using the usual timer and shootPercent roll. bulletController must be a MultiBulletController,
 * or the cast throws.
 */
using UnityEngine;

public class PartEnemyRandomBullet : PartEnemy
{
    private int idBulletRandom;
    private MultiBulletController multiBulletController;
    public override void InitPartEnemy(EnemyController enemy)
    {
        base.InitPartEnemy(enemy);
        multiBulletController = (MultiBulletController)bulletController;
        // The integer Random.Range excludes its maximum, so the index is between 0 and Count minus
        // 1.
        idBulletRandom = Random.Range(0, multiBulletController.listWave.Count);
    }

    protected override void Shoot()
    {
        tmpTimeShot += Time.deltaTime;
        if (tmpTimeShot > timeShoot)
        {
            tmpTimeShot = 0;
            if (Random.Range(0, 100) < shootPercent)
            {
                if (animatorGun != null)
                {
                    animatorGun.SetTrigger(Helper.gun);
                }
                multiBulletController.listWave[idBulletRandom].Shot();
            }
        }
    }
}
