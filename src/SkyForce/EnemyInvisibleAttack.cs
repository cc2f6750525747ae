/*
 * Attack phase for the invisible enemy. On entry it shows the warning object and re-enables the
 * collider, then for two seconds only turns to face the player ship. After that it hides the
 * warning and starts two coroutines on the enemy. One fires the configured number of rockets one
 * second apart; the other, 2.3 seconds later, picks a new bullet type and returns to Move. Init
 * must run first to cache the wave and the one-second wait.
 */
using System.Collections;
using Common.FSM;
using DG.Tweening;
using UnityEngine;

namespace SkyForce
{

		public class EnemyInvisibleAttack : FSMAction
    {
				private EnemyInvisibleAI enemyController;
				private float timeFollow = 2f;
				private Vector3 targetFollow;
				private bool isShoot;
				private float time;
				/// <summary>
				/// Created once and reused by every pass of the Shoot loop.
				/// </summary>
				private WaitForSeconds waitShoot;
				/// <summary>
				/// Cast from the wave list at the index of the enemy's bullet type, as it stands at
				/// Init.
				/// </summary>
				private WaveBulletEnemyBase1 wavebase1;

        public EnemyInvisibleAttack(FSMState owner) : base(owner)
        {

        }


        public void Init(EnemyInvisibleAI enemy)
        {
            enemyController = enemy;

						waitShoot = new WaitForSeconds(1f);
						wavebase1 = (WaveBulletEnemyBase1) enemyController.bulletController.listWave[(int) enemyController.typeBullet];
        }

        public override void OnEnter()
        {
            base.OnEnter();
						isShoot = false;
						time = 0f;
						enemyController.objWarning.SetActive(true);
						enemyController.ActiveBoxCollider(true);
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
						// isShoot keeps the two coroutines from starting again on the frames after
						// the follow time runs out.
						if(!IsFollowPlayer()&& !isShoot)
						{
							isShoot = true;
							enemyController.objWarning.SetActive(false);
							
							enemyController.StartCoroutine(Shoot());
							enemyController.StartCoroutine(ChangeState(2.3f));
						}
						enemyController.RotationFollowTarget(GameController.Instance.shipController.transform.position);
        }

				private bool IsFollowPlayer()
				{
					// Accumulates frame time, zeroed on each entry, so the method returns true for
					// the first two seconds.
					time += Time.deltaTime;
					if(time < timeFollow)
					{
						return true;
					}
					return false;
					
				}

			
				private IEnumerator Shoot()
				{
					GameManager manager = GameManager.Instance;
					for (int i = 0; i < manager.enemyConfig.numberRocketInvisibleAI; i++)
            {
							enemyController.Shoot(0);
                enemyController.animator.SetTrigger(enemyController.ANI_SHOOT);
                yield return waitShoot;
            }
				}

				/// <summary>
				/// Example: with three rockets, shots go out at 0, 1 and 2 seconds, all before this
				/// switch at 2.3; the switch does not stop the Shoot coroutine.
				/// </summary>
				private IEnumerator ChangeState(float time)
				{
					yield return new WaitForSeconds(time);
					enemyController.RandomBullet();
					enemyController.fsmController.ChangeState(InvisibleAIState.Move);
				}
    }
}
