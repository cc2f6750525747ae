/*
 * A boss gun that fires only at or below 72% of its owner's max hp, and never while the central
 * laser is on.
 */
using DG.Tweening;
using UnityEngine;

public class GunRandomBoss2 : PartEnemy
{
    private BigBoss2 boss;
    public override void InitPartEnemy(EnemyController enemy)
    {
        base.InitPartEnemy(enemy);
        boss = (BigBoss2)enemy;
    }
    protected override void Shoot()
    {
        if (boss.isGunMidShootingLaser)
        {
            return;
        }

        if (battleShipEnemy.hp <= battleShipEnemy.hpMax * 0.72f)
        {
            base.Shoot();
        }
    }
}
