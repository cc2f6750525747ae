/*
 * Shooting attack for L1_1: turns toward the player ship every frame, fires once after 0.8
 * seconds, then returns to Idle 0.6 seconds later.
 */
using Common.FSM;
using UnityEngine;

namespace SkyForce
{
    public class L1_AttackShoot : FSMAction
    {
			private EnemyL1_1 controller;
			private float time;
			private bool isChangeStage;

			private float timeAttack = 0.8f;

				public L1_AttackShoot(FSMState owner) : base(owner)
				{

				}

				public void Init(EnemyL1_1 _controller)
				{
						controller = _controller;
				}

				public override void OnEnter()
				{
					base.OnEnter();
					time = 0;
					isChangeStage = false;
				}

				public override void OnUpdate()
				{
					base.OnUpdate();
					controller.RotationFollowTarget(GameController.Instance.shipController.shipData.transformShip.position);
					time += Time.deltaTime;
					if(time > timeAttack && !isChangeStage)
					{
						// The timer is reused: it is zeroed at the shot so the 0.6 second wait
						// counts from the shot.
						time = 0;
						controller.bullet.Shoot();
						isChangeStage = true;
					}

					if(time > 0.6f && isChangeStage)
					{
						// Once past 0.6 seconds, ChangeState is called on every frame this update
						// still runs.
						controller.fsmController.ChangeState(EnemyL1_1State.Idle);
					}
				}
    }
}
