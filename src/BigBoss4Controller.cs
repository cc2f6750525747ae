/*
 * Runs a boss fight that descends from the top of the screen, reveals its body, wanders between
 * random points and cycles through four attacks: a rocket spread, an angled bullet burst, a laser
 * and a sword attack. Awake builds the FSM, UpdateEnemy advances it each frame, and InitInfor
 * resets all state and rolls the first attack. Shoot waits for the chosen attack's delay, then
 * runs it. Each attack sets isShooting while it runs, and when it finishes it clears the flag and
 * calls RandomStateAttack for the next one. The roll uses one of two cumulative percent tables,
 * picked by whether countGuns is above zero. Once no guns remain, the first shot is forced to be a
 * laser and the gun-dead table is reweighted.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityObject = UnityEngine.Object;

public class BigBoss4Controller : BattleShip
{
    /// <summary>
    /// Values are cast to animator layer indices, so Spin is layer 1, Sword layer 2, Laze layer 3
    /// and Sword_GCD layer 4; Appear matches base layer 0, which ResetInfo keeps at full weight.
    /// </summary>
    public enum StateAnimation
    {
        Appear,
        Spin,
        Sword,
        Laze,
        Sword_GCD
    };

    /// <summary>
    /// Move reads this each frame: MoveAppear descends, MoveRandom wanders, MoveDownPlayer and
    /// MoveBack drive the sword dive, and None holds still while the body appears.
    /// </summary>
    public enum StateMove
    {
        MoveAppear,
        MoveRandom,
        MoveDownPlayer,
        MoveBack,
        None
    }

    /// <summary>
    /// None is -1 so Rocket starts at 0; None is also what RandomStateAttack leaves when the roll
    /// lands in no region.
    /// </summary>
    public enum StateAttack
    {
        None = -1,
        Rocket,
        Bullet,
        Laze,
        Sword
    };

    /// <summary>
    /// Created and bound to this boss in Awake; InitInfor starts it in the Move state and
    /// UpdateEnemy updates it once per call.
    /// </summary>
    public FSMBigBoss4Controller fsm;
    [HideInInspector] public bool isAppearing;
    [HideInInspector] public bool isStartTakeDamage;
    public Animator animator;

    /// <summary>
    /// World point at the horizontal centre of the screen and three quarters of its height; the
    /// appear descent stops once the boss is below its y.
    /// </summary>
    private Vector2 halfCenter;
    /// <summary>
    /// Target of MoveTowards in every moving state; wander points, the player's position at dive
    /// time and the saved return point are all written here.
    /// </summary>
    private Vector2 destinationMove;
    /// <summary>
    /// When true, Move returns at once; the GCA sword attack and Die set it.
    /// </summary>
    public bool isStopMove;
    private StateMove stateMove;
    /// <summary>
    /// Seconds accumulated toward timeShoot; it only grows while no attack is running, because
    /// Shoot returns early when isShooting is set.
    /// </summary>
    private float tmpTimeShot;

    public StateAttack stateAttack;
    /// <summary>
    /// Guards against starting a second attack; every attack path clears it on completion, and the
    /// sword dive clears it only when the boss gets back.
    /// </summary>
    private bool isShooting;

    /// <summary>
    /// Stays disabled from ResetInfo until UpdateListGun sees countGuns at zero or below, so the
    /// body only becomes hittable after the guns are gone.
    /// </summary>
    public Collider2D colBoss;

    [Space(2f)]
    public GameObject bodyBoss;

    public Transform[] PosExploisions;

    private bool startAttack;
    public GameObject shadows;
    public GameObject idleSpawnBody;
    public ShadowEffect shadowBody;
    public GameObject[] darts;

    [Space(2f)]
    [Header("State Shoot Bullet")]
    [Space(1f)]
    [Header("===========STATE SHOOT============")]
    public BulletController controller_StateAttackBullet;

    /// <summary>
    /// The UbhNwayShot taken from the bullet controller; InitInfor turns target turning on and the
    /// bullet attack aims it at bodyBoss.
    /// </summary>
    private UbhNwayShot bullet_StateAttackBullet;

    /// <summary>
    /// Seconds of the current laser, compared with durationShootLaze and reset to zero when the
    /// laser ends.
    /// </summary>
    private float timerShootLaze;
    public Collider2D[] colliderLaze;
    /// <summary>
    /// Makes the forced laser after the last gun is gone run once per InitInfor.
    /// </summary>
    private bool isShootLaserInFirstTime;

    [Header("State Shoot Rocket")]
    [Tooltip("Số lượng Rocket Spawn")]
    public int numSpawnBullet;

    [Header("State Shoot Sword GCA")]
    public SwordBigBoss4[] swords;
    /// <summary>
    /// The GCA sword coroutine waits for this to become true; it is public so the swords, which get
    /// this controller in Init, can report completion.
    /// </summary>
    [HideInInspector] public bool isAttackSwordGCADone;

    [Header("State Shoot Sword GCD")]
    [Tooltip("Thời điểm bắt đầu lao xuống Player")]
    public float timeStartDownToPlayer;
    /// <summary>
    /// Where the boss was when the dive began; the MoveBack phase returns here.
    /// </summary>
    Vector3 remberPosBeforeDown;
    [Tooltip("Thời gian ở vị trí Player")]
    public float timeInPlayer;
    [Tooltip("Damage Per Second")]
    public LaserBoss damagerPer_Body;
    [HideInInspector] public bool isAttackSword_GCD;

    [Header("====== EFFECT FX ======")]
    public GameObject body_FX;
    public GameObject[] lasers_Fx;
    public GameObject[] handChild_Fx;
    public DataExplosion dataExplosion;
    EventShakingCamera shakingCamera = new EventShakingCamera();

    /// <summary>
    /// Awake builds the FSM before InitInfor starts it, and halfCenter is fixed from the screen
    /// size at that moment.
    /// </summary>
    private void Awake()
    {
        fsm = new FSMBigBoss4Controller();
        fsm.InitFSM(this);
        // Screen.width / 2 and 3 * Screen.height / 4 are integer divisions, so odd sizes round
        // down to whole pixels before the world conversion.
        halfCenter = (Vector2)Camera.main.ScreenToWorldPoint(new Vector2(Screen.width / 2, 3 * Screen.height / 4));
        DOTween.Init();
        isStopMove = false;
        startAttack = false;
    }

    /// <summary>
    /// Puts every flag, timer, collider, effect and animator layer back to its pre-appearance
    /// values so a reused boss starts the same way as a new one.
    /// </summary>
    public void ResetInfo()
    {
        isAppearing = true;
        isStartTakeDamage = false;
        isStopMove = false;
        stateMove = StateMove.MoveAppear;
        stateAttack = StateAttack.None;
        isShooting = false;
        startAttack = false;
        isShootLaserInFirstTime = false;
        isAttackSwordGCADone = false;
        isDie = false;
        // Assumes four child guns; InitInfor loops over listGuns up to this count, so listGuns
        // needs at least four entries.
        countGuns = 4;

        tmpTimeShot = 0;
        timerShootLaze = 0;
        colBoss.enabled = false;

        for (int i = 0; i < colliderLaze.Length; i++)
        {
            colliderLaze[i].enabled = false;
        }

        bodyBoss.GetComponent<MeshRenderer>().enabled = false;
        bodyBoss.SetActive(false);

        idleSpawnBody.SetActive(true);
        idleSpawnBody.GetComponent<MeshRenderer>().enabled = false;

        body_FX.SetActive(false);
        body_FX.transform.localScale = Vector3.one;

        for (int i = 0; i < lasers_Fx.Length; i++)
        {
            lasers_Fx[i].SetActive(false);
        }

        for (int i = 0; i < handChild_Fx.Length; i++)
        {
            handChild_Fx[i].SetActive(false);
        }

        // The die-finish explosion is detached in FXExploisionSpawn, so it is reparented and put
        // back at its offset here.
        dataExplosion.Init();
        dataExplosion.objExploDieFinish.transform.parent = transform;
        dataExplosion.objExploDieFinish.transform.localPosition = new Vector3(2.17f, -3.28f, 0);

        // The animator stays off until ActiveBody, while the layer weights and parameters are
        // already set for when it starts.
        animator.enabled = false;
        animator.SetLayerWeight(0, 1);
        animator.SetLayerWeight((int)StateAnimation.Sword, 0);
        animator.SetLayerWeight((int)StateAnimation.Laze, 0);
        animator.SetLayerWeight((int)StateAnimation.Sword_GCD, 0);
        animator.SetLayerWeight((int)StateAnimation.Spin, 0);
        animator.SetBool("IsSwordAttack", false);
        animator.SetBool("IsSwordAttack_GCD", false);
        animator.SetFloat("SpeedSpin", 1);
    }

    /// <summary>
    /// Called 0.3 s after the body is shown. It starts the animator, hides the idle spawn body,
    /// shows the real mesh and initialises the shadow effect on every gun, dart and the body.
    /// </summary>
    private void ActiveBody()
    {
        animator.enabled = true;
        idleSpawnBody.SetActive(false);
        bodyBoss.GetComponent<MeshRenderer>().enabled = true;

        //SetUpCharacter
        for (int i = 0; i < listGuns.Count; i++)
        {
            listGuns[i].gameObject.GetComponent<ShadowEffect>().Init();
        }

        for (int i = 0; i < darts.Length; i++)
        {
            darts[i].GetComponent<ShadowEffect>().Init();
        }

        shadowBody.Init();
    }
    /// <summary>
    /// Order matters: the base call runs first, the FSM is started and ResetInfo restores defaults,
    /// then the percent regions are built so RandomStateAttack has valid ranges.
    /// </summary>
    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        // The FSM starts in the Move state, and UpdateEnemy advances it from then on.
        fsm.GameFSM.Start((int)BigBossStateCommon.Move);
        ResetInfo();

        SetUpRegionPercent();

        body_FX.SetActive(false);

        //Init Bullet control
        controller_StateAttackBullet.InitBullet(this, false);
        controller_StateAttackBullet.bullet.SetDamage(damageBullet_Body);
        // The cast assumes the controller's bullet is a UbhNwayShot; if it is another type the
        // field is null.
        bullet_StateAttackBullet = controller_StateAttackBullet.gameObject.GetComponent<BulletController>().bullet as UbhNwayShot;
        bullet_StateAttackBullet.isTurnTarget = true;

        stateMove = StateMove.MoveAppear;

        //LaserBoss
        for (int i = 0; i < colliderLaze.Length; i++)
        {
            colliderLaze[i].GetComponent<LaserBoss>().m_atk = damageLaser_Body;
        }
        damagerPer_Body.m_atk = damageSwordDownToPlayer_Body;
        // Uses countGuns after ResetInfo set it to 4, so gun colliders 0 to 3 start disabled.
        for (int i = 0; i < countGuns; i++)
        {
            listGuns[i].ActiveBoxCollider(false);
        }

        // The first attack is always rolled from the gun-alive table.
        RandomStateAttack(true);

        animator.enabled = false;
        // The idle spawn mesh appears half a second after initialisation, while the animator is
        // still disabled.
        Helper.StartActionNotUseCorutines(() =>
        {
            idleSpawnBody.GetComponent<MeshRenderer>().enabled = true;
        }, 0.5f);
    }

    /// <summary>
    /// After the base call, countGuns at zero or below enables both the boss body collider and the
    /// base collider, opening the body to damage.
    /// </summary>
    public override void UpdateListGun(PartEnemy gun)
    {
        base.UpdateListGun(gun);
        if (countGuns <= 0)
        {
            colBoss.enabled = true;
            col.enabled = true;
        }
    }

    public override void UpdateEnemy(Vector3 dir)
    {
        base.UpdateEnemy(dir);

        fsm.GameFSM.Update();
    }

    /// <summary>
    /// Random world point with x from 25% to 90% of screen width and y from half to 90% of screen
    /// height, so wandering stays in the upper right-leaning area.
    /// </summary>
    Vector2 GetPositionRandom()
    {
        float x = UnityEngine.Random.Range(Camera.main.ScreenToWorldPoint(new Vector2(0.25f * Screen.width, 0)).x, Camera.main.ScreenToWorldPoint(new Vector2(0.9f * Screen.width, 0)).x);
        float y = UnityEngine.Random.Range(Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height / 2)).y, Camera.main.ScreenToWorldPoint(new Vector2(0, 0.9f * Screen.height)).y);
        Vector2 pos = new Vector2(x, y);
        return pos;
    }

    /// <summary>
    /// Invoked 0.55 s after the boss reaches its appear point. It switches to wandering, raises the
    /// Sword and Spin layers to full, shows the body effect and sets isStartTakeDamage, which Shoot
    /// needs before any attack can fire.
    /// </summary>
    protected void AppearStartAttack()
    {
        Invoke("ActiveBoxForPart", 2);

        stateMove = StateMove.MoveRandom;
        destinationMove = GetPositionRandom();
        animator.SetLayerWeight((int)StateAnimation.Sword, 1);
        animator.SetLayerWeight((int)StateAnimation.Spin, 1);
        isStartTakeDamage = true;
        body_FX.SetActive(true);
    }

    protected void ActiveBoxForPart()
    {
    }

    /// <summary>
    /// Per-frame movement with one branch per StateMove. The dive branch also clamps its target to
    /// the middle 70% of the screen on both axes, and in MoveBack it ends the sword dive on
    /// arrival.
    /// </summary>
    protected override void Move(Vector3 dir)
    {
        if (isStopMove)
        {
            return;
        }

        if (stateMove == StateMove.None)
        {
            return;
        }

        if (stateMove == StateMove.MoveAppear)
        {
            // The descent runs at the map scroll speed, not this boss's moveSpeed, until the boss
            // passes below halfCenter.
            if (halfCenter.y > transform.position.y)
            {
                bodyBoss.SetActive(true);
                Invoke("ActiveBody", 0.3f);
                Invoke("AppearStartAttack", 0.55f);
                // Setting None here stops the appear branch firing again while the two Invokes are
                // pending.
                stateMove = StateMove.None;

                Singleton<GameController>.Instance.data.isActiveTimePlay = true;
            }
            else
            {
                transform.Translate(Vector3.down * Singleton<GameController>.Instance.mapController.moveSpeed * Time.deltaTime);
            }
        }
        else if (stateMove == StateMove.MoveRandom)
        {
            // Within 0.5 units of the target a new random point is picked. For example, a boss at
            // (1, 3) heading for (1.3, 3.2) is about 0.36 away and retargets.
            if (Vector2.Distance(transform.position, destinationMove) < 0.5f)
            {
                destinationMove = GetPositionRandom();
            }

            transform.position = Vector3.MoveTowards(transform.position, destinationMove, moveSpeed * Time.deltaTime);
        }
        else
        {
            // The dive and return both move at speedMoveDownAttack. The clamps below adjust
            // destinationMove after this frame's step, so they shape movement from the next frame
            // on.
            transform.position = Vector3.MoveTowards(transform.position, destinationMove, speedMoveDownAttack * Time.deltaTime);

            if (destinationMove.x < Camera.main.ScreenToWorldPoint(new Vector2(0.15f * Screen.width, 0)).x)
            {
                destinationMove = new Vector2(Camera.main.ScreenToWorldPoint(new Vector2(0.15f * Screen.width, 0)).x, destinationMove.y);
            }
            if (destinationMove.x > Camera.main.ScreenToWorldPoint(new Vector2(0.85f * Screen.width, 0)).x)
            {
                destinationMove = new Vector2(Camera.main.ScreenToWorldPoint(new Vector2(0.85f * Screen.width, 0)).x, destinationMove.y);
            }
            if (destinationMove.y < Camera.main.ScreenToWorldPoint(new Vector2(0, 0.15f * Screen.height)).y)
            {
                destinationMove = new Vector2(destinationMove.x, Camera.main.ScreenToWorldPoint(new Vector2(0, 0.15f * Screen.height)).y);
            }
            if (destinationMove.y > Camera.main.ScreenToWorldPoint(new Vector2(0, 0.85f * Screen.height)).y)
            {
                destinationMove = new Vector2(destinationMove.x, Camera.main.ScreenToWorldPoint(new Vector2(0, 0.85f * Screen.height)).y);
            }

            // Only the return leg ends the attack; reaching the player in MoveDownPlayer just
            // holds there until the timer in ShootBodyState_Sword_GCD switches to MoveBack.
            if (stateMove == StateMove.MoveBack)
            {
                if (Vector2.Distance(transform.position, destinationMove) < 0.5f)
                {
                    stateMove = StateMove.MoveRandom;
                    destinationMove = GetPositionRandom();
                    ShootBodyState_Sword_GCD_End();
                }
            }
        }
    }

    /// <summary>
    /// Nothing fires until AppearStartAttack sets isStartTakeDamage, and nothing fires after death.
    /// While an attack is running, Shoot skips base.Shoot and the delay timer.
    /// </summary>
    protected override void Shoot()
    {
        if (!isStartTakeDamage)
        {
            return;
        }

        if (isDie)
        {
            return;
        }

        if (isShooting)
        {
            return;
        }

        base.Shoot();

        // The first shot after all guns are gone is a laser, no matter what stateAttack holds. The
        // gun-dead table is then changed to Rocket 25, Bullet 25, Laze 30 and Sword 20, giving
        // ranges (0,25], (25,50], (50,80] and (80,100].
        if (countGuns <= 0 && !isShootLaserInFirstTime)
        {
            ShootBodyState_LazeHandle();

            percentShootLaze_GCD = 30;
            percentShootSword_GCD = 20;
            SetUpRegionPercent();
            tmpTimeShot = 0;
            isShooting = true;
            isShootLaserInFirstTime = true;
        }
        else
        {
            // When tmpTimeShot passes timeShoot, the delay that RandomStateAttack picked for
            // stateAttack, that attack is launched.
            tmpTimeShot += Time.deltaTime;
            if (tmpTimeShot > timeShoot)
            {
                tmpTimeShot = 0;
                isShooting = true;

                if (stateAttack == StateAttack.Rocket)
                {
                    ShootBodyState_Rocket();
                }
                else if (stateAttack == StateAttack.Bullet)
                {
                    ShootBodyState_BulletAngle();
                }
                else if (stateAttack == StateAttack.Laze)
                {
                    ShootBodyState_LazeHandle();
                }
                else if (stateAttack == StateAttack.Sword)
                {
                    // The sword attack depends on the guns: with guns alive the boss throws four
                    // swords, and with none left the whole body dives at the player.
                    if (countGuns > 0)
                    {
                        StartCoroutine(ShootBodyState_Sword_GCA());
                    }
                    else
                    {
                        StartCoroutine(ShootBodyState_Sword_GCD());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each percent is paired with a RegionPercent. SetUpRegionPercent lays them end to end, so
    /// each value is a share of a 1 to 100 roll rather than an absolute probability.
    /// </summary>
    [Space(2f)]
    [Header("Percent Config Gun Child Alive")]
    [Tooltip("Thời gian giữa 2 lần tấn công trạng thái Rocket")]
    public float percentShootRocket_GCA = 25;
    RegionPercent regionRocket_GCA = new RegionPercent();
    [Tooltip("Phần trăm xuất hiện trạng thái Bullet khi 4 Ụ con còn sống")]
    public float percentShootBullet_GCA = 25;
    RegionPercent regionBullet_GCA = new RegionPercent();
    [Tooltip("Phần trăm xuất hiện trạng thái Laze khi 4 Ụ con còn sống")]
    public float percentShootLaze_GCA = 25;
    RegionPercent regionLaze_GCA = new RegionPercent();
    [Tooltip("Phần trăm xuất hiện trạng thái Sword khi 4 Ụ con còn sống")]
    public float percentShootSword_GCA = 25;
    RegionPercent regionSword_GCA = new RegionPercent();

    [Header("Percent Config Gun Child Dead")]
    [Tooltip("Phần trăm xuất hiện trạng thái Sword khi 4 Ụ con chết")]
    public float percentShootRocket_GCD = 25;
    RegionPercent regionRocket_GCD = new RegionPercent();
    [Tooltip("Phần trăm xuất hiện trạng thái Sword khi 4 Ụ con chết")]
    public float percentShootBullet_GCD = 25;
    RegionPercent regionBullet_GCD = new RegionPercent();
    [Tooltip("Phần trăm xuất hiện trạng thái Sword khi 4 Ụ con chết")]
    public float percentShootLaze_GCD = 25;
    RegionPercent regionLaze_GCD = new RegionPercent();
    [Tooltip("Phần trăm xuất hiện trạng thái Sword khi 4 Ụ con chết")]
    public float percentShootSword_GCD = 25;
    RegionPercent regionSword_GCD = new RegionPercent();
    /// <summary>
    /// Builds half-open ranges (start, end] by stacking each percent on the previous end. With all
    /// four at 25 the ranges are Rocket (0,25], Bullet (25,50], Laze (50,75] and Sword (75,100]. It
    /// must be rerun whenever a percent changes, as Shoot does.
    /// </summary>
    void SetUpRegionPercent()
    {
        regionRocket_GCA.startValue = 0;
        regionRocket_GCA.endValue = percentShootRocket_GCA;

        regionBullet_GCA.startValue = regionRocket_GCA.endValue;
        regionBullet_GCA.endValue = regionBullet_GCA.startValue + percentShootBullet_GCA;

        regionLaze_GCA.startValue = regionBullet_GCA.endValue;
        regionLaze_GCA.endValue = regionLaze_GCA.startValue + percentShootLaze_GCA;

        regionSword_GCA.startValue = regionLaze_GCA.endValue;
        regionSword_GCA.endValue = regionSword_GCA.startValue + percentShootSword_GCA;

        regionRocket_GCD.startValue = 0;
        regionRocket_GCD.endValue = percentShootRocket_GCD;

        regionBullet_GCD.startValue = regionRocket_GCD.endValue;
        regionBullet_GCD.endValue = regionBullet_GCD.startValue + percentShootBullet_GCD;

        regionLaze_GCD.startValue = regionBullet_GCD.endValue;
        regionLaze_GCD.endValue = regionLaze_GCD.startValue + percentShootLaze_GCD;

        regionSword_GCD.startValue = regionLaze_GCD.endValue;
        regionSword_GCD.endValue = regionSword_GCD.startValue + percentShootSword_GCD;
    }

    /// <summary>
    /// Rolls the next attack and its delay from the gun-alive or gun-dead table. The checks run in
    /// order, so if ranges ever overlapped the later one would win. A roll above the last end value
    /// leaves stateAttack at None.
    /// </summary>
    void RandomStateAttack(bool gunChildAlive)
    {
        // The integer overload of Random.Range excludes its maximum, so rd is a whole number from
        // 1 to 100. This is why the ranges use a strict lower bound.
        float rd = UnityEngine.Random.Range(1, 101);

        stateAttack = StateAttack.None;

        if (gunChildAlive)
        {
            if (rd > regionRocket_GCA.startValue && rd <= regionRocket_GCA.endValue)
            {
                timeShoot = timeDelayShootRocket;
                stateAttack = StateAttack.Rocket;
            }

            if (rd > regionBullet_GCA.startValue && rd <= regionBullet_GCA.endValue)
            {
                timeShoot = timeDelayShootBullet;
                stateAttack = StateAttack.Bullet;
            }

            if (rd > regionLaze_GCA.startValue && rd <= regionLaze_GCA.endValue)
            {
                timeShoot = timeDelayShootLaze;
                stateAttack = StateAttack.Laze;
            }

            if (rd > regionSword_GCA.startValue && rd <= regionSword_GCA.endValue)
            {
                timeShoot = timeDelayShootSword;
                stateAttack = StateAttack.Sword;
            }
        }
        else
        {
            if (rd > regionRocket_GCD.startValue && rd <= regionRocket_GCD.endValue)
            {
                timeShoot = timeDelayShootRocket;
                stateAttack = StateAttack.Rocket;
            }

            if (rd > regionBullet_GCD.startValue && rd <= regionBullet_GCD.endValue)
            {
                timeShoot = timeDelayShootBullet;
                stateAttack = StateAttack.Bullet;
            }

            if (rd > regionLaze_GCD.startValue && rd <= regionLaze_GCD.endValue)
            {
                timeShoot = timeDelayShootLaze;
                stateAttack = StateAttack.Laze;
            }

            if (rd > regionSword_GCD.startValue && rd <= regionSword_GCD.endValue)
            {
                timeShoot = timeDelayShootSword;
                stateAttack = StateAttack.Sword;
            }
        }
    }

    /// <summary>
    /// Seconds between attacks, copied into timeShoot by RandomStateAttack according to the attack
    /// rolled.
    /// </summary>
    [Space(5f)]
    [Header("Config Gun")]
    [Space(1f)]
    [Header("====== BODY GUN CONFIG ======")]
    [Tooltip("Thời gian giữa 2 lần tấn công trạng thái Rocket")]
    public float timeDelayShootRocket = 5;
    [Tooltip("Thời gian giữa 2 lần tấn công trạng thái Bullet")]
    public float timeDelayShootBullet = 5;
    [Tooltip("Thời gian giữa 2 lần tấn công trạng thái Laze")]
    public float timeDelayShootLaze = 5;
    [Tooltip("Thời gian giữa 2 lần tấn công trạng thái Sword")]
    public float timeDelayShootSword = 5;

    [Header("State Shoot Laze")]
    [Tooltip("Thời gian trạng thái Laze")]
    public float durationShootLaze = 10;
    /// <summary>
    /// Used by the rocket spread as the angle step between neighbouring rockets.
    /// </summary>
    [Tooltip("Góc giữa các Rocket")]
    [Range(0, 360)] public float angleBetweenBullet = 30;
    [Tooltip("Thời điểm bắt đầu phi dao")]
    public float timeStartAttackSword_GCA = 1.4f;
    [Tooltip("Tốc độ lao xuống Player")]
    public float speedMoveDownAttack = 1.5f;

    [Header("====== BULLET CONFIG ======")]
    [Tooltip("Damage tên lửa đuổi của Thân Boss")]
    public float damageRocket_Body = 10;
    [Tooltip("Thời gian đuổi của tên lửa")]
    public float timeFolowRocket_Body = 1.5f;
    [Space(1f)]
    [Tooltip("Damage Bullet quay về vị trí bắn của Thân Boss")]
    public float damageBullet_Body = 10;
    [Space(1f)]
    [Tooltip("Damage Laser 4 hướng khi các Ụ con chết hết")]
    public float damageLaser_Body = 10;
    [Space(1f)]
    [Tooltip("Damage của thân Boss trong trạng thái cả Boss lao xuống Player")]
    public float damageSwordDownToPlayer_Body = 10;

    [Space(1f)]
    [Tooltip("Damage đạn tỏa 8 hướng Ụ con 1")]
    public float damageBulletC1_Part = 10;
    [Space(1f)]
    [Tooltip("Damage đạn tỏa xoáy Ụ con 2")]
    public float damageBulletBigBoss1_Part = 10;
    [Space(1f)]
    [Tooltip("Damage đạn tỏa rắn Ụ con 3")]
    public float damageBigBoss2_Part = 10;
    [Space(1f)]
    [Tooltip("Damage đạn tỏa ra vòng về Ụ con 4")]
    public float damageMiniBossC1_Part = 10;
    [Space(1f)]
    [Tooltip("Damage đạn tỏa ra vòng về Ụ con 4")]
    public float damageSword = 10;
    [Tooltip("Tốc độ lao xuống của phi dao")]
    public float speedMoveSword = 1;

    /// <summary>
    /// Spawns numSpawnBullet homing rockets fanned around the direction to the player and placed 2
    /// units from the body. It then rolls the next attack and clears isShooting at once, so the
    /// attack ends as soon as the rockets are out.
    /// </summary>
    protected void ShootBodyState_Rocket()
    {
        int num = numSpawnBullet;

        // Rocket mid points straight at the player. Lower indices step by positive angles and
        // higher ones wrap below 360. For 5 rockets at 30 degrees the angles are 60, 30, 0, 330,
        // 300; for an even count like 4 they are 60, 30, 0, 330.
        int mid = num / 2;
        if (num > 0)
        {
            for (int i = 0; i < num; i++)
            {
                BulletBigBoss4 bullet = Singleton<GameController>.Instance.poolController.GetPoolBulletRocketFolow(bodyBoss.transform.position, "RocketFollowBigBoss4");
                // The direction to the ship is recomputed for each rocket from the current
                // positions.
                Vector3 direction = (Singleton<GameController>.Instance.shipController.gameObject.transform.position - bodyBoss.transform.position).normalized;

                if (i == mid)
                {
                    bullet.Init(Helper.GetPointDistanceFromObject(2, Helper.GetDirectionFromAngle(direction, 0, bodyBoss.transform.position).normalized, bodyBoss.transform.position), Singleton<GameController>.Instance.shipController.gameObject);
                }
                else if (i < mid)
                {
                    float angle = (mid - i) * angleBetweenBullet;

                    Vector2 dir = (Vector2)Helper.GetDirectionFromAngle(direction, angle, bodyBoss.transform.position);
                    bullet.Init(Helper.GetPointDistanceFromObject(2, dir, bodyBoss.transform.position), Singleton<GameController>.Instance.shipController.gameObject);
                }
                else if (i > mid)
                {
                    float angle = 360 - (i - mid) * angleBetweenBullet;

                    Vector2 dir = (Vector2)Helper.GetDirectionFromAngle(direction, angle, bodyBoss.transform.position);
                    bullet.Init(Helper.GetPointDistanceFromObject(2, dir, bodyBoss.transform.position), Singleton<GameController>.Instance.shipController.gameObject);
                }

                bullet.SetUpInforBullet(damageRocket_Body, timeFolowRocket_Body);
            }
        }

        // Zero or fewer rockets spawn nothing, but this still rolls the next attack.
        RandomStateAttack(countGuns > 0 ? true : false);
        isShooting = false;
    }

    /// <summary>
    /// The bullet burst turns toward bodyBoss and fires once through the controller; the attack
    /// ends in the same call.
    /// </summary>
    protected void ShootBodyState_BulletAngle()
    {
        bullet_StateAttackBullet.targetTurn = bodyBoss.gameObject;

        controller_StateAttackBullet.Shoot();

        isShooting = false;

        RandomStateAttack(countGuns > 0 ? true : false);
    }

    /// <summary>
    /// Doubles the body effect, shows every laser effect and raises the Spin, Sword and Laze
    /// layers. It then hands ShootBodyState_Laze to Helper.StartThread with a 0.01 interval.
    /// </summary>
    protected void ShootBodyState_LazeHandle()
    {
        body_FX.transform.localScale = Vector3.one * 2;

        for (int i = 0; i < lasers_Fx.Length; i++)
        {
            lasers_Fx[i].SetActive(true);
        }

        animator.SetLayerWeight((int)StateAnimation.Sword, 1);
        animator.SetLayerWeight((int)StateAnimation.Spin, 1);
        animator.SetFloat("SpeedSpin", 1);
        animator.SetLayerWeight((int)StateAnimation.Laze, 1);
        animator.SetTrigger("LazeStart");

        // ShootBodyState_Laze adds Time.deltaTime on each call, so it relies on repeated calls.
        // The second lambda reports when isShooting has been cleared or hp is zero or less.
        StartCoroutine(Helper.StartThread(() => 
        {
            ShootBodyState_Laze();
        }, () =>
        {
            return isShooting == false || hp <= 0;
        }, null, 0.01f));
    }

    /// <summary>
    /// Counts laser time. Once durationShootLaze is reached it restores the effect scale, hides the
    /// lasers, disables the laser colliders, fires LazeStop and rolls the next attack.
    /// </summary>
    protected void ShootBodyState_Laze()
    {
        timerShootLaze += Time.deltaTime;

        // With the default 10 s duration, the laser ends on the first call where the accumulated
        // time reaches 10.
        if (timerShootLaze >= durationShootLaze)
        {
            timerShootLaze = 0;
            body_FX.transform.localScale = Vector3.one;

            for (int i = 0; i < lasers_Fx.Length; i++)
            {
                lasers_Fx[i].SetActive(false);
            }

            for (int i = 0; i < colliderLaze.Length; i++)
            {
                colliderLaze[i].enabled = false;
            }

            animator.SetTrigger("LazeStop");

            isShooting = false;

            RandomStateAttack(countGuns > 0 ? true : false);
        }
    }

    /// <summary>
    /// Sword throw while guns remain. The boss stops moving, stops the spin and waits
    /// timeStartAttackSword_GCA. It then launches four swords and waits for them to report done
    /// before moving again and rolling the next attack.
    /// </summary>
    protected IEnumerator ShootBodyState_Sword_GCA()
    {
        //Setup Boss sang state 1 mình
        isStopMove = true;
        isAttackSwordGCADone = false; animator.SetLayerWeight((int)StateAnimation.Sword, 0);
        animator.SetFloat("SpeedSpin", 0);

        yield return new WaitForSeconds(timeStartAttackSword_GCA);

        int inturn = 1;

        // An even roll uses swords 0 to 3 and an odd one swords 4 to 7, so swords needs at least
        // eight entries.
        int random = UnityEngine.Random.Range(0, 100);

        int startIndex = 0;

        if (random % 2 == 0)
        {
            startIndex = 0;
        }
        else
        {
            startIndex = 4;
        }

        // inturn gives the four swords launch orders 1 to 4.
        for (int i = startIndex; i < startIndex + 4; i++)
        {
            // Override mode lets each sword's transform drive its Spine bone while it flies free
            // of the skeleton animation.
            swords[i].gameObject.GetComponent<Spine.Unity.SkeletonUtilityBone>().mode = Spine.Unity.SkeletonUtilityBone.Mode.Override;

            swords[i].SetUpInfo(damageSword, speedMoveSword);

            // Each sword's start target lies 1 unit from the sword along the direction to its
            // first child.
            swords[i].Init(
                Helper.GetPointDistanceFromObject(1, (swords[i].gameObject.transform.GetChild(0).transform.position - swords[i].gameObject.transform.position).normalized,
                swords[i].gameObject.transform.position),
                inturn, this);

            inturn += 1;
        }

        // Resumes only after another object sets isAttackSwordGCADone; the flag is reset right
        // after so the next throw waits again.
        yield return new WaitUntil(() => isAttackSwordGCADone == true);

        isAttackSwordGCADone = false;
        isStopMove = false;
        isShooting = false;

        animator.SetLayerWeight((int)StateAnimation.Sword, 1);
        animator.SetFloat("SpeedSpin", 1);

        for (int i = startIndex; i < startIndex + 4; i++)
        {
            // Follow mode puts the bones back under skeleton animation for the same four swords.
            swords[i].gameObject.GetComponent<Spine.Unity.SkeletonUtilityBone>().mode = Spine.Unity.SkeletonUtilityBone.Mode.Follow;
        }

        RandomStateAttack(countGuns > 0 ? true : false);
    }

    /// <summary>
    /// Body dive once the guns are gone. After timeStartDownToPlayer the boss heads for where the
    /// player was at that moment and turns on its body damage. After timeInPlayer it heads back,
    /// and Move calls ShootBodyState_Sword_GCD_End when it arrives.
    /// </summary>
    protected IEnumerator ShootBodyState_Sword_GCD()
    {
        animator.SetLayerWeight((int)StateAnimation.Spin, 0);
        animator.SetLayerWeight((int)StateAnimation.Sword_GCD, 1);
        animator.SetBool("IsSwordAttack_GCD", true);

        // isStopMove is not set here, so the boss keeps wandering during the wind-up.
        yield return new WaitForSeconds(timeStartDownToPlayer);

        stateMove = StateMove.MoveDownPlayer;
        // The player's position is captured once, so the dive does not track later player
        // movement.
        destinationMove = Singleton<GameController>.Instance.shipController.gameObject.transform.position;
        remberPosBeforeDown = transform.position;

        damagerPer_Body.enabled = true;

        isAttackSword_GCD = true;
        for (int i = 0; i < swords.Length; i++)
        {
            // Every sword is set up with the flag true and an empty target, unlike the four-sword
            // throw.
            swords[i].Init(new Vector2(), 0, this, true);
            swords[i].SetUpInfo(damageSword, speedMoveSword);
        }

        // timeInPlayer counts from the start of the dive, not from reaching the player, so a long
        // dive leaves less time at the target.
        Helper.StartActionNotUseCorutines(() => 
        {
            stateMove = StateMove.MoveBack;
            destinationMove = remberPosBeforeDown;
        }, timeInPlayer);
    }

    /// <summary>
    /// Xử lý cho tấn công bằng thân Boss
    /// </summary>
    protected void ShootBodyState_Sword_GCD_End()
    {
        // Called from Move when the return leg ends. It restores the Spin layer, drops the dive
        // animation, turns off the body damager and rolls the next attack.
        animator.SetLayerWeight((int)StateAnimation.Spin, 1);
        animator.SetLayerWeight((int)StateAnimation.Sword_GCD, 0);
        animator.SetBool("IsSwordAttack_GCD", false);

        isShooting = false;

        isAttackSword_GCD = false;
        damagerPer_Body.enabled = false;

        RandomStateAttack(countGuns > 0 ? true : false);
    }

    /// <summary>
    /// Sets isDie, which Shoot checks, and freezes movement. It awards score and coins, removes the
    /// boss from the enemy list and plays the destroy sound. It then starts the explosion sequence
    /// instead of a normal explosion.
    /// </summary>
    protected override void Die()
    {
        isDie = true;

        Singleton<GameController>.Instance.uiController.topUIPanel.ShowScore(score);
        Singleton<GameController>.Instance.AddCoin(coin);
        isStopMove = true;

        Singleton<GameController>.Instance.RemoveEnemy(this);

        PlaySoundDestroy();

        // Only bosses not spawned by another enemy count toward the kill-all mission counter.
        if (!isSpawnByEnemy)
        {
            Singleton<GameController>.Instance.data.numEnemyDie++;
            Singleton<GameController>.Instance.uiController.uiMissionIngame.ShowMission(TypeUIMission.Kill_All_Enemy,
                Singleton<GameController>.Instance.data.numEnemyDie);
        }

        FXExploisionSpawn();
    }

    /// <summary>
    /// Empty, so calls to FXExploision do nothing for this boss; FXExploisionSpawn is its explosion
    /// instead.
    /// </summary>
    public override void FXExploision()
    {

    }

    /// <summary>
    /// Plays the death explosions and, 2.5 s later, shakes the camera, removes the boss with the
    /// second argument true and stops its coroutines.
    /// </summary>
    public void FXExploisionSpawn()
    {
        dataExplosion.ActiveExplosion();
        // Detaching the finishing explosion keeps its world position while the boss is removed;
        // ResetInfo reattaches it.
        dataExplosion.objExploDieFinish.transform.parent = null;

        Helper.StartActionNotUseCorutines(() =>
        {
            EventManager.Instance.Raise(shakingCamera);

            Singleton<GameController>.Instance.RemoveEnemy(this, true);

            StopAllCoroutines();
        }, 2.5f);
    }
}
