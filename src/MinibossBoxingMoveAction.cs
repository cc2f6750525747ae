/*
 * Moves the boxing mini boss to a random point for two seconds before switching to Attack. OnEnter
 * picks the target, pulls the arm parts back to the body and stops the ball's damage. OnUpdate
 * eases toward the target and, once maxTimeMove has elapsed, requests the Attack state and stops
 * moving until the next entry.
 */
using Common.FSM;
using SkyForce;
using System;
using UnityEngine;

public class MinibossBoxingMoveAction : FSMAction
{

    /// <summary>
    /// The constructor reads these bounds from GameManager, so the playfield edges must exist when
    /// the action is built. y has two bands: an upper band from top-5 to top-3.2 and a lower band
    /// from top-8.2 to top-5.
    /// </summary>
    private float posXMin, posXMax, posYMin, posYMin1, posYMax;
    private Vector3 velocity = Vector3.zero;
    private Vector3 target = Vector3.zero;
    private float maxTimeMove = 2;
    private float tmpTime = 0f;

    private bool isMove = false;
    private bool isAttack = false;

    /// <summary>
    /// Counts consecutive targets in the upper band.
    /// </summary>
    private int numUp = 0;


    private MinibossBoxing boss;

    public MinibossBoxingMoveAction(FSMState owner) : base(owner)
    {
        posXMin = GameManager.Instance.tranSideLeft.position.x + 1.6f;
        posXMax = GameManager.Instance.tranSideRight.position.x - 1.6f;

        posYMin = GameManager.Instance.tranSideTop.position.y - 5f;
        posYMin1 = GameManager.Instance.tranSideTop.position.y - 8.2f;
        posYMax = GameManager.Instance.tranSideTop.position.y - 3.2f;

    }

    public void Init(MinibossBoxing _boss)
    {
        boss = _boss;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        tmpTime = 0f;
        GetTarget();
        isMove = true;
        boss.sp1.SetMoveToBody();
        boss.sp2.SetMoveToBody();
        boss.ball.SetStopDPS();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (isMove == true)
        {
            Move();
            CheckTimeStopMove();
            if (isAttack == true)
            {
                isAttack = false;
                boss.fsm.ChangeState(MinibossBoxingState.Attack);
                isMove = false;
            }
        }
    }
    private void Move()
    {
        // Uses a smooth time of 0.5 s, and velocity persists across entries.
        boss.transform.position = Vector3.SmoothDamp(boss.transform.position, target, ref velocity, 0.5f); ;
    }

    private void GetTarget()
    {
        target.x = UnityEngine.Random.Range(posXMin, posXMax);
        // Keeps the new x at least 3 away from the boss. For example, with posXMax 4, a boss at x
        // 1 and a roll of 2, an offset of 3.5 gives -2.5. From x -1 the same offset gives -4.5,
        // which exceeds 4 in magnitude, so +2.5 is used instead.
        if (Mathf.Abs(target.x - boss.transform.position.x) < 3)
        {
            float x = UnityEngine.Random.Range(3f, posXMax);
            target.x = boss.transform.position.x - x;
            if (Mathf.Abs(target.x) > posXMax)
            {
                target.x = boss.transform.position.x + x;
            }
        }
        // The lower band is chosen with a 1 in 6 chance and is forced after two upper picks in a
        // row, so no more than two upper targets occur consecutively.
        if (numUp < 2)
        {
            if (UnityEngine.Random.Range(0, 6) == 0)
            {
                target.y = UnityEngine.Random.Range(posYMin1, posYMin);
                numUp = 0;
            }
            else
            {
                target.y = UnityEngine.Random.Range(posYMin, posYMax);
                numUp++;
            }
        }
        else
        {
            numUp = 0;
            target.y = UnityEngine.Random.Range(posYMin1, posYMin);
        }

    }

    private void CheckTimeStopMove()
    {
        tmpTime += Time.deltaTime;
        if (tmpTime >= maxTimeMove)
        {
            tmpTime = 0;
            isAttack = true;
        }
    }
}
