/*
 * Builds and drives the C1 mini boss's state machine. InitFSM creates four states, gives each its
 * action, registers the transitions and binds every action to the controller; ChangeState maps the
 * enum to the stored state objects. The flow goes from StartMove to SpawnEnemy, then SpawnEnemy
 * and Move alternate until SpawnEnemy sends the boss to MoveFinish.
 */
using Common.FSM;
using SkyForce;
using UnityEngine;

public class FsmMiniBossController
{

	private FSMState startMoveState;
	private StartMoveAction startMoveAction;

	private FSMState spawnEnemyState;
	private SpawnAction spawnEnemyAction;

	private FSMState moveState;
	private MoveAction moveAction;

	private FSMState moveFinishState;
	private MoveFinishAction moveFinishAction;



	public FSM GameFSM
	{
		get;
		private set;
	}



	/// <summary>
	/// This must run before ChangeState, because GameFSM and the state fields stay null until it
	/// does. Calling it again replaces the whole machine.
	/// </summary>
	public void InitFSM(EnemyC1Controller enemyC1Controller)
	{
		GameFSM = new FSM("game FSM Enemy C1");

		startMoveState = GameFSM.AddState((int)MiniBossState.StartMove);
		spawnEnemyState = GameFSM.AddState((int)MiniBossState.SpawnEnemy);
		moveState = GameFSM.AddState((int)MiniBossState.Move);
        moveFinishState = GameFSM.AddState((int)MiniBossState.MoveFinish);

		startMoveAction = new StartMoveAction(startMoveState);
		spawnEnemyAction = new SpawnAction(spawnEnemyState);
		moveAction = new MoveAction(moveState);
        moveFinishAction = new MoveFinishAction(moveFinishState);

		startMoveState.AddAction(startMoveAction);
		spawnEnemyState.AddAction(spawnEnemyAction);
		moveState.AddAction(moveAction);
        moveFinishState.AddAction(moveFinishAction);

		startMoveState.AddTransition((int)EnemyTransition.MiniBoss_FinishMove, spawnEnemyState);
		spawnEnemyState.AddTransition((int)EnemyTransition.MiniBoss_Continue_Move, moveState);
		moveState.AddTransition((int)EnemyTransition.MiniBoss_Stop_Move, spawnEnemyState);
        spawnEnemyState.AddTransition((int)EnemyTransition.MiniBoss_Move_Finish, moveFinishState);

		// Binding comes last. MoveAction.Init also reads the scene's side transforms, so
		// GameManager must be ready by then.
		startMoveAction.Init(enemyC1Controller);
		spawnEnemyAction.Init(enemyC1Controller);
		moveAction.Init(enemyC1Controller);
        moveFinishAction.Init(enemyC1Controller);
	}

    /// <summary>
    /// A value outside these cases leaves the machine in its current state.
    /// </summary>
    public void ChangeState(MiniBossState newState)
	{
		switch (newState)
		{
			case MiniBossState.StartMove:
				GameFSM.ChangeToState(startMoveState);
				break;
			case MiniBossState.SpawnEnemy:
				GameFSM.ChangeToState(spawnEnemyState);
				break;
			case MiniBossState.Move:
				GameFSM.ChangeToState(moveState);
				break;
            case MiniBossState.MoveFinish:
                GameFSM.ChangeToState(moveFinishState);
				break;
		}
	}
}
