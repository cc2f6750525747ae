/*
 * On entry, starts the controller's InstanceSaw coroutine. After 2.5 seconds it asks the
 * controller to change action, whether or not the saw coroutine has finished.
 */
using System.Collections;
using UnityEngine;

public class Miniboss1Z8GunSawAction : Common.FSM.FSMAction {
    private Miniboss1Z8Controller controller;

    public Miniboss1Z8GunSawAction(Common.FSM.FSMState owner) : base(owner) { }

    public void Init(Miniboss1Z8Controller _controller) {
        controller = _controller;
    }

    public override void OnEnter() {
        base.OnEnter();
        controller.StartCoroutine(controller.InstanceSaw());
        controller.StartCoroutine(waitChangeState());
    }

    private IEnumerator waitChangeState() {
        yield return new WaitForSeconds(2.5f);
        controller.ChangeStateAction();
    }
}
