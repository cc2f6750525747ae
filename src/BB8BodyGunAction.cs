/*
 * Runs the boss's body-gun attack. Entering the state starts two coroutines on the controller: one
 * fires bullet wave 0 three times, one second apart, at 0, 1 and 2 seconds. The other asks the
 * controller for the next attack after 3.5 seconds. The body-shoot animator flag stays set only
 * while the state is active.
 */
using Common.FSM;
using System.Collections;
using UnityEngine;

public class BB8BodyGunAction : FSMAction
{
    private BigBoss8Controller _controller;

    public BB8BodyGunAction(FSMState owner) : base(owner)
    {
    }

    public void Init(BigBoss8Controller controller)
    {
        _controller = controller;      
    }

    public override void OnEnter()
    {
        base.OnEnter();
        _controller.StartCoroutine(Shoot());
        _controller.StartCoroutine(ChangeState());
        _controller.animatorController.SetBool("isBodyShoot", true);
    }

    private IEnumerator Shoot()
    {
        for (int i = 0; i < 3; i++)
        {
            _controller.bulletController.listWave[0].Shot();
            yield return new WaitForSeconds(1);
        }
    }

    private IEnumerator ChangeState()
    {
        // The 3.5-second wait outlasts the last shot at 2 seconds, so all three volleys are fired
        // before the next attack is chosen.
        yield return new WaitForSeconds(3.5f);
        _controller.ChangeState();
    }

    public override void OnExit()
    {
        base.OnExit();
        _controller.animatorController.SetBool("isBodyShoot", false);
    }
}
