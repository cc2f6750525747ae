/*
 * Defines the miniboss's states and builds its state machine. InitFSM creates one state per enum
 * value, attaches one action to each and gives every action the controller, and ChangeState maps
 * an enum value to its state. The controller calls InitFSM once in Awake, starts the machine at
 * Move_Start on each wave, and ticks it every frame.
 */
using UnityEngine;
using Common.FSM;
namespace SkyForce
{
    /// <summary>
    /// The controller casts attack IDs 1 to 6 to this enum, so reordering the values changes which
    /// attacks are drawn.
    /// </summary>
    public enum StateMinibossZ8
    {
        Move_Start,
        Gun_Snake,
        Gun_Saw,
        Gun_Rocket,
        Attak_Straight,
        Attack_Hand,
        Gun_Sword,
    }
}
/// <summary>
/// Holds one state and one action per enum value; only the Gun_Saw state is public.
/// </summary>
public class FsmMiniboss1Z8
{
    /// <summary>
    /// Only InitFSM assigns it; it is null until then.
    /// </summary>
    public FSM GameFSM { get; private set; }
    private FSMState moveStartState;
    private Miniboss1Z8MoveStartAction moveStartAction;

    private FSMState gunSnakeState;
    private Miniboss1Z8GunSnackeAction gunSnakeAction;

    public FSMState gunSawState;
    private Miniboss1Z8GunSawAction gunSawAction;

    private FSMState gunRocketState;
    private Miniboss1Z8GunRocketAction gunRocketAction;

    private FSMState attackHandState;
    private Miniboss1Z8AttackHandAction attackHandAction;

    private FSMState attackStraightState;
    private Miniboss1Z8AttackStraightAction attackStraightAction;

    private FSMState gunSwordState;
    private Miniboss1Z8GunSwordAction gunSwordAction;

    /// <summary>
    /// Every action keeps the controller passed here and uses it for movement, animation and the
    /// next state choice.
    /// </summary>
    public void InitFSM(Miniboss1Z8Controller gameController)
    {
        GameFSM = new FSM("game FSM");
        moveStartState = GameFSM.AddState(SkyForce.StateMinibossZ8.Move_Start);
        gunSnakeState = GameFSM.AddState(SkyForce.StateMinibossZ8.Gun_Snake);
        gunSawState = GameFSM.AddState(SkyForce.StateMinibossZ8.Gun_Saw);
        gunRocketState = GameFSM.AddState(SkyForce.StateMinibossZ8.Gun_Rocket);
        attackHandState = GameFSM.AddState(SkyForce.StateMinibossZ8.Attack_Hand);
        attackStraightState = GameFSM.AddState(SkyForce.StateMinibossZ8.Attak_Straight);
        gunSwordState = GameFSM.AddState(SkyForce.StateMinibossZ8.Gun_Sword);


        // Each action is built with the state that owns it, then added to that state.
        moveStartAction = new Miniboss1Z8MoveStartAction(moveStartState);
        gunSnakeAction = new Miniboss1Z8GunSnackeAction(gunSnakeState);
        gunSawAction = new Miniboss1Z8GunSawAction(gunSawState);
        gunRocketAction = new Miniboss1Z8GunRocketAction(gunRocketState);
        attackHandAction = new Miniboss1Z8AttackHandAction(attackHandState);
        attackStraightAction = new Miniboss1Z8AttackStraightAction(attackStraightState);
        gunSwordAction = new Miniboss1Z8GunSwordAction(gunSwordState);

        moveStartState.AddAction(moveStartAction);
        gunSnakeState.AddAction(gunSnakeAction);
        gunSawState.AddAction(gunSawAction);
        gunRocketState.AddAction(gunRocketAction);
        attackHandState.AddAction(attackHandAction);
        attackStraightState.AddAction(attackStraightAction);
        gunSwordState.AddAction(gunSwordAction);

        // Each action needs this before its state is entered, since its OnEnter works through the
        // controller.
        gunSnakeAction.Init(gameController);
        gunSawAction.Init(gameController);
        gunRocketAction.Init(gameController);
        attackHandAction.Init(gameController);
        moveStartAction.Init(gameController);
        attackStraightAction.Init(gameController);
        gunSwordAction.Init(gameController);
    }

    /// <summary>
    /// Values outside the switch leave the current state unchanged.
    /// </summary>
    public void ChangeState(SkyForce.StateMinibossZ8 newState)
    {
        switch (newState)
        {
            case SkyForce.StateMinibossZ8.Move_Start:
                this.GameFSM.ChangeToState(this.moveStartState);
                break;
            case SkyForce.StateMinibossZ8.Gun_Snake:
                this.GameFSM.ChangeToState(this.gunSnakeState);
                break;
            case SkyForce.StateMinibossZ8.Gun_Saw:
                this.GameFSM.ChangeToState(this.gunSawState);
                break;
            case SkyForce.StateMinibossZ8.Gun_Rocket:
                this.GameFSM.ChangeToState(this.gunRocketState);
                break;
            case SkyForce.StateMinibossZ8.Attack_Hand:
                this.GameFSM.ChangeToState(this.attackHandState);
                break;
            case SkyForce.StateMinibossZ8.Attak_Straight:
                this.GameFSM.ChangeToState(this.attackStraightState);
                break;
            case SkyForce.StateMinibossZ8.Gun_Sword:
                this.GameFSM.ChangeToState(this.gunSwordState);
                break;
        }
    }

}
