/*
 * Runs an invisible miniboss driven by a state machine built in Awake and restarted at START by
 * Init, which both InitInfor overloads call last. While the boss is alive, each UpdateEnemy steps
 * the machine, counts down the spawn-enemy cooldown and checks contact damage against the player
 * ship. MinibossShoot fires the current bullet type and then rolls the next one; CheckShoot sets
 * isShoot once the wait chosen by ResetValue has passed. In MoveOut mode the boss heads to (0, 8,
 * 0) after timeLive seconds and dies on arrival. Die removes it at once, raises EventMinibossI3Die
 * for the V2 type, hides the animator after 2.5 s and calls the base death after 4 s.
 */
using UnityEngine;
using UniRx;
using System;
using SkyForce;
using Random = UnityEngine.Random;

public class MinibossInvisible : EnemyMoveStraight
{
    public fsmInvisibleController fsmController;
    public Animator animator;
    public MultiBulletController bulletController;
    public Transform tranSqawnEnemy;
    [SerializeField]
    private Collider2D boxMiniboss;
    public GameObject objEffInvisible;
    public GameObject objShadow;
    public DataExplosion dataExplosion;
    private ParticleSystem effInvisible;
    Vector3 v3DistancePlayer;
    float distancePlayer;
    float timeCheck;
    /// <summary>
    /// Contact damage is checked at most once every 0.1 s.
    /// </summary>
    float maxTimeCheckCollision = 0.1f;
    public TypeBullet typeBullet;
    public bool isShoot;
    [HideInInspector]
    public float timeCheckShoot;
    [HideInInspector]
    public float time;
    public float ratioAtkShip;
    [SerializeField]
    private float timeLive;
    [HideInInspector]
    public float timeToLive;
    private bool isMoveFinished = false;
    Vector3 velocity = Vector3.zero;
    //============ANI ============//
    public float timeMove = 1f;
    [HideInInspector]
    public int ANI_INVISIBLE_ON = Animator.StringToHash("invisibleOn");
    [HideInInspector]
    public int ANI_INVISIBLE_OFF = Animator.StringToHash("invisibleOff");
    [HideInInspector]
    public int ANI_DROP_ON = Animator.StringToHash("dropOn");
    [HideInInspector]
    public int ANI_DROP_OFF = Animator.StringToHash("dropOff");
    [HideInInspector]
    public int ANI_MOUTH_OPEN = Animator.StringToHash("mouthOpen");
    [HideInInspector]
    public int ANI_ALERT = Animator.StringToHash("alertOn");

    public float timeShootTop = 1.5f;
    public float timeShootBottom = 3;
    private float timeRdSqawnEnemy = 10;
    /// <summary>
    /// When this is false, RandomTypeBullet picks from a smaller set. CheckRdSqawnEnemy turns it
    /// back on after timeRdSqawnEnemy seconds.
    /// </summary>
    public bool isChekRandomSpawnEnemy { get; set; }
    public float timeCheckRdSpawnEnemy { get; set; }
    public TypeLiveI3 typeLive = TypeLiveI3.LiveWhenDie;
    /// <summary>
    /// This is the exit point used by MoveOut.
    /// </summary>
    Vector3 target = new Vector3(0, 8, 0);

    void Awake()
    {
        fsmController = new fsmInvisibleController();
        fsmController.InitFSM(this);
    }

    public InfoWave infoWaveMiniboss { get; set; }

