/*
 * Entry move for L1_3. On entry it picks a random point offsetX inside the side markers and
 * between offsetYtop and offsetYBottom below the top marker. It then eases there each update with
 * SmoothDamp using timeMoveStart, facing the target, and switches to Idle within 0.3 units.
 */
using Common.FSM;
using UnityEngine;

namespace SkyForce
{
    public class L1_3StartMoveAction : FSMAction
    {
			private EnemyL1_3 controller;
			private Vector3 target;
			/// <summary>
			/// Once true, OnUpdate returns at once, so the Idle switch is requested a single time.
			/// </summary>
			private bool isMoveFinish;
			private Vector3 velocity;

        public L1_3StartMoveAction(FSMState owner) : base(owner)
        {

        }


        public void Init(EnemyL1_3 _controller)
        {
            controller = _controller;
        }

        public override void OnEnter()
        {
            base.OnEnter();
						FindDestination();
        }

				private Vector3 FindDestination()
				{
					target.x = UnityEngine.Random.Range(GameManager.Instance.tranSideLeft.position.x + controller.offsetX,
                GameManager.Instance.tranSideRight.position.x - controller.offsetX);

					// Float Random.Range includes both ends, so y can equal either offset below
					// the top marker.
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

						// The 0.3 threshold ends the approach, since SmoothDamp slows as it nears
						// the target.
						if (Vector3.Distance(controller.transform.position, target) < 0.3f)
						{
							isMoveFinish = true;
							controller.fsmController.ChangeState(EnemyL1_3State.Idle);
						}
						controller.RotationFollowTarget(target);
						
						
        }

    
        
    }
}
