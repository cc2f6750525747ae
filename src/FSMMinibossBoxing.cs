/*
 * Runs the boxing miniboss's behaviour as a three-state machine: StartMove, Move and Attack.
 * InitFSM creates the states, attaches one action to each and passes the boss to every action. No
 * transitions are registered, so ChangeState is the only way to switch, and it must come after
 * InitFSM.
 */
using Common.FSM;
using SkyForce;
using UnityEngine;

public class FSMMinibossBoxing : MonoBehaviour
{
	private FSMState startMoveState;
	private MinibossBoxingStartAction startMoveAction;

	private FSMState moveState;
	private MinibossBoxingMoveAction moveAction;

	private FSMState attackState;
	private MinibossBoxingAttackAction attackAction;

	public FSM GameFSM { get; private set; }

	public void InitFSM(MinibossBoxing boss)
	{
		GameFSM = new FSM("game FSM MinibossBoxing");

		startMoveState = GameFSM.AddState((int)MinibossBoxingState.StartMove);
		moveState = GameFSM.AddState((int)MinibossBoxingState.Move);
		attackState = GameFSM.AddState((int)MinibossBoxingState.Attack);

		startMoveAction = new MinibossBoxingStartAction(startMoveState);
		moveAction = new MinibossBoxingMoveAction(moveState);
		attackAction = new MinibossBoxingAttackAction(attackState);


		startMoveState.AddAction(startMoveAction);
		moveState.AddAction(moveAction);
		attackState.AddAction(attackAction);

		startMoveAction.Init(boss);
		moveAction.Init(boss);
		attackAction.Init(boss);
	}

	/// <summary>
	/// Values outside the three cases are ignored and the current state stays active.
	/// </summary>
	public void ChangeState(MinibossBoxingState newState)
	{
		switch (newState)
		{
			case MinibossBoxingState.StartMove: GameFSM.ChangeToState(startMoveState); break;
			case MinibossBoxingState.Move: GameFSM.ChangeToState(moveState); break;
			case MinibossBoxingState.Attack: GameFSM.ChangeToState(attackState); break;
		}
	}

}
