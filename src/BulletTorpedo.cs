/*
 * Enemy torpedo run as a three-state machine. Init tweens it to a given point with DOTween. The
 * tween's completion switches it to chasing the player ship for timeMoveFollow seconds. After that
 * it keeps flying along its last chase heading until it hits something. SetUpInforBullet sets
 * damage as a percent of the ship's max HP and may replace the speed. A hit on the player, the
 * support or any non-arena collider shows an explosion and deactivates the torpedo.
 */
using DG.Tweening;
using UnityEngine;

public class BulletTorpedo : BulletNotUbh {
    public float speedMove = 0.5f;
    public float rotateSpeed = 80f;
    public float timeMoveFollow = 1f;
    public enum StateMove {
        MoveForward,
        MoveFolow,
        MoveOutScreen
    }
    public StateMove stateMove;
    [HideInInspector]
    public Vector2 desinationMoveForward;
    [HideInInspector]
    public Vector2 desinationMoveOutScreen;
    protected bool isMoveForwardOnly;
    protected Rigidbody2D rigibody;
    private Vector3 startMove;
    private Vector3 savePosTargetFollow;
    protected GameObject targetFolow;
    public float percentDamageOfPlayer = 10;
    public bool isDestroyByArena;
    private void Awake() {
        // The body is cached here because Init toggles it and so relies on Awake having run.
        this.rigibody = base.GetComponent<Rigidbody2D>();
        posYDestroy = Camera.main.ScreenToWorldPoint(new Vector2(0, 0)).y;
    }
    public void Init(Vector2 desinationMoveForward, GameObject targetFolow, bool isMoveForwardOnly = false) {
        this.stateMove = StateMove.MoveForward;
        this.desinationMoveForward = desinationMoveForward;
        this.targetFolow = targetFolow;
        this.isMoveForwardOnly = isMoveForwardOnly;
        // The flag only switches the body to kinematic; the forward, follow and out-of-screen
        // sequence below runs the same either way.
        if (isMoveForwardOnly) {
            this.rigibody.isKinematic = true;
        } else {
            this.rigibody.isKinematic = false;
        }
        // Resetting rotation to identity makes the local-space Translate calls in Update move
        // along world directions.
        base.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0f));
        base.transform.GetChild(0).transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0f));
        rigibody.constraints = RigidbodyConstraints2D.None;
        // Init always sets this to true, so a caller that wants the arena edge ignored must clear
        // it after Init.
        isDestroyByArena = true;
        // The duration is distance over half of speedMove: 4 units at speedMove 0.5 gives 4 / 0.25
        // = 16 seconds. It uses the speed held at call time.
        float timeMove = (Vector2.Distance(transform.position, this.desinationMoveForward) / (speedMove * 0.5f));
        transform.DOKill(false);
        // Each Init bumps moveVersion. The delayed switch below keeps its own copy and does
        // nothing if the torpedo was initialised again, for example on reuse from the pool, before
        // it fired.
        int version = ++moveVersion;
        transform.DOMove(desinationMoveForward, timeMove).OnUpdate(() => {
            // Forces z back to 0 on every tween step.
            transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        }).OnComplete(() => {
            transform.DOKill(false);
            this.stateMove = StateMove.MoveFolow;
            Helper.StartActionNotUseCorutines(() => {
                // A torpedo reused before the delay expires keeps its newer state instead of being
                // pushed out of screen early.
                if (version != moveVersion) {
                    return;
                }
                stateMove = StateMove.MoveOutScreen;
            }, timeMoveFollow);
        });
    }
    public void SetUpInforBullet(float damage, float timeFolowTarget, float _speedMove=0f) {
        atk = damage * Singleton<GameController>.Instance.shipController.maxHp / 100;
        timeMoveFollow = timeFolowTarget;
        // A zero speed means "keep the current speedMove".
        if (_speedMove != 0) {
            this.speedMove = _speedMove;
        }
    }
    private void Update() {
        switch (stateMove) {
            case StateMove.MoveFolow: {
                    // The heading is recomputed every frame and stored, so MoveOutScreen keeps
                    // flying along the last chase direction.
                    directionMove = (Singleton<GameController>.Instance.shipController.gameObject.transform.position - transform.position).normalized;
                    transform.Translate(directionMove * speedMove * Time.deltaTime);
                    break;
                }
            case StateMove.MoveOutScreen: {
                    transform.Translate(directionMove * speedMove * Time.deltaTime);
                    break;
                }
        }

    }
    private Vector3 directionMove;
    private float posYDestroy;
    private int moveVersion;
    public override void OnTriggerEnter2D(Collider2D other) {
        if (other.CompareTag("Player")) {
            Singleton<GameController>.Instance.shipController.HP(atk);
            ShowExploision();
            CancelInvoke("StopMoveFollow");
            gameObject.SetActive(false);
            transform.position = Vector3.zero;
        } else if (other.CompareTag("PlayerSupport")) {
            Singleton<GameController>.Instance.playerSupport.HP(atk);
            ShowExploision();
            CancelInvoke("StopMoveFollow");
            gameObject.SetActive(false);
            transform.position = Vector3.zero;
        }
        if (other.CompareTag("DestroyArena")) {
            // When isDestroyByArena is false, the arena edge is ignored and the torpedo keeps
            // flying.
            if (this.isDestroyByArena) {
                CancelInvoke("StopMoveFollow");
                gameObject.SetActive(false);
                transform.position = Vector3.zero;
            }
        } else {
            ShowExploision();
            CancelInvoke("StopMoveFollow");
            gameObject.SetActive(false);
            transform.position = Vector3.zero;
        }

    }
    public override void ShowExploision() {
        // Unlike the other bullets, this one reads its own current position, so calling it after
        // the reset to zero shows nothing.
        posExploision.x = base.transform.position.x;
        posExploision.y = base.transform.position.y;
        posExploision.z = base.transform.position.z;
        if (posExploision != Vector3.zero) {
            Singleton<GameController>.Instance.poolController.SpawnFXExloision(posExploision, SkyForce.TypeEffectExploision.EffectE_xploision_Enemy_Sky2);
        }
    }
}
