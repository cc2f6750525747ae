/*
 * Enemy ball that flies straight from a spawn point and, once it has covered a set distance,
 * bursts into eight pooled child bullets fanned 45 degrees apart. Init must run before Update,
 * because it fixes the direction, speeds, burst distance and damage. Hitting a player or any
 * collider other than the arena edge shows an explosion and deactivates the ball without bursting.
 */
using UnityEngine;

public class BulletSpreadBall : BulletNotUbh {
    public float speed;
    private Vector2 directionMove;
    private float distanceForSpawn;
    [SerializeField]
    private GameObject bulletChildSpawnPrefab;
    private float damageBulletSpawn = 5;
    private float speedBulletSpawn = 10;
    private Vector3 posSpawn;
    [HideInInspector]
    public Vector3 posTargetLookAt;
    public void Init(Vector3 posSpawn, Vector2 directionMove, float distanceForSpawn, float damage, float damageBulletSpawn, float speed, float speedBulletSpawn) {
        this.atk = damage * Singleton<GameController>.Instance.shipController.maxHp / 100;
        this.distanceForSpawn = distanceForSpawn;
        this.posSpawn = posSpawn;
        this.speed = speed;
        // The direction is normalized, so only speed sets how fast the ball travels, whatever the
        // length of the vector passed in.
        this.directionMove = directionMove.normalized;
        this.damageBulletSpawn = damageBulletSpawn;
        this.speedBulletSpawn = speedBulletSpawn;
    }
    private void Update() {
        base.transform.Translate(this.directionMove * this.speed * Time.deltaTime);
        // The distance is measured from posSpawn, so a posSpawn that differs from the real
        // starting point lengthens or shortens the flight.
        if (Vector2.Distance(base.transform.position, posSpawn) >= this.distanceForSpawn) {
            // Children are spawned before the ball is deactivated and moved, so they start at its
            // current position. posExploision is copied before the reset to the origin for the
            // same reason.
            SpawnChildType();
            Resets();
            posExploision.x = base.transform.position.x;
            posExploision.y = base.transform.position.y;
            posExploision.z = base.transform.position.z;
            ShowExploision();
            base.gameObject.SetActive(false);
            base.transform.position = Vector3.zero;
        }
    }
    public void SpawnChildType() {
        // i * 45 gives 0, 45, ... 315 degrees, eight directions around Vector2.down covering a
        // full circle.
        for (int i = 0; i < 8; i++) {
            BulletBigBoss4 bullet = Singleton<GameController>.Instance.poolController.GetPoolBulletRocketFolow(base.transform.position, "BulletSpreadDirect");
            float angleTmp = i * 45;
            Vector2 directionTmp = Vector2.zero;
            directionTmp = Helper.GetDirectionFromAngle_2(Vector2.down, angleTmp, base.transform.position);
            bullet.Init(directionTmp, null, true);
            Helper.LookAtToDirection(directionTmp, bullet.transform.GetChild(0).gameObject, 500);
            bullet.SetUpInforBullet(this.damageBulletSpawn, 0f, this.speedBulletSpawn);
            bullet.isDestroyByArena = true;
        }
    }
    public override void OnTriggerEnter2D(Collider2D other) {
        if (other.CompareTag("Player")) {
            Singleton<GameController>.Instance.shipController.HP(atk);
            posExploision = base.transform.position;
            Resets();
            base.gameObject.SetActive(false);
            base.transform.position = Vector3.zero;
            ShowExploision();
        } else if (other.CompareTag("PlayerSupport")) {
            Singleton<GameController>.Instance.playerSupport.HP(atk);
            posExploision = base.transform.position;
            Resets();
            base.gameObject.SetActive(false);
            base.transform.position = Vector3.zero;
            ShowExploision();
        }
        // A player or support hit also falls into the else branch. By then the position is zero,
        // so posExploision becomes zero and ShowExploision spawns no second effect.
        if (other.CompareTag("DestroyArena")) {
            Resets();
            base.gameObject.SetActive(false);
            base.transform.position = Vector3.zero;
        } else {
            posExploision.x = base.transform.position.x;
            posExploision.y = base.transform.position.y;
            posExploision.z = base.transform.position.z;
            ShowExploision();
            Resets();
            base.gameObject.SetActive(false);
            base.transform.position = Vector3.zero;
        }
    }
    public override void ShowExploision() {
        // A zero position counts as "no position": a ball already reset to the origin spawns no
        // effect.
        if (posExploision != Vector3.zero) {
            Singleton<GameController>.Instance.poolController.SpawnFXExloision(posExploision, SkyForce.TypeEffectExploision.EffectE_xploision_Enemy_Sky2);
        }
    }
}
