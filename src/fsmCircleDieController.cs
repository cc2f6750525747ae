/*
 * Builds and drives the finite state machine for the CircleDie miniboss. It has six states, one
 * each for StartMove, MoveAttack, SpawnBomb, Idle, Shoot and MoveToPlayer, and their ids are the
 * integer values of SkyForce.MinibossCircleDieState. Each state holds one action, and every action
 * gets the same MinibossCircleDie through Init. The actions then call back into ChangeState to
 * move the boss between phases, with Idle picking the next attack at random. InitFSM must run
 * before ChangeState, because it creates GameFSM and the state fields.
 */
using UnityEngine;
using Common.FSM;

public class fsmCircleDieController
{
    /// <summary>
    /// START is an alias for the StartMove id.
    /// </summary>
    public enum State { START = (int)SkyForce.MinibossCircleDieState.StartMove }
#region PUBLIC
    public FSM GameFSM { get; private set; }

    public void InitFSM(MinibossCircleDie  enemyAI)
    {
        // The FSM's name string has no effect on behaviour in this class.
        GameFSM = new FSM("game FSM Enemy F1");

        // The state ids come from the enum's integer values, so the enum and these ids must match.
        startMoveState = GameFSM.AddState((int)SkyForce.MinibossCircleDieState.StartMove);
        moveAttackState = GameFSM.AddState((int)SkyForce.MinibossCircleDieState.MoveAttack);
        spawnBombState = GameFSM.AddState((int)SkyForce.MinibossCircleDieState.SpawnBomb);
        idleState = GameFSM.AddState((int)SkyForce.MinibossCircleDieState.Idle);
        shootState = GameFSM.AddState((int)SkyForce.MinibossCircleDieState.Shoot);
        moveToPlayerState = GameFSM.AddState((int)SkyForce.MinibossCircleDieState.MoveToPlayer);

        startMoveAction = new CircleDieStartMove(startMoveState);
        moveAttackAction = new CircleDieMoveAttackPlayerAction(moveAttackState);
        spawnAction = new CircleDieSqawnBombAction(spawnBombState);
        idleAction = new CircleDieIdleAction(idleState);
        moveToPlayerAction = new CircleDieMoveToPlayerAction(moveToPlayerState);
        shootAction = new CircleDieShootAction(shootState);

        startMoveState.AddAction(startMoveAction);
        moveAttackState.AddAction(moveAttackAction);
        spawnBombState.AddAction(spawnAction);
        idleState.AddAction(idleAction);
        moveToPlayerState.AddAction(moveToPlayerAction);
        shootState.AddAction(shootAction);

        // The actions' Init calls come after all states and actions exist, so each action is fully
        // wired before the FSM can enter it.
        startMoveAction.Init(enemyAI);
        moveAttackAction.Init(enemyAI);
        spawnAction.Init(enemyAI);
        idleAction.Init(enemyAI);
        shootAction.Init(enemyAI);
        moveToPlayerAction.Init(enemyAI);
    }

    public void ChangeState(SkyForce.MinibossCircleDieState newState)
    {
        // An enum value outside these six cases leaves the current state unchanged.
        switch (newState)
        {
            case SkyForce.MinibossCircleDieState.Idle:
                this.GameFSM.ChangeToState(this.idleState);
                break;

            case SkyForce.MinibossCircleDieState.MoveAttack:
                this.GameFSM.ChangeToState(this.moveAttackState);
                break;

            case SkyForce.MinibossCircleDieState.MoveToPlayer:
                this.GameFSM.ChangeToState(this.moveToPlayerState);
                break;

            case SkyForce.MinibossCircleDieState.Shoot:
                this.GameFSM.ChangeToState(this.shootState);
                break;

            case SkyForce.MinibossCircleDieState.SpawnBomb:
                this.GameFSM.ChangeToState(this.spawnBombState);
                break;

            case SkyForce.MinibossCircleDieState.StartMove:
                this.GameFSM.ChangeToState(this.startMoveState);
                break;
        }
    }
#endregion

#region PRIVATE
    private FSMState startMoveState;
    private CircleDieStartMove startMoveAction;

    private FSMState moveAttackState;
    private CircleDieMoveAttackPlayerAction moveAttackAction;

    private FSMState spawnBombState;
    private CircleDieSqawnBombAction spawnAction;

    private FSMState idleState;
    private CircleDieIdleAction idleAction;
    
    private FSMState shootState;
    private CircleDieShootAction shootAction;

    private FSMState moveToPlayerState;
    private CircleDieMoveToPlayerAction moveToPlayerAction;

#endregion
}
