/*
 * On entry, fires the GunSowrd wave of the Z8 arm in listGuns slot 0. After 1.5 seconds it asks
 * the controller to move to the next action.
 */
using System.Collections;
using UnityEngine;

public class Miniboss1Z8GunSwordAction : Common.FSM.FSMAction {
    private Miniboss1Z8Controller controller;

    public Miniboss1Z8GunSwordAction(Common.FSM.FSMState owner) : base(owner) { }

    public void Init(Miniboss1Z8Controller _controller) {
        controller = _controller;
    }

    public override void OnEnter() {
        base.OnEnter();
        PartMiniboss1Z8 instance = (PartMiniboss1Z8)controller.listGuns[0];
        instance.GunSowrd();
        controller.StartCoroutine(GunSword());
    }

    private IEnumerator GunSword() {
        yield return new WaitForSeconds(1.5f);
        controller.ChangeStateAction();
    }
}
