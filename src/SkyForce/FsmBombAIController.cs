/*
 * Declares the bomb enemy's states and a class that builds their machine. InitFSM creates five
 * states, gives each its action and binds every action to the enemy; ChangeState maps the enum to
 * the stored states. The actions run StartMove, then Attack, which forwards straight to Move.
 * After that Move and Idle hand over to each other, and Suicidal ends with the enemy exploding.
 */
using Common.FSM;
using SkyForce;
using UnityEngine;

namespace SkyForce
{
    public enum BombAIState
    {
        StartMove,
        Move,
        Attack,
        Idle,
        Suicidal
    }
}


public class FsmBombAIController
{
    /// <summary>
    /// Nested enum whose only member shares StartMove's numeric value.
    /// </summary>
    public enum STATE_BOMBAI { APPEAR = (int)BombAIState.StartMove }
    private FSMState startMoveState;
    private BombAIStartAction startMoveAction;

    private FSMState idleState;
    private BombAIIdleAction idleAciton;

    private FSMState moveState;
    private BombAIMoveAction moveAction;

    private FSMState attackState;
    private BombAIAttackAction attackAction;

    private FSMState suicidalState;
    private BombAISuicidalAction suicidalAction;

    public Common.FSM.FSM GameFSM { get; private set; }

    public void InitFSM(EnemyBombAI enemyAI)
    {
        // No transitions are registered here, so every change goes through ChangeState.
        GameFSM = new Common.FSM.FSM("game FSM Enemy F1");

        startMoveState = GameFSM.AddState((int) BombAIState.StartMove);
        moveState = GameFSM.AddState((int) BombAIState.Move);
        attackState = GameFSM.AddState((int) BombAIState.Attack);
        suicidalState = GameFSM.AddState((int) BombAIState.Suicidal);
        idleState = GameFSM.AddState((int) BombAIState.Idle);

        startMoveAction = new BombAIStartAction(startMoveState);
        moveAction = new BombAIMoveAction(moveState);
        attackAction = new BombAIAttackAction(attackState);
        idleAciton = new BombAIIdleAction(idleState);
        suicidalAction = new BombAISuicidalAction(suicidalState);

        startMoveState.AddAction(startMoveAction);
        moveState.AddAction(moveAction);
        attackState.AddAction(attackAction);
        suicidalState.AddAction(suicidalAction);
        idleState.AddAction(idleAciton);

        // None of these actions switches to Suicidal by itself, so that state is entered only
        // through a direct ChangeState call.
        startMoveAction.Init(enemyAI);
        moveAction.Init(enemyAI);
        attackAction.Init(enemyAI);
        suicidalAction.Init(enemyAI);
        idleAciton.Init(enemyAI);
    }

    /// <summary>
    /// This needs InitFSM to have run first; any value not listed leaves the machine where it is.
    /// </summary>
    public void ChangeState(BombAIState newState)
    {
        switch (newState)
        {
            case BombAIState.StartMove:
                GameFSM.ChangeToState(startMoveState);
                break;
            case BombAIState.Move:
                GameFSM.ChangeToState(moveState);
                break;
            case BombAIState.Attack:
                GameFSM.ChangeToState(attackState);
                break;
            case BombAIState.Suicidal:
                GameFSM.ChangeToState(suicidalState);
                break;
            case BombAIState.Idle:
                GameFSM.ChangeToState(idleState);
                break;
        }
    }
}
