/*
 * Builds the state machine for the T2 miniboss, with six states that each hold one action. InitFSM
 * creates the states, creates each action with its owning state, attaches it, and then hands every
 * action the same controller. ChangeState maps the public state enum onto the stored FSMState
 * objects.
 */
using UnityEngine;
using Common.FSM;

public class FsmMinibossT2
{
    private FSMState startMoveState;
    private MinibossT2MoveStartAction startMoveAction;
    private FSMState moveState;
    private MinibossT2MoveAction moveAction;
    private FSMState bodyAttackState;
    private MinibossT2BodyAttackAction bodyAttackAction;
    private FSMState canonAttackState;
    private MinibossT2CanonAttackAction canonAttackAction;
    private FSMState fireAttackState;
    private MinibossT2FireAttackAction fireAttackAction;
    private FSMState gunAttackState;
    private MinibossT2GunAttackAction gunAttackAction;
    public FSM GameFSM { get; private set; }

    /// <summary>
    /// GameFSM is assigned only here, so ChangeState cannot run before this. Each action must be
    /// attached to its state and given the controller before the machine enters that state, since
    /// actions such as the body attack use the controller in OnEnter.
    /// </summary>
    public void InitFSM(MinibossT2Controller bigboss1) {
        GameFSM = new FSM("game FSM Miniboss T2");

        // States are keyed by the integer value of the matching MinibossT2State member.
        startMoveState = GameFSM.AddState((int)SkyForce.MinibossT2State.Move_Start);
        moveState = GameFSM.AddState((int)SkyForce.MinibossT2State.Move);
        bodyAttackState = GameFSM.AddState((int)SkyForce.MinibossT2State.Body_Attack);
        canonAttackState = GameFSM.AddState((int)SkyForce.MinibossT2State.Canon_Attack);
        gunAttackState = GameFSM.AddState((int)SkyForce.MinibossT2State.Gun_Attack);
        fireAttackState = GameFSM.AddState((int)SkyForce.MinibossT2State.Fire_Attack);

        startMoveAction = new MinibossT2MoveStartAction(startMoveState);
        moveAction = new MinibossT2MoveAction(moveState);
        bodyAttackAction = new MinibossT2BodyAttackAction(bodyAttackState);
        canonAttackAction = new MinibossT2CanonAttackAction(canonAttackState);
        fireAttackAction = new MinibossT2FireAttackAction(fireAttackState);
        gunAttackAction = new MinibossT2GunAttackAction(gunAttackState);

        startMoveState.AddAction(startMoveAction);
        moveState.AddAction(moveAction);
        bodyAttackState.AddAction(bodyAttackAction);
        canonAttackState.AddAction(canonAttackAction);
        fireAttackState.AddAction(fireAttackAction);
        gunAttackState.AddAction(gunAttackAction);

        // All six actions share the same controller instance.
        startMoveAction.Init(bigboss1);
        moveAction.Init(bigboss1);
        bodyAttackAction.Init(bigboss1);
        canonAttackAction.Init(bigboss1);
        gunAttackAction.Init(bigboss1);
        fireAttackAction.Init(bigboss1);
    }

    /// <summary>
    /// Only the six listed states switch the machine. Any other value falls into default and leaves
    /// the current state unchanged.
    /// </summary>
    public void ChangeState(SkyForce.MinibossT2State newState)
    {
        switch (newState)
        {
            case SkyForce.MinibossT2State.Move_Start:
                GameFSM.ChangeToState(startMoveState);
                break;
            case SkyForce.MinibossT2State.Move:
                GameFSM.ChangeToState(moveState);
                break;
            case SkyForce.MinibossT2State.Body_Attack:
                GameFSM.ChangeToState(bodyAttackState);
                break;
            case SkyForce.MinibossT2State.Canon_Attack:
                GameFSM.ChangeToState(canonAttackState);
                break;
            case SkyForce.MinibossT2State.Fire_Attack:
                GameFSM.ChangeToState(fireAttackState);
                break;
            case SkyForce.MinibossT2State.Gun_Attack:
                GameFSM.ChangeToState(gunAttackState);
                break;
            default:
                break;
        }
    }
}
