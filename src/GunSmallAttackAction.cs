/*
 * Runs the small-gun attack. On entry it fires the active guns in listGuns slots 3 to 10 one at a
 * time, half a second apart. On every update it turns each active gun toward the player ship, and
 * it schedules the next state after a delay sized to the volley.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class GunSmallAttackAction : Common.FSM.FSMAction {
    private MinibossQ1Controller _controller;
    private float timeToChangeState;
    private float timeShoot = 0.5f;
    public GunSmallAttackAction(Common.FSM.FSMState owner) : base(owner) { }

    public void Init(MinibossQ1Controller q1) {
        _controller = q1;
    }

    public override void OnEnter() {
        base.OnEnter();
        _controller.StartCoroutine(Shoot());
        MathTimeToChangeState();
        _controller.StartCoroutine(ChangeState());
    }

    private void MathTimeToChangeState() {
        timeToChangeState = 0f;
        // Adds timeShoot for each active gun plus one extra. With three active guns, the state
        // changes after 4 × 0.5 = 2 seconds, which is half a second after the last shot's wait
        // ends.
        for (int i = 3; i < 11; i++) {
            if (_controller.listGuns[i].gameObject.activeSelf) {
                timeToChangeState += timeShoot;
            }
        }
        timeToChangeState += timeShoot;
    }

    public override void OnUpdate() {
        base.OnUpdate();
        for (int i = 3; i < 11; i++) {
            if (_controller.listGuns[i].gameObject.activeSelf) {
                _controller.listGuns[i].RotationToShip();
            }
        }
    }

    private IEnumerator Shoot() {
        for (int i = 3; i < 11; i++) {
            if (_controller.listGuns[i].gameObject.activeSelf) {
                PartGunQ1 gun = (PartGunQ1)_controller.listGuns[i];
                gun.Attack();
                yield return new WaitForSeconds(timeShoot);
            }
        }
    }

    private IEnumerator ChangeState() {
        yield return new WaitForSeconds(timeToChangeState);
        _controller.ChangeState();
    }
}
