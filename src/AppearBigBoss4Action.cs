/*
 * An FSM action for the appear state that, once Init has given it the boss, sets the boss's
 * isAppearing flag whenever the state is entered.
 */
using Common.FSM;
using UnityEngine;

public class AppearBigBoss4Action : FSMAction
{
    private BigBoss4Controller bigBoss4Controller;

    public AppearBigBoss4Action(FSMState owner) : base(owner)
    {

    }

    public void Init(BigBoss4Controller bigBoss4)
    {
        bigBoss4Controller = bigBoss4;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        bigBoss4Controller.isAppearing = true;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
    }
}
