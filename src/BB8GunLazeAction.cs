/*
 * Runs the boss's laser attack, which lasts eight seconds. Entering the state shows the warning
 * markers and starts two coroutines. At 2 seconds GunLaze hides the warnings and fires the lasers.
 * At 7 seconds ChangeState ends the lasers and clears the animator flag, and one second later it
 * asks the controller for the next attack. Meanwhile OnUpdate turns the laser parent toward the
 * player's ship.
 */
using System.Collections;
using UnityEngine;
using Common.FSM;

public class BB8GunLazeAction : FSMAction
{
    private BigBoss8Controller _controller;
    private float time;
    private int rd;

    public BB8GunLazeAction(FSMState owner) : base(owner)
    {
    }

    public void Init(BigBoss8Controller controller)
    {
        _controller = controller;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        time = 0;
        _controller.ActiveWarningLaze(true);
        _controller.StartCoroutine(GunLaze());
        _controller.animatorController.SetBool("isGunLaze", true);
        _controller.StartCoroutine(ChangeState());
        rd = Random.Range(0, 2);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        time += Time.deltaTime;
        // For the first half second the laser parent is left as it is. After that it eases toward
        // the ship every frame without the angle clamp, so it can follow the ship in any
        // direction.
        if (time < 0.5f)
        {
            return;
        }
        _controller.RotationFollowTarget(Singleton<GameController>.Instance.shipController.transform.position, _controller.objParentLaze.transform, _controller.speedRotateLaze, false);
    }

    private IEnumerator ChangeState()
    {
        yield return new WaitForSeconds(7);
        _controller.EndLaze();
        _controller.animatorController.SetBool("isGunLaze", false);
        yield return new WaitForSeconds(1);
        _controller.ChangeState();
    }

    private IEnumerator GunLaze()
    {
        yield return new WaitForSeconds(2);
        _controller.ActiveWarningLaze(false);
        _controller.GunLaze();
    }
}
