/*
 * Runs the miniboss's hand sweep as a chain of legs: to the top-right corner, down the right edge
 * to 3 units below the bottom, a jump to just above the top-left, down the left edge, a jump above
 * top centre, then down to (0, 3), after which the controller picks the next action. Each leg is
 * moved by the controller's MoveToTarget, and its completion callback advances the chain, so the
 * controller's finished flag must be re-armed before every leg. Init must supply the controller
 * before the state is entered.
 */
using UnityEngine;
using Common.FSM;

public class Miniboss1Z8AttackHandAction : FSMAction
{
    private Miniboss1Z8Controller controller;
    private StateMoveAttackHand stateMove;

    public Miniboss1Z8AttackHandAction(FSMState owner) : base(owner)
    {
    }

    public override void OnEnter()
    {
        base.OnEnter();
        Setup();
        controller.animator.SetTrigger("armAttack");
    }

    public void Init(Miniboss1Z8Controller _controller)
    {
        controller = _controller;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        switch (stateMove)
        {
            case StateMoveAttackHand.Move_corner:
                // The last argument is SmoothDamp's smooth time, so the corner move is quicker
                // than the edge sweeps.
                controller.MoveToTarget(controller.transform, v3Target, 0.5f, OnMoveFinished);
                break;
            case StateMoveAttackHand.Move_Right:
                controller.MoveToTarget(controller.transform, v3Target, 1f, OnMoveFinished);
                break;
            case StateMoveAttackHand.Move_Left:
                controller.MoveToTarget(controller.transform, v3Target, 1f, OnMoveFinished);
                break;
            case StateMoveAttackHand.Move_Finished:
                controller.MoveToTarget(controller.transform, v3Target, 0.8f, OnMoveFinished);
                break;
        }
    }

    private void OnMoveFinished()
    {
        switch (stateMove)
        {
            case StateMoveAttackHand.Move_corner:
                stateMove = StateMoveAttackHand.Move_Right;
                break;
            case StateMoveAttackHand.Move_Right:
                stateMove = StateMoveAttackHand.Move_Left;
                break;
            case StateMoveAttackHand.Move_Left:
                stateMove = StateMoveAttackHand.Move_Finished;
                // The finish animation starts as the last leg begins, so it plays while the boss
                // returns.
                controller.animator.SetTrigger("finishAttack");
                break;
            case StateMoveAttackHand.Move_Finished:
                // Returning here skips SetupBeforMove, as the next action sets up its own target.
                controller.ChangeStateAction();
                return;
        }
        SetupBeforMove();
    }

    private void Setup()
    {
        stateMove = StateMoveAttackHand.Move_corner;
        SetupBeforMove();
    }

    private Vector3 v3Target = Vector3.zero;

    private void SetupBeforMove()
    {
        switch (stateMove)
        {
            case StateMoveAttackHand.Move_corner:

                v3Target.x = GameManager.Instance.tranSideRight.position.x;
                v3Target.y = GameManager.Instance.tranSideTop.position.y;

                break;
            case StateMoveAttackHand.Move_Right:

                v3Target.x = GameManager.Instance.tranSideRight.position.x;
                v3Target.y = GameManager.Instance.tranSideBottom.position.y - 3f;

                break;
            case StateMoveAttackHand.Move_Left:

                Vector3 v3=new Vector3(GameManager.Instance.tranSideLeft.position.x, GameManager.Instance.tranSideTop.position.y + 2f, 0f);
                // Teleports the boss above the top-left so the second sweep starts from there
                // instead of from the right edge.
                controller.transform.position = v3;

                v3Target.x = GameManager.Instance.tranSideLeft.position.x;
                v3Target.y = GameManager.Instance.tranSideBottom.position.y - 3f;

                break;
            case StateMoveAttackHand.Move_Finished:
                
                Vector3 v32= new Vector3(0, GameManager.Instance.tranSideTop.position.y+3f,0f);
                controller.transform.position = v32;

                v3Target.x = 0f;
                v3Target.y = 3f;

                break;
        }
        // Clears the controller's finished flag; without it MoveToTarget would stay idle after the
        // first leg.
        controller.SetupBeforMove();
    }
}
