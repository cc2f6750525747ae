/*
 * Runs a boss enemy through a state machine that is built in Awake and started by InitInfor after
 * a delay set by the game mode. The boss first moves in, then cycles through six attack states.
 * Each attack action calls ChangeStage when it ends. ChangeStage makes the boss wander to random
 * points for timeChange seconds and then enters the next attack. Attacks are read in turn from
 * arrAttack, a reshuffled permutation, so each value 0 to 5 comes up once per round. Grid bullets
 * sit in listGirdElectricBullet; the boss moves them every frame, and they remove themselves from
 * the list when they finish.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using Common.FSM;

public class BossSpiderController : EnemyMoveStraight
{
    /// <summary>
    /// MoveRandom makes Move wander between random points. None keeps the boss still and fires the
    /// idle trigger once.
    /// </summary>
    public enum StateMove
    {
        MoveRandom,
        None
    }

    public StateMove stateMove = StateMove.None;
    /// <summary>
    /// Current wander target. It is replaced once the boss comes within 0.5 units of it.
    /// </summary>
    private Vector3 destinationMove;
    /// <summary>
    /// Bounds for random destinations, set in InitInfor: x lies between the side markers inset by
    /// 0.6, and y lies between 2 and 4.
    /// </summary>
    private float posXMin;
    private float posXMax;
    private float posYMin;
    private float posYMax;

    /// <summary>
    /// Read by GirdElectricityAction. With 2 and 6, shots fire on enter and once time passes 2, 4
    /// and 6, which makes four shots. The attack ends on the same frame as the last shot.
    /// </summary>
    public float timeShootGird = 2;
    public float timeMaxShootGird = 6;
    /// <summary>
    /// One-shot flags, so Move fires the move or idle animator trigger once per switch instead of
    /// every frame.
    /// </summary>
    private bool isAniMove;
    private bool isAniIdle;

    [HeaderAttribute("===Poison===")]
    public float maxTimeShootPoison = 5;
    public float timeShootPoison = 0.5f;

    public InfoWave infoWaveBoss;

    [SerializeField]
    private Collider2D boxCollider;

    public Animator animator;
    [HeaderAttribute("===Gun Bomb===")]
    public float timeWarningBomb = 2;
    public float speedRotate = 2;
    public float speedMoveRocket = 4;
    public float timeRocketMoveFollow = 1.5f;

    /// <summary>
    /// Seconds ChangeStage lets the boss wander before it picks the next attack.
    /// </summary>
    [SerializeField]
    private float timeChange;
    [SerializeField]
    List<GameObject> listObjEffLegs;

    /// <summary>
    /// Seconds the laser legs keep swinging before GunLazeAction eases them back to zero.
    /// </summary>
    public float timeGunLaze = 10;
    public float timeWarningLaze = 1;


    public DataExplosion explosion;

    [HeaderAttribute("===Electric===")]
    public GirdElectricBullet prefabElectricBullet;
    /// <summary>
    /// Each grid bullet stores this percentage of the ship's max HP as its atk.
    /// </summary>
    public float ratioATKWeb;
    public List<GameObject> listObjTrailWeb;
    public GameObject objWarningBomb;
    public List<GirdElectricBullet> listGirdElectricBullet = new List<GirdElectricBullet>();

    [HeaderAttribute("===Gun Rocket===")]
    public BulletRocketSpider rocketSpider;
    public Transform transPosGunRocket;
    public float offsetX;
    public float offetY;

    /// <summary>
    /// One rocket is spawned per entry, and each rocket first flies to its entry's position.
    /// </summary>
    public List<Transform> listTargetMoveForwardRocket;

    [HeaderAttribute("===Spawn Spider===")]
    public float timeSpawnSpider;
    public float timeFollow;
    public float totalTimeSpawnSpider;
    public float ratioDmgSpider;
    public float speedSpiderSmall;

    [HeaderAttribute("===Gun Laze===")]
    public List<Transform> transLegSpider;
    public List<LaserSpider> listObjLazeSpider;
    public List<GameObject> listObjWarningLaze;
    public float speedRotateLaze;
    /// <summary>
    /// Passed to each LaserSpider.Init as the percentage of the ship's max HP dealt per hit.
    /// </summary>
    public float ratioHp;


    public FsmBossSpider fsmController;

    public MultiBulletController bulletController;

    /// <summary>
    /// numAttack starts past the end of the array, so the first pick wraps to 0 and shuffles before
    /// anything is returned.
    /// </summary>
    private int[] arrAttack = new int[] { 0, 1, 2, 3, 4, 5};
    private int numAttack = 99;

    /// <summary>
    /// The FSM is built here, before InitInfor starts it. Passing this lets the actions reach the
    /// boss's fields.
    /// </summary>
    private void Awake()
    {
        fsmController = new FsmBossSpider();
        fsmController.InitFSM(this);
    }

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);

        // Endless mode waits 10 seconds before starting the FSM and turns the web on. Every other
        // mode starts at once with the web off.
        float timeDelayStart = 0;
        SkyForce.GameMode modeSelect = Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect();
        switch (modeSelect)
        {
            default:
                timeDelayStart = 0;

                this.PostEvent(EventID.ActiveWeb, false);

                break;
            case SkyForce.GameMode.Endless:
                timeDelayStart = 10;

                this.PostEvent(EventID.ActiveWeb, true);

                break;
        }
        bulletController.InitBullet(this);

        posXMin = Singleton<GameManager>.Instance.tranSideLeft.position.x + 0.6f;
        posXMax = Singleton<GameManager>.Instance.tranSideRight.position.x - 0.6f;
        posYMin = 2;
        posYMax = 4;

        isAniIdle = false;
        isAniMove = false;

        infoWaveBoss = infoWave;

        // listObjWarningLaze is read with the same index, so it needs at least as many entries as
        // listObjLazeSpider.
        for (int i = 0; i < listObjLazeSpider.Count; i++)
        {
            listObjLazeSpider[i].gameObject.SetActive(false);
            listObjWarningLaze[i].SetActive(false);
            listObjLazeSpider[i].Init(ratioHp);
        }

        // Colliders stay off until MoveStartAction exits, so the boss cannot be hit while it
        // enters.
        ActiveBox(false);
        explosion.Init();

        ActiveEffTrailWeb(false);

        Helper.StartActionNotUseCorutines(delegate () {
            fsmController.GameFSM.Start((int)TypeState.Idle);

            this.PostEvent(EventID.BossSpriderAppearDone, this);

        }, timeDelayStart);
    }

    public override void UpdateEnemy(Vector3 dir)
    {
        base.UpdateEnemy(dir);

        // The FSM stops ticking once the boss dies. Grid bullets are still advanced below.
        if (!isDie)
            fsmController.GameFSM.Update();

        UpdateMoveGirdBullet();
    }

    protected override void Move(Vector3 dir)
    {
        if (isDie)
            return;

        // The dir argument is ignored. Movement comes only from stateMove.
        switch (stateMove)
        {
            case StateMove.MoveRandom:

                if (Vector3.Distance(transform.position, destinationMove) < 0.5f)
                {
                    destinationMove = GetPositionRandom();
                }
                transform.position = Vector3.MoveTowards(transform.position, destinationMove, moveSpeed * Time.deltaTime);

                if (isAniMove)
                {
                    isAniMove = false;
                    animator.SetTrigger("move");
                }

                break;

            case StateMove.None:

                if (isAniIdle)
                {
                    isAniIdle = false;
                    animator.SetTrigger("idle");
                }

                break;
        }   
    }

    /// <summary>
    /// Picks a random x within bounds. If that lies within 2 units of the current x, the boss
    /// instead shifts left by a random 2..posXMax, or right if the left point's absolute x exceeds
    /// posXMax. Example: posXMax 2.4, boss at 0.5, roll 1.0 is too close, offset 2.2 gives -1.7,
    /// which is kept. The return type is Vector2, so z is dropped.
    /// </summary>
    protected virtual Vector2 GetPositionRandom()
    {
        Vector3 posDestination = Vector3.zero;

        posDestination.x = Random.Range(posXMin, posXMax);
        if (Mathf.Abs(posDestination.x - transform.position.x) < 2)
        {
            float  mSpaceBomb = Random.Range(2, posXMax);
            posDestination.x = transform.position.x - mSpaceBomb;
            if (Mathf.Abs(posDestination.x) > posXMax)
            {
                posDestination.x = transform.position.x + mSpaceBomb;
            }
        }
        
        posDestination.y = Random.Range(posYMin, posYMax);

        return posDestination;
    }

    /// <summary>
    /// Drives each grid bullet's move, wait and exit phases. The bullets have no update of their
    /// own.
    /// </summary>
    void UpdateMoveGirdBullet()
    {
        for (int i = 0; i < listGirdElectricBullet.Count; i++)
        {
            listGirdElectricBullet[i].UpdateMove();
        }
    }

    void CheckBulletGird()
    {
        if (listGirdElectricBullet.Count == 0)
            return;
    }

    /// <summary>
    /// Called by a grid bullet when its exit phase ends, just before it goes back to the pool.
    /// </summary>
    public void RemoveGirdBullet(GirdElectricBullet gird)
    {
        listGirdElectricBullet.Remove(gird);
    }
  
    /// <summary>
    /// Starts the first attack, called by MoveStartAction. It enters the next attack state at once,
    /// with no wander phase.
    /// </summary>
    public void AttackStart()
    {
        ActiveEffLegs(false);

        switch (RandomTypeAttackSpider())
        {
            case TypeAttackSpider.Gird_Electric:
                fsmController.ChangeState(TypeAttackSpider.Gird_Electric);
                break;
            case TypeAttackSpider.Gun_Bomb:
                fsmController.ChangeState(TypeAttackSpider.Gun_Bomb);
                break;
            case TypeAttackSpider.Gun_Laze:
                fsmController.ChangeState(TypeAttackSpider.Gun_Laze);
                break;
            case TypeAttackSpider.Gun_Poison:
                fsmController.ChangeState(TypeAttackSpider.Gun_Poison);
                break;
            case TypeAttackSpider.Gun_Rocket:
                fsmController.ChangeState(TypeAttackSpider.Gun_Rocket);
                break;
            case TypeAttackSpider.Spawn_Spider:
                fsmController.ChangeState(TypeAttackSpider.Spawn_Spider);
                break;
        }
    }

    /// <summary>
    /// Called by every attack action when it finishes. The boss wanders with leg effects on for
    /// timeChange seconds, then enters the next attack and only after that goes back to standing
    /// idle.
    /// </summary>
    public void ChangeStage()
    {
        stateMove = StateMove.MoveRandom;
        isAniMove = true;
        ActiveEffLegs(true);

        Helper.StartActionNotUseCorutines(delegate () {

            switch (RandomTypeAttackSpider())
            {
                case TypeAttackSpider.Gird_Electric:
                    fsmController.ChangeState(TypeAttackSpider.Gird_Electric);
                    break;
                case TypeAttackSpider.Gun_Bomb:
                    fsmController.ChangeState(TypeAttackSpider.Gun_Bomb);
                    break;
                case TypeAttackSpider.Gun_Laze:
                    fsmController.ChangeState(TypeAttackSpider.Gun_Laze);
                    break;
                case TypeAttackSpider.Gun_Poison:
                    fsmController.ChangeState(TypeAttackSpider.Gun_Poison);
                    break;
                case TypeAttackSpider.Gun_Rocket:
                    fsmController.ChangeState(TypeAttackSpider.Gun_Rocket);
                    break;
                case TypeAttackSpider.Spawn_Spider:
                    fsmController.ChangeState(TypeAttackSpider.Spawn_Spider);
                    break;
            }

            stateMove = StateMove.None;
            ActiveEffLegs(false);
            isAniIdle = true;

        }, timeChange);
    }

    /// <summary>
    /// Returns arrAttack entries in order. After the sixth pick, the next call wraps numAttack to 0
    /// and reshuffles.
    /// </summary>
    TypeAttackSpider RandomTypeAttackSpider()
    {
        numAttack++;

        if(numAttack >= arrAttack.Length)
        {
            numAttack = 0;
            RandomAttack();
        }

        return (TypeAttackSpider)arrAttack[numAttack];
    }

    /// <summary>
    /// Swaps slot 0 with a random slot once per element. Swaps keep the array a permutation of 0 to
    /// 5.
    /// </summary>
    void RandomAttack()
    {
        int length = arrAttack.Length;

        System.Random rand = new System.Random();
        for (int i = 0; i < length; i++)
        {
            int mRand = rand.Next(length);

            int mValue = arrAttack[0];
            arrAttack[0] = arrAttack[mRand];
            arrAttack[mRand] = mValue;
        }
    }

    /// <summary>
    /// Eases rotationEnemy toward the target by a speedRotate times deltaTime fraction each frame.
    /// The +90 offset makes a target straight below give angle 0. A zero target eases the boss back
    /// to 0.
    /// </summary>
    public void RotationFollowTarget(Vector3 target)
    {
        float rotateZ;

        if (target == Vector3.zero)
        {
            rotateZ = 0;
        }
        else
        {
            rotateZ = Mathf.Atan2(target.y - transform.position.y, target.x - transform.position.x) * Mathf.Rad2Deg + 90f;
        }

        rotationEnemy.rotation = Quaternion.Lerp(rotationEnemy.rotation, Quaternion.Euler(0, 0, rotateZ), speedRotate * Time.deltaTime);
    }

    /// <summary>
    /// The angle goes to Quaternion.Euler, so it is read in degrees. It is eased in by
    /// speedRotateLaze times deltaTime per frame.
    /// </summary>
    public void RotationLaze(float rad, Transform transRotate)
    {
        transRotate.rotation = Quaternion.Lerp(transRotate.rotation, Quaternion.Euler(0, 0, rad), speedRotateLaze * Time.deltaTime);
    }

    /// <summary>
    /// Grid bullets are hidden at once, the animator object after 2 seconds, and base.Die runs
    /// after 4 seconds.
    /// </summary>
    protected override void Die()
    {
        isDie = true;
        GameController.Instance.RemoveEnemy(this);

        for (int i = 0; i < listGirdElectricBullet.Count; i++)
        {
            listGirdElectricBullet[i].gameObject.SetActive(false);
        }

        Observable.Timer(System.TimeSpan.FromSeconds(2)).Subscribe(i => {

            animator.gameObject.SetActive(false);

           
        });

        Observable.Timer(System.TimeSpan.FromSeconds(4)).Subscribe(i => {

            base.Die();

        });

        // Lets the background scroll again in Endless mode; MoveStartAction stopped it when the
        // fight began.
        if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == SkyForce.GameMode.Endless)
        {
            GameController.Instance.mapController.isStopRunBGByBoss = false;
        }
    }

    public override void FXExploision()
    {
        EventManager.Instance.Raise(new EventShakingCamera());
        explosion.ActiveExplosion();
    }

    /// <summary>
    /// Toggles both the serialized boxCollider and the inherited col together.
    /// </summary>
    public void ActiveBox(bool isActive)
    {
        boxCollider.enabled = isActive;
        col.enabled = isActive;
    }

    public void ActiveEffLegs(bool isActive)
    {
        for (int i = 0; i < listObjEffLegs.Count; i++)
        {
            listObjEffLegs[i].SetActive(isActive);
        }
    }

    public void ActiveEffTrailWeb(bool isActive)
    {
        for (int i = 0; i < listObjTrailWeb.Count; i++)
        {
            listObjTrailWeb[i].SetActive(isActive);
        }
    }

}
