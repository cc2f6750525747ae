/*
 * EnemyMoveStraight subclass whose death first damages every enemy in GameController.listEnemy
 * within distanceColision of it, then runs the base death logic. Its explosion shakes the camera.
 */
using System.Collections.Generic;
using SkyForce;
using UnityEngine;

public class EnemyBombExp : EnemyMoveStraight
{
    [SerializeField]
    private float distanceColision;
    protected override void Die()
    {
        CheckCollision();
        base.Die();
    }
    void CheckCollision()
    {
        // The loop iterates a copy, so its indices stay stable if a hit changes
        // GameController.listEnemy.
        List<EnemyController> lrErrorEnemy = new List<EnemyController>();
        for(int i= 0; i < Singleton<GameController>.Instance.listEnemy.Count;i++)
        {
            lrErrorEnemy.Add(Singleton<GameController>.Instance.listEnemy[i]);
        }

        for(int i = 0;i< lrErrorEnemy.Count;i++)
        {
            float distance = Vector3.Distance(this.transform.position,lrErrorEnemy[i].transform.position);
            if(distance <= distanceColision)
            {
                // Damage is a percentage of each target's hpMax. With atk 20 and hpMax 500, the
                // target receives 20 * 500 / 100 = 100.
                this.atk = enemyData.atk * lrErrorEnemy[i].hpMax/100;
                lrErrorEnemy[i].CollisionBomb(this.atk);
            }
        }
    }

    public override void FXExploision()
    {
        EventManager.Instance.Raise(new EventShakingCamera());
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, TypeEffectExploision.EffectE_xploision_Rocket);
    }
}
