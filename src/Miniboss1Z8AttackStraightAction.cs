/*
 * Runs the miniboss's straight attack. The boss glides to (-2, bottom + 2), then toward wherever
 * the player's ship was when that leg began, then to top centre 4 units below the top edge, where
 * it triggers the finish animation and lets the controller choose the next action. Half a second
 * after entry, a coroutine on the controller lets the arm start spinning; it spins during the
 * first two legs and rotates back to zero on the last.
 */
using UnityEngine;
using System.Collections;
using Common.FSM;

public class Miniboss1Z8AttackStraightAction : FSMAction
{
    private Miniboss1Z8Controller controller;
    private StateMoveAttackStraight stateMove;

    public Miniboss1Z8AttackStraightAction(FSMState owner) : base(owner)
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

    /// <summary>
    /// Set by setStartSpin after its 0.5 s wait; until then SpinHand leaves the arm alone.
    /// </summary>
    private bool isSpin;

    public override void OnUpdate()
    {
        base.OnUpdate();
        switch (stateMove)
        {
            case StateMoveAttackStraight.Move_Straight:
                controller.MoveToTarget(controller.transform, v3Target, 1.5f, OnMoveFinished);
                SpinHand(false);
                break;
            case StateMoveAttackStraight.Move_Hor:
                controller.MoveToTarget(controller.transform, v3Target, 1f, OnMoveFinished);
                SpinHand(false);
                break;
            case StateMoveAttackStraight.Move_Finished:
                controller.MoveToTarget(controller.transform, v3Target, 1f, OnMoveFinished);
                SpinHand(true);
                break;
        }
    }

    private void SpinHand(bool isStop)
    {
        if (!isSpin)
        {
            return;
        }
        // At -200 degrees per second the arm turns clockwise.
        controller.Spin(controller.transSpinArm, isStop, -200f);
    }

    private IEnumerator setStartSpin()
    {
        yield return new WaitForSeconds(0.5f);
        isSpin = true;
    }

    private void Setup()
    {
        stateMove = StateMoveAttackStraight.Move_Straight;
        SetupBeforMove();
        // Cleared on each entry so a previous run's spin does not carry over before the new delay
        // ends.
        isSpin = false;
        controller.StartCoroutine(setStartSpin());
    }

    private Vector3 v3Target = Vector3.zero;

    private void SetupBeforMove()
    {
        switch (stateMove)
        {
            case StateMoveAttackStraight.Move_Straight:

                v3Target.x = -2;
                v3Target.y= GameManager.Instance.tranSideBottom.position.y+2f;

                break;
            case StateMoveAttackStraight.Move_Hor:
                // Captured once, so the boss heads for the ship's position at this moment rather
                // than chasing it.
                v3Target = GameController.Instance.shipController.transform.position;

                break;
            case StateMoveAttackStraight.Move_Finished:
                v3Target.x = 0f;
                v3Target.y= GameManager.Instance.tranSideTop.position.y-4f;
                
                break;
        }
        // Re-arms the controller's MoveToTarget for the new leg.
        controller.SetupBeforMove();
    }

    private void OnMoveFinished()
    {
        switch (stateMove)
        {
            case StateMoveAttackStraight.Move_Straight:
                stateMove = StateMoveAttackStraight.Move_Hor;
                break;
            case StateMoveAttackStraight.Move_Hor:
                stateMove = StateMoveAttackStraight.Move_Finished;
                break;
            case StateMoveAttackStraight.Move_Finished:
                controller.animator.SetTrigger("finishAttack");
                controller.ChangeStateAction();
                return;
        }
        SetupBeforMove();
    }
}
