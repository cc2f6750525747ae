/*
 * Drives a mini boss with four gun parts. It descends to just below mid-screen, then wanders
 * between random points while Shoot counts down timers for a middle gun, two small-gun shots and,
 * once at most two parts remain, a pair of rockets. InitInfor resets state, builds the percentage
 * ranges and rolls the first attacks. UpdateEnemy then calls AttackPart, which now and then orders
 * every live part to attack together. The body ignores damage until UpdateListGun has counted the
 * parts down to two, and death destroys the remaining parts and plays a timed explosion sequence
 * before removal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MiniBossG1Controller : BattleShip
{
    public enum StateAnimation
    {
        Idle_1,
        Idle_2,
        Attack_1,
        Laze,
        Attack_2
    }

    public enum StateMove
    {
        MoveAppear,
        MoveRandom
    }

    public enum TypeGun
    {
        MiddleGun,
        SmallGuns,
    }

    public enum TypeAttack
    {
        None,
        LaserMiddle,
        SoundWaveMiddle,
        C_GunSmall,
        X_GunSmall,
    }

    /// <summary>
    /// Starts as MoveAppear in InitInfor and switches to MoveRandom for good once the boss passes
    /// below halfCenter.
    /// </summary>
    [HideInInspector] public StateMove stateMove;

    /// <summary>
    /// Set by Die so Move does nothing after death, and cleared again by ResetInfo.
    /// </summary>
    private bool isStopMove;
    /// <summary>
    /// World point at the horizontal centre and 45 percent of screen height; only its y is read, as
    /// the line the boss must cross downward before it starts attacking.
    /// </summary>
    private Vector2 halfCenter;
    /// <summary>
    /// Current wander target, replaced by GetPositionRandom whenever the boss comes within 0.5
    /// units of it.
    /// </summary>
    private Vector2 destinationMove;

    public GameObject parentPool;

    //  ANIMATION
    public Animator Anim;

    public Collider2D colBoss;

    public Transform[] PosExploisions;

    /// <summary>
    /// Set when the entry descent ends; Shoot and AttackPart both return early until it is true, so
    /// the boss does not attack while appearing.
    /// </summary>
    [HideInInspector] public bool isStartTakeDamage;

    [Header("Laser")]
    #region ============= ENEMY ATTACK 1 MIDDLE GUN =============

    #region Laser

    [Header("====== State Attack Middle Gun ======")]

    [Tooltip("Phần trăm xuất hiện trạng thái Laser")]
    public float percentShootLaze_MiddleGun = 50;
    /// <summary>
    /// Roll range for the laser, filled by SetUpRegionPercent from the percentage above and tested
    /// by RandomStateAttack.
    /// </summary>
    private RegionPercent regionLaze_MiddleGun;

    [Tooltip("Thời gian giữa 2 lần bắn laze súng giữa")]
    public float timeDelayShootLaze_MiddleGun = 5f;

    #endregion

    [Header("Sound Wave")]

    #region Sound Wave

    [Tooltip("Phần trăm xuất hiện trạng thái Sound wave")]
    public float percentShootSoundWave_MiddleGun = 50;
    private RegionPercent regionSoundWave_MiddleGun;

    [Tooltip("Thời gian giữa 2 lần bắn Sound wave súng giữa")]
    public float timeDelayShootSoundWave_MiddleGun = 5f;

    [Tooltip("Tốc độ đạn Sound wave")]
    public float speedBulletSoundWave = 10;

    [Tooltip("Số loạt bắn Sound wave trong một đợt")]
    public int numShootSoundWave = 3;

    [Tooltip("Khoảng thời gian bắn các loạt Sound wave trong 1 đợt")]
    public float timeSpaceShotSoundWave = 1.5f;

    #endregion

    /// <summary>
    /// timeShootMiddleGun holds the delay of the currently chosen middle attack and
    /// tmpTimeShotMiddleGun counts up to it; isMiddleGunShooting freezes that count until the
    /// running attack clears it.
    /// </summary>
    [Space(3f)]
    private float timeShootMiddleGun = 0;
    private float tmpTimeShotMiddleGun = 0;
    private TypeAttack typeAttack_Middle;
    private bool isMiddleGunShooting;

    public Transform positionShootMiddleGun;

    public WaveBulletTowerS1 bulletSoundWave;

    #endregion

    #region ============= ENEMY ATTACK 2 SMALL GUNS =============

    #region Bullet C

    [Header("Bullet C")]

    [Tooltip("Phần trăm xuất hiện trạng thái C")]
    public float percentShootC_SmallGun = 50;
    private RegionPercent regionC_SmallGun;

    [Tooltip("Thời gian giữa 2 lần bắn đạn C")]
    public float timeDelayShootC_SmallGun = 5f;

    #endregion

    #region Bullet X

    [Header("Bullet X")]

    [Tooltip("Phần trăm xuất hiện trạng thái X")]
    public float percentShootX_SmallGun = 50;
    private RegionPercent regionX_SmallGun;

    [Tooltip("Thời gian giữa 2 lần bắn đạn X")]
    public float timeDelayShootX_SmallGun = 5f;

    #endregion

    /// <summary>
    /// Same scheme for the small guns: a delay picked by RandomStateAttack, a counter, and a busy
    /// flag that pauses the counter while ShootGunSmallType runs.
    /// </summary>
    [Space(3f)]
    private float timeShootSmallGun = 0;
    private float tmpTimeShotSmallGun = 0;
    private TypeAttack typeAttack_SmallGuns;
    private bool isSmallGunsShooting;

    [Header("====== State Attack Gun Small ======")]
    public Transform[] posShootSmallGun;

    #endregion

    #region ============= ENEMY ATTACK 3 ROCKETS =============

    [Header("====== State Attack Rockets ======")]

    [Tooltip("Thời gian giữa 2 rocket bắn ra")]
    public float timeSpaceShootRocket = 1;

    public MultiBulletController[] rockets;

    /// <summary>
    /// With the default of 0, Shoot starts a new rocket run on its first call after the previous
    /// run ends.
    /// </summary>
    [Tooltip("Thời gian giữa 2 lần bắn đạn Rocket ở thân khi 2 A.E chết")]
    public float timeShootRocket = 0;
    /// <summary>
    /// True while ShootRocket runs, so Shoot never starts a second rocket run on top of it.
    /// </summary>
    private bool isRocketsShooting;
    private float tmpTimeShotRocket = 0;
    #endregion

    #region ============= CONFIG SHOOT FOR PART =============

    [Header("====== Config for Part ======")]
    [Tooltip("Khoảng thời gian giữa 2 trạng tháo bắn Hàng rào laze và Random của Part")]
    public float timeDelayAttackPart = 3f;

    [Tooltip("Phần trăm xuất hiện trạng thái Hàng Rào")]
    public float percentLaserFence_Part = 50f;
    private RegionPercent regionLaserFence_Part;

    [Tooltip("Phần trăm xuất hiện trạng thái Khác Hàng Rào")]
    public float percentShootState_Part = 50;
    private RegionPercent regionShootState_Part;

    /// <summary>
    /// Counts up to timeDelayAttackPart between part rounds and only advances while isPartAtting is
    /// false.
    /// </summary>
    private float tmpTimeAttackPart = 0;
    [HideInInspector] public float percentRandomForPart;
    /// <summary>
    /// Zeroed when a part round starts; CheckAllPartDoneAttack waits for it to reach countGuns, and
    /// InitInfor sets it to countGuns so no round counts as running at start.
    /// </summary>
    [HideInInspector] public int numPartAttackDone;
    /// <summary>
    /// 0 selects the laser fence and 1 the other part attack; the value is passed to each part's
    /// StartAttack.
    /// </summary>
    [HideInInspector] public int typeAttackPart;

    // Số lượng part đã đứng ở vị trí tốt
    [HideInInspector] public int numPartDownInPosition;

    [HideInInspector] public int randomShootFirst;
    [HideInInspector] public bool isPartAtting;

    // Số lượng part còn sống
    [HideInInspector] public int numPartDownIsAlive;

    #endregion

    #region ============= BULLET CONFIG =============

    [Header("====== BULLET CONFIG ======")]

    [Tooltip("Damage đạn Laser dừng lại ở màn hình của súng giữa")]
    public float damageBulletLaserStop = 10f;
    [Tooltip("Thời gian dừng lại của Laser súng giữa")]
    public float timeStopLaser = 5f;

    [Space(1f)]
    [Tooltip("Damage của đạn sóng âm")]
    public float damageSoundWave = 10f;

    [Space(1f)]
    [Tooltip("Damage của đạn tách C")]
    public float damageBullet_C = 10f;

    [Space(1f)]
    [Tooltip("Damage của đạn tách X")]
    public float damageBullet_X = 10f;

    [Space(1f)]
    [Tooltip("Damage của đạn Rocket ở thân khi 2 A.E chết")]
    public float damageRocketWhenAEDie = 10f;

    [Space(1f)]
    [Tooltip("Damage của Laser Hàng Rào")]
    public float damageLaserFence = 10f;

    [Space(1f)]
    [Tooltip("Damage của Rocket Laser Warning của 2 A.E dưới")]
    public float damageLaserWarning = 10f;

    [Space(1f)]
    [Tooltip("Damage của đạn giật định hướng 2 lần")]
    public float damageBulletFolowDouble = 10f;

    [Tooltip("Thời gian rung của Bullet")]
    public float durationVibrate = 1f;
    #endregion

    #region ============= FX EFFECT =============
    [Header("====== FX EFFECt ======")]
    public GameObject middleGun_FX;
    public GameObject bigExplosion_Fx;
    public GameObject holyExplosion_Fx;
    /// <summary>
    /// Raised once on the EventManager near the end of the death sequence.
    /// </summary>
    private EventShakingCamera shakingCamera = new EventShakingCamera();
    #endregion

    /// <summary>
    /// Puts every flag, counter and timer back to its starting value and hides all effects;
    /// InitInfor calls it right after the base setup.
    /// </summary>
    public void ResetInfo()
    {
        isStopMove = false;
        isStartTakeDamage = false;
        isMiddleGunShooting = false;
        isSmallGunsShooting = false;
        isRocketsShooting = false;
        numPartAttackDone = 0;
        typeAttackPart = 0;
        numPartDownInPosition = 0;
        randomShootFirst = 0;
        isPartAtting = false;
        numPartDownIsAlive = 0;
        isDie = false;
        // Four gun parts at start; UpdateListGun counts this down, and the body becomes damageable
        // at two.
        countGuns = 4;

        tmpTimeShotMiddleGun = 0;
        tmpTimeShotSmallGun = 0;
        tmpTimeShotRocket = 0;
        tmpTimeAttackPart = 0;

        middleGun_FX.SetActive(false);
        bigExplosion_Fx.SetActive(false);
        holyExplosion_Fx.SetActive(false);

        // FXExploisionSpawn detaches this effect from the boss, so it has to be parented back and
        // repositioned here before the next use.
        holyExplosion_Fx.transform.parent = transform;
        holyExplosion_Fx.transform.localPosition = new Vector3(2.15f, -2.06f, 0f);

        // Layer indices come from the enum order: Idle_1 is 0, Idle_2 is 1, Attack_1 is 2 and
        // Attack_2 is 4. Only the base idle layer starts at full weight.
        Anim.SetLayerWeight((int)StateAnimation.Idle_1, 1);
        Anim.SetLayerWeight((int)StateAnimation.Idle_2, 0);
        Anim.SetLayerWeight((int)StateAnimation.Attack_1, 0);
        Anim.SetLayerWeight((int)StateAnimation.Attack_2, 0);

        Anim.SetBool("IsIdle2Played", false);
    }

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);

        // ResetInfo runs after the base call, so the values it sets are the ones that stand.
        ResetInfo();

        if (parentPool == null)
        {
            parentPool = new GameObject();
        }

        stateMove = StateMove.MoveAppear;

        // The regions must exist before the two RandomStateAttack calls below, which read them.
        SetUpRegionPercent();

        halfCenter = Camera.main.ScreenToWorldPoint(
            new Vector2(Screen.width / 2, 0.45f * Screen.height));

        bulletSoundWave.Init(this, false);
        bulletSoundWave.SetDamage(damageSoundWave);

        // Each rocket gets its first three waves set to the rocket damage, matching the three
        // volleys ShootRocket fires, so every entry needs at least three waves.
        for (int i = 0; i < rockets.Length; i++)
        {
            rockets[i].InitBullet(this);
            for (int j = 0; j < 3; j++)
            {
                rockets[i].listWave[j].SetDamage(damageRocketWhenAEDie);
            }
        }

        RandomStateAttack(TypeGun.MiddleGun);
        RandomStateAttack(TypeGun.SmallGuns);

        // Khởi tạo tất cả đã xong
        numPartAttackDone = countGuns;

        numPartDownIsAlive = 2;
        // The body collider stays off until UpdateListGun sees two or fewer parts left.
        colBoss.enabled = false;

        // Starting the part timer at its limit lets the first part round begin on the first
        // AttackPart call after the descent ends.
        tmpTimeAttackPart = timeDelayAttackPart;
    }

    /// <summary>
    /// Each pair of regions sits end to end on one scale, with the second starting where the first
    /// ends. With both percentages at 50 the laser covers rolls from 1 up to 50 and the sound wave
    /// above 50 up to 100.
    /// </summary>
    private void SetUpRegionPercent()
    {
        regionLaze_MiddleGun.startValue = 1;
        regionLaze_MiddleGun.endValue = percentShootLaze_MiddleGun;

        regionSoundWave_MiddleGun.startValue = regionLaze_MiddleGun.endValue;
        regionSoundWave_MiddleGun.endValue = regionSoundWave_MiddleGun.startValue + percentShootSoundWave_MiddleGun;

        regionC_SmallGun.startValue = 1f;
        regionC_SmallGun.endValue = percentShootC_SmallGun;

        regionX_SmallGun.startValue = regionC_SmallGun.endValue;
        regionX_SmallGun.endValue = regionX_SmallGun.startValue + percentShootX_SmallGun;

        regionLaserFence_Part.startValue = 1;
        regionLaserFence_Part.endValue = regionLaserFence_Part.startValue + percentLaserFence_Part;

        regionShootState_Part.startValue = regionLaserFence_Part.endValue;
        regionShootState_Part.endValue = regionShootState_Part.startValue + percentShootState_Part;
    }

    /// <summary>
    /// Converts screen fractions to world coordinates through the main camera. x falls between 25
    /// and 90 percent of screen width and y between 50 and 70 percent of screen height.
    /// </summary>
    private Vector2 GetPositionRandom()
    {
        float xPos = Random.Range(Camera.main.ScreenToWorldPoint(
            new Vector2(0.25f * Screen.width, 0)).x,
            Camera.main.ScreenToWorldPoint(new Vector2(0.9f * Screen.width, 0)).x);
        float yPos = Random.Range(Camera.main.ScreenToWorldPoint(
            new Vector2(0, Screen.height / 2)).y, Camera.main.ScreenToWorldPoint(
            new Vector2(0, 0.7f * Screen.height)).y);
        return new Vector2(xPos, yPos);
    }

    private void RandomStateAttack(TypeGun typeGun)
    {
        // With int arguments Random.Range returns 1 to 100 inclusive. With both middle-gun
        // percentages at 50, a roll of 50 picks the laser and 51 the sound wave, because the
        // second test is strict on its start. If the percentages sum to under 100, a roll above
        // both regions keeps the previous choice and delay.
        float random = Random.Range(1, 101);

        if (typeGun == TypeGun.MiddleGun)
        {
            if (random >= regionLaze_MiddleGun.startValue && random <= regionLaze_MiddleGun.endValue)
            {
                timeShootMiddleGun = timeDelayShootLaze_MiddleGun;
                typeAttack_Middle = TypeAttack.LaserMiddle;
            }
            if (random > regionSoundWave_MiddleGun.startValue && random <= regionSoundWave_MiddleGun.endValue)
            {
                timeShootMiddleGun = timeDelayShootSoundWave_MiddleGun;
                typeAttack_Middle = TypeAttack.SoundWaveMiddle;
            }
        }
        else if (typeGun == TypeGun.SmallGuns)
        {
            if (random >= regionC_SmallGun.startValue && random <= regionC_SmallGun.endValue)
            {
                timeShootSmallGun = timeDelayShootC_SmallGun;
                typeAttack_SmallGuns = TypeAttack.C_GunSmall;
            }

            if (random > regionX_SmallGun.startValue && random <= regionX_SmallGun.endValue)
            {
                timeShootSmallGun = timeDelayShootX_SmallGun;
                typeAttack_SmallGuns = TypeAttack.X_GunSmall;
            }
        }
    }

    /// <summary>
    /// Runs the base update and then AttackPart, so the part timer advances on every call.
    /// </summary>
    public override void UpdateEnemy(Vector3 dir)
    {
        base.UpdateEnemy(dir);

        AttackPart();
    }

    // Khi 1 trong 4 súng bị phá hủy thì cập nhật
    public override void UpdateListGun(PartEnemy gun)
    {
        // Each destroyed part takes its GetSubHp share off the body's hp.
        tmpListGuns.Remove(gun);
        countGuns--;
        hp -= gun.GetSubHp();
        DropItem();

        if (countGuns <= 2)
        {
            // At two or fewer parts the body becomes targetable, and hp is lifted to 1 if the
            // subtractions drove it to zero or below, so a later hit through HP still kills it.
            hp = hp <= 0 ? 1 : hp;
            ActiveCollider(true);
            colBoss.enabled = true;
        }
    }

    // Set các part trạng thái attack là false
    IEnumerator CheckAllPartDoneAttack()
    {
        // The condition is checked again each frame, and countGuns drops as parts are destroyed,
        // so losing a part mid-round can also end the wait.
        yield return new WaitUntil(() => numPartAttackDone >= countGuns);
        isPartAtting = false;
    }

    // Đưa các part ra vị trí bắt đầu tấn công
    public void AttackPart()
    {
        // Part rounds wait for the entry descent and stop once no parts remain.
        if (!isStartTakeDamage)
        {
            return;
        }

        if (countGuns <= 0)
        {
            return;
        }

        if (!isPartAtting)
        {
            tmpTimeAttackPart += Time.deltaTime;

            if (tmpTimeAttackPart >= timeDelayAttackPart)
            {
                isPartAtting = true;
                numPartAttackDone = 0;

                // Integer roll from 0 to 99. With both part percentages at 50, the fence region
                // spans 1 to 51 and the other 51 to 101, so a roll of 30 gives type 0 and a roll
                // of 70 gives type 1.
                percentRandomForPart = Random.Range(0, 100);
                if (percentRandomForPart > regionLaserFence_Part.startValue && percentRandomForPart <= regionLaserFence_Part.endValue)
                {
                    typeAttackPart = 0;
                }

                if (percentRandomForPart > regionShootState_Part.startValue && percentRandomForPart <= regionShootState_Part.endValue)
                {
                    typeAttackPart = 1;
                }

                // Vòng lặp để bắt đầu attack các súng
                for (int i = 0; i < listGuns.Count; i++)
                {
                    // listGuns is not trimmed here when parts die, so each entry is checked for hp
                    // and activity before it is told to attack.
                    if (listGuns[i].hp <= 0 
                        || !listGuns[i].gameObject.activeSelf)
                    {
                        continue;
                    }
                    // Each live entry must be a PartMiniBossG1; otherwise the as cast gives null
                    // and the StartAttack call throws.
                    PartMiniBossG1 part = listGuns[i] as PartMiniBossG1;
                    part.StartAttack(typeAttackPart);
                }

                // The timer resets only when a round starts, and it counts again only after
                // CheckAllPartDoneAttack clears isPartAtting.
                tmpTimeAttackPart = 0;
                StartCoroutine(CheckAllPartDoneAttack());
            }
        }
    }

    protected override void Move(Vector3 dir)
    {
        if (isStopMove)
        {
            return;
        }

        if (stateMove == StateMove.MoveAppear)
        {
            // The descent ends once the boss's y drops below halfCenter.y. From then on it wanders
            // and may attack, and the box of each part is switched on through ActiveBox.
            if (halfCenter.y > transform.position.y)
            {
                stateMove = StateMove.MoveRandom;
                destinationMove = GetPositionRandom();
                isStartTakeDamage = true;

                for (int i = 0; i < listGuns.Count; i++)
                {
                    listGuns[i].gameObject.GetComponent<PartMiniBossG1>().ActiveBox();
                }
            }

            else
            {
                transform.Translate(Vector3.down * moveSpeed * Time.deltaTime);
            }
        }

        else if (stateMove == StateMove.MoveRandom)
        {
            if (Vector2.Distance(transform.position, destinationMove) < 0.5f)
            {
                destinationMove = GetPositionRandom();
            }

            // MoveTowards never steps past the target, and each step is at most moveSpeed *
            // Time.deltaTime.
            transform.position = Vector3.MoveTowards(transform.position, destinationMove, moveSpeed * Time.deltaTime);
        }
    }

    protected override void Shoot()
    {
        if (!isStartTakeDamage
            || isDie)
        {
            return;
        }

        #region SHOOT MIDDLE GUN
        if (!isMiddleGunShooting)
        {
            tmpTimeShotMiddleGun += Time.deltaTime;
            // The charge effect appears 1.5 seconds before the shot: with a delay of 5 it shows
            // once the timer reaches 3.5. A delay under 1.5 shows it on the first frame.
            if (tmpTimeShotMiddleGun >= timeShootMiddleGun - 1.5f && !middleGun_FX.activeSelf)
            {
                middleGun_FX.SetActive(true);
            }

            if (tmpTimeShotMiddleGun >= timeShootMiddleGun)
            {
                tmpTimeShotMiddleGun = 0;
                // The flag stays set until the chosen attack finishes and calls RandomStateAttack,
                // so the next delay is rolled and counted only afterwards.
                isMiddleGunShooting = true;

                if (typeAttack_Middle == TypeAttack.LaserMiddle)
                {
                    ShootLazeMiddleGun();
                }

                else if (typeAttack_Middle == TypeAttack.SoundWaveMiddle)
                {
                    StartCoroutine(ShootSoundWaveMiddleGun());
                }
            }
        }
        #endregion

        #region SHOOT SMALL GUNS
        if (!isSmallGunsShooting)
        {
            tmpTimeShotSmallGun += Time.deltaTime;
            if (tmpTimeShotSmallGun >= timeShootSmallGun)
            {
                tmpTimeShotSmallGun = 0;
                // As with the middle gun, the next small-gun delay is counted only after
                // ShootGunSmallType finishes and rolls again.
                isSmallGunsShooting = true;

                if (typeAttack_SmallGuns == TypeAttack.C_GunSmall)
                {
                    StartCoroutine(ShootGunSmallType(TypeAttack.C_GunSmall));
                }
                else if (typeAttack_SmallGuns == TypeAttack.X_GunSmall)
                {
                    StartCoroutine(ShootGunSmallType(TypeAttack.X_GunSmall));
                }
            }
        }
        #endregion

        #region SHOOT ROCKETS
        // Rockets fire only after UpdateListGun has reduced countGuns to two or fewer.
        if (countGuns <= 2 && !isRocketsShooting)
        {
            tmpTimeShotRocket += Time.deltaTime;
            if (tmpTimeShotRocket >= timeShootRocket)
            {
                isRocketsShooting = true;
                tmpTimeShotRocket = 0;
                StartCoroutine(ShootRocket());
            }
        }
        #endregion
    }

    /// <summary>
    /// The laser fires in one step, so the busy flag is cleared, the next middle attack rolled and
    /// the charge effect hidden at once.
    /// </summary>
    public void ShootLazeMiddleGun()
    {
        LaserMiddleGunMiniBossG1 bullet = Singleton<GameController>.Instance.poolController.GetPoolLaserG1(positionShootMiddleGun.position);
        bullet.Init(Vector2.down);
        bullet.SetUpInfo(damageBulletLaserStop, timeStopLaser);

        isMiddleGunShooting = false;
        RandomStateAttack(TypeGun.MiddleGun);
        middleGun_FX.SetActive(false);
    }

    /// <summary>
    /// Fires numShootSoundWave waves timeSpaceShotSoundWave apart, and the wait also follows the
    /// last wave: with 3 waves at 1.5 seconds the gun is busy for 4.5 seconds. A death stops
    /// further waves.
    /// </summary>
    public IEnumerator ShootSoundWaveMiddleGun()
    {
        for (int i = 0; i < numShootSoundWave; i++)
        {
            if (isDie)
            {
                break;
            }
            // The same bulletSoundWave object is reused for every wave, with its speed and spawn
            // point set again before each Shot.
            bulletSoundWave.m_bulletSpeed = speedBulletSoundWave;
            bulletSoundWave.posSpawn = positionShootMiddleGun.transform.position;
            bulletSoundWave.Shot();
            yield return new WaitForSeconds(timeSpaceShotSoundWave);
        }

        isMiddleGunShooting = false;
        RandomStateAttack(TypeGun.MiddleGun);
        middleGun_FX.SetActive(false);
    }

    public IEnumerator ShootGunSmallType(TypeAttack type)
    {
        if (type == TypeAttack.C_GunSmall || type == TypeAttack.X_GunSmall)
        {
            // The reordered array from Helper.DisruptiveArray is stored back in the field, and the
            // first two entries then fire one second apart, so the array needs at least two
            // positions.
            posShootSmallGun = Helper.DisruptiveArray(posShootSmallGun) as Transform[];

            for (int i = 0; i < 2; i++)
            {
                
                if (isDie)
                {
                    break;
                }

                // The position name picks the animation layer and trigger, and PosShot1 and
                // PosShot2 share Gun_1_Shoot. Any other name plays no animation but still fires.
                if (posShootSmallGun[i].name == "PosShot1")
                {
                    Anim.SetLayerWeight((int)StateAnimation.Idle_1, 1);
                    Anim.SetTrigger("Gun_1_Shoot");
                }
                else if (posShootSmallGun[i].name == "PosShot2")
                {
                    Anim.SetLayerWeight((int)StateAnimation.Idle_1, 1);
                    Anim.SetTrigger("Gun_1_Shoot");
                }
                else if (posShootSmallGun[i].name == "PosShot3")
                {
                    Anim.SetLayerWeight((int)StateAnimation.Idle_2, 1);
                    Anim.SetTrigger("Gun_3_Shoot");
                }
                else if (posShootSmallGun[i].name == "PosShot4")
                {
                    Anim.SetLayerWeight((int)StateAnimation.Idle_2, 1);
                    Anim.SetTrigger("Gun_4_Shoot");
                }

                BulletGunSmallMiniBossG1 bullet = Singleton<GameController>.Instance.poolController.GetPoolBulletG1(posShootSmallGun[i].position);

                // The integer overload gives a distance of 4, 5 or 6.
                float distanceForSpawn = Random.Range(4, 7);

                // Đạn C
                if (type == TypeAttack.C_GunSmall)
                {
                    bullet.Init(Vector2.down, true, distanceForSpawn, BulletGunSmallMiniBossG1.TypeBullet.C, 0);
                    bullet.SetUpInfo(damageBullet_C);
                }

                // đạn X
                else if (type ==TypeAttack.X_GunSmall)
                {
                    bullet.Init(Vector2.down, true, distanceForSpawn, BulletGunSmallMiniBossG1.TypeBullet.X, 0);
                    bullet.SetUpInfo(damageBullet_X);
                }
                yield return new WaitForSeconds(1f);
            }
        }

        // Reached after both shots, after an early stop on death, or at once for a type other than
        // C or X.
        isSmallGunsShooting = false;
        RandomStateAttack(TypeGun.SmallGuns);
    }

    /// <summary>
    /// Sets the animator bool that ResetInfo clears back to false.
    /// </summary>
    public void GunIdle2Apeared()
    {
        Anim.SetBool("IsIdle2Played", true);
    }
    public override void HP(float atk, bool _isDamagePerSecond = false, object obj = null)
    {
        // The body ignores damage while more than two parts remain.
        if (countGuns > 2)
        {
            return;
        }

        if (hp <= 0 || !Singleton<GameController>.Instance.isActionIngame)
        {
            return;
        }
        // Each damage-over-time source is accepted once. An obj already in listOjbDPS is ignored,
        // a new one takes the first slot whose isDamagePerSecond flag is false, and if no slot is
        // free the hit is dropped.
        if (_isDamagePerSecond)
        {
            if (obj == null)
            {
                Debug.LogError("Bug DPS roi");
                return;
            }
            for (int i = 0; i < listOjbDPS.Length; i++)
            {
                if (obj.Equals(listOjbDPS[i]))
                {
                    return;
                }
            }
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
        hp -= atk;

        // Thanh máu của boss
        if (g_Hp != null)
        {
            if (!g_Hp.activeSelf)
            {
                g_Hp.SetActive(true);
            }
        }

        if (hp <= 0)
        {
            FXExploision();
            scaleHp.x = 0;
            Singleton<GameController>.Instance.comboController.SetCheckCombo(true);
            Singleton<GameController>.Instance.comboController.SetNumberEnemyDie(1);

            if (g_Hp != null)
            {
                if (g_Hp.activeSelf)
                {
                    g_Hp.SetActive(false);
                }
            }

            Die();
        }
        else
        {
            // Health bar fraction: hp 30 of hpMax 120 gives 0.25.
            scaleHp.x = hp / hpMax;
        }

        if (progressHp != null)
        {
            // A positive fraction under 0.1 is drawn as 0.1, so a nearly dead boss keeps a visible
            // bar, while 0 stays 0.
            if (scaleHp.x < 0.1f && scaleHp.x > 0)
            {
                scaleHp.x = 0.1f;
            }
            progressHp.localScale = scaleHp;
        }
        // DropItem runs on every accepted hit, the killing one included, as well as in
        // UpdateListGun.
        DropItem();
    }

    protected override void Die()
    {
        isDie = true;

        // This first RemoveEnemy call passes no second argument; FXExploisionSpawn calls it again
        // with true after the explosion sequence.
        Singleton<GameController>.Instance.RemoveEnemy(this);
        isStopMove = true;

        Singleton<GameController>.Instance.uiController.topUIPanel.ShowScore(this.score);
        Singleton<GameController>.Instance.AddCoin(coin);

        PlaySoundDestroy();

        if (!isSpawnByEnemy)
        {
            Singleton<GameController>.Instance.data.numEnemyDie++;
            Singleton<GameController>.Instance.uiController.uiMissionIngame.ShowMission(TypeUIMission.Kill_All_Enemy,
                Singleton<GameController>.Instance.data.numEnemyDie);
        }
        // Each part is dealt damage equal to its own hpMax.
        for (int i = 0; i < listGuns.Count; i++)
        {
            listGuns[i].HP(listGuns[i].hpMax);
        }
        StartCoroutine(FXExploisionSpawn());
    }

    public IEnumerator FXExploisionSpawn()
    {
        bigExplosion_Fx.SetActive(true);
        yield return new WaitForSeconds(0.8f);

        // Setting parent to null keeps the world position, so the explosion stays where the boss
        // is.
        holyExplosion_Fx.transform.parent = null;
        holyExplosion_Fx.SetActive(true);
        yield return new WaitForSeconds(0.8f);

        EventManager.Instance.Raise(shakingCamera);

        Singleton<GameController>.Instance.RemoveEnemy(this, true);
        // Ends every coroutine still running on this component, attack coroutines and
        // CheckAllPartDoneAttack included.
        StopAllCoroutines();
    }

    /// <summary>
    /// HP calls this on a kill, and it does nothing here, which leaves the effects to
    /// FXExploisionSpawn.
    /// </summary>
    public override void FXExploision()
    {
    }

    /// <summary>
    /// Fires wave i of the first two rockets together, three times, timeSpaceShootRocket apart, so
    /// rockets needs at least two entries. Clearing isRocketsShooting lets Shoot count down
    /// timeShootRocket again.
    /// </summary>
    public IEnumerator ShootRocket()
    {
        for (int i = 0; i < 3; i++)
        {
            rockets[0].listWave[i].Shot();
            rockets[1].listWave[i].Shot();
            yield return new WaitForSeconds(timeSpaceShootRocket);
        }
        isRocketsShooting = false;
    }
}
