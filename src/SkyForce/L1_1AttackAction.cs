/*
 * Ram attack for the L1_1 enemy. On entry it stops HP loss, swaps the body collider for the bullet
 * box, captures the player ship's position and computes damage. Each update moves the enemy in a
 * straight line at the configured speed toward that snapshot. On passing it, a random point near
 * the top becomes the new target and the same timed lerp runs again, after which the state machine
 * returns to Idle. Rotation follows whichever target is current.
 */
using Common.FSM;
using UnityEngine;

namespace SkyForce
{
    public class L1_1AttackAction : FSMAction
    {
			private EnemyL1_1 controller;
			private Vector3 target;
			private Vector3 startPos;
			private float startTime;
			private float journeyLength;
			private float distCovered;
			private float fracJourney;

			/// <summary>
			/// At most one phase flag is true at a time; MoveToPlayer clears its own flag and
			/// SetUpMoveBack sets isMoveBack in the same frame.
			/// </summary>
			private bool isMoveToPlayer;
			private bool isMoveBack;

				public L1_1AttackAction(FSMState owner) : base(owner)
				{

				}

				public void Init(EnemyL1_1 _controller)
				{
						controller = _controller;
				}

				public override void OnEnter()
				{
					base.OnEnter();
					controller.isLoseHp = false;
					isMoveToPlayer = true;
					isMoveBack = false;
					controller.boxBullet.gameObject.SetActive(true);
					controller.boxCollider.gameObject.SetActive(false);
					// The ship position is taken once, so the dash goes to where the ship was on
					// entry, flattened to z 0.
					target = GameController.Instance.shipController.shipData.transformShip.position;
					target.z = 0;
					startTime = Time.time;
					journeyLength = Vector3.Distance(target, controller.transform.position);
					startPos = controller.transform.position;
					controller.MathAtkAttack();
				}

				public override void OnUpdate()
				{
					base.OnUpdate();
					MoveToPlayer();
					MoveBack();
					controller.RotationFollowTarget(target);
				}

				private void MoveToPlayer()
				{
					if(!isMoveToPlayer)
					{
						return;
					}

					// Progress is time-based: fraction = elapsed × speed / length. Example: length
					// 6 at speed 12 gives 0.5 after half a second and passes 1 just after 0.5
					// seconds.
					distCovered = (Time.time - startTime) * GameManager.Instance.enemyConfig.speedMoveToPlayer;
                    fracJourney = distCovered / journeyLength;
					controller.transform.position = Vector3.Lerp(startPos, target, fracJourney);
					// The test is strictly greater than 1; Lerp clamps the fraction, so that frame
					// places the enemy exactly on the target.
					if(fracJourney > 1)
					{
						isMoveToPlayer = false;
						SetUpMoveBack(); //Có thể là bay về hoặc bay sang trark, ko cần logic vụ check atk
						
						controller.DisableBox();
					}
				}

				private void MoveBack()
				{
					if(!isMoveBack)
					{
						return;
					}
					// Same timing as the dash and the same speed, measured from the startTime
					// reset in SetUpMoveBack.
					distCovered = (Time.time - startTime) * GameManager.Instance.enemyConfig.speedMoveToPlayer;
                    fracJourney = distCovered / journeyLength;
					controller.transform.position = Vector3.Lerp(startPos, target, fracJourney);
					if(fracJourney > 1)
					{
						isMoveBack = false;
						controller.fsmController.ChangeState(EnemyL1_1State.Idle);
					}
						
				}

				/// <summary>
				/// Start point, start time and length are taken from the current position, which is
				/// the dash target after the final clamped Lerp.
				/// </summary>
				private void SetUpMoveBack()
				{
					target = FindDestination();
					startTime = Time.time;
					journeyLength = Vector3.Distance(target, controller.transform.position);
					startPos = controller.transform.position;
					isMoveBack = true;

				}
				private Vector3 FindDestination()
				{
					Vector3 movePoint = Vector3.zero;
    			// x stays offsetX inside each side marker; y lies between offsetYtop and
    			// offsetYBottom below the top marker.
    			movePoint.x = UnityEngine.Random.Range(GameManager.Instance.tranSideLeft.position.x + controller.offsetX,
                GameManager.Instance.tranSideRight.position.x - controller.offsetX);

					movePoint.y = UnityEngine.Random.Range(GameManager.Instance.tranSideTop.position.y - controller.offsetYtop,
                 GameManager.Instance.tranSideTop.position.y - controller.offsetYBottom);
					 movePoint.z = 0;
					 return movePoint;
				}
    }
}
