/*
 * Runs one boss enemy from entry to death. It slides straight down into view, waits until three
 * companion guns report being in position, and then drifts sideways near the top of the screen
 * while firing one attack pattern at a time. Shoot counts time up to timeDelayShoot, sets
 * isShooting and starts the pattern named by the current entry of allAtateAttack. Each pattern
 * then schedules its own later steps through Helper delayed actions or coroutines, and when it
 * finishes it clears isShooting and calls ChangeStateAttack. The multi-direction laser bounces two
 * LineRenderer beams off colliders on the FrenceBigBoss6 layer and damages the ship based on its
 * distance from each beam segment.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine.Events;
using Random = UnityEngine.Random;

public class BigBoss6Controller : BossAttackSequen
{
    //Enum
    public enum StateAnimation
    {
        Idle,
        Idle_light,
        Shoot_3_Gun_LR,
        Shoot_3_GunMidlle,
        Shoot_Light,
        Shoot_Sin,
        Shoot_Bullet_Follow
    }

    /// <summary>
    /// The values are cast to int and stored in allAtateAttack. SetUpStateAttack registers seven of
    /// them and leaves out Rocket_5, and Shoot has no branch for Rocket_5.
    /// </summary>
    public enum StateAttack
    {
        Bullet_7,
        ElectricRocket,
        ElectricBullet,
        RocketFollow,
        FireBullet,
        Rocket_5,
        LaserStraight,
        LaserMutilDirection,
    }

    /// <summary>
    /// Move has no case for None, so the boss stands still while stateMove holds it.
    /// </summary>
    private enum StateMove
    {
        MoveAppear,
        MoveRandom,
        None
    }


    #region ===== Variable =====

    public Animator animator;
    public Collider2D[] myColliders;

    /// <summary>
    /// ResetInfo sets this to MoveAppear, and Move switches it once to MoveRandom when the entry
    /// ends.
    /// </summary>
    private StateMove stateMove;

    /// <summary>
    /// World units per second for the sideways drift in MoveRandom. At 0.05, covering 1 unit takes
    /// 20 seconds.
    /// </summary>
    [SerializeField]
    private float speedMoveIdle = 0.05f;

    [SerializeField] private Transform posTail;
    [SerializeField] private MeshRenderer mesh;

    [HeaderAttribute("====== Guns Near Config ======")]
    public float speedMoveToDesGunNear = 10;

    public float speedMoveIdleGunNear = 5;

    //Shadow
    public Animator shadowAnimator;

    //Hide pos
    [SerializeField] private GunNearBoss6[] gunsNear;
    /// <summary>
    /// Counts GunNearBigBoss6_InPosition events. Reaching 3 arms the boss and sets the count back
    /// to 0.
    /// </summary>
    private int numGunsNearInPosition;


    //Attack
    [HeaderAttribute("====== Attack ======")]
    public float timeDelayShoot = 5;

    [HeaderAttribute("====== 7 Bullet ======")]
    public int numTurnSpearLight = 5;

    /// <summary>
    /// Seconds between Bullet_7 volleys after the first one. The first volley itself waits 1 second
    /// after the mount opens.
    /// </summary>
    [SerializeField] private float timeDelayTurnSpearLight = 0.3f;

    [SerializeField]
    [Tooltip("Số lượng đạn")]
    private int numSpearLight = 7;

    [Tooltip("Góc giữa mỗi viên đạn")]
    [Range(0, 90)]
    public float angleBetweenSpear = 15;

    [Tooltip("Damage của Bullet 7")]
    [SerializeField]
    private float damageBullet7 = 10;

    [Tooltip("Tốc độ của Bullet 7")]
    [SerializeField]
    private float speedBullet7 = 10;

    [HeaderAttribute("======Bullet Follow 3s ======")]
    [Tooltip("Số lượt bắn mỗi bên súng")]

    public int numTurnShootRockKetFollow = 10;
    [SerializeField] private Transform posShootBullet7;
    /// <summary>
    /// Entries 0 and 1 also stand for the two heads: their grandparents are turned toward the ship
    /// during ShootBulletFollow.
    /// </summary>
    public MultiBulletController[] bulletFollowControllers;

    [HeaderAttribute("====== Bullet Fire ======")]
    [Tooltip("Số lượt bắn")]
    public int numTurnShootBulletFire = 5;

    /// <summary>
    /// With 3 bullets and angleBetweenBulletFire at 20, each volley leaves at 20, 0 and 340 degrees
    /// from straight down.
    /// </summary>
    [Tooltip("Số viên đạn bắn trong 1 lượt bắn")]
    private int numBulletFireInTurn = 3;

    [Tooltip("Góc giữa mỗi viên đạn")]
    [Range(0, 90)]
    public float angleBetweenBulletFire = 20;

    [Tooltip("Damage của Bullet Fire")]
    [SerializeField]
    private float damageBulletFire = 10;

    [Tooltip("Tốc độ của Bullet Fire")]
    [SerializeField]
    private float speedBulletFire = 10;

    [SerializeField] private Transform posShootBulletFire;

    [HeaderAttribute("====== Gun Near Shoot 5 bullet ======")]
    [Tooltip("Góc giữa mỗi Bullet GunNear")]
    [Range(0, 90)]
    public float angleBetweenBulletGunNear = 5f;

    [SerializeField] private int numTurnShootNearGun = 1;
    [SerializeField] private float timeDelayShootNear = 1;

    [Tooltip("Số viên đạn mỗi súng giữa bắn ra trong 1 turn")]
    [SerializeField]
    private int numBulletGunNear = 5;

    [Tooltip("Damage của Bullet GunNear")]
    [SerializeField]
    private float damageBulletBulletGunNear = 10;

    [Tooltip("Tốc độ của Bullet GunNear")]
    [SerializeField]
    private float speedBulletBulletGunNear = 10;

    [HeaderAttribute("====== Laser Frence Rocket Follow ======")]
    public int durationFrenceRocketFollow = 5;

    [HeaderAttribute("====== Laser Frence Fire Bullet ======")]
    public int numFrenceFireBullet = 2;

    [HeaderAttribute("====== Laser Straight ======")]
    public Animator laserStraightAnimator;

    /// <summary>
    /// Turn count and spacing that ShootLaserStraight passes to GunNearShootBullet.
    /// </summary>
    [SerializeField] private int numTurnShootNearGunLaserStraight = 5;
    [SerializeField] private float timeDelayShootNearGunLaserStraight = 1;

    [SerializeField]
    private float speedRotationGunLaserMutil = 3;

    [SerializeField] private float timeWarning = 2;

    /// <summary>
    /// A percentage of the ship's maxHp, read once in Awake. For example, 10 with a maxHp of 200
    /// gives 20 damage per tick.
    /// </summary>
    [SerializeField] private float percentDamageLaserMutilDir = 10f;

    [HeaderAttribute("====== Laser Mutil Direction ======")]
    public LineRenderer laserWarningGunL;
    public LineRenderer laserGunL;
    public Transform centerGunL;

    public LineRenderer laserWarningGunR;
    public LineRenderer laserGunR;
    public Transform centerGunR;
    public Transform FrenceBottom;

    public List<AnimationCurve> animationCurvesLaser;
    /// <summary>
    /// A world point just below the bottom-left corner of the screen. SetDirection compares hit
    /// heights against its y, and InitInfor places FrenceBottom at the same screen point.
    /// </summary>
    private Vector2 pointOriginScreen;
    /// <summary>
    /// Every raycast in SetDirection is limited to the FrenceBigBoss6 layer through this mask.
    /// </summary>
    private int layerMaskFrence;
    private float remmberPosYCenterY;
    private float damageLaserMutilDir;
    /// <summary>
    /// While this is true, the per-frame warning update started by StartAttackMutilDirection keeps
    /// running. AttackLaserMutilDirection clears it.
    /// </summary>
    private bool isWarning;
    /// <summary>
    /// Join counter shared by the left and right gun rotation chains. It is reused for three joins
    /// in turn (first aim, sweep, return) and reset to 0 before each one.
    /// </summary>
    private int numRotationOutDone;
    private bool changeAngle;


    [HeaderAttribute("====== EFFECT FX ======")]
    public DataExplosion dataExplosion;

    public GameObject mountLaser_Fx;
    public GameObject laserMutil_FX_L;
    public GameObject laserMutil_FX_R;
    public GameObject laserMutil_FX_L_E;
    public GameObject laserMutil_FX_R_E;


    /// <summary>
    /// Laser contact time collected by SetDamPersecond. All four segment checks share it, and it is
    /// reset only on a damage tick or in ResetInfo.
    /// </summary>
    private float time;
    private bool isHitPlayer;
    /// <summary>
    /// A single event instance, raised once in FXExploisionSpawn.
    /// </summary>
    EventShakingCamera shakingCamera = new EventShakingCamera();

    #endregion

    public override void Awake()
    {
        // The top-center point at 99% of the screen height. Move ends the entry once posTail drops
        // below its y.
        halfCenter =
            Camera.main.ScreenToWorldPoint(new Vector2(Screen.width / 2,
                0.99f * Screen.height));

        pointOriginScreen = Camera.main.ScreenToWorldPoint(new Vector2(0,
            -0.01f * Screen.height));
        // The boss stays unarmed until this event has fired three times.
        this.RegisterListener(EventID.GunNearBigBoss6_InPosition, (sender) =>
        {
            GunsNearInPositionIdle();
        });
        
        layerMaskFrence =  LayerMask.GetMask(new string[]{"FrenceBigBoss6"});
        // Computed once here, so later changes to maxHp do not change the laser damage. For
        // example, 10% of a maxHp of 300 is 30 per tick.
        damageLaserMutilDir = (percentDamageLaserMutilDir * Singleton<GameController>.Instance.shipController.maxHp) / 100.0f;
    }

    /// <summary>
    /// Counts arrivals. On the third, it arms the boss by enabling damage, colliders and the play
    /// timer.
    /// </summary>
    private void GunsNearInPositionIdle()
    {
        numGunsNearInPosition++;
        if (numGunsNearInPosition >= 3)
        {
            numGunsNearInPosition = 0;
            isStartTakeDamage = true;
            // Preloading tmpTimeShot with timeDelayShoot means the next Shoot tick that passes
            // IsCanShoot exceeds the delay at once. The first attack therefore starts right away
            // instead of after a full wait.
            tmpTimeShot = timeDelayShoot;
            for (int i = 0; i < myColliders.Length; i++)
            {
                myColliders[i].enabled = true;
            }

            ActiveCollider(true);
            Singleton<GameController>.Instance.data.isActiveTimePlay = true;
        }
    }

    #region ===== Move =====

    protected override void SetUpStateAttack()
    {
        base.SetUpStateAttack();
        // The order here fixes which index in allAtateAttack each attack has; currentStateAttack
        // refers to these indices.
        allAtateAttack.Add((int)StateAttack.Bullet_7);
        allAtateAttack.Add((int)StateAttack.ElectricBullet);
        allAtateAttack.Add((int)StateAttack.ElectricRocket);
        allAtateAttack.Add((int)StateAttack.FireBullet);
        allAtateAttack.Add((int)StateAttack.LaserMutilDirection);
        allAtateAttack.Add((int)StateAttack.LaserStraight);
        allAtateAttack.Add((int)StateAttack.RocketFollow);
    }

    protected override Vector2 GetPositionRandom()
    {
        // x is drawn between 40% and 60% of the screen width in world space. y keeps the current
        // height, so the drift is sideways only.
        float x = Random.Range(Camera.main.ScreenToWorldPoint(new Vector2(0.4f * Screen.width, 0))
                .x,
            Camera.main.ScreenToWorldPoint(new Vector2(0.6f * Screen.width, 0)).x);
        float y = transform.position.y;
        return new Vector2(x, y);
    }

    /// <summary>
    /// Returns the boss to its state before entry: hidden, unarmed, colliders off, guns near
    /// inactive, lasers collapsed to zero length and all FX off. InitInfor calls this before the
    /// entry starts.
    /// </summary>
    private void ResetInfo()
    {
        stateMove = StateMove.MoveAppear;
        mesh.enabled = false;
        for (int i = 0; i < gunsNear.Length; i++)
        {
            gunsNear[i].gameObject.SetActive(false);
        }

        isStartTakeDamage = false;
        isWarning = false;
        isShooting = false;
        numRotationOutDone = 0;
        time = 0;
        isHitPlayer = false;

        for (int i = 0; i < myColliders.Length; i++)
        {
            myColliders[i].enabled = false;
        }

        ActiveCollider(false);
        tmpTimeShot = 0;
        animator.SetLayerWeight(0, 1);
        // FrenceBottom is attached to the boss here, and InitInfor detaches it again right after.
        FrenceBottom.transform.parent = transform;
        laserGunL.SetPosition(0, Vector3.zero);
        laserGunL.SetPosition(1, Vector3.zero);
        laserGunL.SetPosition(2, Vector3.zero);

        laserGunR.SetPosition(0, Vector3.zero);
        laserGunR.SetPosition(1, Vector3.zero);
        laserGunR.SetPosition(2, Vector3.zero);
        dataExplosion.Init();
        dataExplosion.objExploDieFinish.transform.parent = transform;
        // The death explosion object stays a child of the boss at a fixed local offset until
        // FXExploisionSpawn detaches it.
        dataExplosion.objExploDieFinish.transform.localPosition = new Vector3(2.17f, -4.33f, 0);
        mountLaser_Fx.SetActive(false);
        laserMutil_FX_L.SetActive(false);
        laserMutil_FX_R.SetActive(false);
        laserMutil_FX_L_E.SetActive(false);
        laserMutil_FX_R_E.SetActive(false);
    }

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        ResetInfo();
        // The mesh appears 0.5 seconds after ResetInfo hid it.
        Helper.StartActionNotUseCorutines(()=>
        {
            mesh.enabled = true;
        }, 0.5f);
        
        for (int i = 0; i < bulletFollowControllers.Length; i++)
        {
            // The controllers receive this boss before any ShootBulletFollow call uses them.
            bulletFollowControllers[i].InitBullet(this);
        }

        // Detached so the fence stays fixed at the screen bottom while the boss moves. Its
        // position matches pointOriginScreen.
        FrenceBottom.transform.parent = null;
        FrenceBottom.transform.position = Camera.main.ScreenToWorldPoint(new Vector2(0,
            -0.01f * Screen.height));
    }

    protected override void Move(Vector3 dir)
    {
        if (isStopMove)
        {
            return;
        }

        switch (stateMove)
        {
            case StateMove.MoveAppear:
                // The entry ends when posTail has moved below halfCenter. Until then the boss
                // translates straight down at moveSpeed each frame.
                if (halfCenter.y > posTail.position.y)
                {
                    stateMove = StateMove.MoveRandom;
                    destinationMove = GetPositionRandom();
                    //Set Pos gunsNear (Trước khi bắt đầu ra)
                    remmberPosYCenterY = gunsNear[0].gun_L.transform.position.y;

                    animator.SetTrigger("Appead");
                    shadowAnimator.SetTrigger("Appead");
                }
                else
                {
                    transform.Translate(Vector3.down * moveSpeed * Time.deltaTime);
                }

                break;
            case StateMove.MoveRandom:
                // Within 0.5 units of the target a new target is drawn, so the drift never
                // settles. MoveTowards does not overshoot the target.
                if (Vector2.Distance(transform.position, destinationMove) < 0.5f)
                {
                    destinationMove = GetPositionRandom();
                }

                transform.position = Vector3.MoveTowards(transform.position, destinationMove,
                    speedMoveIdle * Time.deltaTime);
                break;
        }
    }

    /// <summary>
    /// Coroutine that brings the guns near in one at a time, 0.5 seconds apart. All of them start
    /// from the right edge of the screen, 20% of the screen height below the bottom.
    /// </summary>
    public IEnumerator AppearGunsNear()
    {
        gunsNear[0].gameObject.SetActive(true);

        // The limit is 1.2 times the height of the first gun's left mesh bounds; for example, a
        // mesh 2 units tall gives 2.4. The first gun is activated just above, before its renderer
        // is read.
        float limitY = 1.2f * gunsNear[0].gun_L.GetComponent<MeshRenderer>().bounds.size.y;
        Vector3 posStart = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, -0.2f * Screen.height));
        for (int i = 0; i < gunsNear.Length; i++)
        {
            gunsNear[i].gameObject.SetActive(true);
            gunsNear[i].Init(posStart, speedMoveToDesGunNear, speedMoveIdleGunNear, limitY);
            yield return new WaitForSeconds(0.5f);
        }
    }

    #endregion

    #region ===== Attack =====

    protected override void Shoot()
    {
        if (!IsCanShoot())
        {
            return;
        }

        base.Shoot();
        tmpTimeShot += Time.deltaTime;
        // tmpTimeShot grows only while IsCanShoot passes. Once it exceeds timeDelayShoot it resets
        // and one pattern starts, with isShooting set first so the pattern's own ending can clear
        // it.
        if (tmpTimeShot > timeDelayShoot)
        {
            tmpTimeShot = 0;
            isShooting = true;
            if (allAtateAttack[currentStateAttack] == (int)StateAttack.Bullet_7)
            {
                ShootLightSpear(0, numTurnSpearLight, timeDelayTurnSpearLight);
            }
            else if (allAtateAttack[currentStateAttack] == (int)StateAttack.ElectricBullet)
            {
                LaserFrenceFireBullet();
            }
            else if (allAtateAttack[currentStateAttack] == (int)StateAttack.ElectricRocket)
            {
                LaserFrenceRocketFollow();
            }
            else if (allAtateAttack[currentStateAttack] == (int)StateAttack.FireBullet)
            {
                ShootFireBullet(0, numTurnShootBulletFire, 1);
            }
            else if (allAtateAttack[currentStateAttack] == (int)StateAttack.LaserMutilDirection)
            {
                StartAttackMutilDirection();
            }
            else if (allAtateAttack[currentStateAttack] == (int)StateAttack.LaserStraight)
            {
                ShootLaserStraight(0, numTurnShootNearGunLaserStraight, timeDelayShootNearGunLaserStraight);
            }
            else if (allAtateAttack[currentStateAttack] == (int)StateAttack.RocketFollow)
            {
                // Both arguments are the same because ShootBulletFollow counts turn down from
                // totalTurn and uses turn == totalTurn to detect its first call.
                ShootBulletFollow(numTurnShootRockKetFollow, numTurnShootRockKetFollow);
            }
        }
    }

    /// <summary>
    /// Fires a fan of numBullet pooled bullets from posShoot, centered on vectorP. Index numBullet
    /// / 2 flies along vectorP; lower indices are turned by positive multiples of angleBetween, and
    /// higher ones by 360 minus a multiple. Example: 7 bullets at 15 degrees give a half index of 3
    /// and angles 45, 30, 15, 0, 345, 330, 315. With an even count the fan is uneven: 4 bullets
    /// give 2a, a, 0, 360-a.
    /// </summary>
    protected void ShootBulletMutilDirection(int numBullet, Vector3 posShoot, string nameBullet, float angleBetween,
        float damageBullet, float speedBullet, Vector3 vectorP)
    {
        int numBulletHalf = (int)numBullet / 2;
        for (int i = 0; i < numBullet; i++)
        {
            BulletBigBoss4 numBulletClone =
                Singleton<GameController>.Instance.poolController.GetPoolBulletRocketFolow(posShoot, nameBullet);
            if (i == numBulletHalf)
            {
                numBulletClone.Init(vectorP);
                // Child 0 is the visual object, and it is turned to face the flight direction.
                Helper.LookAtToDirection(vectorP, numBulletClone.transform.GetChild(0).gameObject);
            }
            else if (i < numBulletHalf)
            {
                float angle = (numBulletHalf - i) * angleBetween;
                Vector2 dir = Helper.GetDirectionFromAngle(vectorP, angle, posShoot);
                numBulletClone.Init(dir);
                Helper.LookAtToDirection(dir, numBulletClone.transform.GetChild(0).gameObject);
            }
            else if (i > numBulletHalf)
            {
                float angle = 360 - (i - numBulletHalf) * angleBetween;
                Vector2 dir = Helper.GetDirectionFromAngle(vectorP, angle, posShoot);
                numBulletClone.Init(dir);
                Helper.LookAtToDirection(dir, numBulletClone.transform.GetChild(0).gameObject);
            }

            numBulletClone.SetUpInforBullet(damageBullet, 0, speedBullet);
            numBulletClone.isDestroyByArena = true;
        }
    }

    #region ===== Bullet 7 =====

    /// <summary>
    /// Runs the Bullet_7 attack as a chain of delayed calls to itself. Turn 0 opens the mount and
    /// waits 1 second before its volley, and each volley then schedules the next one after
    /// timeDelayTurn. With numTurnSpearLight at 5, turns 0 to 4 fire, and the call with turn 5
    /// closes the mount and hands over to ChangeStateAttack.
    /// </summary>
    public void ShootLightSpear(int turn, int MaxTurn, float timeDelayTurn)
    {
        // A dead boss simply drops the chain, and isShooting stays as it was.
        if (isDie)
        {
            return;
        }
        if (turn >= MaxTurn)
        {
            isShooting = false;
            ChangeStateAttack();
            animator.SetTrigger("CloseMount");
            return;
        }

        if (turn == 0)
        {
            animator.SetTrigger("OpenMount");
            Helper.StartActionNotUseCorutines(() =>
            {
                ShootBulletMutilDirection(numSpearLight, posShootBullet7.position, "Bullet7BigBoss6", angleBetweenSpear,
                    damageBullet7, speedBullet7, Vector2.down);
                Helper.StartActionNotUseCorutines(() =>
                {
                    // This callback runs after the turn++ below has already executed. It reads the
                    // captured variable, so it receives the next turn number.
                    ShootLightSpear(turn, MaxTurn, timeDelayTurn);
                }, timeDelayTurn);
                
            }, 1);
        }
        else
        {
            ShootBulletMutilDirection(numSpearLight, posShootBullet7.position, "Bullet7BigBoss6", angleBetweenSpear,
                damageBullet7, speedBullet7, Vector2.down);
            Helper.StartActionNotUseCorutines(() =>
            {
                ShootLightSpear(turn, MaxTurn, timeDelayTurn);
            }, timeDelayTurn);
            
        }

        // The delayed lambdas capture this variable, so this increment must stay here, after the
        // scheduling calls. Without it the chain would repeat turn 0 forever, reopening the mount
        // each time.
        turn++;
    }

    #endregion

    #region ===== Bullet Follow =====

    /// <summary>
    /// Counts turn down from totalTurn and fires every bulletFollowControllers entry every 0.5
    /// seconds. With 10 turns that is 10 volleys, and the ending call comes about 5 seconds after
    /// the first. actionEnd runs after ChangeStateAttack.
    /// </summary>
    private void ShootBulletFollow(int turn, int totalTurn, UnityAction actionEnd = null)
    {
        if(isDie)
        {
            return;
        }
        // Only the first call starts the per-frame head tracking. It indexes controllers 0 and 1,
        // so at least two entries are needed. The second lambda ends the tracking once isShooting
        // is false or the boss dies.
        if (turn == totalTurn)
        {
            StartCoroutine(Helper.StartThread(() =>
            {
                //nhìn đầu
                for (int i = 0; i < 2; i++)
                {
                    Helper.LookAtToPosition(Singleton<GameController>.Instance.shipController.gameObject.transform.position,
                        bulletFollowControllers[i].transform.parent.transform.parent.gameObject, 20);
                }
                
            }, () => isShooting == false || isDie == true));
        }

        if (turn <= 0)
        {
            isShooting = false;
            ChangeStateAttack();
            for (int i = 0; i < 2; i++)
            {
                // The heads turn back to a local z of 17.1 degrees over 0.5 seconds.
                bulletFollowControllers[i].transform.parent.transform.parent.gameObject.transform
                    .DOLocalRotateQuaternion(
                        Quaternion.Euler(0, 0, 17.1f), 0.5f);
            }

            if (actionEnd != null)
            {
                actionEnd.Invoke();
            }

            return;
        }

        animator.SetTrigger("ShootingBack");

        for (int i = 0; i < bulletFollowControllers.Length; i++)
        {
            bulletFollowControllers[i].Shoot();
        }

        // Decremented before scheduling, so the delayed call receives the new value.
        turn--;
        Helper.StartActionNotUseCorutines(() =>
        {
            ShootBulletFollow(turn, totalTurn, actionEnd);
        }, 0.5f);
        
    }

    #endregion

    #region ===== Bullet Fire =====

    /// <summary>
    /// Counts turn up from 0 and fires one downward fan per turn, every timeDelayEachTurn seconds;
    /// the call that reaches totalTurn fires nothing. From Shoot, 5 turns 1 second apart give
    /// volleys at 0 to 4 seconds and the close at 5 seconds. The mount opens only on turn 0.
    /// </summary>
    public void ShootFireBullet(int turn, int totalTurn, float timeDelayEachTurn, UnityAction actionEnd = null)
    {
        if (isDie)
        {
            return;
        }
        if (turn >= totalTurn)
        {
            isShooting = false;
            ChangeStateAttack();
            // actionEnd runs after ChangeStateAttack and before the mount closes.
            if (actionEnd != null)
            {
                actionEnd.Invoke();
            }

            animator.SetTrigger("CloseMount");
            return;
        }

        if (turn == 0)
        {
            animator.SetTrigger("OpenMount");
        }

        ShootBulletMutilDirection(numBulletFireInTurn, posShootBulletFire.position, "BulletFireBoss6",
            angleBetweenBulletFire, damageBulletFire, speedBulletFire, Vector2.down);
        turn++;
        Helper.StartActionNotUseCorutines(() =>
        {
            ShootFireBullet(turn, totalTurn, timeDelayEachTurn, actionEnd);
        }, timeDelayEachTurn);
        
    }

    #endregion

    #region ===== Gun Near Shoot Bullet 5 =====

    /// <summary>
    /// Each turn, every gun near fires one fan from the first child of gun_L toward the right and
    /// one from gun_R toward the left. It fires before testing the count, so a totalTurn of 1 or
    /// less still gives one volley. It ends right after the last volley, with no wait at the end.
    /// Animator layer 1 is raised on turn 0 and lowered at the end.
    /// </summary>
    protected void GunNearShootBullet(int turnShootNearGun, int totalTurn, float timeEachShootNearGun,
        UnityAction actionEnd = null)
    {
        if (isDie)
        {
            return;
        }
        //calculation
        for (int i = 0; i < gunsNear.Length; i++)
        {
            Vector3 posshootGun_L = gunsNear[i].gun_L.transform.GetChild(0).position;
            Vector3 posshootGun_R = gunsNear[i].gun_R.transform.GetChild(0).position;
            // With 5 bullets at 5 degrees the half index is 2, giving 10, 5, 0, 355 and 350
            // degrees around the horizontal.
            ShootBulletMutilDirection(numBulletGunNear, posshootGun_L, "Bullet5BigBoss6", angleBetweenBulletGunNear,
                damageBulletBulletGunNear, speedBulletBulletGunNear, Vector2.right);
            ShootBulletMutilDirection(numBulletGunNear, posshootGun_R, "Bullet5BigBoss6", angleBetweenBulletGunNear,
                damageBulletBulletGunNear, speedBulletBulletGunNear, Vector2.left);
            if (turnShootNearGun == 0)
            {
                gunsNear[i].Animator_Gun_L.SetLayerWeight(1, 1);
                gunsNear[i].Animator_Gun_R.SetLayerWeight(1, 1);
            }
        }

        turnShootNearGun++;
        if (turnShootNearGun >= totalTurn)
        {
            isShooting = false;
            ChangeStateAttack();
            if (actionEnd != null)
            {
                actionEnd.Invoke();
            }

            for (int i = 0; i < gunsNear.Length; i++)
            {
                gunsNear[i].Animator_Gun_L.SetLayerWeight(1, 0);
                gunsNear[i].Animator_Gun_R.SetLayerWeight(1, 0);
            }

            return;
        }

        Helper.StartActionNotUseCorutines(() =>
        {
            GunNearShootBullet(turnShootNearGun, totalTurn, timeEachShootNearGun, actionEnd);
        }, timeEachShootNearGun);
        
    }

    #endregion

    #region ===== Frence Rocket Follow =====

    /// <summary>
    /// Turns the laser fence on for every gun near and raises animator layer 2 on both sides.
    /// EndLaserFrence undoes both steps, and the fence attacks call it through actionEnd.
    /// </summary>
    protected void StartLaserFrence()
    {
        //Laser gun No1
        for (int i = 0; i < gunsNear.Length; i++)
        {
            gunsNear[i].ActiveLaserFrence(true);

            //Change State Laser bottom + Laser Frence
            gunsNear[i].Animator_Gun_L.SetLayerWeight(2, 1);
            gunsNear[i].Animator_Gun_R.SetLayerWeight(2, 1);
        }
    }

    protected void EndLaserFrence()
    {
        for (int i = 0; i < gunsNear.Length; i++)
        {
            //Laser gun No1
            gunsNear[i].ActiveLaserFrence(false);

            //Change State Laser bottom + Laser Frence
            gunsNear[i].Animator_Gun_L.SetLayerWeight(2, 0);
            gunsNear[i].Animator_Gun_R.SetLayerWeight(2, 0);
        }
    }

    #region ===== Laser Frence Rocket Follow =====

    /// <summary>
    /// With durationFrenceRocketFollow at 5, the fence stays up for five rocket volleys, about 2.5
    /// seconds. The end callback closes it after ChangeStateAttack.
    /// </summary>
    protected void LaserFrenceRocketFollow()
    {
        StartLaserFrence();


        ShootBulletFollow(durationFrenceRocketFollow, durationFrenceRocketFollow, () =>
        {
            EndLaserFrence();
        });
    }

    #endregion

    #region===== Frence Fire Bullet ===========

    /// <summary>
    /// Two fire volleys 2.5 seconds apart keep the fence up for about 5 seconds, because the
    /// closing call comes one more delay after the last volley.
    /// </summary>
    protected void LaserFrenceFireBullet()
    {
        StartLaserFrence();
        ShootFireBullet(0, numFrenceFireBullet, 2.5f, () =>
        {
            EndLaserFrence();
        });
        
    }

    #endregion

    #endregion

    #region ====== Laser Straight =======

    /// <summary>
    /// Plays the straight laser on its own animator and opens the mount while the guns near fire.
    /// The closing triggers and turning the FX off happen in GunNearShootBullet's end callback,
    /// after ChangeStateAttack.
    /// </summary>
    public void ShootLaserStraight(int turnShootNearGun, int totalTurn, float timeEachShootNearGun)
    {
        if (isDie)
        {
            return;
        }
        //Bắt đầu lazer
        laserStraightAnimator.SetTrigger("StartLaser");
        animator.SetTrigger("OpenMount");
        mountLaser_Fx.SetActive(true);
        //Khởi động IE đạn v2
        GunNearShootBullet(turnShootNearGun, totalTurn, timeEachShootNearGun, () =>
        {
            laserStraightAnimator.SetTrigger("EndLaser");
            animator.SetTrigger("CloseMount");
            mountLaser_Fx.SetActive(false);
        });
    }

    #endregion

    #region ====== Laser Mutil Direction =======

    //Khoi tạo warning warning
    //khi xoay tới vị trí dừng lại
    //bắn lazer tiếp với tốc độ tương đương
    //xong quay lại
    private void SetDirection(LineRenderer originShoot, Transform centerGun, int side)
    {
        // Computes one gun's beam as three LineRenderer points. A ray from the gun along its
        // barrel (from center to origin) hits the fence, then a ray from that hit finds a second,
        // different fence collider. side -1 is the left gun and 1 the right. Dir comes from the
        // shooter's current rotation, so the beam follows the rotation tweens.
        Vector2 Dir = originShoot.transform.position - centerGun.position;
        Vector2 point = Vector2.zero;
        // point is a helper target. posCut comes from Helper.GetPointCut using gunsNear[0]'s gun
        // on this side, and point is then placed the origin-to-posCut distance beyond posCut,
        // leftward for side -1 and rightward for side 1. Only the direction between point and the
        // first hit is used later.
        if (side == -1)
        {
            Vector2 posCut = Helper.GetPointCut(Vector2.right,
                originShoot.transform.position, Vector2.up, gunsNear[0].gun_L.transform.position);
            point = Helper.GetPointDistanceFromObject(Vector2.Distance(posCut, originShoot.transform.position),
                Vector2.left, posCut);
        }
        else if (side == 1)
        {
            Vector2 posCut = Helper.GetPointCut(Vector2.left,
                originShoot.transform.position, Vector2.up, gunsNear[0].gun_R.transform.position);
            point = Helper.GetPointDistanceFromObject(Vector2.Distance(posCut, originShoot.transform.position),
                Vector2.right, posCut);
        }

        Vector2 point1Raycast = Vector2.zero;
        // The ray is 100 units long and counts only fence colliders. The first hit also positions
        // this side's start FX.
        RaycastHit2D hit = Physics2D.Raycast(originShoot.transform.position, Dir, 100f, layerMaskFrence);
        if (hit)
        {
            point1Raycast = hit.point;
            if (side == -1)
            {
                 laserMutil_FX_L.transform.position = point1Raycast;
            }
            else
            {
                laserMutil_FX_R.transform.position = point1Raycast;
            }
        }

        Vector2 point2Raycast = Vector2.zero;
        RaycastHit2D[] hitAll;
        bool isMirror = false;
        // Hits above the bottom fence line cast away from point. Hits at or below it cast toward
        // point and are drawn in reverse order (isMirror).
        if (point1Raycast.y > pointOriginScreen.y)

        {
            isMirror = false;
            hitAll = Physics2D.RaycastAll(point1Raycast, (point1Raycast - point).normalized, 100f,
                layerMaskFrence);
        }
        else
        {
            isMirror = true;
            hitAll = Physics2D.RaycastAll(point1Raycast, (point - point1Raycast).normalized, 100f,
                layerMaskFrence);
        }

        //Fix collider cut edge
        if (hitAll != null)
        {
            for (int i = 0; i < hitAll.Length; i++)
            {
                // The second cast starts on the first hit's collider, so entries on that same
                // collider are skipped and the first entry on another collider is used. If there
                // is none, the LineRenderer keeps its previous points.
                if (hitAll[i].collider.gameObject != hit.collider.gameObject)
                {
                    point2Raycast = hitAll[i].point;
                    if (isMirror == false)
                    {
                        // Normal order: gun, first hit, second hit, with the end FX placed on the
                        // second hit.
                        originShoot.SetPosition(0,
                            new Vector3(originShoot.transform.position.x, originShoot.transform.position.y, 0));
                        originShoot.SetPosition(1, point1Raycast);
                        originShoot.SetPosition(2, point2Raycast);
                        if (side == -1)
                        {
                            laserMutil_FX_L_E.transform.position = point2Raycast;
                            
                        }
                        else
                        {
                            laserMutil_FX_R_E.transform.position = point2Raycast;
                            
                        }
                    }
                    else
                    {
                        //Fix cut edge
                        if (Vector2.Distance(hitAll[i].point, point1Raycast) < 0.6f)
                        {
                            // When the second hit lies within 0.6 units of the first, points 0 and
                            // 1 are the same, so the first segment collapses to zero length.
                            originShoot.SetPosition(0, point1Raycast);
                        }
                        else
                        {
                            originShoot.SetPosition(0, point2Raycast);
                        }

                        // The reversed order runs back to the gun, and the end FX sits on the gun
                        // itself.
                        originShoot.SetPosition(1, point1Raycast);
                        originShoot.SetPosition(2,
                            new Vector3(originShoot.transform.position.x, originShoot.transform.position.y, 0));
                        if (side == -1)
                        {
                            laserMutil_FX_L_E.transform.position = new Vector3(originShoot.transform.position.x, originShoot.transform.position.y, 0);

                        }
                        else
                        {
                            laserMutil_FX_R_E.transform.position = new Vector3(originShoot.transform.position.x, originShoot.transform.position.y, 0);
                            
                        }
                    }

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Per-frame step of the attack phase. It rebuilds both beams, then tests the ship against each
    /// beam's two segments, so a ship near several segments adds contact time more than once per
    /// frame.
    /// </summary>
    public void LaserMutilDirection()
    {
        //=========== Set Direction
        SetDirection(laserGunR, centerGunR, 1);
        SetDirection(laserGunL, centerGunL, -1);

        //======== Raycast with player
        CheckColliderWithPlayer(laserGunL.GetPosition(0), laserGunL.GetPosition(1));
        CheckColliderWithPlayer(laserGunL.GetPosition(1), laserGunL.GetPosition(2));

        CheckColliderWithPlayer(laserGunR.GetPosition(0), laserGunR.GetPosition(1));
        CheckColliderWithPlayer(laserGunR.GetPosition(1), laserGunR.GetPosition(2));
    }

    /// <summary>
    /// Warning-phase counterpart of LaserMutilDirection. Only the warning lines are rebuilt, and
    /// nothing is damaged.
    /// </summary>
    public void LaserWarningMutilDirection()
    {
        //=========== Set Direction
        SetDirection(laserWarningGunR, centerGunR, 1);
        SetDirection(laserWarningGunL, centerGunL, -1);
    }

    /// <summary>
    /// First phase of the multi-direction laser. The beams are made opaque, both guns turn to a
    /// random angle while the warning lines follow them every frame, and the second rotation to
    /// finish starts AttackLaserMutilDirection. Random.Range with int arguments excludes the upper
    /// bound, so angles are whole degrees from -10 to 69.
    /// </summary>
    public void StartAttackMutilDirection()
    {
        laserGunL.startColor = new Color(255, 255, 255, 1);
        laserGunL.endColor = new Color(255, 255, 255, 1);

        laserGunR.startColor = new Color(255, 255, 255, 1);
        laserGunR.endColor = new Color(255, 255, 255, 1);
        //Set Rotation IE => khi hành động quay xong thì mới bắt đầu

        float angleLeft = Random.Range(-10, 70);
        StartCoroutine(Helper.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, angleLeft), speedRotationGunLaserMutil,
            laserGunL.transform.parent.parent.gameObject, () =>
            {
                // Whichever of the two tweens finishes second resets the counter and starts the
                // attack, so the attack starts only once.
                numRotationOutDone++;
                if (numRotationOutDone >= 2)
                {
                    numRotationOutDone = 0;
                    AttackLaserMutilDirection();
                }
            }));
        angleLeft = Random.Range(-10, 70);
        StartCoroutine(Helper.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, angleLeft), speedRotationGunLaserMutil,
            laserGunR.transform.parent.parent.gameObject, () =>
            {
                numRotationOutDone++;
                if (numRotationOutDone >= 2)
                {
                    numRotationOutDone = 0;
                    AttackLaserMutilDirection();
                }
            }));

        //Start Warning
        isWarning = true;
        // The warning lines are refreshed until AttackLaserMutilDirection sets isWarning to false.
        StartCoroutine(Helper.StartThread(() =>
        {
            LaserWarningMutilDirection();
        }, () => !isWarning));
        
    }

    /// <summary>
    /// Attack phase. It clears the warning lines, starts each gun's sweep and turns the FX on.
    /// LaserMutilDirection then runs every frame until isShooting is false, which happens only when
    /// EndAttackLaserMutil's fade completes, so damage continues through the return rotation and
    /// the 0.3-second fade.
    /// </summary>
    public void AttackLaserMutilDirection()
    {
        //Reset warning
        laserWarningGunR.SetPosition(0, Vector3.zero);
        laserWarningGunR.SetPosition(1, Vector3.zero);
        laserWarningGunR.SetPosition(2, Vector3.zero);

        laserWarningGunL.SetPosition(0, Vector3.zero);
        laserWarningGunL.SetPosition(1, Vector3.zero);
        laserWarningGunL.SetPosition(2, Vector3.zero);
        isWarning = false;

        //Xoay tới vị trí cover toàn màn chơi
        LeftGunRotationIn(() =>
        {
            //Xoay trở về
            LeftGunRotationOut();
        });

        RightGunRotationIn(() =>
        {
            //Xoay trở về
            RightGunRotationOut();
        });
        laserMutil_FX_L.SetActive(true);
        laserMutil_FX_R.SetActive(true);
        laserMutil_FX_L_E.SetActive(true);
        laserMutil_FX_R_E.SetActive(true);
        StartCoroutine(Helper.StartThread(() =>
        {
            LaserMutilDirection();
        }, () => !isShooting));
        
    }

    /// <summary>
    /// Turns the left gun's grandparent to a new random angle, then calls actionComplet.
    /// RightGunRotationIn does the same for the right gun.
    /// </summary>
    private void LeftGunRotationIn(UnityAction actionComplet)
    {
        //Xoay --> vị trí
        float angle = Random.Range(-10, 70);
        StartCoroutine(Helper.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, angle), speedRotationGunLaserMutil,
            laserGunL.transform.parent.parent.gameObject, () =>
            {
                actionComplet.Invoke();
            }));
    }

    private void RightGunRotationIn(UnityAction actionComplet)
    {
        float angle = Random.Range(-10, 70);
        StartCoroutine(Helper.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, angle), speedRotationGunLaserMutil,
            laserGunR.transform.parent.parent.gameObject, () =>
            {
                actionComplet.Invoke();
            }));
    }

    /// <summary>
    /// Second and third legs of the left sweep: a random turn, then another LeftGunRotationIn whose
    /// callback counts toward the join. Each gun therefore visits three random angles, and
    /// GunsReturnToPosStart takes over once both sides have finished.
    /// </summary>
    private void LeftGunRotationOut()
    {
        float angle = Random.Range(-10, 70);
        StartCoroutine(Helper.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, angle), speedRotationGunLaserMutil,
            laserGunL.transform.parent.parent.gameObject, () =>
            {
                LeftGunRotationIn(() =>
                {
                    numRotationOutDone++;
                    if (numRotationOutDone >= 2)
                    {
                        GunsReturnToPosStart();
                    }
                });
            }));
    }

    private void RightGunRotationOut()
    {
        float angle = Random.Range(-10, 70);
        StartCoroutine(Helper.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, angle), speedRotationGunLaserMutil,
            laserGunR.transform.parent.parent.gameObject, () =>
            {
                RightGunRotationIn(() =>
                {
                    numRotationOutDone++;
                    if (numRotationOutDone >= 2)
                    {
                        GunsReturnToPosStart();
                    }
                });
            }));
    }

    /// <summary>
    /// Resets the join counter, turns both guns back to 36 degrees, and calls EndAttackLaserMutil
    /// once both have arrived.
    /// </summary>
    private void GunsReturnToPosStart()
    {
        numRotationOutDone = 0;
        float angle = 36;
        StartCoroutine(Helper.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, angle), speedRotationGunLaserMutil,
            laserGunL.transform.parent.parent.gameObject, () =>
            {
                numRotationOutDone++;
                if (numRotationOutDone >= 2)
                {
                    EndAttackLaserMutil();
                }
            }));

        StartCoroutine(Helper.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, angle), speedRotationGunLaserMutil,
            laserGunR.transform.parent.parent.gameObject, () =>
            {
                numRotationOutDone++;
                if (numRotationOutDone >= 2)
                {
                    EndAttackLaserMutil();
                }
            }));
    }

    /// <summary>
    /// Fades both beams' alpha from 1 to 0 over 0.3 seconds, hiding the FX on every update. When
    /// the fade completes, it collapses both lines, clears isShooting (which also ends the
    /// per-frame laser loop), flips changeAngle and moves to the next attack.
    /// </summary>
    private void EndAttackLaserMutil()
    {
        numRotationOutDone = 0;
        //Tắt laser
        float alpha = 1;
        DOTween.To(() => alpha, x => alpha = x, 0f, 0.3f).OnUpdate(() =>
        {
            //change alpha
            laserMutil_FX_L.SetActive(false);
            laserMutil_FX_R.SetActive(false);
            laserMutil_FX_L_E.SetActive(false);
            laserMutil_FX_R_E.SetActive(false);

            laserGunL.startColor = new Color(255, 255, 255, alpha);
            laserGunL.endColor = new Color(255, 255, 255, alpha);

            laserGunR.startColor = new Color(255, 255, 255, alpha);
            laserGunR.endColor = new Color(255, 255, 255, alpha);
        }).OnComplete(() =>
        {
            //reset position
            laserGunL.SetPosition(0, Vector3.zero);
            laserGunL.SetPosition(1, Vector3.zero);
            laserGunL.SetPosition(2, Vector3.zero);

            laserGunR.SetPosition(0, Vector3.zero);
            laserGunR.SetPosition(1, Vector3.zero);
            laserGunR.SetPosition(2, Vector3.zero);
            isShooting = false;
            changeAngle = !changeAngle;
            ChangeStateAttack();
        });
    }

    /// <summary>
    /// Measures the ship against the infinite line through point1 and point2. S is the area of the
    /// triangle the two points form with the ship, and 4S² divided by the squared length is the
    /// squared perpendicular distance. Example: points (0,0) and (4,0) with the ship at (1,3) give
    /// an S of 6, a squared length of 16 and an h of 9, a distance of 3. distanceDamLazeL is
    /// therefore compared as a squared distance, and the segment ends are not checked.
    /// </summary>
    private void CheckColliderWithPlayer(Vector2 point1, Vector2 point2)
    {
        //calculate distance enemy with player
        float S = Mathf.Abs((point1.y - point2.y) *
                            (Singleton<GameController>.Instance.shipController.shipData.transformShip.position.x -
                             point2.x) -
                            (point1.x - point2.x) * (Singleton<GameController>.Instance.shipController.shipData.transformShip.position.y - point2.y)) / 2;
        Vector3 p1p2 = point1 - point2;
        float distance = p1p2.sqrMagnitude;
        float h = (S * S * 4f) / distance;

        // For a collapsed segment, both the squared length and S are 0, so h is NaN. The test is
        // then false and no damage is applied.
        if (h < Singleton<GameManager>.Instance.enemyConfig.distanceDamLazeL)
        {
            SetDamPersecond();
        }
        else
        {
            isHitPlayer = true;
        }
    }

    protected virtual bool IsCheckCollisonLaze()
    {
        return true;
    }

    /// <summary>
    /// Damage is applied once the collected contact time passes timeDamPersecond. With 0.5 at 60
    /// frames per second and one segment touching, that is about every 30 frames. The time is kept
    /// when the ship leaves the beam, so the next contact continues from the stored value.
    /// </summary>
    private void SetDamPersecond()
    {
        time += Time.deltaTime;
        if (time > Singleton<GameManager>.Instance.enemyConfig.timeDamPersecond)
        {
            time = 0;
            //Perform Damage
            Singleton<GameController>.Instance.shipController.HP(damageLaserMutilDir);
        }
    }

    #endregion
    

    /// <summary>
    /// Marks the boss dead first, so pending bullet-pattern steps stop at their isDie checks. It
    /// then pays out score and coin, stops movement, and counts the kill for the mission UI unless
    /// the boss was spawned by another enemy. Final removal waits for FXExploisionSpawn.
    /// </summary>
    protected override void Die()
    {
        isDie = true;
        Singleton<GameController>.Instance.RemoveEnemy(this);
        Singleton<GameController>.Instance.uiController.topUIPanel.ShowScore(score);
        Singleton<GameController>.Instance.AddCoin(coin);
        isStopMove = true;
        PlaySoundDestroy();

        if (!isSpawnByEnemy)
        {
            Singleton<GameController>.Instance.data.numEnemyDie++;
            Singleton<GameController>.Instance.uiController.uiMissionIngame.ShowMission(TypeUIMission.Kill_All_Enemy,
                Singleton<GameController>.Instance.data.numEnemyDie);
        }

        StartCoroutine(FXExploisionSpawn());
    }

    #endregion

    #region ============= FX Explosion Spawn ===========

    /// <summary>
    /// Detaches the explosion object so it stays where the boss died, then plays it. After 2.5
    /// seconds it shakes the camera, calls RemoveEnemy with true, and stops every coroutine on this
    /// component, including the per-frame tracking and laser loops.
    /// </summary>
    public IEnumerator FXExploisionSpawn()
    {
        dataExplosion.objExploDieFinish.transform.parent = null;
        dataExplosion.ActiveExplosion();

        yield return new WaitForSeconds(2.5f);
        EventManager.Instance.Raise(shakingCamera);
        Singleton<GameController>.Instance.RemoveEnemy(this, true);
        StopAllCoroutines();
    }

    #endregion
}
