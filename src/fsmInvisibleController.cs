/*
 * Builds and drives the finite state machine for the invisible miniboss. It has four states, for
 * StartMove, MoveAttack, SqawnEnemy and Idle, and their ids are the integer values of
 * SkyForce.MinibossInvisibleState. Each state holds one action bound to the same
 * MinibossInvisible. ChangeState maps the enum to the stored FSMState, and InitFSM must run first
 * because it creates GameFSM.
 */
using UnityEngine;
using Common.FSM;

public class fsmInvisibleController
{
    /// <summary>
    /// START is an alias for the StartMove id.
    /// </summary>
    public enum State { START = (int)SkyForce.MinibossInvisibleState.StartMove }
#region PUBLIC
    public FSM GameFSM { get; private set; }

    public void InitFSM(MinibossInvisible  enemyAI)
    {
        GameFSM = new FSM("game FSM Enemy F1");

        startMoveState = GameFSM.AddState((int) SkyForce.MinibossInvisibleState.StartMove); //0
        moveState = GameFSM.AddState((int) SkyForce.MinibossInvisibleState.MoveAttack); //1
        spawnState = GameFSM.AddState((int) SkyForce.MinibossInvisibleState.SqawnEnemy); //2
        idleState = GameFSM.AddState((int) SkyForce.MinibossInvisibleState.Idle); // 3
        

        startMoveAction = new InvisibleStartAction(startMoveState);
        moveAction = new InvisibleMoveAttackAction(moveState);
        spawnAction = new InvisibleSqawnEnemyAction(spawnState);
        idleAction = new InvisibleIdleAction(idleState);

        startMoveState.AddAction(startMoveAction);
        moveState.AddAction(moveAction);
        spawnState.AddAction(spawnAction);
        idleState.AddAction(idleAction);

        // The actions receive the enemy only after every state and action has been registered.
        startMoveAction.Init(enemyAI);
        moveAction.Init(enemyAI);
        spawnAction.Init(enemyAI);
        idleAction.Init(enemyAI);
    }

    public void ChangeState(SkyForce.MinibossInvisibleState newState)
    {
        // An enum value outside these four cases leaves the current state unchanged.
        switch (newState)
        {
            case SkyForce.MinibossInvisibleState.StartMove:
                this.GameFSM.ChangeToState(this.startMoveState);
                break;

            case SkyForce.MinibossInvisibleState.MoveAttack:
                this.GameFSM.ChangeToState(this.moveState);
                break;

            case SkyForce.MinibossInvisibleState.SqawnEnemy:
                this.GameFSM.ChangeToState(this.spawnState);
                break;
            case SkyForce.MinibossInvisibleState.Idle:
                this.GameFSM.ChangeToState(this.idleState);
                break;
        }
    }
#endregion

#region PRIVATE
    private FSMState startMoveState;
    private InvisibleStartAction startMoveAction;

    private FSMState moveState;
    private InvisibleMoveAttackAction moveAction;

    private FSMState spawnState;
    private InvisibleSqawnEnemyAction spawnAction;

    private FSMState idleState;
    private InvisibleIdleAction idleAction;
    
#endregion
}
