/*
 * Plays the mini boss's exit. After a 0.5 second pause it slides along its local right axis at
 * speedMoveDie per second, and it deactivates the game object once it passes 2 units beyond the
 * right edge.
 */
using Common.FSM;
using SkyForce;
using UnityEngine;


public class MiniBossMoveDieAction : FSMAction
{
    private MiniBossC1Controller miniBossC1Controller;
    private float time;
    private float timeDelay;

    public MiniBossMoveDieAction(FSMState owner) : base(owner)
    {

    }

    public void Init(MiniBossC1Controller _miniBossC1Controller)
    {
        miniBossC1Controller = _miniBossC1Controller;
        timeDelay = 0.5f;
    }
    public override void OnEnter()
    {
        base.OnEnter();
        time = 0f;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        time += Time.deltaTime;

        // time restarts in OnEnter, so each entry waits timeDelay before any movement.
        if (time < timeDelay)
        {
            return;
        }

        miniBossC1Controller.transform.Translate(Vector3.right * miniBossC1Controller.speedMoveDie * Time.deltaTime);

        if (miniBossC1Controller.transform.position.x > GameManager.Instance.tranSideRight.position.x + 2f)
        {
            miniBossC1Controller.gameObject.SetActive(false);
        }
    }
}
