/*
 * Alternates the body attack between two bullet patterns on successive entries into its state and
 * sets the matching animator flag. After four seconds it asks the controller for the next attack
 * state. Leaving the state clears both flags.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class BodyBossAttackAction : Common.FSM.FSMAction {
    private MinibossQ1Controller _controller;
    private bool isShoot8Dir = false;
    public BodyBossAttackAction(Common.FSM.FSMState owner) : base(owner) { }

    public void Init(MinibossQ1Controller q1) {
        _controller = q1;
    }

    public override void OnEnter() {
        base.OnEnter();
        // When the boss is dead, nothing fires and no state change is scheduled.
        if (_controller.isDie)
            return;
        // isShoot8Dir starts false, so the first entry fires BodyShootWave2 and the second fires
        // BodyShootBullet8Dir, after which the pattern repeats.
        if (isShoot8Dir) {
            isShoot8Dir = false;
            _controller.BodyShootBullet8Dir();
            _controller.animatorController.SetBool("lightShoot", true);
        } else {
            isShoot8Dir = true;
            _controller.BodyShootWave2();
            _controller.animatorController.SetBool("lightShootGear", true);
        }
        _controller.StartCoroutine(ChangeState());
    }

    private IEnumerator ChangeState() {
        yield return new WaitForSeconds(4f);
        _controller.ChangeState();
    }

    public override void OnExit() {
        base.OnExit();
        _controller.animatorController.SetBool("lightShoot", false);
        _controller.animatorController.SetBool("lightShootGear", false);
    }
}
