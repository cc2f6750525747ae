/*
 * Declares L1_1's five states and builds its state machine, registering one FSMState per enum
 * value and attaching one action to each, all initialised with the same enemy. Actions move
 * between states only through ChangeState. Start leads to Idle, Idle leads to one of the three
 * attacks chosen on its entry, and the ram and shoot attacks return to Idle. InitFSM must run
 * before ChangeState.
 */
using UnityEngine;
using Common.FSM;

namespace SkyForce
{
	/// <summary>
	/// The integer values double as FSM state ids, so reordering the members changes the ids passed
	/// to AddState.
	/// </summary>
	public enum EnemyL1_1State
	{
		Start,
		Idle,
		Attack_move,
		Attack_explosion,
		Attack_shoot,

	}


    /// <summary>
    /// Idle picks attacks through L1_Stage, a separate enum in a different order; L1_1IdleAction
    /// maps between the two by case name, not by value.
    /// </summary>
    public class L1_1FsmController
    {
				public FSM GameFSM { get; private set; }

		private FSMState startMoveState;
        private L1_1StartAction startMoveAction;

		private FSMState idleState;
        private L1_1IdleAction idleAction;

		private FSMState attackMoveState;
        private L1_1AttackAction attackMoveAction;

		private FSMState attackExplosionState;
        private L1_AttackExplosion attackExplosionAction;

		private FSMState attackShootState;
        private L1_AttackShoot attackShootAction;

		/// <summary>
		/// States are registered first, then actions are built around their owner state and
		/// attached, then each is given the enemy; the FSM name string is the same one L1_3's
		/// controller uses.
		/// </summary>
		public void InitFSM(EnemyL1_1 enemyL1Controller)
        {
            GameFSM = new FSM("game FSM Enemy L11");

            startMoveState = GameFSM.AddState((int) EnemyL1_1State.Start);
            idleState = GameFSM.AddState((int) EnemyL1_1State.Idle);
            attackMoveState = GameFSM.AddState((int) EnemyL1_1State.Attack_move);
						attackExplosionState = GameFSM.AddState((int) EnemyL1_1State.Attack_explosion);
						attackShootState = GameFSM.AddState((int) EnemyL1_1State.Attack_shoot);


            startMoveAction = new L1_1StartAction (startMoveState);
            idleAction = new L1_1IdleAction(idleState);
            attackMoveAction = new L1_1AttackAction(attackMoveState);
						attackExplosionAction = new L1_AttackExplosion(attackExplosionState);
						attackShootAction = new L1_AttackShoot(attackShootState);


            startMoveState.AddAction(startMoveAction);
            idleState.AddAction(idleAction);
            attackMoveState.AddAction(attackMoveAction);
						attackExplosionState.AddAction(attackExplosionAction);
						attackShootState.AddAction(attackShootAction);


            startMoveAction.Init(enemyL1Controller);
            idleAction.Init(enemyL1Controller);
            attackMoveAction.Init(enemyL1Controller);
						attackExplosionAction.Init(enemyL1Controller);
						attackShootAction.Init(enemyL1Controller);

        }

        public void ChangeState(EnemyL1_1State newState)
        {

						// Unlisted values leave the current state as it is.
						switch (newState)
						{
								case EnemyL1_1State.Start:
									GameFSM.ChangeToState(startMoveState);
									break;
								case EnemyL1_1State.Idle:
									GameFSM.ChangeToState(idleState);
									break;
								case EnemyL1_1State.Attack_move:
									GameFSM.ChangeToState(attackMoveState);
									break;
								case EnemyL1_1State.Attack_explosion:
									GameFSM.ChangeToState(attackExplosionState);
									break;
								case EnemyL1_1State.Attack_shoot:
									GameFSM.ChangeToState(attackShootState);
									break;
						}
        }
		
    }
}
