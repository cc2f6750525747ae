using System;
using System.Collections.Generic;

namespace Common.FSM
{
    /// <summary>
    /// A state machine: states are kept by id; entering a state runs its actions' OnEnter, leaving
    /// it runs their OnExit, and Update runs the current state's OnUpdate.
    /// </summary>
    public class FSM
    {
        private readonly string name;
        private readonly Dictionary<int, FSMState> states = new Dictionary<int, FSMState>();

        public FSMState currentState { get; private set; }

        public FSM(string name)
        {
            this.name = name;
        }

        public FSMState AddState(int id)
        {
            FSMState state = new FSMState(id);
            states[id] = state;
            return state;
        }

        public FSMState AddState(Enum id)
        {
            return AddState(Convert.ToInt32(id));
        }

        /// <summary>
        /// Enters the state added under this id, leaving the current one; also used to switch.
        /// </summary>
        public void Start(int id)
        {
            if (!states.TryGetValue(id, out FSMState state))
            {
                throw new InvalidOperationException(name + ": no state with id " + id);
            }
            ChangeToState(state);
        }

        public void Start(Enum id)
        {
            Start(Convert.ToInt32(id));
        }

        public void ChangeToState(FSMState state)
        {
            FSMState previous = currentState;
            if (previous != null)
            {
                previous.Exit();
            }
            currentState = state;
            if (state != null)
            {
                state.Enter(this);
            }
        }

        public void Update()
        {
            if (currentState != null)
            {
                currentState.Update(this);
            }
        }

        /// <summary>
        /// The id of the current state, or -1 before the machine has started.
        /// </summary>
        public int GetCurrentState()
        {
            return currentState != null ? currentState.id : -1;
        }
    }
}
