/*
 * EnemyMoveStraight subclass that binds its BulletController to itself in InitInfor and fires it
 * once on death, before the base death logic runs. Its explosion uses the Sky3 effect.
 */
using SkyForce;
using UnityEngine;

public class EnemyBlast8Direction : EnemyMoveStraight
{
    [SerializeField]
    private BulletController buletController;
    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        buletController.InitBullet(this);
    }

    protected override void Die()
    {
        buletController.Shoot();
        base.Die();
    }

    public override void FXExploision()
    {
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
    }
}
