/*
 * Brings the boss in from above: it is placed at y 10 and tweened down to y 2 over two seconds,
 * and the tween's end triggers the start animation. Once five seconds of updates have passed, the
 * boss is marked as started, its first stage is applied, the machine switches to Move and the play
 * timer is turned on.
 */
using Common.FSM;
using DG.Tweening;
using SkyForce;
using UnityEngine;


public class BigBoss3StartAction : FSMAction
{
    BigBoss3Controller boss;
    float tmpTime;

    public BigBoss3StartAction(FSMState owner) : base(owner)
    {
    }

    public void Init(BigBoss3Controller _boss)
    {
        boss = _boss;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        boss.isStart = false;
        boss.transform.position = new Vector3(0, 10, 0);
        boss.transform.DOMoveY(2, 2).OnComplete(() =>
        {
            boss.SetAnimStart();
        });
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (boss.isStart == false)
        {
            tmpTime += Time.deltaTime;
            // The five seconds count from entry and include the two-second tween, so the boss
            // waits at y 2 for about three seconds.
            if (tmpTime > 5)
            {
                boss.isStart = true;
                boss.State1();
                tmpTime = 0;
                boss.fsm.ChangeState(BigBoss3State.Move);
                GameController.Instance.data.isActiveTimePlay = true;
            }
        }
    }
}
