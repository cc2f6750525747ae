/*
 * Runs the spin attack. It sets the spin animator flag and fires 11 volleys, 0.2 seconds apart,
 * that cycle through bullet waves 1 to 5. After 3 seconds it asks the controller for the next
 * attack, and leaving the state clears the flag.
 */
using System.Collections;
using Common.FSM;
using UnityEngine;

public class BB8SpinAction : FSMAction
{
    private BigBoss8Controller _controller;

    public BB8SpinAction(FSMState owner) : base(owner)
    {
    }

    public void Init(BigBoss8Controller controller)
    {
        _controller = controller;        
    }

    public override void OnEnter()
    {
        base.OnEnter();
        _controller.animatorController.SetBool("isSpin", true);
        _controller.StartCoroutine(ChangeState());
        _controller.StartCoroutine(Shoot());
    }

    private IEnumerator ChangeState()
    {
        yield return new WaitForSeconds(3);
        _controller.ChangeState();
    }

    public override void OnExit()
    {
        base.OnExit();
        _controller.animatorController.SetBool("isSpin", false);
    }

    private IEnumerator Shoot()
    {
        for (int i = 1; i < 12; i++)
        {
            // i % 5 + 1 always lands in 1–5. For i = 1..11 the waves are 2, 3, 4, 5, 1, 2, 3, 4,
            // 5, 1, 2, and the last shot comes at 2 seconds, before the 3-second state change.
            int index = i % 5 +1;
            _controller.bulletController.listWave[index].Shot();
            yield return new WaitForSeconds(.2f);
        }
    }
}
