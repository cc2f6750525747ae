/*
 * A part that changes only its explosion effect and inherits everything else.
 */
using UnityEngine;
using SkyForce;

public class PartEnemyC1 : PartEnemy
{
    public override void FXExploision()
    {
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, SkyForce.TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
    }

}
