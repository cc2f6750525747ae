/*
 * Brings the mini boss into view at the start. Each frame it eases toward (0, 2, 0) using
 * moveSpeed as the smooth time, and once it is within 0.3 units it switches to Shoot and activates
 * the box gun.
 */
using Common.FSM;
using SkyForce;
using UnityEngine;


public class MiniBossStartMoveAction : FSMAction
{
    private MiniBossC1Controller miniBossC1Controller;
    private Vector3 destination;
    private Vector3 velocity = Vector3.zero;
    private bool isMoveFinish;

    public MiniBossStartMoveAction(FSMState owner) : base(owner)
    {

    }

    public void Init(MiniBossC1Controller _enemyC1Controller)
    {
        miniBossC1Controller = _enemyC1Controller;
        // The destination is a fixed world point, independent of the playfield edges.
        destination = new Vector3(0f, 2f, 0f);
    }

    public override void OnEnter()
    {
        base.OnEnter();
        isMoveFinish = false;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        // Once the switch has been requested, no further easing happens until the next entry.
        if (isMoveFinish == true)
        {
            return;
        }

        miniBossC1Controller.transform.position = Vector3.SmoothDamp(miniBossC1Controller.transform.position, destination, ref velocity, miniBossC1Controller.moveSpeed);
        if(Vector3.Distance(miniBossC1Controller.transform.position, destination) < 0.3f)
        {
            isMoveFinish = true;
            miniBossC1Controller.fsmController.ChangeState(MiniBossC1State.Shoot);
            miniBossC1Controller.ActiveBoxGun(true);
        }

    }
}
