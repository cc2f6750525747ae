/*
 * Path-following enemy whose only change is its death effect: it raises a camera shake event and
 * spawns the Sky3 explosion.
 */
using UnityEngine;
using UnityEngine.Events;
using SkyForce;

public class EnemyH2 : EnemyMoveFollowPath
{
    public override void FXExploision()
    {
        //camera rung
        EventManager.Instance.Raise(new EventShakingCamera());

        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
    }
}
