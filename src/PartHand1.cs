/*
 * Enemy hand part: HandAttack fires every bullet wave of its MultiBulletController in the same
 * call, and only while in-game action is active. Its explosion spawns a sky effect and collapses
 * the arm to zero scale.
 */
using SkyForce;
using UnityEngine;

public class PartHand1 : PartEnemy
{
    [SerializeField] private Transform transArm;

    public override void UpdateEnemy(Vector3 dir)
    {
        
    }

    protected override void Shoot()
    {
        // bulletController must be a MultiBulletController, because the cast throws otherwise.
        MultiBulletController multiBulletController = (MultiBulletController)bulletController;
        for (int i = 0; i < multiBulletController.listWave.Count; i++)
        {
            multiBulletController.listWave[i].Shot();
        }
    }


    public virtual void HandAttack()
    {
        if (!Singleton<GameController>.Instance.isActionIngame)
        {
            return;
        }
        Shoot();
    }

    public override void FXExploision()
    {
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
        transArm.localScale = Vector3.zero;
    }
}
