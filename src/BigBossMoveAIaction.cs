/*
 * Roaming action for BigBoss1. After waiting timeMinToMove seconds, it shakes the camera and
 * glides to a point drawn from the controller's target list, then draws the next point and waits
 * again. CheckMove runs the wait timer and MoveTarget runs the glide. Both are gated by isMove and
 * are called in that order every frame.
 */
using UnityEngine;
using DG.Tweening;
using Common.FSM;

public class BigBossMoveAIaction : FSMAction
{
    private BigBoss1Controller bigBoss1Controller;
    private Vector3 velocity;
    private float time = 0;
    private float timeMove = 1.7f;
    private bool isMove;
    private Vector3 target;
    private EventShakingCamera eventShakingCamera;

    public BigBossMoveAIaction(FSMState owner) : base(owner)
    {
    }
    public void Init(BigBoss1Controller bigBoss1)
    {
        bigBoss1Controller = bigBoss1;
        // The same event instance is reused for every camera shake that CheckMove raises.
        eventShakingCamera = new EventShakingCamera();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        time = 0;
        isMove = false;
        // The target is drawn on entry, so the first glide after the wait already has a
        // destination.
        FindTarget();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        CheckMove();
        MoveTarget(target);
    }

    //tu dong bay den vi tri moi sau 1 khoang thoi gian nhat dinh
    private void CheckMove()
    {
        if (isMove) return;

        time += Time.deltaTime;
        if (time > bigBoss1Controller.timeMinToMove)
        {
            isMove = true;
            time = 0;
            EventManager.Instance.Raise(eventShakingCamera);
        }
    }

    private void MoveTarget(Vector3 target)
    {
        if (!isMove) return;
        // timeMove is the SmoothDamp smoothing time rather than a fixed duration; arrival is
        // judged by distance below.
        bigBoss1Controller.transform.position = Vector3.SmoothDamp(bigBoss1Controller.transform.position, target, ref velocity, timeMove);
        // Getting within 0.12 units counts as arrival; the next point is drawn at once, and the
        // wait timer starts again.
        if (Vector3.Distance(bigBoss1Controller.transform.position, target) < 0.12f)
        {
            isMove = false;
            FindTarget();
        }
    }

    //tim vi tri moi
    private Vector3 FindTarget()
    {
        int rand = Random.Range(0, bigBoss1Controller.listTmpPointTarget.Count);
        target = bigBoss1Controller.listTmpPointTarget[rand];
        bigBoss1Controller.RemovePointTarget(target);
        bigBoss1Controller.RestPointTarget();
        return target; //return vi tri moi
    }
}
