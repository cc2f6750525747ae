/*
 * Declares the invisible enemy's three states and builds its state machine, with one FSMState per
 * enum value, each holding one action, all bound to the same enemy. The actions move between
 * states only through ChangeState, which maps an enum value to its stored state. InitFSM must run
 * before ChangeState, since GameFSM and the states are unset until then.
 */
using UnityEngine;
using Common.FSM;

namespace SkyForce
{
		public enum InvisibleAIState 
		{
			StartMove,
			Move,
			Attack
		}
    public class FsmEnemyInvisibleAI
    {
        /// <summary>
        /// Its only member shares StartMove's integer value.
        /// </summary>
        public enum State { MOVING = (int)InvisibleAIState.StartMove }
        public FSM GameFSM { get; private set; }
        private FSMState startMoveState;
        private EnemyInvisibleAIStartMoveAction startMoveAction;

        private FSMState moveState;
        private EnemyInvisibleAIMoveAction moveAction;

				private FSMState attackState;
        private EnemyInvisibleAttack attackAction;
        /// <summary>
        /// States are registered with their enum value as id, actions are built around their owner
        /// state and attached, then Init hands each action the enemy.
        /// </summary>
        public void InitFSM(EnemyInvisibleAI enemyAI)
        {
            GameFSM = new FSM("game FSM Enemy F1");

            startMoveState = GameFSM.AddState((int) InvisibleAIState.StartMove);
            moveState = GameFSM.AddState((int) InvisibleAIState.Move);
						attackState = GameFSM.AddState((int) InvisibleAIState.Attack);


            startMoveAction = new EnemyInvisibleAIStartMoveAction (startMoveState);
						moveAction = new EnemyInvisibleAIMoveAction(moveState);
						attackAction = new EnemyInvisibleAttack(attackState);


            startMoveState.AddAction(startMoveAction);
            moveState.AddAction(moveAction);
						attackState.AddAction(attackAction);


            startMoveAction.Init(enemyAI);
            moveAction.Init(enemyAI);
            attackAction.Init(enemyAI);


        }

        /// <summary>
        /// Values outside the three cases are ignored and no state change happens.
        /// </summary>
        public void ChangeState(InvisibleAIState newState)
        {
            switch(newState)
            {
                case InvisibleAIState.StartMove: GameFSM.ChangeToState(startMoveState); break;
                case InvisibleAIState.Move: GameFSM.ChangeToState(moveState); break;
                case InvisibleAIState.Attack: GameFSM.ChangeToState(attackState); break;
                default: break;
            }
        }
    }
}
