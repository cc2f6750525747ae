/*
 * Builds and owns the state machine for a mini boss. InitFSM creates five states keyed by
 * MiniBossC1State, attaches one action object to each, registers the transition ids between them,
 * and then gives every action the same MiniBossC1Controller. ChangeState then switches the machine
 * directly by target state, so callers such as the actions never fire a transition id. InitFSM has
 * to run before ChangeState, because GameFSM and the state fields stay null until then.
 */
using Common.FSM;
using SkyForce;
using UnityEngine;


public class FMSMiniBossC1Controller
{
    private FSMState startMoveState;
    private MiniBossStartMoveAction startMoveAction;

    private FSMState spawnEnemyState;
    private MiniBossSpawnEnemyAction spawnEnemyAction;

    private FSMState shootState;
    private MiniBossShootAction shootAction;

    private FSMState moveState;
    private MiniBossMoveAction moveAction;

    private FSMState moveDieState;
    private MiniBossMoveDieAction moveDieAction;

    /// <summary>
    /// Assigned only inside InitFSM.
    /// </summary>
    public FSM GameFSM
    {
        get;
        private set;
    }

    public void InitFSM(MiniBossC1Controller enemyC1Controller)
    {
        GameFSM = new FSM("game FSM Enemy C1");

        // Each state's id is its MiniBossC1State value cast to int, so the enum and the FSM ids
        // stay in step.
        startMoveState = GameFSM.AddState((int)MiniBossC1State.StartMove);
        spawnEnemyState = GameFSM.AddState((int)MiniBossC1State.SpawnEnemy);
        moveState = GameFSM.AddState((int)MiniBossC1State.Move);
        shootState = GameFSM.AddState((int)MiniBossC1State.Shoot);
        moveDieState = GameFSM.AddState((int)MiniBossC1State.MoveDie);

        startMoveAction = new MiniBossStartMoveAction(startMoveState);
        spawnEnemyAction = new MiniBossSpawnEnemyAction(spawnEnemyState);
        moveAction = new MiniBossMoveAction(moveState);
        shootAction = new MiniBossShootAction(shootState);
        moveDieAction = new MiniBossMoveDieAction(moveDieState);

        startMoveState.AddAction(startMoveAction);
        spawnEnemyState.AddAction(spawnEnemyAction);
        moveState.AddAction(moveAction);
        shootState.AddAction(shootAction);
        moveDieState.AddAction(moveDieAction);

        // Transition ids per state: StartMove leads to Shoot, Move reaches SpawnEnemy or Shoot,
        // and Shoot and SpawnEnemy both lead back to Move.
        startMoveState.AddTransition((int)MiniBossC1Transition.Shoot, shootState);

        spawnEnemyState.AddTransition((int)MiniBossC1Transition.MoveState, moveState);

        moveState.AddTransition((int)MiniBossC1Transition.SpawnEnemy, spawnEnemyState);
        moveState.AddTransition((int)MiniBossC1Transition.Shoot, shootState);

        shootState.AddTransition((int)MiniBossC1Transition.MoveState, moveState);


        // Only Move and SpawnEnemy register a MoveDie transition.
        moveState.AddTransition((int)MiniBossC1Transition.MoveDie, moveDieState);
        spawnEnemyState.AddTransition((int)MiniBossC1Transition.MoveDie, moveDieState);


        // Actions are initialized only after the states and transitions exist.
        // MiniBossMoveAction.Init also reads the playfield edges from GameManager at this point,
        // so those must already be set up.
        startMoveAction.Init(enemyC1Controller);
        spawnEnemyAction.Init(enemyC1Controller);
        moveAction.Init(enemyC1Controller);
        shootAction.Init(enemyC1Controller);
        moveDieAction.Init(enemyC1Controller);
    }

    public void ChangeState(MiniBossC1State newState)
    {
        // There is no default branch, so a value outside the five listed states leaves the current
        // state unchanged.
        switch (newState)
        {
            case MiniBossC1State.StartMove:
                GameFSM.ChangeToState(startMoveState);
                break;
            case MiniBossC1State.SpawnEnemy:
                GameFSM.ChangeToState(spawnEnemyState);
                break;
            case MiniBossC1State.Move:
                GameFSM.ChangeToState(moveState);
                break;
            case MiniBossC1State.Shoot:
                GameFSM.ChangeToState(shootState);
                break;
            case MiniBossC1State.MoveDie:
                GameFSM.ChangeToState(moveDieState);
                break;
        }

    }
}
