/*
 * Roaming state for the F1 enemy. Each entry picks a move duration between 1.9 and 2.9 seconds and
 * a random target between the side walls at y 2 to 5; each frame then eases toward the target.
 * When the duration runs out, that same frame picks one of the three attack states at random
 * instead of moving, and every attack state returns here.
 */
using Common.FSM;
using SkyForce;
using UnityEngine;

public class F1MoveAction : FSMAction
{
    EnemyF1AI enemyF1AI;

    float posXMin;
    float posXMax;
    float posYMin;
    float posYMax;
    Vector3 target = Vector3.zero;
    Vector3 velocity;
    bool isAttack;
    float tmpTime;
    int indexBullet;
    float maxTimeMove = 1.5f;

    public F1MoveAction(FSMState owner) : base(owner)
    {
        // The bounds are read once at construction, so they use the side transform positions as
        // they are at that moment.
        posXMin = GameManager.Instance.tranSideLeft.position.x + 0.6f;
        posXMax = GameManager.Instance.tranSideRight.position.x - 0.6f;
        posYMin = 2;
        posYMax = 5;
        target = Vector3.zero;
    }

    public void Init(EnemyF1AI _enemyF1AI)
    {
        this.enemyF1AI = _enemyF1AI;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        maxTimeMove = Random.Range(1.9f, 2.9f);
        GetTarget();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        // The timer runs before the attack check, so the frame on which it expires switches state
        // without moving.
        CheckTimeStopMove();
        if (isAttack)
        {
            isAttack = false;
            // Integer Random.Range leaves out its maximum, so the result is 0, 1 or 2 with equal
            // odds, one for each attack.
            indexBullet = Random.Range(0, 3);
            switch (indexBullet)
            {
                case 0:
                    enemyF1AI.fsmController.ChangeState(FSMEnemyF1State.Attack1);
                    break;
                case 1:
                    enemyF1AI.fsmController.ChangeState(FSMEnemyF1State.Attack2);
                    break;
                case 2:
                    enemyF1AI.fsmController.ChangeState(FSMEnemyF1State.Attack3);
                    break;
            }
            return;
        }
        Move();
    }

    void Move()
    {
        enemyF1AI.transform.position =
            Vector3.SmoothDamp(enemyF1AI.transform.position, target, ref velocity, 0.2f);
    }

    void GetTarget()
    {
        target.x = Random.Range(posXMin, posXMax);
        // The target must be at least 2 units away horizontally: it steps left by a random 2 to
        // posXMax, and flips right when the left step's absolute x passes posXMax.
        if (Mathf.Abs(target.x - enemyF1AI.transform.position.x) < 2)
        {
            var tmp = Random.Range(2, posXMax);
            target.x = enemyF1AI.transform.position.x - tmp;
            if (Mathf.Abs(target.x) > posXMax)
            {
                target.x = enemyF1AI.transform.position.x + tmp;
            }
        }

        target.y = Random.Range(posYMin, posYMax);
    }

    void CheckTimeStopMove()
    {
        tmpTime += Time.deltaTime;
        if (tmpTime >= maxTimeMove)
        {
            tmpTime = 0;
            isAttack = true;
        }
    }
}
