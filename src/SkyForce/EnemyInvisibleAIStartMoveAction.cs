/*
 * Runs the invisible enemy's entry move. On entry it picks a random point 0.5 inside the side
 * markers and 1.5 to 3 units below the top marker, turns the collider off and starts the invisible
 * animation and effect. Each update eases toward that point with a fixed one-second smoothing
 * time. Within 0.2 units it plays the reveal animation and effect, then hands over to Attack after
 * 0.3 seconds. The markers are read again on every entry.
 */
using System.Collections;
using Common.FSM;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

namespace SkyForce
{
    public class EnemyInvisibleAIStartMoveAction : FSMAction
    {
        float offsetY;
        Vector3 velocity;
        Vector3 target = Vector3.zero;
				/// <summary>
				/// SmoothDamp smoothing time, fixed here instead of taken from the enemy.
				/// </summary>
				private float timeMove = 1f;
				private bool isMoveFinished;
				private EnemyInvisibleAI enemyController;


        public EnemyInvisibleAIStartMoveAction(FSMState owner) : base(owner)
        {
        }

        public void Init(EnemyInvisibleAI enemy)
        {
            enemyController = enemy;
        }

				public override void OnEnter()
				{
					base.OnEnter();
					Setup();
					enemyController.animator.SetTrigger(enemyController.ANI_INVISIBLE_ON);
					enemyController.ActiveBoxCollider(false);
					enemyController.ActiveEffInvisible(true,false);
				}

				private void Setup()
				{
					target.x = Random.Range(GameManager.Instance.tranSideLeft.position.x + 0.5f,
                			GameManager.Instance.tranSideRight.position.x - 0.5f);

					target.y = Random.Range(GameManager.Instance.tranSideTop.position.y - 3f,
                 			GameManager.Instance.tranSideTop.position.y - 1.5f);
					isMoveFinished = false;
				}

        public override void OnUpdate()
        {

						Move();
        }
				private void Move()
				{
					// Returns once arrived, so the reveal trigger and the coroutine fire only once
					// per entry.
					if(isMoveFinished)
					{
						return;
					}
					enemyController.transform.position = Vector3.SmoothDamp(enemyController.transform.position,
                   																					target, ref velocity, timeMove);
					if(Vector3.Distance(enemyController.transform.position,target) < 0.2f)
					{
						isMoveFinished = true;
						enemyController.animator.SetTrigger(enemyController.ANI_INVISIBLE_OFF);
						enemyController.ActiveEffInvisible(true,true);
						enemyController.StartCoroutine(ChangStage());
					}
				}
				private IEnumerator ChangStage()
				{
					yield return new WaitForSeconds(0.3f);
					enemyController.fsmController.ChangeState(InvisibleAIState.Attack);
				}
    }
}
