/*
 * An arm part of the Z8 miniboss that skips per-frame updates. Its explosion spawns a pooled
 * effect, hides its HP bar if it is shown, and tells the controller which arm type was destroyed.
 */
using UnityEngine;

public class PartArmMiniboss1Z8 : PartEnemy {
    public Miniboss1Z8Controller controller;
    public TypeArms type;

    public override void UpdateEnemy(Vector3 dir) {

    }
    public override void FXExploision() {
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, SkyForce.TypeEffectExploision.EffectE_xploision_Enemy_Sky3);

        if (g_Hp.activeSelf) {
            g_Hp.SetActive(false);
        }
        controller.DestroyArm(type);
    }
}
