/*
 * Entry action for BigBoss2. On entering, it stops the map background scroll and tweens the boss
 * to y = 2 over 4 seconds. When the tween completes, it switches to the Move state, enables
 * shooting and the first gun box, starts the play timer, shakes the camera and lets the background
 * scroll again.
 */
using UnityEngine;
using DG.Tweening;
using Common.FSM;

public class BigBoss2StartAction : FSMAction
{
    private BigBoss2 boss;

    public BigBoss2StartAction(FSMState owner) : base(owner)
    {
    }

    public void Init(BigBoss2 _boss)
    {
        boss = _boss;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        GameController.Instance.mapController.isStopRunBGByBoss = true;
        boss.transform.DOMoveY(2, 4).OnComplete(Complete);
    }

    private void Complete()
    {
        boss.SetAnimGoUp();
        boss.fsm.ChangeState(SkyForce.BigBoss2State.Move);
        boss.ActiveFXT1();
        boss.isStartShot = true;
        boss.ActiveBoxGunState1(true);
        GameController.Instance.data.isActiveTimePlay = true;
        EventManager.Instance.Raise(new EventShakingCamera());
        GameController.Instance.mapController.isStopRunBGByBoss = false;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
    }
}
