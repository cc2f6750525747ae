/*
 * Entry descent for the bomb enemy. It drops straight down to a random point 1 to 3 units below
 * the top edge, plays the appear animation and, 0.7 seconds later through a coroutine on the
 * enemy, switches to Attack. Leaving this state turns on the enemy's isStartShoot flag, so
 * shooting begins only after the entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.FSM;
using SkyForce;
using UnityEngine;

public class BombAIStartAction : FSMAction
{
    EnemyBombAI enemyController;
    Vector3 target = Vector3.zero;
    Vector3 velocity;
    float offsetY;
    float timeMove = 0.5f;

    bool isMoveFinished;

    public BombAIStartAction(FSMState owner) : base(owner)
    {
    }

    public void Init(EnemyBombAI enemy)
    {
        this.enemyController = enemy;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        Setup();
    }

    void Setup()
    {
        offsetY = UnityEngine.Random.Range(1f, 3f);
        // Keeping the current x makes the descent vertical; z stays at zero.
        target.x = enemyController.transform.position.x;
        target.y = GameManager.Instance.tranSideTop.position.y - offsetY;
        isMoveFinished = false;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        Move();
    }

    public override void OnExit()
    {
        base.OnExit();
        enemyController.isStartShoot = true;
    }

    void Move()
    {
        if (isMoveFinished)
        {
            return;
        }

        enemyController.transform.position =
            Vector3.SmoothDamp(enemyController.transform.position, target, ref velocity, timeMove);

        // Setting isMoveFinished stops the easing, and it stops the trigger and the coroutine from
        // starting again on the frames before the delayed state change.
        if (Vector3.Distance(enemyController.transform.position, target) < 0.2f)
        {
            isMoveFinished = true;
            enemyController.animator.SetTrigger(enemyController.ANI_APPEAR);
            enemyController.StartCoroutine(ChangeState());
        }
    }

    IEnumerator ChangeState()
    {
        yield return new WaitForSeconds(0.7f);
        enemyController.fsmController.ChangeState(BombAIState.Attack);
    }
}
