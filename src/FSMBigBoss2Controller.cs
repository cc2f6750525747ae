using UnityEngine;
using Common.FSM;
/// <summary>
/// Builds the BigBoss2 state machine with start, move and attack states; it registers no
/// transitions, so ChangeState switches directly.
/// </summary>
public class FSMBigBoss2Controller
{
    public FSM GameFSM { get; private set; } // class qu?n lý fsm

    //State
    FSMState startMoveState;
    FSMState moveState;
    FSMState attackState;

    //Action
    private BigBoss2StartAction startMoveAction;
    private BigBoss2MoveAction moveAction;
    private BigBoss2AttackAction attackAction;


    //khoi tao
    public void InitFSM(BigBoss2 boss)
    {
        GameFSM = new FSM("game FSM BigBoss2");

        //add State vao fsm
        startMoveState = GameFSM.AddState(FSMStateID.Boss2StartMove);
        moveState = GameFSM.AddState(FSMStateID.Boss2Move);
        attackState = GameFSM.AddState(FSMStateID.BigBoss2Attack);

        //C?p nh?t Action cho state
        startMoveAction = new BigBoss2StartAction(startMoveState);
        moveAction = new BigBoss2MoveAction(moveState);
        attackAction = new BigBoss2AttackAction(attackState);


        //add action vao state
        startMoveState.AddAction(startMoveAction);
        moveState.AddAction(moveAction);
        attackState.AddAction(attackAction);


        //Chuy?n b?ng than b?ng ko bi m?t fps, do ra chay vao cac action update lien tuc
        startMoveAction.Init(boss);
        moveAction.Init(boss);
        attackAction.Init(boss);
    }

    /// <summary>
    /// An enum value not handled here leaves the current state unchanged.
    /// </summary>
    public void ChangeState(SkyForce.BigBoss2State newState)
    {
        switch (newState)
        {
            case SkyForce.BigBoss2State.StartMove:
                GameFSM.ChangeToState(startMoveState);
                break;
            case SkyForce.BigBoss2State.Move:
                GameFSM.ChangeToState(moveState);
                break;
            case SkyForce.BigBoss2State.Attack:
                GameFSM.ChangeToState(attackState);
                break;
        }
    }
}
