/*
 * Base class for one action inside an FSMState. It keeps the owning state given to its
 * constructor, which GetOwner returns, and subclasses override the empty OnEnter, OnUpdate and
 * OnExit hooks.
 */
using UnityEngine;

namespace Common.FSM
{
    public class FSMAction
    {
        private readonly FSMState owner;

        public FSMAction(FSMState owner)
        {
            this.owner = owner;
        }

        public FSMState GetOwner()
        {
            return owner;
        }

        public virtual void OnEnter()
        {

        }

        public virtual void OnUpdate()
        {

        }

        public virtual void OnExit()
        {

        }
    }
}
