/*
 * An arm part that fires its bullet controller on every UpdateEnemy call. MinibossCircleDie makes
 * that call for a randomly chosen arm every timeShoot seconds.
 */
using UnityEngine;
using SkyForce;

public class PartArmMiniboss : PartMinibossCircle
{
    public override void UpdateEnemy(Vector3 dir)
    {
        Shoot();
    }

    override protected void Shoot()
    {
        bulletController.Shoot();
    }

    public override void FXExploision()
    {
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, TypeEffectExploision.EffectE_xploision_Enemy_Sky2);
    }
}
