/*
 * Declares the boss's two states and a component that builds their machine. InitFSM adds a
 * StartMove state and a Move state, attaches the start and move actions and binds both to the
 * boss; no transitions are registered. ChangeState switches directly to the matching stored state,
 * and the start action itself moves on to Move.
 */
using Common.FSM;
using SkyForce;
using UnityEngine;

namespace SkyForce
{
    public enum BigBoss3State
    {
        StartMove,
        Move
    }
}

public class FSMBigBoss3Controller : MonoBehaviour
{
    private FSMState startMoveState;
    private BigBoss3StartAction startMoveAction;
    private FSMState moveState;
    private BigBoss3MoveActione moveAction;

    public Common.FSM.FSM GameFSM { get; private set; }

    /// <summary>
    /// This must be called before ChangeState, because GameFSM and both state fields stay null
    /// until it runs.
    /// </summary>
    public void InitFSM(BigBoss3Controller boss)
    {
        GameFSM = new Common.FSM.FSM("game FSM BigBoss2");

        startMoveState = GameFSM.AddState((int) BigBoss3State.StartMove);
        moveState = GameFSM.AddState((int) BigBoss3State.Move);

        startMoveAction = new BigBoss3StartAction(startMoveState);
        moveAction = new BigBoss3MoveActione(moveState);

        startMoveState.AddAction(startMoveAction);
        moveState.AddAction(moveAction);

        startMoveAction.Init(boss);
        moveAction.Init(boss);
    }

    public void ChangeState(BigBoss3State newState)
    {
        switch (newState)
        {
            case BigBoss3State.StartMove:
                GameFSM.ChangeToState(startMoveState);
                break;
            case BigBoss3State.Move:
                GameFSM.ChangeToState(moveState);
                break;
            default:
                break;
        }
    }
}
