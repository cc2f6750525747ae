/*
 * Entry move for L1_1. On entry it picks a random point offsetX inside the side markers and
 * between offsetYtop and offsetYBottom below the top marker, and marks the enemy able to lose HP.
 * Each update eases toward the point with SmoothDamp using timeMoveStart. Within 0.3 units it
 * switches to Idle, and isMoveFinish keeps that switch to a single call.
 */
using Common.FSM;
using UnityEngine;

namespace SkyForce
{
    public class L1_1StartAction : FSMAction
    {
			private EnemyL1_1 controller;
			private Vector3 target = Vector3.zero;
			private bool isMoveFinish;
			private Vector3 velocity;

        public L1_1StartAction(FSMState owner) : base(owner)
        {

        }


        public void Init(EnemyL1_1 _controller)
        {
            controller = _controller;
        }

        public override void OnEnter()
        {
            base.OnEnter();
						// FindDestination writes target itself; only x and y change, so z keeps
						// its earlier value, zero at first.
						FindDestination();
						controller.isLoseHp = true;
						isMoveFinish = false;
        }

				private Vector3 FindDestination()
				{
					target.x = UnityEngine.Random.Range(GameManager.Instance.tranSideLeft.position.x + controller.offsetX,
                GameManager.Instance.tranSideRight.position.x - controller.offsetX);

					target.y = UnityEngine.Random.Range(GameManager.Instance.tranSideTop.position.y - controller.offsetYtop,
                 GameManager.Instance.tranSideTop.position.y - controller.offsetYBottom);
					 return target;
				}

        public override void OnUpdate()
        {
            base.OnUpdate();
						if(isMoveFinish)
						{
							return;
						}

						controller.transform.position = Vector3.SmoothDamp(controller.transform.position,
                   target, ref velocity, controller.timeMoveStart);

						if (Vector3.Distance(controller.transform.position, target) < 0.3f)
						{
							isMoveFinish = true;
							controller.fsmController.ChangeState(EnemyL1_1State.Idle);
						}
						// Still called on the arrival frame, after the switch to Idle is
						// requested.
						controller.RotationFollowTarget(target);
        }

   
        
    }
}
