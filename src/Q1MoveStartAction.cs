/*
 * FSM action for the Q1 miniboss's entry move. Init must supply the controller before the action
 * is entered. Each update drives MoveToTarget toward the origin over timeMove, and on completion
 * it switches state, picks a target and enables the gun boxes.
 */
using Common.FSM;

public class Q1MoveStartAction : FSMAction
{
    private MinibossQ1Controller _controller;

    public Q1MoveStartAction(FSMState owner) : base(owner)
    {
    }

    public void Init(MinibossQ1Controller q1)
    {
        _controller = q1;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        _controller.SetupBeforMove();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        _controller.MoveToTarget(_controller.transform, UnityEngine.Vector3.zero, _controller.timeMove,
            OnMoveCompleted);
    }

    private void OnMoveCompleted()
    {
        _controller.ChangeState();
        _controller.SetTargetMove();
        _controller.isStartMove = true;
        _controller.ActiveBoxGun(true);
    }
}
