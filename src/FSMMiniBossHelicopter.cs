/*
 * Builds and drives the finite state machine for the helicopter miniboss. It has three states with
 * ids 0 (prepare), 1 (move) and 2 (attack), and each has one action bound to the same
 * MiniBossHelicopter. The actions move between states by calling GameFSM.Start with these numeric
 * ids, and other code uses ChangeState with the enum. InitFSM must run before either, because it
 * creates GameFSM.
 */
using UnityEngine;
using Common.FSM;

using SkyForce;

public class FSMMiniBossHelicopter
{
    #region PUBLIC
    public FSM GameFSM { get; private set; }

    public void InitFSM(MiniBossHelicopter miniBossHelicopter)
    {
        GameFSM = new FSM("game FSM MiniBoss Helicopter");

        // These ids are hard-coded in the actions: HelicopterPrepareMove and
        // HelicopterAttackAction start state 1, and HelicopterMoveAction starts state 2.
        prepareMoveState = GameFSM.AddState(0);
        moveState = GameFSM.AddState(1);
        attackState = GameFSM.AddState(2);

        prepareMoveAction = new HelicopterPrepareMove(prepareMoveState);
        moveAction = new HelicopterMoveAction(moveState);
        attackAction = new HelicopterAttackAction(attackState);

        moveState.AddAction(moveAction);
        attackState.AddAction(attackAction);
        prepareMoveState.AddAction(prepareMoveAction);

        prepareMoveAction.Init(miniBossHelicopter);
        moveAction.Init(miniBossHelicopter);
        attackAction.Init(miniBossHelicopter);
    }

    public void ChangeState(FSMMiniBossHelicopterState newState)
    {
        // An enum value outside these three cases leaves the current state unchanged.
        switch (newState)
        {
            case FSMMiniBossHelicopterState.PrepareMove:
                this.GameFSM.ChangeToState(this.prepareMoveState);
                break;

            case FSMMiniBossHelicopterState.Move:
                this.GameFSM.ChangeToState(this.moveState);
                break;

            case FSMMiniBossHelicopterState.Attack:
                this.GameFSM.ChangeToState(this.attackState);
                break;

        }
    }

    #endregion
    #region PRIVATE

    private FSMState prepareMoveState;
    private HelicopterPrepareMove prepareMoveAction;
    private FSMState moveState;
    private HelicopterMoveAction moveAction;
    private FSMState attackState;
    private HelicopterAttackAction attackAction;

    #endregion
}
