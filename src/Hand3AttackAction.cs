/*
 * Runs the third hand attack. On entry it picks one of two bullet types at random and spawns five
 * pooled bullets heading down at the controller's listTransPosShootHand3 points. It raises
 * isGunShoot until exit and asks for the next state after four seconds. Damage comes from
 * dmgHand3, which is read once in Init.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class Hand3AttackAction : Common.FSM.FSMAction {
    private MinibossQ1Controller _controller;
    private TypeHand3Attack type;
    private float dmg;
    public Hand3AttackAction(Common.FSM.FSMState owner) : base(owner) { }

    public void Init(MinibossQ1Controller q1) {
        _controller = q1;
        dmg = _controller.dmgHand3;
    }

    public override void OnEnter() {
        base.OnEnter();
        // The integer Random.Range excludes its upper bound, so the cast yields enum value 0 or 1.
        type = (TypeHand3Attack)Random.Range(0, 2);
        Hand3Shoot();
        _controller.StartCoroutine(ChangeState());
        _controller.animatorController.SetBool("isGunShoot", true);
    }

    public override void OnExit() {
        base.OnExit();
        _controller.animatorController.SetBool("isGunShoot", false);
    }

    private void Hand3Shoot() {
        if (!Singleton<GameController>.Instance.isActionIngame)
            return;
        for (int i = 0; i < 5; i++) {
            BulletGunSmallMiniBossG1 gun = Singleton<GameController>.Instance.poolController.SpawnBulletHand3Q1(_controller.listTransPosShootHand3[i].position);
            // The integer Range gives 4, 5 or 6. Init receives it in the position that
            // BulletHand3Attack forwards as distanceForSpawnChild.
            float timeToDestroy = Random.Range(4, 7);
            if (type == TypeHand3Attack.C) {
                gun.Init(Vector2.down, true, timeToDestroy, BulletGunSmallMiniBossG1.TypeBullet.C, 0);
                gun.SetUpInfo(dmg);
            } else if (type == TypeHand3Attack.X_GunSmall) {
                gun.Init(Vector2.down, true, timeToDestroy, BulletGunSmallMiniBossG1.TypeBullet.X, 0);
                gun.SetUpInfo(dmg);
            }
        }
    }

    private IEnumerator ChangeState() {
        yield return new WaitForSeconds(4f);
        _controller.ChangeState();
    }
}
