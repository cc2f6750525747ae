/*
 * Idle for L1_3: counts frame time, and once it reaches timeIdle, resets the counter and switches
 * to Attack_move, while rotating toward a zero target every frame.
 */
using Common.FSM;
using UnityEngine;

namespace SkyForce
{
    public class L1_3IdleAction : FSMAction
    {
			private EnemyL1_3 controller;
			private float time;

        public L1_3IdleAction(FSMState owner) : base(owner)
        {

        }


        public void Init(EnemyL1_3 _controller)
        {
            controller = _controller;
        }

        public override void OnEnter()
        {
					base.OnEnter();
				}

        public override void OnUpdate()
        {
            base.OnUpdate();
						time += Time.deltaTime;
						if(time >= controller.timeIdle)
						{
							// Zeroed before the switch so the next visit counts from zero.
							time = 0;
						
							controller.fsmController.ChangeState(EnemyL1_3State.Attack_move);
						}
						controller.RotationFollowTarget(Vector3.zero);
        }

      
    }
}
