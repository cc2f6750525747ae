/*
 * Drives a move-and-shoot sequence for the Z8 miniboss using the arm in listGuns slot 0. OnUpdate
 * moves the boss toward the target for the current step. On arrival, OnMoveCompleted starts or
 * stops the shot and begins a 1.5 second wait, after which WaitMove advances the step. The steps
 * run Idle at top center, then Move_Left_1, Move_Right and Move_Left_2, then Finished back at top
 * center, which hands control to the next action.
 */
using System.Collections;
using UnityEngine;

public class Miniboss1Z8GunSnackeAction : Common.FSM.FSMAction {
    private Miniboss1Z8Controller controller;
    private Vector3 v3Target;
    private StateShoot stateShoot;
    private Vector3 posTargetLeft;
    private Vector3 posTargetRight;

    public Miniboss1Z8GunSnackeAction(Common.FSM.FSMState owner) : base(owner) { }

    public void Init(Miniboss1Z8Controller _controller) {
        controller = _controller;
    }

    public override void OnEnter() {
        // With the arm inactive, neither base.OnEnter nor Setup runs, so the step and the targets
        // keep whatever values they already held.
        if (!controller.listGuns[0].gameObject.activeSelf) {
            return;
        }
        base.OnEnter();
        Setup();
    }

    private void Setup() {
        controller.SetupBeforMove();
        // All targets sit below the top edge. The center target is 1.5 lower, the left target is 1
        // inside the left edge and 2.5 lower, and the right target is 1 inside the right edge and
        // 2 lower.
        v3Target = new Vector3(0, Singleton<GameManager>.Instance.tranSideTop.position.y - 1.5f, 0);
        posTargetLeft = new Vector3(Singleton<GameManager>.Instance.tranSideLeft.position.x + 1, Singleton<GameManager>.Instance.tranSideTop.position.y - 2.5f, 0);
        posTargetRight = new Vector3(Singleton<GameManager>.Instance.tranSideRight.position.x - 1, Singleton<GameManager>.Instance.tranSideTop.position.y - 2f, 0);
        stateShoot = StateShoot.Idle;
    }

    public override void OnUpdate() {
        base.OnUpdate();
        switch (stateShoot) {
            case StateShoot.Move_Left_1:
                controller.MoveToTarget(controller.transform, posTargetLeft, 1, OnMoveCompleted);
                break;
            case StateShoot.Move_Right:
                controller.MoveToTarget(controller.transform, posTargetRight, 1.5f, OnMoveCompleted);
                break;
            case StateShoot.Move_Left_2:
                controller.MoveToTarget(controller.transform, posTargetLeft, 1.5f, OnMoveCompleted);
                break;
            case StateShoot.Idle:
                controller.MoveToTarget(controller.transform, v3Target, 0.5f, OnMoveCompleted);
                break;
            case StateShoot.Finished:
                controller.MoveToTarget(controller.transform, v3Target, 0.8f, OnMoveCompleted);
                break;
        }
    }

    /// <summary>
    /// Only Finished skips the wait. Every other step starts WaitMove, including Move_Left_1, which
    /// changes nothing here.
    /// </summary>
    private void OnMoveCompleted() {
        switch (stateShoot) {
            case StateShoot.Move_Left_1:

                break;
            case StateShoot.Move_Right:
                controller.animator.SetBool("isShoot", false);
                break;
            case StateShoot.Move_Left_2:
                controller.animator.SetBool("isShoot", false);
                break;
            case StateShoot.Idle:
                controller.animator.SetBool("isShoot", true);
                ShootPhase1(0);
                break;
            case StateShoot.Finished:
                controller.ChangeStateAction();
                return;
        }
        controller.StartCoroutine(WaitMove(1.5f));
    }

    private void ShootPhase1(int wave) {
        PartMiniboss1Z8 arm = (PartMiniboss1Z8)controller.listGuns[0];
        arm.ShootGunSnackePhase1(wave);
    }

    /// <summary>
    /// For the moves to the right and back to the left, shooting starts here at the start of the
    /// move with wave 1, and it is turned off when that move completes.
    /// </summary>
    private IEnumerator WaitMove(float timeWait) {
        yield return new WaitForSeconds(timeWait);
        switch (stateShoot) {
            case StateShoot.Move_Left_1:
                stateShoot = StateShoot.Move_Right;
                controller.animator.SetBool("isShoot", true);
                ShootPhase1(1);
                break;
            case StateShoot.Move_Right:
                stateShoot = StateShoot.Move_Left_2;
                controller.animator.SetBool("isShoot", true);
                ShootPhase1(1);
                break;
            case StateShoot.Move_Left_2:
                stateShoot = StateShoot.Finished;
                break;
            case StateShoot.Idle:
                stateShoot = StateShoot.Move_Left_1;
                controller.animator.SetBool("isShoot", false);
                break;
        }

        // SetupBeforMove runs after every step change, as it does in Setup, before OnUpdate moves
        // toward the new target.
        controller.SetupBeforMove();
    }
}
