/*
 * Idle state for the bomb enemy. Entering it switches straight back to Move, so Idle and Move keep
 * alternating each time a move target is reached.
 */
using Common.FSM;
using SkyForce;
using UnityEngine;

public class BombAIIdleAction : FSMAction
{
    EnemyBombAI enemyController;

    public BombAIIdleAction(FSMState owner) : base(owner)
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

    /// <summary>
    /// True when the enemy is within the configured suicide distance of the player ship; the
    /// boundary counts as inside.
    /// </summary>
    bool IsCheckSuicidal()
    {
        if (Vector3.Distance(enemyController.transform.position,
                GameController.Instance.shipController.transform.position) <=
            GameManager.Instance.enemyConfig.distanceSuiSuicidalBombAI)
        {
            return true;
        }

        return false;
    }
}
