/*
 * Moves the boss to its entry position, at x = 0 and four units below the top marker. On arrival
 * it stops the move animation and lets the controller pick the first attack. Leaving the state
 * makes the boss able to be hit and starts its attack phase.
 */
using Common.FSM;
using UnityEngine;

public class BB8MoveStartAction : FSMAction
{
    private BigBoss8Controller _controller;
    private Vector3 target;

    public BB8MoveStartAction(FSMState owner) : base(owner)
    {
    }

    public void Init(BigBoss8Controller controller)
    {
        _controller = controller;        
    }

    public override void OnEnter()
    {
        base.OnEnter();
        target = Vector3.zero;
        target.y = Singleton<GameManager>.Instance.tranSideTop.position.y - 4;
        _controller.SetupMove();
        _controller.animatorController.SetBool("isMove", true);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        _controller.MoveToTarget(_controller.transform, target, _controller.speedMove, OnCompleteMove);
    }

    private void OnCompleteMove()
    {
        _controller.animatorController.SetBool("isMove", false);
        _controller.ChangeState();
    }

    /// <summary>
    /// Turning on the colliders and isStartAttack here means the boss can't be damaged, and the
    /// shield timer doesn't run, until the entry move is over. The level's play timer is also
    /// marked active at this point.
    /// </summary>
    public override void OnExit()
    {
        base.OnExit();
        _controller.ActiveBoxCollider(true);
        _controller.isStartAttack = true;
        Singleton<GameController>.Instance.data.isActiveTimePlay = true;
    }

}
