/*
 * Builds the tank miniboss's state machine and switches it between the entry move and two attack
 * stages. InitFSM creates states 0, 1 and 2, gives each one action, and passes the same
 * MinibossTank to every action. InitFSM must run before ChangeState, because GameFSM is unset
 * until then. Actions such as the start move call back into ChangeState through the tank to
 * advance the stages.
 */
using UnityEngine;
using Common.FSM;
using SkyForce;

public class FsmMinibossTank
{
    public FSM GameFSM { get; private set; }

    private FSMState startMoveState;
    private MinibossTankStartMoveAction startMoveAction;

    private FSMState shootState;
    private MinibossTankGunAction shootAction;

    private FSMState shoot2State;
    private MinibossTankGun2Action shoot2Action;

    public void InitFSM(MinibossTank tankController)
    {
        GameFSM = new FSM("game FSM Enemy C1");

        startMoveState = this.GameFSM.AddState(0);
        shootState = this.GameFSM.AddState(1);
        shoot2State = this.GameFSM.AddState(2);


        startMoveAction = new MinibossTankStartMoveAction(startMoveState);
        shootAction = new MinibossTankGunAction(shootState);
        shoot2Action = new MinibossTankGun2Action(shoot2State);

        startMoveState.AddAction(startMoveAction);
        shootState.AddAction(shootAction);
        shoot2State.AddAction(shoot2Action);

        startMoveAction.Init(tankController);
        shootAction.Init(tankController);
        shoot2Action.Init(tankController);
    }

    public void ChangeState(MinibossTankStage newState)
    {
        // Stage values without a case here are ignored, and the current state keeps running.
        switch (newState)
        {
            case MinibossTankStage.Start_Move:
                GameFSM.ChangeToState(startMoveState);
                break;
            case MinibossTankStage.Attack_Stage_1:
                GameFSM.ChangeToState(shootState);
                break;

            case MinibossTankStage.Attack_Stage_2:
                GameFSM.ChangeToState(shoot2State);
                break;

            default:
                break;
        }
    }
}
