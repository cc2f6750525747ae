/*
 * Drives one boss sword through a one-shot attack run, stepped in FixedUpdate. After Init it
 * slides to desinationMove, waits turn × 0.8 s, turns toward the player ship, dashes to the ship
 * position captured then, and returns to its starting pose. The run with turn 4 or higher sets
 * bigBoss.isAttackSwordGCADone when it gets back. A trigger contact damages the player ship or
 * player support at most once per Init.
 */
using System.Collections;
using UnityEngine;

public class SwordBigBoss4 : MonoBehaviour {

    public enum StateMove {
        None,
        MoveSeparate,
        MoveToTarget,
        MoveBack
    }
    StateMove stateMove;
    public float speedMove = 0.5f;
    public float rotateSpeed = 80f;
    public float timeRotationLockTarget = 1f;

    [HideInInspector]
    public Vector2 desinationMove;

    Rigidbody2D rigibody;
    float timer;

//move back 
    Vector3 remeberPos;
    Quaternion remeberQuater;
    public bool isMove {get;set;}
    public BigBoss4Controller bigBoss;
    int turn;

    int layerDPS;
    int layerBulletEnemy;
    bool isDamaged;
    public float atk = 1;

    protected Vector3 posExploision = Vector3.zero;
    Animator animEffect_TailSword;
    public float percentDamageOfPlayer = 10f;

    void Awake () {
        rigibody = GetComponent<Rigidbody2D>();
        layerDPS = 20;
        layerBulletEnemy = 11;
        // A child named "Effect Tail Sword" with an Animator must exist; its trail shows only
        // during a run.
        animEffect_TailSword = transform.Find("Effect Tail Sword").gameObject.GetComponent<Animator>();
        animEffect_TailSword.gameObject.SetActive(false);
    }


    public void SetUpInfo (float damage, float speedMove) {
        // Damage is a percentage of the player's max HP: damage 10 with maxHp 300 gives atk 30.
        atk = damage * Singleton<GameController>.Instance.shipController.maxHp / 100;
        this.speedMove = speedMove;
    }

    /// <summary>
    /// With isAttackGCD true, Init returns at once and leaves the state, position and target
    /// unchanged.
    /// </summary>
    public void Init (Vector2 desinationMove = default(Vector2), int turn = 0, BigBoss4Controller bigBoss = null, bool isAttackGCD = false) {
        if(isAttackGCD) {
            return;
        }
        this.bigBoss = bigBoss;
        isMove = true;
        this.turn = turn;
        this.bigBoss = bigBoss;
        this.desinationMove = desinationMove;
        // Start position and rotation are saved so MoveBack can return there.
        remeberPos = transform.position;
        remeberQuater = transform.rotation;
        stateMove = StateMove.MoveSeparate;
        timeRotationLockTarget = 0.8f;
        timer = timeRotationLockTarget;
        gameObject.layer = layerBulletEnemy;
        isDamaged = false;
        animEffect_TailSword.gameObject.SetActive(true);
    }

    void FixedUpdate () {
        switch (stateMove)
        {
            case StateMove.MoveSeparate:
                MoveSeparate();
                break;
            case StateMove.MoveToTarget:
                MoveToTarget();
                break;
            case StateMove.MoveBack:
                MoveBack();
                break;
            default:
                break;
        }
    }

    public void MoveSeparate () {
        transform.position = Vector3.MoveTowards(transform.position, desinationMove, speedMove * Time.deltaTime);
        if (Vector3.Distance(transform.position, desinationMove) < 0.2f) {
            // Moving to None first keeps FixedUpdate from starting SetTurn again while the
            // coroutine waits.
            StartCoroutine(SetTurn());
            stateMove = StateMove.None;
        }

    }
    IEnumerator SetTurn () {
        // Staggers the swords: turn 2 with timeRotationLockTarget 0.8 waits 1.6 s.
        yield return new WaitForSeconds(turn * timeRotationLockTarget);
        float timer = 0f;
        while (true) {
            LookAt(Singleton<GameController>.Instance.shipController.gameObject.transform.position);
            // The dash target is the ship position read here and is not updated during the dash.
            desinationMove = Singleton<GameController>.Instance.shipController.gameObject.transform.position;
            timer += Time.deltaTime;
            if (timer > 0.5f) {
                break;
            }
        }
        stateMove = StateMove.MoveToTarget;
    }

    public void MoveToTarget () {
        transform.position = Vector3.MoveTowards(transform.position, desinationMove, speedMove * Time.deltaTime);
        LookAt(desinationMove);
        if (Vector2.Distance(transform.position, desinationMove) <= 0.2f) {
            stateMove = StateMove.MoveBack;
        }
    }

    public void MoveBack () {
        transform.position = Vector3.MoveTowards(transform.position, remeberPos, speedMove * Time.deltaTime);
        if (Vector2.Distance(transform.position, remeberPos) < 0.5f) {
            // t is deltaTime × 500 and Slerp clamps it to 1, so at a 0.02 s step the rotation
            // snaps back.
            transform.rotation = Quaternion.Slerp(transform.rotation, remeberQuater, Time.deltaTime * 500);
            animEffect_TailSword.gameObject.SetActive(false);
            // Below turn 4 the sword stays in MoveBack and holds at the rest point.
            if (turn >= 4) {
                bigBoss.isAttackSwordGCADone = true;
                stateMove = StateMove.None;   
            }
        }
    }
    float xTarget;
    float yTarget;
    float angle;
    public void LookAt(Vector3 target) {
        xTarget = target.x - transform.position.x;
        yTarget = target.y - transform.position.y;
        // Adding 90 degrees points the sword's local -Y axis at the target.
        angle = (Mathf.Atan2(yTarget, xTarget)*Mathf.Rad2Deg) + 90;  // calculate angle of target
        Quaternion rotate = Quaternion.AngleAxis(angle, Vector3.forward);     // create a rotation
        transform.rotation = Quaternion.Slerp(transform.rotation, rotate, Time.deltaTime * 50);    // lerp with current rotation to smooth rotation on multi object
    }
    public virtual void OnTriggerEnter2D(Collider2D other) {
        if (bigBoss.isAttackSword_GCD) {
            return;
        }
        // The single hit is used up by the first contact of any tag, not only by the player.
        if (isDamaged) {
            return;
        }
        isDamaged = true;
        if (other.CompareTag("Player")) {
            Singleton<GameController>.Instance.shipController.HP(atk);
        } else if (other.CompareTag("PlayerSupport")) {
            Singleton<GameController>.Instance.playerSupport.HP(atk);
        }
    }

    public virtual void ShowExploision()
    {
        if (posExploision != Vector3.zero)
        {
            Singleton<GameController>.Instance.poolController.SpawnFXExloision(posExploision, SkyForce.TypeEffectExploision.Effect_Exploision_Bullet);
        }
    }
}
