/*
 * EnemyMoveStraight subclass that only swaps its death explosion for the pooled Sky3 effect.
 */
using SkyForce;
using UnityEngine;

public class EnemyRocketSlow : EnemyMoveStraight
{
    public override void FXExploision()
    {
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
    }
}
