/*
 * Runs the CircleDie miniboss's center-gun volley. It fires once on entry, plays the body shoot
 * animation, and returns to Idle after 2.5 seconds. If partCenter is empty, it switches straight
 * back to Idle and does nothing else.
 */
using UnityEngine;
using Common.FSM;
using SkyForce;
using System.Collections;

public class CircleDieShootAction : FSMAction
{
    #region MEMBER METHOD
    public CircleDieShootAction(Common.FSM.FSMState owner) : base(owner)
    {
    }
    public void Init(MinibossCircleDie enemy)
    {
        this.enemyController = enemy;
    }
    public override void OnEnter()
    {
        base.OnEnter();
        // The early return means no coroutine starts and nothing fires.
        if (this.enemyController.partCenter.Count == 0)
        {
            enemyController.fsmController.ChangeState(MinibossCircleDieState.Idle);
            return;
        }
        enemyController.StartCoroutine(this.ChangState());
        // The explicit cast requires listGuns[0] to be a PartMinibossCircle.
        this.partCenter = (PartMinibossCircle)this.enemyController.listGuns[0];
        this.partCenter.GunShoot();
        this.enemyController.animator.SetTrigger(this.enemyController.AniBodyShoot);
    }
    private IEnumerator ChangState()
    {
        yield return new WaitForSeconds(2.5f);
        enemyController.fsmController.ChangeState(MinibossCircleDieState.Idle);
    }
    #endregion

    #region PRIVATE
    private MinibossCircleDie enemyController;
    private PartMinibossCircle partCenter;
    #endregion
}
