/*
 * Entry sequence for BigBoss1. Each frame, it eases the boss toward pointTarget1 until it is
 * within 0.3 units. It then shows the landing enemies, removes that point from the target list,
 * shakes the camera and starts a timed coroutine on the boss. The coroutine ends by enabling
 * shooting, the gun box and the play timer, and then switches to MoveAI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Common.FSM;

public class BigBossStartAction : FSMAction
{
    private BigBoss1Controller bigBoss1Controller;
    private Vector3 velocity;
    private bool isMoveFinish = false;
    private float distance;
    public BigBossStartAction(FSMState owner) : base(owner)
    {
    }
    public void Init(BigBoss1Controller bigBoss1)
    {
        bigBoss1Controller = bigBoss1;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        isMoveFinish = false;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        // isMoveFinish keeps the arrival block from running again while the coroutine waits.
        if (isMoveFinish) return;

        //Di chuyen den vi tri bat dau
        bigBoss1Controller.transform.position = Vector3.SmoothDamp(bigBoss1Controller.transform.position,
            bigBoss1Controller.pointTarget1, ref velocity, bigBoss1Controller.moveSpeed);
        // moveSpeed is passed to SmoothDamp above as the smoothing time, so larger values give a
        // slower approach.
        distance = Vector3.Distance(bigBoss1Controller.transform.position, bigBoss1Controller.pointTarget1);

        if (distance < 0.3f)
        {
            isMoveFinish = true;
            bigBoss1Controller.ActiveEnemyLanding(true);
            bigBoss1Controller.StartCoroutine(FinishLanding());
            bigBoss1Controller.RemovePointTarget(bigBoss1Controller.pointTarget1);
            EventManager.Instance.Raise(new EventShakingCamera());
        }
    }

    private IEnumerator FinishLanding()
    {
        // Timeline after arrival: the start trigger fires at 2.4s, the landing enemies hide at
        // 3.3s, and shooting starts with MoveAI at 4.3s.
        yield return new WaitForSeconds(2.4f);
        bigBoss1Controller.animatorBoss.SetTrigger(Helper.start);
        yield return new WaitForSeconds(0.9f);
        bigBoss1Controller.ActiveEnemyLanding(false);
        yield return new WaitForSeconds(1f); //thoi gian chong vat vang
        bigBoss1Controller.SetStartShoot(true);
        bigBoss1Controller.ActiveBoxGun(true);
        GameController.Instance.data.isActiveTimePlay = true;
        bigBoss1Controller.fsmBigBoss1Controller.ChangeState(SkyForce.BigBoss1State.MoveAI);
    }
}
