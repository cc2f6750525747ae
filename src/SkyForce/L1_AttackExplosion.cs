/*
 * Kamikaze attack for L1_1. On entry it snapshots the player ship position at z 0 and computes
 * damage, then moves there in a straight line at the configured speed while facing it, and plays
 * the attack trigger. After the configured idle time it damages the ship, and the support player
 * when present, if either is within the configured radius, then calls AttackExploision. This class
 * requests no state change after the blast.
 */
using Common.FSM;
using UnityEngine;

namespace SkyForce
{
    public class L1_AttackExplosion : FSMAction
    {
			private Vector3 target;
			private Vector3 startPos;
			private float startTime;
			private float journeyLength;
			private float distCovered;
			private float fracJourney;

			private bool isMoveToPlayer;
			private bool isAttack;
			private float time;
			private EnemyL1_1 controller;

				public L1_AttackExplosion(FSMState owner) : base(owner)
				{

				}

				public void Init(EnemyL1_1 _controller)
				{
						controller = _controller;
				}

				public override void OnEnter()
				{
					base.OnEnter();
					target = GameController.Instance.shipController.shipData.transformShip.position;
					target.z = 0;
					isMoveToPlayer = true;
					isAttack = false;
					startTime = Time.time;
					journeyLength = Vector3.Distance(target, controller.transform.position);
					startPos = controller.transform.position;
					controller.MathAtkAttack();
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

					// Time-based progress as in the ram attack: fraction = (now − start) × speed /
					// length.
					distCovered = (Time.time - startTime) * GameManager.Instance.enemyConfig.speedMoveToPlayer;
                    fracJourney = distCovered / journeyLength;
					controller.transform.position = Vector3.Lerp(startPos, target, fracJourney);
					// Attack runs later in this same update, so its timer starts counting on the
					// arrival frame.
					if(fracJourney > 1)
					{
						isMoveToPlayer = false;
						isAttack = true;
						controller.animator.SetTrigger(Helper.ANI_ATTACK_TRIGGER);
					}
				}

				private void Rotate()
				{
						// After arrival fracJourney stays above 1, so rotation switches to the
						// zero target.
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
						if (time >= GameManager.Instance.enemyConfig.timeIdleEnemyL)
            {
                isAttack = false;

                // Both range checks use positions at blast time, not the snapshot.
                float distance = Vector3.Distance(controller.transform.position,
                    GameController.Instance.shipController.shipData.transformShip.position);
                if (distance <= GameManager.Instance.enemyConfig.radiusCollisionEnemyL)
                {
                    GameController.Instance.shipController.HP(controller.atk, false);
                }
								// The support player is optional and takes a fixed config damage
								// rather than controller.atk.
								if(GameController.Instance.playerSupport!= null)
								{
									 float distance2 = Vector3.Distance(controller.transform.position,
                    				GameController.Instance.playerSupport.transform.position);

									if (distance2 <= GameManager.Instance.enemyConfig.radiusCollisionEnemyL)
									{
									    GameController.Instance.playerSupport.HP(GameManager.Instance.enemyConfig.dmgSupportPlayer, false);
									}

								}
				
                // Called whether or not anything was in range.
                controller.AttackExploision();
            }
				
            
						
				}
    }
}
