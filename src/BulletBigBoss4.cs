/*
 * Drives a pooled boss projectile with a 2D rigidbody through three phases, picked each
 * FixedUpdate: steer toward a forward destination, then steer after a followed object for
 * timeMoveFollow seconds, then keep going with X frozen. Init arms it and resets its rotation, and
 * SetUpInforBullet sets damage, follow time and speed. In forward-only mode it instead translates
 * along a fixed vector until ChangeStateMoveFollow switches it into following. Touching the player
 * or player support deals damage and spawns an effect, and contacts cancel the pending
 * StopMoveFollow and leave the object inactive at the origin.
 */
using UnityEngine;

public class BulletBigBoss4 : BulletNotUbh {

    public enum StateMove {
        MoveForward,
        MoveFolow,
        MoveOutScreen
    }

    public StateMove stateMove;
    public float speedMove = 0.5f;
    public float rotateSpeed = 80f;
    public float timeMoveFollow = 1f;
    public float percentDamageOfPlayer = 10f;
    /// <summary>
    /// When true, UpdateMove skips the state machine and only translates along
    /// desinationMoveForward.
    /// </summary>
    protected bool isMoveForwardOnly = false;

    [HideInInspector]
    public Vector2 desinationMoveForward;
    [HideInInspector]
    public Vector2 desinationMoveOutScreen;

    Vector3 startMove;

    protected Rigidbody2D rigibody;
    Vector3 savePosTargetFollow;

    protected GameObject targetFolow;

    public bool isDestroyByArena = false;
    float posYDestroy;
    public SkyForce.TypeEffectExploision typeEffectExploision;
    void Awake () {
        rigibody = GetComponent<Rigidbody2D>();
        // World Y of the bottom screen edge, read once from the main camera, used as the
        // off-screen cleanup line.
        posYDestroy = Camera.main.ScreenToWorldPoint(new Vector2(0,0)).y;

    }

    public void Init(Vector2 direction) { Init(direction, null, true); }

    /// <summary>
    /// Rotation of the object and its first child is reset because MoveHandle steers with angular
    /// velocity and a reused bullet would keep its old heading. The first child must exist.
    /// </summary>
    public void Init(Vector2 desinationMoveForward, GameObject targetFolow, bool isMoveForwardOnly = false) {
        stateMove = StateMove.MoveForward;
        this.desinationMoveForward = desinationMoveForward;
        this.targetFolow = targetFolow;
        this.isMoveForwardOnly = isMoveForwardOnly;
        // Forward-only bullets move by Translate, so they are kinematic; MoveHandle turns this
        // back off once steering starts.
        if (isMoveForwardOnly) {
            rigibody.isKinematic = true;
        } else {
            rigibody.isKinematic = false;
        }
        transform.rotation = Quaternion.Euler(0,0,0);
        transform.GetChild(0).transform.rotation = Quaternion.Euler(0,0,0);
        rigibody.constraints = RigidbodyConstraints2D.None;
        isDestroyByArena = true;
    }

    public void SetUpInforBullet (float damage, float timeFolowTarget, float _speedMove = 0) {
        // Damage is a percentage of the player's max HP: damage 10 with maxHp 500 gives atk 50.
        atk = damage * Singleton<GameController>.Instance.shipController.maxHp / 100;
        timeMoveFollow = timeFolowTarget;
        // A speed of 0 keeps the current speedMove.
        if (_speedMove != 0) {
            speedMove = _speedMove;
        }
    }

    public virtual void MoveForward () {
        MoveHandle(desinationMoveForward);
        // Within 0.2 units of the destination, the bullet starts following and schedules
        // StopMoveFollow after timeMoveFollow seconds.
        if (Vector2.Distance(transform.position, desinationMoveForward) < 0.2f) {
            stateMove = StateMove.MoveFolow;
            Invoke("StopMoveFollow", timeMoveFollow);
        }
    }

    public void MoveFollow () {
        MoveHandle(targetFolow.transform.position);
        savePosTargetFollow = targetFolow.transform.position;   
    }

    void StopMoveFollow () {
        stateMove = StateMove.MoveOutScreen;
    }
    public virtual void MoveOutScreen () {
        // No steering is applied from here on. Only X is locked, so any Y motion is left to the
        // rigidbody.
        rigibody.constraints = RigidbodyConstraints2D.FreezePositionX;    
    }

