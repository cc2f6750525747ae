/*
 * An EnemyE2 that only swaps its death effect for the Water2 explosion.
 */
using UnityEngine;

public class E1Tower : EnemyE2
{
    public override void FXExploision()
    {
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, SkyForce.TypeEffectExploision.EffectE_xploision_Enemy_Water2);
    }
}
