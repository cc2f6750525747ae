/*
 * Enemy rocket that flies to a point at a random angle from its spawn position, then turns and
 * flies straight sideways. side 1 picks integer angles 330 to 339 and leftward travel; any other
 * value picks 20 to 29 and rightward travel, because Random.Range on ints excludes the maximum.
 * Update steers toward the turn point with MoveTowards until within 0.2 units, then switches to
 * ChangeDirect. Throughout, Update rotates the sprite child to face the heading.
 */
using DG.Tweening;
using UnityEngine;
public class RocketChangeDirection : BulletNotUbh {
    public enum StateMove {
        None,
        MoveFirst,
        ChangeDirect
    }
    public StateMove stateMove;
    public float speed;
    private Vector3 posChangeDirect;
    private Vector2 directionMoveChange;
    private GameObject sprite;
    private void Start() {
        // sprite is only set here, so Update relies on Start having run; Init reads the child
        // directly instead.
        sprite = base.transform.GetChild(0).gameObject;
    }
    public void Init(int side, Vector3 posSpawn, float distanceForSpawn, float damage, float speed) {
        this.atk = damage * Singleton<GameController>.Instance.shipController.maxHp / 100;
        this.speed = speed;
        stateMove = StateMove.MoveFirst;
        Vector3 angleMove = Helper.GetDirectionFromAngle(Vector2.down, side == 1 ? Random.Range(330, 340) : Random.Range(20, 30), posSpawn);
        // The turn point is fixed at Init, so later movement of the spawner does not change the
        // path.
        posChangeDirect = Helper.GetPointDistanceFromObject(distanceForSpawn, angleMove, posSpawn);
        directionMoveChange = side == 1 ? Vector2.left : Vector2.right;
        Helper.LookAtToDirection((posChangeDirect - base.transform.position).normalized, base.transform.GetChild(0).gameObject, 1000);
    }
    private void Update() {
        switch (stateMove) {
            case StateMove.MoveFirst: {
                    Helper.LookAtToDirection((posChangeDirect - base.transform.position).normalized, sprite, 1000);
                    base.transform.position = Vector3.MoveTowards(base.transform.position, posChangeDirect, this.speed * Time.deltaTime);
                    // MoveTowards never overshoots, so with a positive speed the rocket always
                    // comes within this 0.2 threshold.
                    if (Vector2.Distance(base.transform.position, posChangeDirect) <= 0.2f) {
                        stateMove = StateMove.ChangeDirect;
                    }
                    break;
                }
            case StateMove.ChangeDirect: {
                    // The lower last argument here than in the MoveFirst case is passed on each
                    // frame while the rocket turns toward its sideways direction.
                    Helper.LookAtToDirection(directionMoveChange, sprite, 10);
                    base.transform.Translate(directionMoveChange * speed * Time.deltaTime);
                    break;
                }
        }
    }
    public override void OnTriggerEnter2D(Collider2D other) {
        if (other.CompareTag("Player")) {
            Singleton<GameController>.Instance.shipController.HP(atk);
            posExploision.x = base.transform.position.x;
            posExploision.y = base.transform.position.y;
            posExploision.z = base.transform.position.z;
            ShowExploision();
            gameObject.SetActive(false);
            transform.position = Vector3.zero;
        } else if (other.CompareTag("PlayerSupport")) {
            Singleton<GameController>.Instance.playerSupport.HP(atk);
            posExploision.x = base.transform.position.x;
            posExploision.y = base.transform.position.y;
            posExploision.z = base.transform.position.z;
            ShowExploision();
            gameObject.SetActive(false);
            transform.position = Vector3.zero;
        }
        // After a player or support hit the position is already zero. This branch then copies zero
        // into posExploision, and ShowExploision spawns no second effect.
        if (other.CompareTag("DestroyArena")) {
            gameObject.SetActive(false);
            transform.position = Vector3.zero;
        } else {
            posExploision.x = base.transform.position.x;
            posExploision.y = base.transform.position.y;
            posExploision.z = base.transform.position.z;
            ShowExploision();
            gameObject.SetActive(false);
            transform.position = Vector3.zero;
        }
    }
    public override void ShowExploision() {
        // A zero position counts as "no position" and suppresses the effect.
        if (posExploision != Vector3.zero) {
            Singleton<GameController>.Instance.poolController.SpawnFXExloision(posExploision, SkyForce.TypeEffectExploision.EffectE_xploision_Enemy_Sky2);
        }
    }
}
