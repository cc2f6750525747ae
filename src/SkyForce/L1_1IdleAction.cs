/*
 * Idle phase for L1_1. On entry it makes the enemy vulnerable again by showing the body collider
 * and hiding the bullet box, and picks the next attack. After timeIdle seconds it switches to the
 * matching attack state, while rotating toward a zero target every frame.
 */
using Common.FSM;
using UnityEngine;

namespace SkyForce
{
    public class L1_1IdleAction : FSMAction
    {
			private EnemyL1_1 controller;
			private float time;

        public L1_1IdleAction(FSMState owner) : base(owner)
        {

        }


        public void Init(EnemyL1_1 _controller)
        {
            controller = _controller;
        }

        public override void OnEnter()
        {
					base.OnEnter();
					controller.boxBullet.gameObject.SetActive(false);
					controller.boxCollider.gameObject.SetActive(true);

					controller.isLoseHp = true;

					// The attack is chosen on entry, not when the timer ends; an L1_Stage value
					// outside the three attack kinds keeps the enemy idling while the timer
					// restarts.
					controller.currentStageL1 = (L1_Stage) controller.RandomStageL1();
				}

        public override void OnUpdate()
        {
            base.OnUpdate();
						time += Time.deltaTime;
						if(time >= controller.timeIdle)
						{
								// Zeroed at the same moment the state change is requested, so the
								// next visit to Idle counts from zero.
								time = 0;
								switch (controller.currentStageL1 )
								{
									case L1_Stage.Attack_Move:
										controller.fsmController.ChangeState(EnemyL1_1State.Attack_move);
										break;
									case L1_Stage.Attack_Explosion:
										controller.fsmController.ChangeState(EnemyL1_1State.Attack_explosion);
										break;
									case L1_Stage.Attack_Shoot:
										controller.fsmController.ChangeState(EnemyL1_1State.Attack_shoot);
										break;
								}
						}
						controller.RotationFollowTarget(Vector3.zero);
        }

      
    }
}
