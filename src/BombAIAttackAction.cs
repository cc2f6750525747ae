/*
 * Attack state for the bomb enemy with no behaviour of its own: entering it hands the machine
 * straight to Move, and its update only calls the base.
 */
using Common.FSM;
using SkyForce;
using UnityEngine;

public class BombAIAttackAction : FSMAction
{
    EnemyBombAI enemyController;

    public BombAIAttackAction(FSMState owner) : base(owner)
    {
    }

    public void Init(EnemyBombAI enemy)
    {
        this.enemyController = enemy;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        enemyController.fsmController.ChangeState(BombAIState.Move);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
    }
}
