/*
 * Holds the state-machine actions for this mini boss, each bound to its MinibossT2Controller
 * through Init, which must run before the first update. Only the move-start action does work: on
 * entering its state it picks a point on the vertical centre line, eases the boss there each
 * update, and on arrival fires the transfer trigger and switches the machine to Body_Attack.
 */
using UnityEngine;
using SkyForce;
using Common.FSM;

public class MinibossT2FireAttackAction : FSMAction
{
    /// <summary>
    /// Stays null until Init is called.
    /// </summary>
    private MinibossT2Controller controller;

    public MinibossT2FireAttackAction(FSMState owner) : base(owner)
    {
    }

    public void Init(MinibossT2Controller _controller)
    {
        this.controller = _controller;
    }
}

public class MinibossT2GunAttackAction : FSMAction
{
    private MinibossT2Controller controller;

    public MinibossT2GunAttackAction(FSMState owner) : base(owner)
    {
    }

    public void Init(MinibossT2Controller _controller)
    {
        this.controller = _controller;
    }
}

public class MinibossT2MoveAction : FSMAction
{
    private MinibossT2Controller controller;

    public MinibossT2MoveAction(FSMState owner) : base(owner)
    {
    }

    public void Init(MinibossT2Controller _controller)
    {
        this.controller = _controller;
    }
}

public class MinibossT2MoveStartAction : FSMAction
{
    private MinibossT2Controller controller;

    private Vector3 destination;
    private Vector3 velocity;
    private bool isMoveFinish;

    public MinibossT2MoveStartAction(FSMState owner) : base(owner)
    {
    }

    public void Init(MinibossT2Controller _controller)
    {
        this.controller = _controller;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        Setup();
    }

    private void Setup()
    {
        // The target is on the x = 0 line at a random height between 2 and 3, so every entry picks
        // a slightly different stop point.
        destination = new Vector3(0, UnityEngine.Random.Range(2f, 3f), 0);
        isMoveFinish = false;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        // After arrival the action idles for the rest of its time in this state, so the trigger
        // and the state change happen only once per entry.
        if (isMoveFinish == true)
        {
            return;
        }

        // controller.moveSpeed is passed as SmoothDamp's smooth time, so a larger value makes the
        // approach slower, not faster.
        controller.transform.position =
            Vector3.SmoothDamp(controller.transform.position, destination, ref velocity, controller.moveSpeed);

        // Arrival counts as anywhere within 0.3 units, because SmoothDamp only approaches the
        // target and may never land exactly on it.
        if (Vector3.Distance(controller.transform.position, destination) < 0.3f)
        {
            isMoveFinish = true;
            controller.animatorController.SetTrigger(controller.ANI_AIRM_TRANFER);
            controller.fsmController.ChangeState(MinibossT2State.Body_Attack);
        }
    }
}
