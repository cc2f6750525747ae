/*
 * A part whose Shoot fires on every call, with no timer and no shootPercent roll. It also uses a
 * different explosion effect.
 */
using UnityEngine;

public class PartEnemyBigBoss1 : PartEnemy
{
    public override void FXExploision()
    {
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, SkyForce.TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
    }
    protected override void Shoot()
    {
        if (animatorGun != null)
        {
            animatorGun.SetTrigger(Helper.gun);
        }
        bulletController.Shoot();
    }
}
