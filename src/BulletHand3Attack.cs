/*
 * Defines how a hand-three bullet splits and what happens when it hits something. SpawnChildType
 * spawns three pooled child bullets at a point radius away along the current heading and reverses
 * this bullet's heading. The children may split again only while the spawn count stays below two.
 * The trigger handler damages the player ship or the support on contact, and in every case returns
 * the bullet to the pool and parks it at the origin.
 */
using UnityEngine;

public class BulletHand3Attack : BulletGunSmallMiniBossG1 {
    public override void SpawnChildType(BulletGunSmallMiniBossG1.TypeBullet typeBullet) {
        Vector3 pointOne = Helper.GetPointDistanceFromObject(radius, (Vector3)directionMove.normalized, transform.position);
        // The heading is flipped only after pointOne is taken, so the children start along the old
        // heading while this bullet turns back.
        directionMove = -directionMove;
        countSpawn++;
        bool canSpawn = true;
        // If countSpawn is 0 before the call, it becomes 1 and the children may still split. If it
        // is 1, it becomes 2 and canSpawn is false.
        if (countSpawn >= 2) {
            canSpawn = false;
        }
        Vector3 distance = pointOne - transform.position;
        if (typeBullet == BulletGunSmallMiniBossG1.TypeBullet.C) {
            transform.rotation = Quaternion.Euler(0, 0, 45);
        }
        // Child i gets angle 0, 90 or 360 for i = 0, 1 or 2, and that angle is passed with the
        // normalized offset to Helper.GetDirectionFromAngle.
        for (int i = 0; i < 3; i++) {
            float angle = 0.0f;
            if (i == 1) {
                angle = 90;
            } else if (i == 2) {
                angle = 360;
            }

            BulletGunSmallMiniBossG1 bullets = Singleton<GameController>.Instance.poolController.SpawnBulletHand3Q1(pointOne);
            bullets.Init(Helper.GetDirectionFromAngle(distance.normalized, angle, pointOne).normalized, canSpawn, distanceForSpawnChild, typeBullet, countSpawn);
            if (typeBullet == BulletGunSmallMiniBossG1.TypeBullet.C) {
                bullets.transform.rotation = Quaternion.Euler(0, 0, 45);
            }
        }
    }

    /// <summary>
    /// A player or support hit damages and returns the bullet, and the later block does not run
    /// for that collider.
    /// </summary>
    public override void OnTriggerEnter2D(Collider2D other) {
        if (other.CompareTag("Player")) {
            Singleton<GameController>.Instance.shipController.HP(atk);
            posExploision = transform.position;
            ShowExploision();
            Resets();
            Singleton<GameController>.Instance.poolController.DestroyBulletHand3Q1(this);
            transform.position = Vector3.zero;
            return;
        } else if (other.CompareTag("PlayerSupport")) {
            Singleton<GameController>.Instance.playerSupport.HP(atk);
            posExploision = transform.position;
            ShowExploision();
            Resets();
            Singleton<GameController>.Instance.poolController.DestroyBulletHand3Q1(this);
            transform.position = Vector3.zero;
            return;
        }

        // Any other tag records the hit position and returns the bullet without an explosion. A
        // DestroyArena hit returns it without recording anything.
        if (!other.CompareTag("DestroyArena")) {
            posExploision.x = transform.position.x;
            posExploision.y = transform.position.y;
            posExploision.z = transform.position.z;
            Resets();
            Singleton<GameController>.Instance.poolController.DestroyBulletHand3Q1(this);
            transform.position = Vector3.zero;
        } else {
            Resets();
            Singleton<GameController>.Instance.poolController.DestroyBulletHand3Q1(this);
            transform.position = Vector3.zero;
        }

    }


}
