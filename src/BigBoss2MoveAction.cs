/*
 * Move-state action for BigBoss2 that stores the boss reference and adds nothing beyond the base
 * enter and update calls.
 */
using UnityEngine;
using Common.FSM;
public class BigBoss2MoveAction : FSMAction
{
    private BigBoss2 boss;
    public BigBoss2MoveAction(FSMState owner) : base(owner)
    {
    }

    public void Init(BigBoss2 _boss)
    {
        boss = _boss;
    }

    public override void OnEnter()
    {
        base.OnEnter();      
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
    }
}
