/*
 * Wandering movement for BigBoss3. The boss alternates 1.5-second phases of standing still and
 * gliding toward a random point, and tmpTime times whichever phase is active.
 */
using UnityEngine;
using DG.Tweening;
using Common.FSM;
public class BigBoss3MoveActione : FSMAction
{
    private float posXMin, posXMax;
    private float posYMin, posYMax;
    private Vector3 target = Vector3.zero;
    private Vector3 velocity;
    private bool isMove;
    private float tmpTime;
    private float maxTimeMove = 1.5f;
    private float maxTimeStop = 1.5f;
    private BigBoss3Controller boss;

    public BigBoss3MoveActione(FSMState owner) : base(owner)
    {
        // The x range is inset 2.6 units from each side marker, so targets stay between them; y
        // targets fall between 2 and 4, and z stays 0.
        posXMin = GameManager.Instance.tranSideLeft.position.x + 2.6f;
        posXMax = GameManager.Instance.tranSideRight.position.x - 2.6f;
        posYMin = 2;
        posYMax = 4;
    }

    public void Init(BigBoss3Controller _boss)
    {
        boss = _boss;
    }

    public override void OnEnter()
    {
        base.OnEnter();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        Move();
    }

    //di chuyen
    private void Move()
    {
        tmpTime += Time.deltaTime;
        if (isMove)
        {
            // A move phase ends after maxTimeMove seconds, not on arrival. With a 0.2s smoothing
            // time, the boss may already be settled at the target or may still be short of it.
            boss.transform.position = Vector3.SmoothDamp(boss.transform.position, target, ref velocity, 0.2f);
            if (tmpTime >= maxTimeMove)
            {
                tmpTime = 0;
                isMove = false;
            }
        }
        else
        {
            if (tmpTime >= maxTimeStop)
            {
                tmpTime = 0;
                GetTarget();
                isMove = true;
            }
        }
    }

    //lay target
    private void GetTarget()
    {
        target.x = Random.Range(posXMin, posXMax);
        target.y = Random.Range(posYMin, posYMax);
    }
}
