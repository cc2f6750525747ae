/*
 * An FSM action for the attack state that clears the boss's isAppearing flag on entry, which lets
 * the boss's hands start their timed shooting.
 */
using Common.FSM;
using UnityEngine;

public class AttackBigBoss4Action : FSMAction
{
    private BigBoss4Controller bigBoss4Controller;

    public AttackBigBoss4Action(FSMState owner) : base(owner)
    {

    }

    public void Init(BigBoss4Controller bigBoss4)
    {
        bigBoss4Controller = bigBoss4;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        bigBoss4Controller.isAppearing = false;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
    }
}
