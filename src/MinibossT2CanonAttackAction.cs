/*
 * Keeps the controller for the canon state but overrides no state hooks.
 */
using UnityEngine;
using Common.FSM;
public class MinibossT2CanonAttackAction : FSMAction
{
    private MinibossT2Controller controller;

    public MinibossT2CanonAttackAction(FSMState owner) : base(owner)
    {
    }

    public void Init(MinibossT2Controller _controller)
    {
        controller = _controller;
    }
}
