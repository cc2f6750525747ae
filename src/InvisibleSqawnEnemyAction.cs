/*
 * Has the invisible miniboss drop up to three minion enemies, one every 0.6 seconds, then returns
 * it to the move-attack state. OnEnter sizes the batch from the scene-wide limit on invisible
 * enemies, and OnUpdate spawns on a timer. Each spawned enemy is added to the controller's enemy
 * list and to the in-scene counter that the next batch reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common.FSM;
using DG.Tweening;
using SkyForce;

public class InvisibleSqawnEnemyAction : FSMAction
{
    private MinibossInvisible enemyController;
    private float time;
    private bool isInitData;
    private int numerEnemy;
    private int maxSpawn;
    private float timeSqawn = 0.6f;
    private bool isFinishSqawnEnemy;

    public InvisibleSqawnEnemyAction(FSMState owner) : base(owner)
    {

    }

    public void Init(MinibossInvisible enemy)
    {
        enemyController = enemy;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        isInitData = false;
        maxSpawn = GameController.Instance.numberEnemyInvisibleMaxSpawn - GameController.Instance.numberEnemyInvisibleInScene;
        // The batch is the free room under the limit, capped at 3. A limit of 5 with 4 present
        // gives 1. With 5 present it gives 0, which ends the phase on the first update.
        numerEnemy = maxSpawn > 3 ? 3 : maxSpawn;
        isFinishSqawnEnemy = false;
        enemyController.animator.SetTrigger(enemyController.ANI_DROP_ON);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        SpawnEnemy();
    }


    void SpawnEnemy()
    {
        if (isFinishSqawnEnemy)
            return;
        if (!isInitData)
        {
            isInitData = true;

        }
        time += Time.deltaTime;
        if (numerEnemy == 0)
        {
            isFinishSqawnEnemy = true;
            enemyController.animator.SetTrigger(enemyController.ANI_DROP_OFF);
            enemyController.StartCoroutine(ChangeState());
        }
        else if (time > timeSqawn)
        {
            time = 0;
            numerEnemy--;
            EnemyInvisibleAI e;
            // Miniboss_I3 spawns I1 minions; every other miniboss type spawns I1_V2.
            if (enemyController.typeEnemy == TypeEnemy.Miniboss_I3)
            {
                e = GameController.Instance.poolController.SpawnEnemy(TypeEnemy.I1, enemyController.tranSqawnEnemy.position) as EnemyInvisibleAI;
            }
            else
                e = GameController.Instance.poolController.SpawnEnemy(TypeEnemy.I1_V2, enemyController.tranSqawnEnemy.position) as EnemyInvisibleAI;
            e.gameObject.SetActive(true);
            e.InitInfor(enemyController.infoWaveMiniboss);
            e.isSpawnByEnemy = true;
            GameController.Instance.listEnemy.Add(e);
            GameController.Instance.numberEnemyInvisibleInScene++;
        }
    }

    IEnumerator ChangeState()
    {
        yield return new WaitForSeconds(1.0f);
        // A new bullet type is rolled and the spawn-check flag and timer are reset before
        // switching. The next MoveAttack arrival therefore chooses between spawning and idling
        // from fresh values.
        enemyController.typeBullet = enemyController.RandomTypeBullet(false);
        enemyController.isChekRandomSpawnEnemy = false;
        enemyController.timeCheckRdSpawnEnemy = 0;
        enemyController.fsmController.ChangeState(MinibossInvisibleState.MoveAttack);
    }
}
