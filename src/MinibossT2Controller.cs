/*
 * Runs a mini boss with a body phase and three gun phases. Move brings it down from above until it
 * passes halfCenter.y, then wanders between random points. Shoot counts a delay and starts one of
 * four body attacks chosen from allAtateAttack; each attack then runs on its own through UniRx
 * intervals, DOTween or delayed actions, and when it ends it clears isShooting and calls
 * ChangeStateAttack. UpdateEnemy checks HP before each update: at 95%, 65% and 35% of hpMax it
 * brings out the next pair in listGuns and makes the body immune, and GunDie returns to body
 * attacks once both guns of a pair are dead. InitInfor must run first; it sets up the bullet
 * controllers and then calls ResetInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Mini boss
/// </summary>
public class MinibossT2Controller : BossAttackSequen
{
    /// <summary>
    /// Move handles only MoveAppear and MoveRandom; any other value falls through its switch and
    /// the boss does not move.
    /// </summary>
    private enum StateMove
    {
        MoveAppear,
        MoveRandom,
        None
    }

    /// <summary>
    /// Tấn công tàu : thân, súng 1, súng 2, súng 3 ,............
    /// </summary>
    public enum Attacking
    {
        /// <summary>
        /// These values are only assigned and compared for equality in this class, never combined
        /// as flags.
        /// </summary>
        BodyAttacking = 0,
        Gun1_Attacking = 1,
        Gun2_Attacking = 2,
        Gun3_Attacking = 4
    }

    /// <summary>
    /// Các state animation
    /// </summary>
    public enum StateAnimation
    {
        /// <summary>
        /// Each value matches an animator layer index: GunDie casts these values to int to clear
        /// layers 3 to 11, the same layers that Gun1Appear, Gun2Appear and Gun3Appear raise by
        /// number.
        /// </summary>
        Gun_1_Appear = 3,
        Gun_1_L = 4,
        Gun_1_R = 5,
        Gun_2_Appear = 6,
        Gun_2_L = 7,
        Gun_2_R = 8,
        Gun_3_Appear = 9,
        Gun_3_L = 10,
        Gun_3_R = 11
    }

    public enum StateAttack
    {
        /// <summary>
        /// SetUpStateAttack stores these as ints in allAtateAttack, and Shoot compares each stored
        /// value against them to pick the attack.
        /// </summary>
        HandAccelerated_L,
        HandAccelerated_R,
        ZicZacBullet,
        BulletSpread
    }

    #region INFOR

    public Animator animatorController;
    public Collider2D myBox;
    private StateMove stateMove;
    /// <summary>
    /// Set only through ActiveBoxBody; while true, HP ignores every hit.
    /// </summary>
    private bool isNotTakeDamage;
    public MultiBulletController multiBulletController; // Zic zac bullet
    /// <summary>
    /// Hash of the "transfer" trigger, set by MinibossT2MoveStartAction when it reaches its stop
    /// point.
    /// </summary>
    [HideInInspector] public int ANI_AIRM_TRANFER = Animator.StringToHash("transfer");
    /// <summary>
    /// Shoot starts body attacks only while this is BodyAttacking, so the body stays silent during
    /// a gun phase.
    /// </summary>
    private Attacking isTypeAttacking;
    /// <summary>
    /// These three flags let each gun phase start at most once between calls to ResetInfo, even
    /// though CheckChangeTypeAttack runs on every update.
    /// </summary>
    private bool isAttacked_Gun_1;
    private bool isAttacked_Gun_2;
    private bool isAttacked_Gun_3;

    public FsmMinibossT2 fsmController { get; set; }

    /// <summary>
    /// True for 2.3 s while a gun pair is being built; Shoot does nothing during that time.
    /// </summary>
    public bool isActingAnimBuildHand { get; set; }

    #endregion

    #region PARAMS

    [Header("====== Attack ======")]
    public float timeDelayShoot = 5f;

    [Header("====== Bullet Zic Zac ======")]
    [Tooltip("Số lượng đạn Zic Zac")]
    [SerializeField]
    private int numberBulletZicZac;

    [Tooltip("Các góc bắn")]
    [SerializeField]
    private int[] listAngleBulletZicZac;

    [Tooltip("Thời gian bắn")]
    [SerializeField]
    private double timeShootZicZac;

    /// <summary>
    /// numberShooted counts zigzag volleys; indexAngle is numberShooted % 3, so it steps through
    /// the first three entries of listAngleBulletZicZac.
    /// </summary>
    private int numberShooted;
    private int indexAngle;

    [Header("====== Bullet Spread =====")]
    [SerializeField]
    private float totalTimeShootSpread;

    [SerializeField]
    private float timeShootSpread;

    /// <summary>
    /// Seconds of bullet spread fired so far, advanced by timeShootSpread on each tick.
    /// </summary>
    private float time;


    [Header("====== Hand Accelerated =====")]
    [SerializeField]
    private GameObject Hand_L;

    [SerializeField]
    private GameObject Hand_R;

    [SerializeField]
    private float timeLockTarget = 3f;

    /// <summary>
    /// While true, the aiming loop started by HandAcceleratedAttack keeps turning the hand toward
    /// the ship.
    /// </summary>
    private bool isLockingTarget;

    [SerializeField]
    private float speedDownToPlayer = 5f;

    /// <summary>
    /// The ship position taken when aiming stops; the hand strikes this point even if the ship has
    /// moved away.
    /// </summary>
    private Vector2 posDownToPlayer;
    /// <summary>
    /// World position of the hand before the strike, which the return tween moves it back to.
    /// </summary>
    private Vector2 rememberPotation;

    [Header("====== Gun 1 =====")]
    [SerializeField]
    private float percentHPActiveGun_1 = 0.95f;

    public Transform posShotGun1_L;

    public Transform posShotGun1_R;
    public GameObject bulletSpreadBall_Prefab;
    [Header("Spread Ball")]
    public float damageBulletSpreadBall = 10f;
    public float speedBulletSpreadBall = 10f;
    public float damageBulletSpreadDirect = 5f;
    public float speedBulletSpreadDirect = 10f;

    public BulletController[] bulletCircleFollowControllers;

    [Header("Circle Follow")]
    public int numTurnShootbulletCircle = 5;
    public float damageBulletCircleFollow = 10f;
    public float speedBulletCircleFollow = 5f;
    public float timeFollowBulletCircle = 1f;

    public BulletController[] bulletShazamFollowControllers;

    [Header("Shazam")]
    public int numTurnShootbulletShazam = 5;
    public float damageBulletShazamFollow = 10f;
    public float speedBulletShazamFollow = 3f;
    public float timeFollowBulletShazam = 5f;

    [Header("====== Gun 2 =====")]
    [SerializeField]
    private float percentHPActiveGun_2 = 0.65f;

    public Transform[] posShootGun_2_L;
    public Transform[] posShootGun_2_R;

    [Header("RocketStraight")]
    public int numRocketShoot = 6;

    public float damageRocketStraight = 10f;
    public float speedRocketStraight = 5f;

    [Header("BulletTorpedo")]
    public int numBulletTorpedo = 6;

    public float damageBulletTorpedo = 10f;
    public float speedBulletTorpedo = 3f;
    public float timeFollowPlayerBulletTorpedo = 1f;

    [Header("RocketChangeDirection")]
    public GameObject rocketChangeDirectionPrefab;

    public int numRocketChangeDirection = 3;
    public float damageRocketChangeDirection = 10f;
    public float speedRocketChangeDirection = 3f;

    [Header("====== Gun 3 =====")]
    [SerializeField]
    private float percentHPActiveGun_3 = 0.35f;

    [Header("RocketStraight")]
    public int numBulletFireBall = 5;

    public BulletController[] bulletFireBallControllers;
    public float damageBulletFireBall = 10f;
    public float speedBulletFireBall = 3f;
    public float timeFollowBulletFireBall = 3f;

    [Header("Sound Wave")]
    public MultiBulletController[] bulletControllerSoundWave;

    public float speedBulletSoundWave = 10f;
    public float damagebulletSoundWave = 10f;
    public float timeDelayTurnSoundWave = 1f;

    [Header("Fire Eruptions")]
    public float durationShootFire = 5f;

    public float damageBulletFire = 5f;
    public BulletController[] bulletControllerFire;

    [Header("====== EFFECT FX ======")]
    public GameObject bigExplosion_Fx;

    public GameObject holyExplosion_Fx;
    public TrailRenderer trailHand_Left;
    public TrailRenderer trailHand_Right;
    /// <summary>
    /// One event instance, raised on every gun death and again near the end of the death explosion.
    /// </summary>
    private EventShakingCamera shakingCamera = new EventShakingCamera();

    #endregion

    /// <summary>
    /// Restores the state for a fresh spawn. The body collider stays off until Move's appear step
    /// turns it on, and animator layers 3 to 11 are cleared so no gun layer shows.
    /// FXExploisionSpawn detaches both explosion objects, so they are parented back to the boss
    /// here at fixed local offsets.
    /// </summary>
    private void ResetInfo()
    {
        stateMove = StateMove.MoveAppear;
        numberShooted = 0;
        indexAngle = 0;
        time = 0;
        isShooting = false;
        isStopMove = false;
        isLockingTarget = false;
        isTypeAttacking = Attacking.BodyAttacking;
        isAttacked_Gun_1 = false;
        isAttacked_Gun_2 = false;
        isAttacked_Gun_3 = false;
        isActingAnimBuildHand = false;
        myBox.enabled = false;
        ActiveCollider(false);
        animatorController.SetBool("GunLDie", false);
        animatorController.SetBool("GunRDie", false);
        animatorController.SetBool("HandOff", false);
        animatorController.SetLayerWeight(3, 0);
        animatorController.SetLayerWeight(4, 0);
        animatorController.SetLayerWeight(5, 0);
        animatorController.SetLayerWeight(6, 0);
        animatorController.SetLayerWeight(7, 0);
        animatorController.SetLayerWeight(8, 0);
        animatorController.SetLayerWeight(9, 0);
        animatorController.SetLayerWeight(10, 0);
        animatorController.SetLayerWeight(11, 0);
        isNotTakeDamage = false;
        bigExplosion_Fx.SetActive(false);
        bigExplosion_Fx.transform.parent = transform;
        bigExplosion_Fx.transform.localPosition = new Vector3(0, -0.092f, 0);
        holyExplosion_Fx.SetActive(false);
        holyExplosion_Fx.transform.parent = transform;
        holyExplosion_Fx.transform.localPosition = new Vector3(2.18f, -3.28f, 0);

        trailHand_Left.enabled = false;
        trailHand_Right.enabled = false;
    }


    /// <summary>
    /// Pushes the inspector damage, speed and follow-time values into every bullet controller.
    /// timeFollow is written on the BulletBase3 component of each bullet's m_bulletPrefab, not on a
    /// spawned bullet. The fire controllers are set up and then hidden. ResetInfo runs last.
    /// </summary>
    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        multiBulletController.InitBullet(this, false);
        for (int i = 0; i < bulletCircleFollowControllers.Length; i++)
        {
            bulletCircleFollowControllers[i].InitBullet(this, false);
            bulletCircleFollowControllers[i].bullet.SetDamage(damageBulletCircleFollow);
            bulletCircleFollowControllers[i].bullet.m_bulletPrefab.GetComponent<BulletBase3>().timeFollow =
                timeFollowBulletCircle;
            bulletCircleFollowControllers[i].bullet.m_bulletSpeed = speedBulletCircleFollow;
        }

        for (int i = 0; i < bulletShazamFollowControllers.Length; i++)
        {
            bulletShazamFollowControllers[i].InitBullet(this, false);
            bulletShazamFollowControllers[i].bullet.SetDamage(damageBulletShazamFollow);
            bulletShazamFollowControllers[i].bullet.m_bulletPrefab.GetComponent<BulletBase3>().timeFollow =
                timeFollowBulletShazam;
            bulletShazamFollowControllers[i].bullet.m_bulletSpeed = speedBulletShazamFollow;
        }

        for (int i = 0; i < bulletFireBallControllers.Length; i++)
        {
            bulletFireBallControllers[i].InitBullet(this, false);
            bulletFireBallControllers[i].bullet.SetDamage(damageBulletFireBall);
            bulletFireBallControllers[i].bullet.m_bulletPrefab.GetComponent<BulletBase3>().timeFollow =
                timeFollowBulletFireBall;
            bulletFireBallControllers[i].bullet.m_bulletSpeed = speedBulletFireBall;
        }

        for (int i = 0; i < bulletControllerSoundWave.Length; i++)
        {
            bulletControllerSoundWave[i].InitBullet(this, false);
            for (int j = 0; j < bulletControllerSoundWave[i].listWave.Count; j++)
            {
                bulletControllerSoundWave[i].listWave[j].SetDamage(damagebulletSoundWave);
                bulletControllerSoundWave[i].listWave[j].m_bulletSpeed = speedBulletSoundWave;
            }
        }

        for (int i = 0; i < bulletControllerFire.Length; i++)
        {
            bulletControllerFire[i].InitBullet(this, false);
            bulletControllerFire[i].bullet.SetDamage(damageBulletFire);
            bulletControllerFire[i].gameObject.SetActive(false);
        }

        ResetInfo();
    }

    /// <summary>
    /// Adds the attacks in the order zigzag, spread, left hand, right hand; Shoot reads the entry
    /// at currentStateAttack from this list.
    /// </summary>
    protected override void SetUpStateAttack()
    {
        base.SetUpStateAttack();
        allAtateAttack.Add((int)StateAttack.ZicZacBullet);
        allAtateAttack.Add((int)StateAttack.BulletSpread);
        allAtateAttack.Add((int)StateAttack.HandAccelerated_L);
        allAtateAttack.Add((int)StateAttack.HandAccelerated_R);
    }

    /// <summary>
    /// BodyAttacking has no case: it only records the type, which lets Shoot start body attacks
    /// again.
    /// </summary>
    protected void ChangeTypeAttack(Attacking nextTypeAttack)
    {
        isTypeAttacking = nextTypeAttack;
        switch (nextTypeAttack)
        {
            case Attacking.Gun1_Attacking:
                Gun1Appear();
                break;
            case Attacking.Gun2_Attacking:
                Gun2Appear();
                break;
            case Attacking.Gun3_Attacking:
                Gun3Appear();
                break;
        }
    }

    /// <summary>
    /// Kiểm tra xem quá HP sẽ thay đổi tấn công
    /// </summary>
    protected void CheckChangeTypeAttack()
    {
        //_________________Attack 1
        if (hp <= percentHPActiveGun_1 * hpMax)
        {
            // While both guns of the pair are alive, the body is made immune again on every
            // update, which undoes any ActiveBoxBody(true) made before they died.
            if (!listGuns[0].isDie && !listGuns[1].isDie)
            {
                ActiveBoxBody(false);
            }


            if (!isAttacked_Gun_1)
            {
                if (isShooting)
                {
                    return;
                }

                ChangeTypeAttack(Attacking.Gun1_Attacking);
                isAttacked_Gun_1 = true;
                ActiveBoxBody(false);
            }
        }


        //_________________Attack 2
        if (hp <= percentHPActiveGun_2 * hpMax)
        {
            if (!listGuns[2].isDie && !listGuns[3].isDie)
            {
                ActiveBoxBody(false);
            }

            if (!isAttacked_Gun_2 && listGuns[0].isDie && listGuns[1].isDie)
            {
                if (isShooting)
                {
                    return;
                }

                ChangeTypeAttack(Attacking.Gun2_Attacking);
                isAttacked_Gun_2 = true;
                ActiveBoxBody(false);
            }
        }

        //_________________Attack 3
        if (hp <= percentHPActiveGun_3 * hpMax)
        {
            if (!listGuns[4].isDie && !listGuns[5].isDie)
            {
                ActiveBoxBody(false);
            }

            if (!isAttacked_Gun_3 && listGuns[2].isDie && listGuns[3].isDie)
            {
                if (isShooting)
                {
                    return;
                }

                ChangeTypeAttack(Attacking.Gun3_Attacking);
                isAttacked_Gun_3 = true;
                ActiveBoxBody(false);
            }
        }
    }

    /// <summary>
    /// Shows the HP bar and makes the body take damage together, or hides the bar and makes it
    /// immune together.
    /// </summary>
    private void ActiveBoxBody(bool active)
    {
        g_Hp.SetActive(active);
        isNotTakeDamage = !active;
    }


    public override void UpdateEnemy(Vector3 dir)
    {
        CheckChangeTypeAttack();
        base.UpdateEnemy(dir);
    }

    /// <summary>
    /// Empty override, so gun parts passed here have no effect on this boss.
    /// </summary>
    public override void UpdateListGun(PartEnemy gun)
    {
    }

    public override void HP(float atk, bool _isDamagePerSecond = false, System.Object obj = null)
    {
        // The hp <= 0 check means a hit arriving after death cannot run Die a second time.
        if (hp <= 0 || !GameController.Instance.isActionIngame)
        {
            return;
        }

        if (isNotTakeDamage)
        {
            return;
        }

        if (_isDamagePerSecond)
        {
            if (obj == null)
            {
                Debug.LogError("Bug DPS roi");
                return;
            }

            // A damage-per-second source already stored in listOjbDPS deals nothing more through
            // this call.
            for (int i = 0; i < listOjbDPS.Length; i++)
            {
                if (obj.Equals(listOjbDPS[i]))
                {
                    return;
                }
            }

            // The source takes the first free slot; when every slot is in use it is not recorded
            // and deals no damage.
            bool isTakeDamagePerSecond = false;
            for (int i = 0; i < listOjbDPS.Length; i++)
            {
                if (!isDamagePerSecond[i])
                {
                    listOjbDPS[i] = obj;
                    isDamagePerSecond[i] = true;
                    isTakeDamagePerSecond = true;
                    break;
                }
            }
            if (!isTakeDamagePerSecond)
            {
                return;
            }
        }

        // hp can go below zero; only the sign is checked after this.
        hp -= atk;

        if (g_Hp != null && !g_Hp.activeSelf)
            g_Hp.SetActive(true);

        if (hp <= 0)
        {
            FXExploision();
            scaleHp.x = 0;
            GameController.Instance.comboController.SetCheckCombo(true);
            GameController.Instance.comboController.SetNumberEnemyDie(1);

            if (g_Hp != null && g_Hp.activeSelf)
                g_Hp.SetActive(false);

            Die();
        }
        else
        {
            // Example: hp 600 of 1000 scales the bar to 0.6.
            scaleHp.x = hp / hpMax;
        }

        if (progressHp != null)
        {
            // A fraction between 0 and 0.1 is raised to 0.1 so a nearly empty bar stays visible;
            // for example 50 of 1000 gives 0.05, which is shown as 0.1. Zero is left as it is.
            if (scaleHp.x < .1f)
            {
                if (scaleHp.x > 0)
                {
                    scaleHp.x = .1f;
                }
            }

            progressHp.localScale = scaleHp;
        }

        // Runs on every hit that gets past the checks above, including the killing one.
        DropItem();
    }


    /// <summary>
    /// isStopMove freezes all movement during the zigzag and hand attacks and after death.
    /// </summary>
    protected override void Move(Vector3 dir)
    {
        if (isStopMove)
        {
            return;
        }

        switch (stateMove)
        {
            case StateMove.MoveAppear:
                // The boss keeps going down at moveSpeed until it passes halfCenter.y; from then
                // on it can be hit and starts wandering.
                if (halfCenter.y > transform.position.y)
                {
                    stateMove = StateMove.MoveRandom;
                    destinationMove = GetPositionRandom();
                    isStartTakeDamage = true;
                    // Setting the timer to the full delay makes Shoot's next increment pass the
                    // check, so the first body attack starts right away.
                    tmpTimeShot = timeDelayShoot;
                    animatorController.SetTrigger("Appear");
                    myBox.enabled = true;
                    ActiveCollider(true);
                }
                else
                {
                    transform.Translate(Vector3.down * moveSpeed * Time.deltaTime);
                }

                break;
            case StateMove.MoveRandom:
                // A new random point is chosen within 0.5 units of the old one, so the boss never
                // stops to rest.
                if (Vector2.Distance(transform.position, destinationMove) < .5f)
                {
                    destinationMove = GetPositionRandom();
                }

                transform.position = Vector3.MoveTowards(transform.position, destinationMove,
                    moveSpeed * Time.deltaTime);
                break;
        }
    }

    /// <summary>
    /// Appear súng 1
    /// </summary>
    private void Gun1Appear()
    {
        animatorController.SetLayerWeight(3, 1.0f);
        animatorController.SetTrigger("AppearGun");
        isActingAnimBuildHand = true;
        Helper.StartActionNotUseCorutines(() => { isActingAnimBuildHand = false; }, 2.3f);
        listGuns[0].gameObject.SetActive(true);
        listGuns[1].gameObject.SetActive(true);
        Helper.StartActionNotUseCorutines(() =>
        {
            animatorController.SetLayerWeight(4, 1.0f);
            animatorController.SetLayerWeight(5, 1.0f);
            GunMiniBossT2 gun0 = listGuns[0] as GunMiniBossT2;
            gun0.ActiveBox(true);
            GunMiniBossT2 gun1 = listGuns[1] as GunMiniBossT2;
            gun1.ActiveBox(true);
        }, 2.33f);
    }

    /// <summary>
    /// Appear súng 2
    /// </summary>
    private void Gun2Appear()
    {
        animatorController.SetLayerWeight(6, 1.0f);
        animatorController.SetTrigger("AppearGun");
        isActingAnimBuildHand = true;
        Helper.StartActionNotUseCorutines(() => { isActingAnimBuildHand = false; }, 2.3f);
        listGuns[2].gameObject.SetActive(true);
        listGuns[3].gameObject.SetActive(true);
        Helper.StartActionNotUseCorutines(() =>
        {
            animatorController.SetLayerWeight(7, 1.0f);
            animatorController.SetLayerWeight(8, 1.0f);
            GunMiniBossT2 gun2 = listGuns[2] as GunMiniBossT2;
            gun2.ActiveBox(true);
            GunMiniBossT2 gun3 = listGuns[3] as GunMiniBossT2;
            gun3.ActiveBox(true);
        }, 2.33f);
    }

    /// <summary>
    /// Appear súng 3
    /// </summary>
    private void Gun3Appear()
    {
        animatorController.SetLayerWeight(9, 1.0f);
        animatorController.SetTrigger("AppearGun");
        isActingAnimBuildHand = true;
        Helper.StartActionNotUseCorutines(() => { isActingAnimBuildHand = false; }, 2.3f);
        listGuns[4].gameObject.SetActive(true);
        listGuns[5].gameObject.SetActive(true);
        Helper.StartActionNotUseCorutines(() =>
        {
            animatorController.SetLayerWeight(10, 1.0f);
            animatorController.SetLayerWeight(11, 1.0f);
            GunMiniBossT2 gun4 = listGuns[4] as GunMiniBossT2;
            gun4.ActiveBox(true);
            GunMiniBossT2 gun5 = listGuns[5] as GunMiniBossT2;
            gun5.ActiveBox(true);
        }, 2.33f);
    }


    /// <summary>
    /// IsCanShoot, the hand-build animation and a running gun phase each block body attacks.
    /// </summary>
    protected override void Shoot()
    {
        if (!IsCanShoot())
        {
            return;
        }

        if (isActingAnimBuildHand)
        {
            return;
        }

        if (isTypeAttacking != Attacking.BodyAttacking)
        {
            return;
        }

        base.Shoot();
        // Example with timeDelayShoot 5: about 5 s after the last attack ended, the attack at
        // currentStateAttack starts. isShooting then stays true until that attack's callback
        // clears it.
        tmpTimeShot += Time.deltaTime;
        if (tmpTimeShot > timeDelayShoot)
        {
            tmpTimeShot = 0;
            isShooting = true;

            if (allAtateAttack[currentStateAttack] == (int)StateAttack.BulletSpread)
            {
                ShootBulletSpread();
            }
            else if (allAtateAttack[currentStateAttack] == (int)StateAttack.ZicZacBullet)
            {
                ShootBulletZicZac();
            }
            else if (allAtateAttack[currentStateAttack] == (int)StateAttack.HandAccelerated_L)
            {
                HandAcceleratedAttack(Hand_L, 1);
            }
            else if (allAtateAttack[currentStateAttack] == (int)StateAttack.HandAccelerated_R)
            {
                HandAcceleratedAttack(Hand_R, -1);
            }
        }
    }

    /// <summary>
    /// Trường hợp súng nổ, bị hủy
    /// </summary>
    /// <param name="typeGun"></param>
    public void GunDie(GunMiniBossT2.TypeGun typeGun)
    {
        EventManager.Instance.Raise(shakingCamera);
        if (typeGun == GunMiniBossT2.TypeGun.Gun_1_L || typeGun == GunMiniBossT2.TypeGun.Gun_1_R)
        {
            if (listGuns[0].isDie && listGuns[1].isDie)
            {
                Helper.StartActionNotUseCorutines(() =>
                {
                    ChangeTypeAttack(Attacking.BodyAttacking);
                    isShooting = false;
                    tmpTimeShot = timeDelayShoot;
                    animatorController.SetBool("GunLDie", false);
                    animatorController.SetBool("GunRDie", false);
                    animatorController.SetLayerWeight((int)StateAnimation.Gun_1_Appear, 0);
                    animatorController.SetLayerWeight((int)StateAnimation.Gun_1_L, 0);
                    animatorController.SetLayerWeight((int)StateAnimation.Gun_1_R, 0);
                }, 1f);
                animatorController.SetTrigger("Appear2");
                ActiveBoxBody(true);
            }
        }

        if (typeGun == GunMiniBossT2.TypeGun.Gun_2_L || typeGun == GunMiniBossT2.TypeGun.Gun_2_R)
        {
            if (listGuns[2].isDie && listGuns[3].isDie)
            {
                Helper.StartActionNotUseCorutines(() =>
                {
                    animatorController.SetBool("GunLDie", false);
                    animatorController.SetBool("GunRDie", false);
                    ChangeTypeAttack(Attacking.BodyAttacking);
                    isShooting = false;
                    tmpTimeShot = timeDelayShoot;
                    animatorController.SetLayerWeight((int)StateAnimation.Gun_2_Appear, 0);
                    animatorController.SetLayerWeight((int)StateAnimation.Gun_2_L, 0);
                    animatorController.SetLayerWeight((int)StateAnimation.Gun_2_R, 0);
                }, 1f);
                animatorController.SetTrigger("Appear2");
                ActiveBoxBody(true);
            }
        }

        if (typeGun == GunMiniBossT2.TypeGun.Gun_3_L || typeGun == GunMiniBossT2.TypeGun.Gun_3_R)
        {
            if (listGuns[4].isDie && listGuns[5].isDie)
            {
                Helper.StartActionNotUseCorutines(() =>
                {
                    animatorController.SetBool("GunLDie", false);
                    animatorController.SetBool("GunRDie", false);
                    ChangeTypeAttack(Attacking.BodyAttacking);
                    isShooting = false;
                    tmpTimeShot = timeDelayShoot;
                    animatorController.SetLayerWeight((int)StateAnimation.Gun_3_Appear, 0);
                    animatorController.SetLayerWeight((int)StateAnimation.Gun_3_L, 0);
                    animatorController.SetLayerWeight((int)StateAnimation.Gun_3_R, 0);
                }, 1f);
                animatorController.SetTrigger("Appear2");
                ActiveBoxBody(true);
            }
        }
    }

    /// <summary>
    /// Stops movement, then on each timeShootZicZac tick fires the first two waves of
    /// multiBulletController at one angle. The angle cycles through the first three entries of
    /// listAngleBulletZicZac, so that array needs at least three entries. With numberBulletZicZac
    /// 5, the angle indices run 0, 1, 2, 0, 1 and then the attack ends. The first volley comes one
    /// interval after the call, not at once.
    /// </summary>
    public void ShootBulletZicZac()
    {
        // Declared before it is assigned so the tick callback can dispose of its own subscription.
        IDisposable disposableTimeZicZac = null;
        isStopMove = true;
        disposableTimeZicZac =
            Observable.Interval(TimeSpan.FromSeconds(timeShootZicZac)).Subscribe(l =>
            {
                indexAngle = numberShooted % 3;
                numberShooted++;
                for (int i = 0; i < 2; i++)
                {
                    WaveBulletZicZac bulletZicZac =
                        (WaveBulletZicZac) multiBulletController.listWave[i];
                    bulletZicZac.Shoot(listAngleBulletZicZac[indexAngle]);
                }

                // The subscription also ends if the boss is deactivated, so a hidden boss does not
                // keep firing.
                if (numberShooted >= numberBulletZicZac || !gameObject.activeSelf)
                {
                    disposableTimeZicZac.Dispose();
                    numberShooted = 0;
                    indexAngle = 0;
                    isStopMove = false;
                    isShooting = false;
                    ChangeStateAttack();
                }
            });
    }

    /// <summary>
    /// Fires the third wave on each tick while the boss keeps moving. Example: with timeShootSpread
    /// 0.5 and totalTimeShootSpread 2, the fourth tick brings time to 2.0 and ends the attack after
    /// four shots.
    /// </summary>
    public void ShootBulletSpread()
    {
        IDisposable disposableTimeSpread = null;
        disposableTimeSpread =
            Observable.Interval(TimeSpan.FromSeconds(timeShootSpread)).Subscribe(l =>
            {
                time += timeShootSpread;
                multiBulletController.listWave[2].Shot();
                if (time >= totalTimeShootSpread || !gameObject.activeSelf)
                {
                    disposableTimeSpread.Dispose();
                    time = 0;
                    isShooting = false;
                    ChangeStateAttack();
                }
            });
    }

    /// <summary>
    /// side is 1 for the left hand and -1 for the right, and the animator gets the negated value.
    /// Aiming runs only between 0.4 s and timeLockTarget, so with a timeLockTarget under 0.4 the
    /// hand is never aimed.
    /// </summary>
    private void HandAcceleratedAttack(GameObject hand, int side)
    {
        isLockingTarget = true;
        isStopMove = true;
        animatorController.SetTrigger("HandOut");
        animatorController.SetInteger("HandOutSide", -side);

        Helper.StartActionNotUseCorutines(() =>
        {
            // Keeps turning the hand toward the ship, with a 0.01 interval passed to the helper,
            // until isLockingTarget turns false.
            StartCoroutine(Helper.StartThread(() =>
            {
                Helper.LookAtToPosition(GameController.Instance.shipController.transform.position, hand, 500);
            }, () => !isLockingTarget, null, 0.01f));
        }, 0.4f);

        Helper.StartActionNotUseCorutines(() =>
        {
            isLockingTarget = false;
            posDownToPlayer = GameController.Instance.shipController.transform.position;
            // The strike lasts distance / speed, measured from the boss's centre and not from the
            // hand; for example 10 units at speedDownToPlayer 5 gives 2 s.
            float timeDown = Vector2.Distance(posDownToPlayer, transform.position) / speedDownToPlayer;
            rememberPotation = hand.transform.position;
            var rememberLocalPosition = hand.transform.localPosition;

            if (side == 1)
            {
                trailHand_Left.enabled = true;
            }
            else
            {
                trailHand_Right.enabled = true;
            }

            hand.transform.DOMove(posDownToPlayer, timeDown).OnComplete(() =>
            {
                // The return time is measured from the boss's centre to the saved hand position,
                // so it is usually short.
                float timeUp = Vector2.Distance(rememberPotation, transform.position) / speedDownToPlayer;
                trailHand_Left.enabled = false;
                trailHand_Right.enabled = false;
                hand.transform.DOMove(rememberPotation, timeUp).OnComplete(() =>
                {
                    isShooting = false;
                    isStopMove = false;
                    // The attack counts as finished only when the hand is back; then the rotation
                    // is eased back to zero over 0.5 s and the saved local position is restored.
                    ChangeStateAttack();
                    hand.transform.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, 0), 0.5f);
                    hand.transform.localPosition = rememberLocalPosition;
                    animatorController.SetTrigger("HandIn");
                });
            });
        }, timeLockTarget);
    }

    #region DIE

    /// <summary>
    /// Sets isDie and stops movement first; the boss is removed for good only when
    /// FXExploisionSpawn ends. It counts toward the kill mission only if it was not spawned by
    /// another enemy.
    /// </summary>
    protected override void Die()
    {
        isDie = true;
        
        GameController.Instance.RemoveEnemy(this);
        GameController.Instance.uiController.topUIPanel.ShowScore(score);
        GameController.Instance.AddCoin(coin);
        isStopMove = true;
        PlaySoundDestroy();

        if (!isSpawnByEnemy)
        {
            GameController.Instance.data.numEnemyDie++;
            GameController.Instance.uiController.uiMissionIngame.ShowMission(TypeUIMission.Kill_All_Enemy,
                GameController.Instance.data.numEnemyDie);
        }

        StartCoroutine(FXExploisionSpawn());
    }

    /// <summary>
    /// Both effects are detached from the boss so they stay where they are, the second starting 0.7
    /// s after the first. After another 1.5 s the camera shakes and RemoveEnemy is called with
    /// true. StopAllCoroutines then also ends any other coroutine still running on this component,
    /// such as the hand aiming loop.
    /// </summary>
    public IEnumerator FXExploisionSpawn()
    {
        bigExplosion_Fx.SetActive(true);
        bigExplosion_Fx.transform.parent = null;
        yield return new WaitForSeconds(.7f);
        holyExplosion_Fx.transform.parent = null;
        holyExplosion_Fx.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        EventManager.Instance.Raise(shakingCamera);
        GameController.Instance.RemoveEnemy(this, true);
        StopAllCoroutines();
    }

    #endregion
}
