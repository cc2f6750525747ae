/*
 * Entry descent for the F1 enemy. It tweens y to 2 over four seconds with InOutQuad easing, then
 * turns on the animator and switches to Move; the update adds nothing beyond the base.
 */
using Common.FSM;
using SkyForce;
using UnityEngine;
using DG.Tweening;

public class F1PrepareMoveAction : FSMAction
{
    EnemyF1AI enemyF1AI;

    public F1PrepareMoveAction(FSMState owner) : base(owner)
    {
    }

    public void Init(EnemyF1AI _enemyF1AI)
    {
        this.enemyF1AI = _enemyF1AI;
    }

    public override void OnEnter()
    {
        base.OnEnter();
		enemyF1AI.transform.DOMoveY(2, 4).OnComplete(() => 
		{
			enemyF1AI.anim.enabled = true;
			enemyF1AI.fsmController.ChangeState(FSMEnemyF1State.Move);
		}).SetEase(Ease.InOutQuad);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
    }
}
