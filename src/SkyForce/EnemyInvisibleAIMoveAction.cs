/*
 * Handles the invisible enemy's relocation phase. On entry it picks a random point near the top of
 * the play area, hides the HP display, turns the collider off and starts the invisible animation
 * and effect. Each update eases the enemy toward that point with SmoothDamp. Once it is within 0.2
 * units, it plays the reveal animation and effect and, after a 0.6 second coroutine, switches the
 * state machine to Attack. Init must run before the state is entered, because the bounds and the
 * controller are set there.
 */
using System.Collections;
using Common.FSM;
using UnityEngine;

namespace SkyForce
{
    public class EnemyInvisibleAIMoveAction : FSMAction
    {
        /// <summary>
        /// Destination written by GetTarget; only x and y are ever set, so z stays 0.
        /// </summary>
        Vector3 target = Vector3.zero;
        private EnemyInvisibleAI enemyController;
        /// <summary>
        /// SmoothDamp's running velocity, carried between frames by ref; it is not reset on entry.
        /// </summary>
        private Vector3 velocity;
        private float posXMin;
        private float posXMax;
        private float posYMin;
        private float posYMax;
        /// <summary>
        /// Latches arrival so the reveal and the coroutine start only once per entry.
        /// </summary>
        private bool isMoveFinished;
				/// <summary>
				/// Records whether the HP display was visible on entry, so OnExit re-shows it only
				/// when this state hid it.
				/// </summary>
				private bool isActiveHp;

        public EnemyInvisibleAIMoveAction(FSMState owner) : base(owner)
        {

        }


        public void Init(EnemyInvisibleAI enemy)
        {
            enemyController = enemy;
            // The horizontal bounds are the side markers pulled in by 0.6 units each, and the
            // vertical band is fixed at y 3 to 5; the markers are read only here.
            posXMin = GameManager.Instance.tranSideLeft.position.x + 0.6f;
            posXMax = GameManager.Instance.tranSideRight.position.x - 0.6f;
            posYMin = 3f;
            posYMax = 5f;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            Setup();
						if(enemyController.g_Hp.activeSelf)
						{
							isActiveHp = true;
							enemyController.g_Hp.SetActive(false);
						}
						else {
							isActiveHp = false;
						}
						enemyController.animator.SetTrigger(enemyController.ANI_INVISIBLE_ON);

						enemyController.ActiveBoxCollider(false);

						enemyController.ActiveEffInvisible(true,false);
        }

        private void Setup()
        {
            GetTarget();
						isMoveFinished = false;
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            Move();

            enemyController.RotationFollowTarget(Vector3.zero);
        }

        public override void OnExit()
        {
            base.OnExit();
						if(isActiveHp)
						{
							enemyController.g_Hp.SetActive(true);
						}
        }

        /// <summary>
        /// Move tới vị tr random trên bản đồ
        /// </summary>
        private void Move()
        {
					
						if(isMoveFinished)
						{
							return;
						}

            // timeMove is the SmoothDamp smoothing time, roughly how long the approach takes.
            enemyController.transform.position = Vector3.SmoothDamp(enemyController.transform.position,
                   target, ref velocity, enemyController.timeMove);
            if (Vector3.Distance(enemyController.transform.position, target) < 0.2f)
						{
							isMoveFinished = true; 
							// The coroutine runs on the enemy MonoBehaviour, since this action
							// cannot start one itself.
							enemyController.StartCoroutine(ChangeState());
							enemyController.animator.SetTrigger(enemyController.ANI_INVISIBLE_OFF);

							enemyController.ActiveEffInvisible(true,true);

						}
        }


        private void GetTarget()
        {
            target.x = Random.Range(posXMin,
                posXMax);
						// If the roll lands within 2 units of the current x, the point is pushed 2
						// to posXMax units left, and mirrored to the right when its absolute x
						// then exceeds posXMax. Example: bounds -4.4..4.4, enemy at x 1, roll 1.5,
						// distCheck 3 gives x -2, which is kept.
						if(Mathf.Abs(target.x - enemyController.transform.position.x) < 2f)
						{
							float distCheck = Random.Range(2f,posXMax);
							target.x = enemyController.transform.position.x - distCheck;
							if(Mathf.Abs(target.x) > posXMax)
							{
								target.x = enemyController.transform.position.x + distCheck;
							}
						}
            target.y = Random.Range(posYMin,
                posYMax);

        }
				private IEnumerator ChangeState()
				{
					yield return new WaitForSeconds(0.6f);
					enemyController.fsmController.ChangeState(InvisibleAIState.Attack);
				}
    }
}
