using System;
using System.Collections.Generic;

namespace Common.FSM
{
    /// <summary>
    /// A state of an FSM: its actions, run in the order added, and its transitions by id.
    /// </summary>
    public class FSMState
    {
        /// <summary>
        /// Start ids reached as FSMState.X.Y; each equals the id its controller added that state under.
        /// </summary>
        public enum FSMStateBigBoss2
        {
            StateTransform = (int)FSMStateID.Boss2StartMove,
            StateGoUp = (int)FSMStateID.BigBoss2Attack,
        }

        public enum FSMEnemyF1
        {
            StateMoveStraight = (int)SkyForce.FSMEnemyF1State.PrepareMove,
        }

        public enum FSML1_1
        {
            MoveState = (int)SkyForce.EnemyL1_1State.Start,
        }

        public enum FSML1_3
        {
            AttackState = (int)SkyForce.EnemyL1_3State.Attack_move,
        }

        public readonly int id;
        private readonly List<FSMAction> actions = new List<FSMAction>();
        private readonly Dictionary<int, FSMState> transitions = new Dictionary<int, FSMState>();

        public FSMState(int id)
        {
            this.id = id;
        }

        public void AddAction(FSMAction action)
        {
            actions.Add(action);
        }

        public void AddTransition(int transitionId, FSMState target)
        {
            transitions[transitionId] = target;
        }

        public void AddTransition(Enum transitionId, FSMState target)
        {
            AddTransition(Convert.ToInt32(transitionId), target);
        }

        // Each loop stops as soon as an action has switched the machine to another state.
        internal void Enter(FSM fsm)
        {
            for (int i = 0; i < actions.Count && fsm.currentState == this; i++)
            {
                actions[i].OnEnter();
            }
        }

        internal void Update(FSM fsm)
        {
            for (int i = 0; i < actions.Count && fsm.currentState == this; i++)
            {
                actions[i].OnUpdate();
            }
        }

        internal void Exit()
        {
            for (int i = 0; i < actions.Count; i++)
            {
                actions[i].OnExit();
            }
        }
    }
}
