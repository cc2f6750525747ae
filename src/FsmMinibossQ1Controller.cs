/*
 * Builds and drives the state machine for the Q1 miniboss. InitFSM creates one FSMState for each
 * StateAttackQ1 value it registers and attaches one action to each. It hands every action the same
 * MinibossQ1Controller, which the actions later call back to pick the next state. ChangeState maps
 * an enum value to its stored state object. InitFSM must run before ChangeState or any use of
 * GameFSM, because GameFSM and every state field stay null until then.
 */
using Common.FSM;

public class FsmMinibossQ1Controller {
    public FSM GameFSM { get; private set; }

    private FSMState moveStartState;
    private Q1MoveStartAction moveStartAction;

    private FSMState gunSmallAttackState;
    private GunSmallAttackAction gunSmallAttackAction;

    private FSMState hand1AttackState;
    private Hand1AttackAction hand1AttackAction;

    private FSMState hand2AttackState;
    private Hand2AttackAction hand2AttackAction;

    private FSMState hand3AttackState;
    private Hand3AttackAction hand3AttackAction;

    private FSMState bodyAttackState;
    private BodyBossAttackAction bodyBossAttackAction;

    /// <summary>
    /// Each state is registered under its enum value cast to int, which is the key the controller
    /// later passes to GameFSM.Start. Actions are added to their states, and then Init gives each
    /// one the controller.
    /// </summary>
    public void InitFSM(MinibossQ1Controller gameController) {

        GameFSM = new FSM("game FSM");

        moveStartState = GameFSM.AddState((int)StateAttackQ1.Move_Start);
        gunSmallAttackState = GameFSM.AddState((int)StateAttackQ1.Gun_Small_Attack);

        hand1AttackState = GameFSM.AddState((int)StateAttackQ1.Hand1_Attack);
        hand2AttackState = GameFSM.AddState((int)StateAttackQ1.Hand2_Attack);
        hand3AttackState = GameFSM.AddState((int)StateAttackQ1.Hand3_Attack);

        bodyAttackState = GameFSM.AddState((int)StateAttackQ1.Body_Attack);

        moveStartAction = new Q1MoveStartAction(moveStartState);
        gunSmallAttackAction = new GunSmallAttackAction(gunSmallAttackState);

        hand1AttackAction = new Hand1AttackAction(hand1AttackState);
        hand2AttackAction = new Hand2AttackAction(hand2AttackState);
        hand3AttackAction = new Hand3AttackAction(hand3AttackState);

        bodyBossAttackAction = new BodyBossAttackAction(bodyAttackState);

        moveStartState.AddAction(moveStartAction);
        gunSmallAttackState.AddAction(gunSmallAttackAction);
        hand1AttackState.AddAction(hand1AttackAction);
        hand2AttackState.AddAction(hand2AttackAction);
        hand3AttackState.AddAction(hand3AttackAction);

        bodyAttackState.AddAction(bodyBossAttackAction);

        gunSmallAttackAction.Init(gameController);
        hand1AttackAction.Init(gameController);
        hand2AttackAction.Init(gameController);
        hand3AttackAction.Init(gameController);
        moveStartAction.Init(gameController);

        bodyBossAttackAction.Init(gameController);
    }

    /// <summary>
    /// The cases mirror the AddState calls, so a new enum member needs both. A value with no case
    /// leaves the machine in its current state.
    /// </summary>
    public void ChangeState(StateAttackQ1 newState) {
        switch (newState) {
            case StateAttackQ1.Move_Start:
                this.GameFSM.ChangeToState(moveStartState);
                break;
            case StateAttackQ1.Gun_Small_Attack:
                this.GameFSM.ChangeToState(gunSmallAttackState);
                break;
            case StateAttackQ1.Hand1_Attack:
                this.GameFSM.ChangeToState(hand1AttackState);
                break;
            case StateAttackQ1.Hand2_Attack:
                this.GameFSM.ChangeToState(hand2AttackState);
                break;
            case StateAttackQ1.Hand3_Attack:
                this.GameFSM.ChangeToState(hand3AttackState);
                break;
            case StateAttackQ1.Body_Attack:
                this.GameFSM.ChangeToState(bodyAttackState);
                break;
        }
    }
}
