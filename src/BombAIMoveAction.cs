/*
 * Moves the bomb enemy to a random point and then switches to Idle. Setup runs on every entry: it
 * rebuilds the bounds from the scene's side transforms, inset by 0.6 on each side and limited to y
 * 1 to 4, and then picks a new target. Each frame, Move eases toward the target with SmoothDamp
 * and stops once it is within 0.2 units.
 */
using System;
using Common.FSM;
using SkyForce;
using UnityEngine;

public class BombAIMoveAction : FSMAction
{
    EnemyBombAI enemyController;
    /// <summary>
    /// Smoothing time for SmoothDamp, which is roughly how many seconds it takes to reach the
    /// target.
    /// </summary>
    float timeMove = 1;
    Vector3 target = Vector3.zero;
    /// <summary>
    /// SmoothDamp reads and writes this velocity between frames, and it carries over into the next
    /// entry.
    /// </summary>
    Vector3 velocity;

    float posXMin;
    float posXMax;
    float posYMin;
    float posYMax;

    bool isMoveFinished;

    public BombAIMoveAction(FSMState owner) : base(owner)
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

    public override void OnUpdate()
    {
        base.OnUpdate();
        Move();
    }

    void Setup()
    {
        isMoveFinished = false;
        posXMin = GameManager.Instance.tranSideLeft.position.x + 0.6f;
        posXMax = GameManager.Instance.tranSideRight.position.x - 0.6f;
        posYMin = 1;
        posYMax = 4;
        GetTarget();
    }

    void Move()
    {
        if (isMoveFinished)
        {
            return;
        }

        enemyController.transform.position =
            Vector3.SmoothDamp(enemyController.transform.position, target, ref velocity, timeMove);
        if (Vector3.Distance(enemyController.transform.position, target) < 0.2f)
        {
            isMoveFinished = true;
            enemyController.fsmController.ChangeState(BombAIState.Idle);
        }
    }

    void GetTarget()
    {
        target.x = UnityEngine.Random.Range(posXMin, posXMax);
        // When the random x is less than 2 units from the current x, the target is moved at least
        // 2 units to the left instead, and flipped to the right if its absolute x passes posXMax.
        // For example, with x -1, tmp 3 and posXMax 2.4, the target -4 flips to 2.
        if (Mathf.Abs(target.x - enemyController.transform.position.x) < 2)
        {
            var tmp = UnityEngine.Random.Range(2, posXMax);
            target.x = enemyController.transform.position.x - tmp;
            if (Mathf.Abs(target.x) > posXMax)
            {
                target.x = enemyController.transform.position.x + tmp;
            }
        }

        target.y = UnityEngine.Random.Range(posYMin, posYMax);
    }
}