    protected virtual void UpdateMove () {
        // The off-screen check runs only when isDestroyByArena is false. With the screen bottom at
        // y = -5, the bullet is removed below y = -11.
        if (isDestroyByArena == false) {
            if (transform.position.y < posYDestroy - 6) {
                ShowExploision();
                CancelInvoke("StopMoveFollow");
                gameObject.SetActive(false);
                transform.position = Vector3.zero;
            }
        }
        if (isMoveForwardOnly) {
            // Translate works in local space, and Init zeroed the rotation, so the vector is both
            // direction and speed scale: (0,-2) at speedMove 0.5 moves 1 unit per second downward.
            transform.Translate(desinationMoveForward * speedMove * Time.deltaTime);
            return;
        } 
        switch (stateMove)
        {
            case StateMove.MoveForward:
                MoveForward();
                break;
            case StateMove.MoveFolow:
                MoveFollow();
                break;
            case StateMove.MoveOutScreen:
                MoveOutScreen();
                break;
            default:
                break;
        }
    }

    public virtual void FixedUpdate()
    {
        UpdateMove();
    }

    /// <summary>
    /// Turns toward posTarget and pushes forward along transform.up at speedMove. The cross
    /// product's z is the sine of the angle from up to the target, so a target straight right
    /// (direction (1,0), up (0,1)) gives 1, and angularVelocity -80 turns the bullet clockwise
    /// toward it.
    /// </summary>
    protected virtual void MoveHandle (Vector3 posTarget) {
        rigibody.isKinematic = false;
        Vector2 direction = (Vector2)posTarget - rigibody.position;
        direction.Normalize();
        float rotateAmount = Vector3.Cross(direction, transform.up).z;
        rigibody.angularVelocity = -rotateAmount * rotateSpeed;
        rigibody.velocity = transform.up * speedMove;
    }

    public void LookAt (Vector3 direction) 
    {
        // Blends toward a rotation facing direction, then drops X and Y so only the Z spin
        // remains.
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(direction), 25*Time.deltaTime);
        transform.eulerAngles = new Vector3(0, 0, transform.eulerAngles.z);
    }

    public override void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("Player"))
        {
            Singleton<GameController>.Instance.shipController.HP(atk);
            ShowExploision();
            // CancelInvoke keeps a pending StopMoveFollow from firing on this object after it is
            // reused from the pool.
            CancelInvoke("StopMoveFollow");
            gameObject.SetActive(false);
            transform.position = Vector3.zero;
            return;
        } else if (other.CompareTag("PlayerSupport")) 
        {
            Singleton<GameController>.Instance.playerSupport.HP(atk);
            ShowExploision();
            CancelInvoke("StopMoveFollow");
            gameObject.SetActive(false);
            transform.position = Vector3.zero;
        }
        else
        {
            // Any other trigger removes the bullet without an effect. DestroyArena removes it only
            // when isDestroyByArena is set.
            if (!other.CompareTag("DestroyArena"))
            {
                CancelInvoke("StopMoveFollow");
                gameObject.SetActive(false);
                transform.position = Vector3.zero;
            } else {
                if (isDestroyByArena) {
                    CancelInvoke("StopMoveFollow");
                    gameObject.SetActive(false);
                    transform.position = Vector3.zero;
                }
            }
        }
    }

    /// <summary>
    /// After timeStart seconds the bullet leaves forward-only mode and starts following. The state
    /// guard keeps a second StopMoveFollow from being scheduled if it is already following.
    /// </summary>
    public void ChangeStateMoveFollow (float timeStart) {
        Helper.StartActionNotUseCorutines(
            () => {
                isMoveForwardOnly = false;
                if (stateMove != StateMove.MoveFolow) {
                    stateMove = StateMove.MoveFolow;
                    Invoke("StopMoveFollow", timeMoveFollow); 
                }
            }, 
            timeStart);
    }

    public override void ShowExploision()
    {
        posExploision.x = transform.position.x;
        posExploision.y = transform.position.y;
        posExploision.z = transform.position.z;
        // The origin counts as no position, because deactivated bullets are parked there.
        if (posExploision != Vector3.zero)
        {
            Singleton<GameController>.Instance.poolController.SpawnFXExloision(posExploision, typeEffectExploision);
        }
    }
}