    override public void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        infoWaveMiniboss = infoWave;
        Init();
        dataExplosion.Init();
        // Die hides the animator object after 2.5 s, so InitInfor shows it again.
        this.animator.gameObject.SetActive(true);
    }

    // dùng cho loại spawn từ enemy 
    public void InitInfor(EnemyController enemy, float ratio)
    {
        isSpawnByEnemy = false;
        isDie = false;
        scaleHp = Vector3.one;
        if (progressHp != null && g_Hp != null)
        {
            progressHp.localScale = scaleHp;
            if (g_Hp.activeSelf)
            {
                g_Hp.SetActive(false);
            }
        }
        // data
        EnemyData enemyData = Singleton<GameManager>.Instance.listDataEnemys.enemyData[(int)typeEnemy];
        // For example, a parent with hpMax 1000 and ratio 0.3 gives this boss 300 hp.
        hp = enemy.hpMax * ratio;
        hpMax = hp;
        // Init runs last and sets atk again, from ratioAtkShip and the ship's max HP.
        atk = enemyData.atk * Singleton<GameController>.Instance.shipController.maxHp / 100f;
        moveSpeed = enemyData.moveSpeed;
        timeShoot = enemyData.timeShoot;
        bulletSpeed = enemyData.bulletSpeed;
        score = enemyData.score;
        coin = enemyData.coin;
        isDropItem = false;
        if (col != null)
        {
            col.enabled = true;
            // The damage-over-time arrays get 4 slots and are created only when a collider exists.
            listOjbDPS = new object[4];
            isDamagePerSecond = new bool[4];
        }

        Init();
    }

    private void Init()
    {
        objEffInvisible.SetActive(false);
        effInvisible = objEffInvisible.GetComponent<ParticleSystem>();
        // Each start begins with the spawn-enemy type, which CheckShoot skips.
        typeBullet = TypeBullet.SqawnEnemy;
        isChekRandomSpawnEnemy = true;
        // ResetValue reads the current position, so the first wait depends on where the boss is at
        // init.
        ResetValue();
        fsmController.GameFSM.Start(fsmInvisibleController.State.START);
        atk = ratioAtkShip * Singleton<GameController>.Instance.shipController.maxHp;
        bulletController.InitBullet(this, false);
        isShoot = false;
        isMoveFinished = false;
    }

    public override void UpdateEnemy(Vector3 dir)
    {
        // Live behaviour runs only while the boss is alive, but the move-out timer below keeps
        // running after death.
        if (!isDie)
        {
            fsmController.GameFSM.Update();
            CheckRdSqawnEnemy();
            CheckCollisionPlayer();
        }
        if (typeLive == TypeLiveI3.MoveOut)
        {
            timeToLive += Time.deltaTime;
            if (timeToLive > timeLive)
            {
                // Once time is up this is called every frame, until MoveOut sets isMoveFinished.
                MoveOut(target);
            }
        }
    }

    protected override void Shoot()
    {
        base.Shoot();
        // Fires the pattern numbered by typeBullet's enum value.
        bulletController.Shoot((int)typeBullet);
    }

    public void MinibossShoot()
    {
        Shoot();
        // The next type is rolled after firing, so each call fires the type rolled on the previous
        // call, or SqawnEnemy right after Init.
        typeBullet = RandomTypeBullet(isChekRandomSpawnEnemy);
    }

    public TypeBullet RandomTypeBullet(bool isSqawnEnemy)
    {
        TypeBullet typeBullet = TypeBullet.Bullet_Circle;
        if (typeEnemy == TypeEnemy.Miniboss_I3)
        {
            if (isSqawnEnemy)
            {
                // Only the first three or first two enum values can come out, because the raw
                // index is cast.
                typeBullet = (TypeBullet)(byte)Random.Range(0, 3);
            }
            else
            {
                typeBullet = (TypeBullet)(byte)Random.Range(0, 2);
            }
        }
        else
        {
            int rd = Random.Range(0, 100);
            if (isSqawnEnemy)
            {
                // rd runs from 0 to 99. Values 0 to 40 give Eddy (41%), 41 to 75 give SqawnEnemy
                // (35%), and 76 to 99 give Circle (24%).
                if (rd <= 40)
                {
                    typeBullet = TypeBullet.Bullet_Eddy;
                }
                else if (rd <= 75)
                {
                    typeBullet = TypeBullet.SqawnEnemy;
                }
                else
                {
                    typeBullet = TypeBullet.Bullet_Circle;
                }
            }
            else
            {
                // Without spawning, 0 to 69 give Eddy (70%) and 70 to 99 give Circle (30%).
                if (rd < 70)
                {
                    typeBullet = TypeBullet.Bullet_Eddy;
                }
                else
                {
                    typeBullet = TypeBullet.Bullet_Circle;
                }
            }
        }

        return typeBullet;
    }

    public void CheckShoot()
    {
        // A spawn-enemy turn never starts the wait. Once isShoot is set, the timer stops until
        // ResetValue runs.
        if (typeBullet == TypeBullet.SqawnEnemy || isShoot) return;
        time += Time.deltaTime;
        if (time > timeCheckShoot)
        {
            isShoot = true;
        }
    }

    public void ResetValue()
    {
        time = 0;
        // y > 0 is the upper half of the screen and gets the 1.5 s wait; otherwise the wait is 3 s
        // by default.
        if (transform.position.y > 0)
        {
            timeCheckShoot = timeShootTop;
        }
        else
        {
            timeCheckShoot = timeShootBottom;
        }
        isShoot = false;
    }

    public void ActiveBoxCollider(bool isActive)
    {
        col.enabled = isActive;
        boxMiniboss.enabled = isActive;
    }

    void CheckRdSqawnEnemy()
    {
        // Counts only while the flag is off. With the 10 s cooldown, the flag comes back on 10 s
        // after it was cleared.
        if (isChekRandomSpawnEnemy) return;
        timeCheckRdSpawnEnemy += Time.deltaTime;
        if (timeCheckRdSpawnEnemy > timeRdSqawnEnemy)
        {
            timeCheckRdSpawnEnemy = 0;
            isChekRandomSpawnEnemy = true;
        }
    }

    public override void FXExploision()
    {
        EventManager.Instance.Raise(new EventShakingCamera());
        dataExplosion.ActiveExplosion();
    }

    override protected void Die()
    {
        // A boss killed on its way out still reaches the exit, and dies only once.
        if (isDie) return;
        isDie = true;
        // The boss is removed from the game controller at once, before the delayed base death.
        Singleton<GameController>.Instance.RemoveEnemy(this, false);
        if (typeEnemy == TypeEnemy.Miniboss_I3_V2)
        {
            // EnemyInvisibleAI enemies of type I1_V2 listen for this event and die along with the
            // boss.
            EventManager.Instance.Raise(new EventMinibossI3Die());
        }
        Observable.Timer(TimeSpan.FromSeconds(2.5d)).Subscribe(i => 
        {
            this.animator.gameObject.SetActive(false);
        });
        Observable.Timer(TimeSpan.FromSeconds(4d)).Subscribe(i =>
        {
            base.Die();
        });
    }

    public void MoveOutFinished()
    {
        Die();
    }

    void CheckCollisionPlayer()
    {
        timeCheck += Time.deltaTime;
        if (timeCheck > maxTimeCheckCollision)
        {
            timeCheck = 0;
            v3DistancePlayer = Singleton<GameController>.Instance.shipController.shipData.transformShip.position - this.transform.position;
            distancePlayer = v3DistancePlayer.sqrMagnitude;
            // A squared distance under 2 means within about 1.41 units. Each hit deals atk / 10;
            // for example, atk 50 deals 5 per check.
            if (distancePlayer < 2f)
            {
                Singleton<GameController>.Instance.shipController.HP(atk/ 10, false, null);
            }
        }
    }

    public void ActiveEffInvisible(bool isAcitve, bool isActiveShadow)
    {
        if (isAcitve)
        {
            // Uses the same activation rule as the other cloak helpers: the object is enabled
            // first, and Play runs only when it is already active.
            if (!objEffInvisible.activeSelf)
            {
                objEffInvisible.SetActive(true);
            }
            else
            {
                effInvisible.Play();
            }
        }
        else
        {
            effInvisible.Stop();
        }
        objShadow.SetActive(isActiveShadow);
    }

    public bool IsMoveOut()
    {
        // LiveWhenDie bosses never move out.
        if (typeLive == TypeLiveI3.LiveWhenDie)
        {
            return false;
        }
        if (timeToLive > timeLive)
        {
            return true;
        }
        return false;
    }

    void MoveOut(Vector3 target)
    {
        if (isMoveFinished) return;
        // SmoothDamp with a 3 s smooth time slows down near the end. Arrival counts within
        // sqrt(0.2), which is about 0.45 units.
        transform.position = Vector3.SmoothDamp(transform.position, target, ref velocity, 3f);
        Vector3 dis = target - transform.position;
        float sqrDis = dis.sqrMagnitude;
        if (sqrDis < 0.2f)
        {
            isMoveFinished = true;
            // isMoveFinished stops further MoveOut calls, and Die's own guard prevents a second
            // death.
            Die();
        }
    }
}
