/*
 * A small gun of the Q1 miniboss that does nothing per frame on its own. Attack fires its bullet
 * controller while the game is in action. RotationToShip and RotationAngleBase ease its
 * rotationEnemy transform toward an angle when isRotation is set.
 */
using UnityEngine;

public class PartGunQ1 : PartEnemy {
    [SerializeField] private float baseAngle;
    protected override void Shoot() {
        bulletController.Shoot();
    }

    public override void UpdateEnemy(Vector3 dir) {
    }

    public void Attack() {
        if (!Singleton<GameController>.Instance.isActionIngame)
            return;
        Shoot();
    }


    private void RotationWithAngle(float angle) {
        if (isRotation) {
            Quaternion xx = Quaternion.AngleAxis(angle, Vector3.forward);
            rotationEnemy.rotation = Quaternion.Slerp(rotationEnemy.rotation, xx, Time.deltaTime * 5f);
        }
    }

    public override void RotationToShip() {
        float a = Singleton<GameController>.Instance.shipController.transform.position.x - transform.position.x;
        float b = Singleton<GameController>.Instance.shipController.transform.position.y - transform.position.y;
        // Atan2 measures the angle from +x, and subtracting 90 measures it from +y instead. A ship
        // straight above therefore gives 90 − 90 = 0 degrees.
        float c = Mathf.Atan2(b, a) * Mathf.Rad2Deg - 90f;
        RotationWithAngle(c);
    }

    public void RotationAngleBase() {
        RotationWithAngle(baseAngle);
    }

    public override void FXExploision() {
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, SkyForce.TypeEffectExploision.EffectE_xploision_Enemy_Sky2);
    }
}
