/*
 * Fires a staged volley of BulletMoveCircleBigBoss7 bullets: they spawn at the shoot point 0.05 s
 * apart, each with its own stop point on a parabola built from pointCT and pointXAxit, and after a
 * 0.25 s pause they are set to fall one by one, 0.2 s apart, in the order Helper.DisruptiveList
 * returns. Init must run first to supply speed and damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletMoveCircleBigBoss7Controller : MonoBehaviour {
    public GameObject bulletPrefab;
    public int numBulletSpawn;
    float speedMove;
    float damage;

    [HideInInspector]
    public Vector3 posShoot;
    public void Init (float speedMove, float damage) {
        this.speedMove = speedMove;
        this.damage = damage;
        // (1000, 1000) means no shoot position has been recorded yet; Shot then spawns at the
        // current transform position.
        posShoot = new Vector3(1000, 1000);
    }

    public void Shoot (Vector2 pointCT, Vector2 pointXAxit, int side) {
        posShoot = transform.position;
        StartCoroutine(Shot(pointCT, pointXAxit, side));
    }

    IEnumerator Shot (Vector2 pointCT, Vector2 pointXAxit, int side) {
        float[] heso = Helper.GetParapol(pointCT, pointXAxit);
        List<BulletMoveCircleBigBoss7> bulletSpawned = new List<BulletMoveCircleBigBoss7>();
        for (int i = 0; i < numBulletSpawn; i++) {
            Vector3 posStop = Vector3.zero;
            // Spacing grows with i: with 4 bullets, transform.x 3 and pointCT.x 1, dis is 0, 1, 2,
            // 3. The first bullet uses ±0.1 instead of its 0.
            float dis = (transform.position.x + pointCT.x) * ((float)i / numBulletSpawn);
            // dir is a unit vector along the X axis between pointCT and this object, and side
            // picks which way it points.
            Vector3 dir = side == 1? (new Vector3(transform.position.x, 0, 0) - new Vector3(pointCT.x, 0, 0)).normalized : (new Vector3(pointCT.x, 0, 0) - new Vector3(transform.position.x, 0, 0)).normalized;
            posStop.x = Helper.GetPointDistanceFromObject(i == 0 ? (side == -1?-0.1f : 0.1f) : dis ,dir, pointCT).x;
            // The stop Y comes from the same coefficients, so each stop point lies on the path the
            // bullet follows.
            posStop.y = heso[0] * posStop.x * posStop.x + heso[1] * posStop.x + heso[2];
            BulletMoveCircleBigBoss7 bullet = Singleton<GameController>.Instance.poolController.GetPoolBulletMoveCircleBigBoss7(posShoot != new Vector3(1000, 1000)? posShoot : transform.position, bulletPrefab);
            // side is passed as dirMoveX, so side 1 moves bullets toward smaller X.
            bullet.Init(speedMove, damage, side, posStop, heso);
            bulletSpawned.Add(bullet);
            yield return new WaitForSeconds(0.05f);
        }
        yield return new WaitForSeconds(0.25f);
        bulletSpawned = Helper.DisruptiveList<BulletMoveCircleBigBoss7>(bulletSpawned);
        // Total run time is about numBulletSpawn × 0.25 + 0.25 seconds.
        for (int i = 0; i < bulletSpawned.Count; i++) {
            bulletSpawned[i].state = BulletMoveCircleBigBoss7.StateMove.Fall;
            yield return new WaitForSeconds(0.2f);
        }
    }
}
