/*
 * Declares the five F1 enemy states and a class that builds their machine. InitFSM creates one
 * state per enum value, attaches the matching action and binds every action to the enemy. No
 * transitions are added, so every change goes through ChangeState, which maps the enum to the
 * stored state. The actions run PrepareMove, then Move; Move branches at random to one of three
 * attacks, and each attack returns to Move.
 */
using Common.FSM;
using SkyForce;
using UnityEngine;

namespace SkyForce
{
    public enum FSMEnemyF1State
    {
        PrepareMove,
        Move,
        Attack1,
        Attack2,
        Attack3,
    }
}

public class FSMEnemyF1
{
    private FSMState prepareMoveState;
    private F1PrepareMoveAction prepareMoveAction;

    private FSMState moveState;
    private F1MoveAction moveAction;

    private FSMState attack1State;
    private F1Attack1Action attack1Action;

    private FSMState attack2State;
    private F1Attack2Action attack2Action;

    private FSMState attack3State;
    private F1Attack3Action attack3Action;

    public Common.FSM.FSM GameFSM { get; private set; }

    /// <summary>
    /// F1MoveAction reads scene bounds in its constructor and F1Attack1Action casts bullet waves in
    /// Init, so GameManager and the enemy's bulletController must be ready before this runs.
    /// </summary>
    public void InitFSM(EnemyF1AI enemyF1AI)
    {
        GameFSM = new Common.FSM.FSM("game FSM Enemy F1");

        prepareMoveState = GameFSM.AddState((int) FSMEnemyF1State.PrepareMove);
        moveState = GameFSM.AddState((int) FSMEnemyF1State.Move);
        attack1State = GameFSM.AddState((int) FSMEnemyF1State.Attack1);
        attack2State = GameFSM.AddState((int) FSMEnemyF1State.Attack2);
        attack3State = GameFSM.AddState((int) FSMEnemyF1State.Attack3);


        prepareMoveAction = new F1PrepareMoveAction(prepareMoveState);
        moveAction = new F1MoveAction(moveState);
        attack1Action = new F1Attack1Action(attack1State);
        attack2Action = new F1Attack2Action(attack2State);
        attack3Action = new F1Attack3Action(attack3State);


        prepareMoveState.AddAction(prepareMoveAction);
        moveState.AddAction(moveAction);
        attack1State.AddAction(attack1Action);
        attack2State.AddAction(attack2Action);
        attack3State.AddAction(attack3Action);

        prepareMoveAction.Init(enemyF1AI);
        moveAction.Init(enemyF1AI);
        attack1Action.Init(enemyF1AI);
        attack2Action.Init(enemyF1AI);
        attack3Action.Init(enemyF1AI);
    }

    /// <summary>
    /// Values outside the enum are ignored.
    /// </summary>
    public void ChangeState(FSMEnemyF1State newState)
    {
        switch (newState)
        {
            case FSMEnemyF1State.PrepareMove:
                GameFSM.ChangeToState(prepareMoveState);
                break;
            case FSMEnemyF1State.Move:
                GameFSM.ChangeToState(moveState);
                break;
            case FSMEnemyF1State.Attack1:
                GameFSM.ChangeToState(attack1State);
                break;
            case FSMEnemyF1State.Attack2:
                GameFSM.ChangeToState(attack2State);
                break;
            case FSMEnemyF1State.Attack3:
                GameFSM.ChangeToState(attack3State);
                break;
        }
    }
}
