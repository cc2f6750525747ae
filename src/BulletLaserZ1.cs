/*
 * Enemy projectile that travels a random 5 to 7 units from where Init was called, then bursts. The
 * burst damages the player ship if it is within the configured enemy collision radius, spawns an
 * effect, raises a camera-shake event and returns the bullet to the UbhObjectPool. Trigger
 * contacts along the way damage anything whose parent has an IHealth and do not stop the bullet.
 */
using UnityEngine;

public class BulletLaserZ1 : EnemyBullet {
    float distanceToExloision;
    bool isFlare;
    Vector3 posStart;
    EventShakingCamera shakingCamera = new EventShakingCamera();

    public override void Init(Object character)
    {
        enemyController = (EnemyController)character;
        atk = enemyController.atk;
        // The integer Random.Range excludes its upper bound, so the distance is 5, 6 or 7.
        distanceToExloision = UnityEngine.Random.Range(5, 8);
        isFlare = false;
        posStart = transform.position;
    }
 
    public override void UpdateMove()
    {
        // Once burst, the bullet no longer moves or re-checks, so it is released to the pool only
        // once.
        if (isFlare) {
            return;
        }
        base.UpdateMove();
        CheckBulletFlare();
    }

    void CheckBulletFlare () {
        if (Vector3.Distance(transform.position, posStart) >= distanceToExloision) {
            isFlare = true;
        }
        if (!isFlare) {
            return;
        }
        if (Vector3.Distance(transform.position, Singleton<GameController>.Instance.shipController.shipData.transformShip.position) <= Singleton<GameManager>.Instance.enemyConfig.radiusCollisionEnemyL) {
            Singleton<GameController>.Instance.shipController.HP(atk);
        }
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, SkyForce.TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
        EventManager.Instance.Raise(shakingCamera);
        UbhSingletonMonoBehavior<UbhObjectPool>.instance.ReleaseBullet(this, false);
    }

    public override void OnTriggerEnter2D(Collider2D other)
    {
        // The collider's parent must exist; the IHealth component is looked up on that parent.
        health = other.transform.parent.gameObject.GetComponent<IHealth>();
        if (health != null) {
            posExploision.x = transform.position.x;
            posExploision.y = transform.position.y;
            posExploision.z = transform.position.z;
            ShowExploision();
            health.HP(atk);
        }
    }
}
