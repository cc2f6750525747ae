/*
 * Builds the boss spider's state machine with one state for each TypeAttackSpider value, and gives
 * each state a single action bound to the BossSpiderController. InitFSM must run before
 * ChangeState, because ChangeState reads GameFSM and the state fields that InitFSM fills.
 * ChangeState maps an attack type to its stored state and asks the FSM to switch to it.
 */
using UnityEngine;

public class FsmBossSpider
{
    // Ten State
    Common.FSM.FSMState moveStartState;
    MoveStartAction moveStartAction;

    Common.FSM.FSMState girdElectricState;
    GirdElectricityAction girdElectricAction;

    public Common.FSM.FSMState gunBombState;
    GunBombAction gunBombAction;

    Common.FSM.FSMState gunLazeState;
    GunLazeAction gunLazeAction;

    Common.FSM.FSMState gunPoisonState;
    GunPoisonAction gunPoisonAction;

    Common.FSM.FSMState gunRocketState;
    GunRocketAction gunRocketAction;

    Common.FSM.FSMState spawnSpiderState;
    SpawnSpiderAction spawnSpiderAction;

    /// <summary>
    /// Each InitFSM call creates a new FSM, so calling it again replaces the states built before.
    /// </summary>
    public Common.FSM.FSM GameFSM { get; private set; }

    public void InitFSM(BossSpiderController gameController)
    {
        GameFSM = new Common.FSM.FSM("game FSM");

        /// Khai báo State
        moveStartState = GameFSM.AddState((int)TypeAttackSpider.Move_Start);
        girdElectricState = GameFSM.AddState((int)TypeAttackSpider.Gird_Electric);
        gunBombState = GameFSM.AddState((int)TypeAttackSpider.Gun_Bomb);
        gunLazeState = GameFSM.AddState((int)TypeAttackSpider.Gun_Laze);
        gunPoisonState = GameFSM.AddState((int)TypeAttackSpider.Gun_Poison);
        gunRocketState = GameFSM.AddState((int)TypeAttackSpider.Gun_Rocket);
        spawnSpiderState = GameFSM.AddState((int)TypeAttackSpider.Spawn_Spider);

        // Each action is given its owning state here and is added to that same state below, so
        // every state ends up with exactly one action.
        moveStartAction = new MoveStartAction(moveStartState);
        girdElectricAction = new GirdElectricityAction(girdElectricState);
        gunBombAction = new GunBombAction(gunBombState);
        gunLazeAction = new GunLazeAction(gunLazeState);
        gunPoisonAction = new GunPoisonAction(gunPoisonState);
        gunRocketAction = new GunRocketAction(gunRocketState);
        spawnSpiderAction = new SpawnSpiderAction(spawnSpiderState);

        /// Khai báo ActionState
        moveStartState.AddAction(moveStartAction);
        girdElectricState.AddAction(girdElectricAction);
        gunBombState.AddAction(gunBombAction);
        gunLazeState.AddAction(gunLazeAction);
        gunPoisonState.AddAction(gunPoisonAction);
        gunRocketState.AddAction(gunRocketAction);
        spawnSpiderState.AddAction(spawnSpiderAction);

        // INIT Controller cho Action
        girdElectricAction.Init(gameController);
        gunBombAction.Init(gameController);
        gunLazeAction.Init(gameController);
        gunPoisonAction.Init(gameController);
        gunRocketAction.Init(gameController);
        spawnSpiderAction.Init(gameController);
        moveStartAction.Init(gameController);
    }
    /// <summary>
    /// Switches to the stored state object rather than looking one up by id; for example, Gun_Laze
    /// switches to gunLazeState. A value outside the seven listed cases falls to default and leaves
    /// the current state unchanged.
    /// </summary>
    public void ChangeState(TypeAttackSpider newState)
    {
        switch (newState)
        {
            case TypeAttackSpider.Gird_Electric:
                GameFSM.ChangeToState(girdElectricState);
                break;
            case TypeAttackSpider.Gun_Bomb:
                GameFSM.ChangeToState(gunBombState);
                break;
            case TypeAttackSpider.Gun_Laze:
                GameFSM.ChangeToState(gunLazeState);
                break;
            case TypeAttackSpider.Gun_Poison:
                GameFSM.ChangeToState(gunPoisonState);
                break;
            case TypeAttackSpider.Gun_Rocket:
                GameFSM.ChangeToState(gunRocketState);
                break;
            case TypeAttackSpider.Spawn_Spider:
                GameFSM.ChangeToState(spawnSpiderState);
                break;
            case TypeAttackSpider.Move_Start:
                GameFSM.ChangeToState(moveStartState);
                break;

            default:
                break;
        }
    }

}
