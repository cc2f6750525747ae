/*
 * Builds a two-state machine for the big boss, Appear and Attack, each holding one action that
 * sets or clears the boss's isAppearing flag. InitFSM must run first, and ChangeState then maps
 * the enum to a state switch.
 */
using Common.FSM;
using SkyForce;
using UnityEngine;

public class FSMBigBoss4Controller
{
    private FSMState AppearState;
    private AppearBigBoss4Action appearAction;

    private FSMState AttackState;
    private AttackBigBoss4Action attackAction;

    public FSM GameFSM { get; private set; }

    public void InitFSM(BigBoss4Controller bigboss4)
    {
        // Every call replaces GameFSM and both states, so calling it again discards the earlier
        // machine.
        GameFSM = new FSM("game FSM BigBoss4");

        AppearState = GameFSM.AddState((int)BigBoss4State.Appear);
        AttackState = GameFSM.AddState((int)BigBoss4State.Attack);

        appearAction = new AppearBigBoss4Action(AppearState);
        attackAction = new AttackBigBoss4Action(AttackState);

        //add action to state
        AppearState.AddAction(appearAction);
        AttackState.AddAction(attackAction);

        //init
        appearAction.Init(bigboss4);
        attackAction.Init(bigboss4);
    }

    public void ChangeState(SkyForce.BigBoss4State newState)
    {
        // Any other BigBoss4State value matches no case and leaves the current state as it is.
        switch (newState)
        {
            case SkyForce.BigBoss4State.Appear:
                GameFSM.ChangeToState(AppearState);
                break;

            case SkyForce.BigBoss4State.Attack:
                GameFSM.ChangeToState(AttackState);
                break;
        }
    }
}
