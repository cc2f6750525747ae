/*
 * Moves the Z8 miniboss in two legs when its state is entered. The first leg goes toward the world
 * origin with smooth time 1.5. The second goes to top center, two units below the top edge, with
 * smooth time 1. Arriving at the first target switches the leg and sets the new target, and
 * arriving at the second hands off to the next action. Leaving the state turns the arm boxes on
 * through ActiveBoxArms.
 */
using UnityEngine;

public class Miniboss1Z8MoveStartAction : Common.FSM.FSMAction {
    private Miniboss1Z8Controller controller;
    private Vector3 target;
    private MoveStateStart stateMove;

    public Miniboss1Z8MoveStartAction(Common.FSM.FSMState owner) : base(owner) { }

    public void Init(Miniboss1Z8Controller _controller) {
        controller = _controller;
    }

    public override void OnEnter() {
        base.OnEnter();
        Setup();
    }

    private void Setup() {
        stateMove = MoveStateStart.Move_Straight;
        SetupMove();
    }

    public override void OnUpdate() {
        base.OnUpdate();
        switch (stateMove) {
            case MoveStateStart.Move_Straight:
                controller.MoveToTarget(controller.transform, target, 1.5f,OnMoveCompleted);
                break;
            case MoveStateStart.Move_Finished:
                controller.MoveToTarget(controller.transform, target, 1f, OnMoveCompleted);
                break;
        }
    }

    private void OnMoveCompleted() {
        switch (stateMove) {
            case MoveStateStart.Move_Straight:
                stateMove = MoveStateStart.Move_Finished;
                break;
            case MoveStateStart.Move_Finished:
                controller.ChangeStateAction();
                return;
        }
        SetupMove();
    }

    /// <summary>
    /// For the second leg only x and y are set, so z keeps the 0 it got from the origin in the
    /// first leg.
    /// </summary>
    private void SetupMove() {
        switch (stateMove) {
            case MoveStateStart.Move_Straight:
                target = Vector3.zero;
                break;
            case MoveStateStart.Move_Finished:
                target.x = 0;
                target.y = Singleton<GameManager>.Instance.tranSideTop.position.y - 2;
                break;
        }

        controller.SetupBeforMove();
    }

    public override void OnExit() {
        base.OnExit();
        controller.ActiveBoxArms(true);
    }
}
