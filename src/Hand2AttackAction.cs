/*
 * Runs the second hand attack. On entry it fires the hand part in listGuns slot 1 once, holds the
 * isGunRocket animator flag until exit, and asks the controller for the next state after four
 * seconds.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class Hand2AttackAction : Common.FSM.FSMAction {
    private MinibossQ1Controller _controller;
    public Hand2AttackAction(Common.FSM.FSMState owner) : base(owner) { }

    public void Init(MinibossQ1Controller q1) {
        _controller = q1;
    }

    public override void OnEnter() {
        base.OnEnter();
        Hand2Attack();
        _controller.StartCoroutine(ChangeState());
        _controller.animatorController.SetBool("isGunRocket", true);
    }

    public override void OnExit() {
        base.OnExit();
        _controller.animatorController.SetBool("isGunRocket", false);
    }

    private void Hand2Attack() {
        // The part in slot 1 is cast to PartHand1, the same type used for slot 0.
        PartHand1 partGunOne = (PartHand1)_controller.listGuns[1];
        partGunOne.HandAttack();
    }

    private IEnumerator ChangeState() {
        yield return new WaitForSeconds(4f);
        _controller.ChangeState();
    }
}
