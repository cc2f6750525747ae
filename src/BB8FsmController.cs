/*
 * Builds the boss's finite-state machine and switches between its attacks. InitFSM creates one
 * FSMState per TypeAttackBigBoss8 value, keyed by the enum's integer, and gives each state one
 * action. Each action is bound to the controller. Other code then changes attack through
 * ChangeState, which maps an enum value to its stored state. InitFSM must run before ChangeState
 * or any use of GameFSM, because the states and the machine are only created there.
 */
using Common.FSM;

public class BB8FsmController
{
    public FSM GameFSM { get; private set; }
    private FSMState moveStartState;
    private BB8MoveStartAction moveStartAction;

    private FSMState gunLazeState;
    private BB8GunLazeAction gunLazeAction;

    public FSMState gunRocketState;
    private BB8GunRocketAction gunRocketAction;

    private FSMState slashState;
    private BB8SlashAction slashAction;

    private FSMState spinState;
    private BB8SpinAction spinAction;
    
    private FSMState bodyGunState;
    private BB8BodyGunAction bodyGunAction;

    private FSMState handGunState;
    private BB8HandGunAction handGunAction;

    /// <summary>
    /// Runs in three passes: register the states, then attach one action to each state, then hand
    /// each action the controller. Controller.Init later starts the machine by the MoveStart
    /// integer, so the integers used here must match the enum values passed there.
    /// </summary>
    public void InitFSM(BigBoss8Controller gameController)
    {
        GameFSM = new FSM("game FSM");

        moveStartState = GameFSM.AddState((int)TypeAttackBigBoss8.MoveStart);
        gunLazeState = GameFSM.AddState((int)TypeAttackBigBoss8.Gun_Laze);
        gunRocketState = GameFSM.AddState((int)TypeAttackBigBoss8.Gun_Rocket);
        slashState = GameFSM.AddState((int)TypeAttackBigBoss8.Slash);
        spinState = GameFSM.AddState((int)TypeAttackBigBoss8.Spin);
        bodyGunState = GameFSM.AddState((int)TypeAttackBigBoss8.Body_Gun);
        handGunState = GameFSM.AddState((int)TypeAttackBigBoss8.Hand_Gun);
        

        moveStartAction = new BB8MoveStartAction(moveStartState);
        gunLazeAction = new BB8GunLazeAction(gunLazeState);
        gunRocketAction = new BB8GunRocketAction(gunRocketState);
        slashAction = new BB8SlashAction(slashState);
        spinAction = new BB8SpinAction(spinState);
        bodyGunAction = new BB8BodyGunAction(bodyGunState);
        handGunAction = new BB8HandGunAction(handGunState);


        moveStartState.AddAction(moveStartAction);
        gunLazeState.AddAction(gunLazeAction);
        gunRocketState.AddAction(gunRocketAction);
        slashState.AddAction(slashAction);
        spinState.AddAction(spinAction);
        bodyGunState.AddAction(bodyGunAction);
        handGunState.AddAction(handGunAction);


        moveStartAction.Init(gameController);
        gunLazeAction.Init(gameController);
        gunRocketAction.Init(gameController);
        slashAction.Init(gameController);
        spinAction.Init(gameController);
        bodyGunAction.Init(gameController);
        handGunAction.Init(gameController);
    }

    /// <summary>
    /// Each case passes the state object created in InitFSM. A value outside the seven listed ones
    /// falls through to default, and the machine stays in its current state.
    /// </summary>
    public void ChangeState(TypeAttackBigBoss8 newState)
    {
        switch (newState)
        {
            case TypeAttackBigBoss8.MoveStart:
                GameFSM.ChangeToState(moveStartState);
                break;
            case TypeAttackBigBoss8.Gun_Laze:
                GameFSM.ChangeToState(gunLazeState);
                break;
            case TypeAttackBigBoss8.Gun_Rocket:
                GameFSM.ChangeToState(gunRocketState);
                break;
            case TypeAttackBigBoss8.Slash:
                GameFSM.ChangeToState(slashState);
                break;
            case TypeAttackBigBoss8.Spin:
                GameFSM.ChangeToState(spinState);
                break;
            case TypeAttackBigBoss8.Body_Gun:
                GameFSM.ChangeToState(bodyGunState);
                break;
            case TypeAttackBigBoss8.Hand_Gun:
                GameFSM.ChangeToState(handGunState);
                break;
            default:
                break;
        }
    }
}
