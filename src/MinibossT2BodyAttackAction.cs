/*
 * Starts the miniboss's zigzag body attack when its state is entered.
 */
using UnityEngine;
using Common.FSM;
public class MinibossT2BodyAttackAction : FSMAction
{
    private MinibossT2Controller controller;

    public MinibossT2BodyAttackAction(FSMState owner) : base(owner)
    {
    }

    /// <summary>
    /// Must be called before the state is entered, because OnEnter uses controller.
    /// </summary>
    public void Init(MinibossT2Controller _controller)
    {
        controller = _controller;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        controller.ShootBulletZicZac();
    }
}
