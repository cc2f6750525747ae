/*
 * Runs the first hand attack. On entry it fires the hand part in listGuns slot 0, raises the
 * isGunShoot animator flag until exit, and asks the controller for the next state after five
 * seconds.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class Hand1AttackAction : Common.FSM.FSMAction {
    private MinibossQ1Controller _controller;
    public Hand1AttackAction(Common.FSM.FSMState owner) : base(owner) { }

    public void Init(MinibossQ1Controller q1) {
        _controller = q1;
    }

    public override void OnEnter() {
        base.OnEnter();
        Hand1Attack();
        _controller.StartCoroutine(ChangeState());
        _controller.animatorController.SetBool("isGunShoot", true);
    }

    public override void OnExit() {
        base.OnExit();
        _controller.animatorController.SetBool("isGunShoot", false);
    }

    private void Hand1Attack() {
        PartHand1 partGunOne = (PartHand1)_controller.listGuns[0];
        // HandAttack is called five times in the same frame, with no wait between the calls.
        for (int i = 0; i < 5; i++) {
            partGunOne.HandAttack();
        }
    }

    private IEnumerator ChangeState() {
        yield return new WaitForSeconds(5f);
        _controller.ChangeState();
    }
}
