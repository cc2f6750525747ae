/*
 * Slow-falling enemy blast that scales in from nothing, drifts down and explodes after a delay,
 * hurting the player ship and support if they are within a radius. Init sets the damage and starts
 * a one-second scale tween. When the tween completes, Exloision is scheduled by name with Invoke.
 * Touching a player deals contact damage. Reaching the arena edge deactivates the blast without
 * exploding.
 */
using DG.Tweening;
using UnityEngine;

public class BulletShazamD2 : BulletNotUbh {
    private float timeLife;
    private float speedMove = 0.8f;
    private float radiusDamage;
    EventShakingCamera shakingCamera = new EventShakingCamera();
    public void Init(float damage, float timeLife, float speedMove, float radiusDamage) {
        // Damage is a percent of the ship's max HP: damage 20 with maxHp 500 gives atk 20 * 500 /
        // 100 = 100.
        this.atk = damage * Singleton<GameController>.Instance.shipController.maxHp / 100;
        this.timeLife = timeLife;
        this.speedMove = speedMove;
        this.radiusDamage = radiusDamage;
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, 1.0f).OnComplete(() => {
            // The delay starts only after the scale-in, so the blast goes off timeLife + 1 seconds
            // after Init. Invoke finds the method by its name, so renaming Exloision means
            // changing this string too.
            Invoke("Exloision", timeLife);
        });
    }
    private void Update() {
        transform.Translate(Vector2.down * speedMove * Time.deltaTime);
    }
    public override void OnTriggerEnter2D(Collider2D other) {
        if (other.CompareTag("Player")) {
            Singleton<GameController>.Instance.shipController.HP(atk);
        } else if (other.CompareTag("PlayerSupport")) {
            Singleton<GameController>.Instance.playerSupport.HP(atk);
        }
        if (other.CompareTag("DestroyArena")) {
            Resets();
            gameObject.SetActive(false);
            transform.position = Vector3.zero;
        }
    }
    protected void Exloision() {
        // Guards against the scheduled call arriving after the blast was already deactivated, for
        // example by the arena edge.
        if (!gameObject.activeInHierarchy) {
            return;
        }
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, SkyForce.TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
        // The radius check uses 2D distance only and includes the edge, so a ship exactly
        // radiusDamage away is still hit.
        float distanHips = Vector2.Distance(transform.position, Singleton<GameController>.Instance.shipController.gameObject.transform.position);
        if (distanHips <= this.radiusDamage) {
            Singleton<GameController>.Instance.shipController.HP(atk);
        }
        if (Singleton<GameController>.Instance.playerSupport != null) {
            float distanceTmp = Vector2.Distance(transform.position, Singleton<GameController>.Instance.playerSupport.gameObject.transform.position);
            if (distanceTmp <= this.radiusDamage) {
                // Support takes a fixed configured amount here, not atk.
                Singleton<GameController>.Instance.playerSupport.HP(Singleton<GameManager>.Instance.enemyConfig.dmgSupportPlayer);
            }
        }
        // The position is reset to the origin after the effect is spawned, since the effect uses
        // the current position.
        gameObject.SetActive(false);
        transform.position = Vector3.zero;
        EventManager.Instance.Raise(shakingCamera);
    }
}
