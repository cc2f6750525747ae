/*
 * Declares the L1_3 enemy's three states and builds its state machine, with one FSMState per
 * value, each holding one action bound to the same enemy. Actions switch states only through
 * ChangeState, which maps the enum to a stored state, and InitFSM must run first. The cycle runs
 * Start → Idle → Attack_move, and no action here leaves Attack_move.
 */
using Common.FSM;
using UnityEngine;

namespace SkyForce
{
	public enum EnemyL1_3State
	{
		Start,
		Idle,
		Attack_move,

	}
    public class L1_3FsmController
    {

				public FSM GameFSM { get; private set; }

		private FSMState startMoveState;
        private L1_3StartMoveAction startMoveAction;

				private FSMState idleState;
        private L1_3IdleAction idleAction;

				private FSMState attackState;
        private L1_3AttackAction attackAction;
        /// <summary>
        /// Same three steps as the other controllers: register states by enum value, wrap each in
        /// its action and attach it, then Init with the enemy.
        /// </summary>
        public void InitFSM(EnemyL1_3 enemyL1Controller)
        {
            GameFSM = new FSM("game FSM Enemy L11");

            startMoveState = GameFSM.AddState((int) EnemyL1_3State.Start);
            idleState = GameFSM.AddState((int) EnemyL1_3State.Idle);
						attackState = GameFSM.AddState((int) EnemyL1_3State.Attack_move);


            startMoveAction = new L1_3StartMoveAction (startMoveState);
            idleAction = new L1_3IdleAction(idleState);
						attackAction = new L1_3AttackAction(attackState);


            startMoveState.AddAction(startMoveAction);
            idleState.AddAction(idleAction);
						attackState.AddAction(attackAction);


            startMoveAction.Init(enemyL1Controller);
            idleAction.Init(enemyL1Controller);
						attackAction.Init(enemyL1Controller);


        }

        public void ChangeState(EnemyL1_3State newState)
        {

						// An unlisted value changes nothing.
						switch (newState)
						{
								case EnemyL1_3State.Start:
									GameFSM.ChangeToState(startMoveState);
									break;
								case EnemyL1_3State.Idle:
									GameFSM.ChangeToState(idleState);
									break;
								case EnemyL1_3State.Attack_move:
									GameFSM.ChangeToState(attackState);
									break;
						}
        }
		
    }
}
