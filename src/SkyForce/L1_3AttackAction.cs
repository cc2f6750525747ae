/*
 * Dive attack for L1_3. On entry it snapshots the player ship position, sets a speed so the
 * straight trip takes timeAttack seconds, and computes damage. It lerps to that point, facing it
 * while the fraction is below 1, then plays the attack trigger. After timeIdle more seconds it
 * damages the ship if it is within radiusCollision and calls AttackExploision. No state change is
 * requested in this class.
 */
using Common.FSM;
using UnityEngine;

namespace SkyForce
{
    public class L1_3AttackAction : FSMAction
    {
			private EnemyL1_3 controller;
			private Vector3 target;
			private Vector3 startPos;
			private float speed;
			private float startTime;
			private float journeyLength;
			private float distCovered;
			private float fracJourney;

			private bool isMoveToPlayer;
			private bool isAttack;
			private float time;

				public L1_3AttackAction(FSMState owner) : base(owner)
				{

				}

				public void Init(EnemyL1_3 _controller)
				{
						controller = _controller;
				}

				public override void OnEnter()
				{
					base.OnEnter();
					target = GameController.Instance.shipController.shipData.transformShip.position;
					isMoveToPlayer = true;
					isAttack = false;
					startTime = Time.time;
					journeyLength = Vector3.Distance(target, controller.transform.position);
					startPos = controller.transform.position;
					// Example: length 8 with timeAttack 2 gives speed 4, so the fraction reaches 1
					// after 2 seconds whatever the distance.
					speed = journeyLength / controller.timeAttack;
					MathAtkAttack();
				}

				public override void OnUpdate()
				{
					base.OnUpdate();
					MoveToPlayer();
					Rotate();
					Attack();
				}

				private void MoveToPlayer()
				{
					if(!isMoveToPlayer)
					{
						return;
					}

					distCovered = (Time.time - startTime) * speed;
					fracJourney = distCovered / journeyLength;
					controller.transform.position = Vector3.Lerp(startPos, target, fracJourney);
					if(fracJourney > 1)
					{
						isMoveToPlayer = false;
						isAttack = true;
						controller.animator.SetTrigger(Helper.ANI_ATTACK_TRIGGER);
					}
				}

				private void Rotate()
				{
						// fracJourney keeps its last value after the dash, so once it passes 1 the
						// enemy turns toward the zero target.
						if(fracJourney < 1)
						{
							controller.RotationFollowTarget(target);
						}
						else 
						{
								controller.RotationFollowTarget(Vector3.zero);
						}
				}

				private void Attack()
				{
					if(!isAttack)
					{
						return;
					}
						time += Time.deltaTime;
						if (time >= controller.timeIdle)
						{
								isAttack = false;

								// Measured against the ship's position at the moment of the blast,
								// not the snapshot taken on entry.
								float distance = Vector3.Distance(controller.transform.position,
										GameController.Instance.shipController.shipData.transformShip.position);
								if (distance <= controller.radiusCollision)
								{
										GameController.Instance.shipController.HP(controller.atk, false);
								}

								controller.AttackExploision();
						}
				}

				private void MathAtkAttack()
				{
					// Damage is a config ratio of the ship's max HP, raised by the wave's bonus
					// fraction when infoWave is set. Example: ratio 0.2 and max HP 500 give 100,
					// and a bonus of 0.5 raises it to 150.
					controller.atk = GameManager.Instance.enemyConfig.ratioDamEnemyL * GameController.Instance.shipController.maxHp;
					if(controller.infoWave != null)
					{
						controller.atk += controller.atk * controller.infoWave.pathDamageBonus;
					}
				}
    }
}
