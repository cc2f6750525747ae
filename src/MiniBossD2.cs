/*
 * Drives a mini-boss that rises from below the screen, then wanders and cycles through seven
 * attack patterns. Move lifts the boss until it passes halfCenter.y, turns on its colliders and
 * primes the shot timer, then heads for random points. Shoot waits timeDelayShoot seconds and
 * dispatches on the current entry of allAtateAttack. Each attack re-schedules itself turn by turn
 * through Helper delayed actions or tween callbacks, and its closing turn clears isShooting and
 * calls ChangeStateAttack so the next pattern can start. The isDie flag set in Die stops these
 * chains, and ResetInfo returns every laser, bomb, warning and effect object to its hidden,
 * parented starting state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


public class MiniBossD2 : BossAttackSequen
{
    /// <summary>
    /// Attack ids stored as ints in allAtateAttack; SetUpStateAttack adds them in this order and
    /// Shoot compares the current entry against these values.
    /// </summary>
    public enum StateAttack
    {
        TwoLaserAttack = 0,
        CircleBulletAttack = 1,
        RiceBulletAttack = 2,
        LightTrailAttack = 3,
        ShazamAttack = 4,
        BombLockDirection = 5,
        LaserHeadAttack = 6,
    }

    /// <summary>
    /// Phase read by Move: MoveAppear rises until past halfCenter.y, and MoveRandom wanders between
    /// random points.
    /// </summary>
    private enum StateMove
    {
        MoveAppear = 0,
        MoveRandom = 1,
        None = 2,
    }

    /// <summary>
    /// Lerp rate used to slide the boss toward the ship's x while the head laser is out.
    /// </summary>
    [SerializeField] private float speedFollowPlayer = 5f;
    //Start Move
    private StateMove stateMove;
    /// <summary>
    /// World point at the bottom centre of the screen, three pixels below its edge, where InitInfor
    /// places the boss so it rises into view.
    /// </summary>
    private Vector3 posBotScreen;
    private Vector3 middleScreen;
    public Animator animator;


    [Header("Body")] public Collider2D boxBody;
    /// <summary>
    /// Set during the light-trail attack; its tracking loop moves the boss only while this holds.
    /// </summary>
    private bool followPlayer;
    [Header("Two laser State")] public GameObject laserLeft;
    public GameObject laserRight;
    public List<LaserSpider> listObjLaze;
    /// <summary>
    /// True from the end of a laser's one-second charge until its beams switch off; the aim loop in
    /// TwoLaserAttackState stops turning the lasers while it holds, so a live beam does not sweep.
    /// </summary>
    private bool isLaserning;
    [Header("Head Laser")] public Animator laserHead;
    public Collider2D boxLaser;

    public MultiBulletController bulletFollowControllers;

    /// <summary>
    /// Used in pairs by BombLockDirectionTurn: turn n takes elements 2n and 2n+1, so its four turns
    /// read eight lines here and eight bombs in booms.
    /// </summary>
    public LineRenderer[] warnings;
    public BombSkillD2[] booms;
    /// <summary>
    /// Distance per second each bomb travels along its warning line once the target is locked.
    /// </summary>
    [SerializeField] private float speedBoom;
    /// <summary>
    /// Target markers indexed by bomb turn, so the four turns read four of them.
    /// </summary>
    public GameObject[] warningObj;

    [Header("====== EFFECT FX ======")] public GameObject bigExplosion_Fx;
    public GameObject holyExplosion_Fx;

    private EventShakingCamera shakingCamera = new EventShakingCamera();
    #region INFO ATTACK

    [Header("Attack Config")]
    [SerializeField] private float timeDelayShoot = 3f;
    [SerializeField] private float timeLifeLaser = 2f;
    /// <summary>
    /// Compared with an int turn counter, so a fractional value rounds the shot count up; 2.5 lets
    /// turns 0, 1 and 2 fire, giving three shots.
    /// </summary>
    [SerializeField] private float numTurnShootLaser = 3;
    [SerializeField] private float timeDelayShootLaser = 1;
    [SerializeField] private float damageTwoLaser = 5f;
    [Header("Circle Follow")]
    [SerializeField] private int numTurnShootbulletCircle = 5;
    [SerializeField] private BulletController[] bulletCircleFollowControllers;
    [SerializeField] private float damageBulletCircleFollow = 10f;
    [SerializeField] private float speedBulletCircleFollow = 5f;
    [SerializeField] private float timeFollowBulletCircle = 1f;
    //Rice bullet
    [Header("Rice Bullet")]
    [SerializeField] private int numTurnShootbulletRice = 20;
    [SerializeField] private BulletController bulletRiceController;
    [SerializeField] private float speedBulletRice = 5f;
    [SerializeField] private float damageBulletRice = 10f;
    //Lighting Trail
    [Header("Lighting Trail")]
    [SerializeField] private int numTurnLightingTrail = 5;
    [SerializeField] private MultiBulletController LightingController;
    [SerializeField] private float speedLighting = 5f;
    [SerializeField] private float damageLighting = 10f;
    [SerializeField] private float speedMoveFlowPlayerLaightTrail = 10f;
    //Shazam
    [Header("Shazam")]
    [SerializeField] private int numTurnBulletShazam = 3;
    [SerializeField] private float speedShazam = 5f;
    [SerializeField] private float damageShazam = 10f;
    [SerializeField] private float timeLifeShazam = 3f;
    [SerializeField] private float radiusShazamExplosinon = 2.5f;
    //Laser Head Attack
    [SerializeField] private int numTurnShootRocket = 3;
    [SerializeField] private float damageRocketFollow = 5f;
    [SerializeField] private float timeFollowRocket = 1.5f;
    [SerializeField] private float speedFollowRocket = 5f;
    //Two BombLockDirection
    [Header("Bomb Lock Direction")]
    [SerializeField] private float timeLock = 1f;
    [SerializeField] private float damageBoom = 0.1f;

    #endregion

    public override void Awake()
    {
        base.Awake();
        // Pixel x is Screen.width / 2 with integer division, and y of -3 sits just under the
        // bottom edge.
        posBotScreen = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width / 2, -3f));
        posBotScreen.z = 0;
        middleScreen = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
        middleScreen.z = 0;
    }

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        // Placed at the bottom point before ResetInfo so the appear phase always starts from below
        // the screen.
        transform.position = posBotScreen;
        ResetInfo();
        // Each laser hitbox is given damageTwoLaser once per wave setup.
        for (int i = 0; i < listObjLaze.Count; i++)
        {
            listObjLaze[i].Init(damageTwoLaser);
        }

        for (int i = 0; i < bulletCircleFollowControllers.Length; i++)
        {
            bulletCircleFollowControllers[i].InitBullet(this, false);
            bulletCircleFollowControllers[i].bullet.SetDamage(damageBulletCircleFollow);
            // Follow time is written onto the BulletBase3 of m_bulletPrefab, not onto a spawned
            // bullet.
            bulletCircleFollowControllers[i].bullet.m_bulletPrefab.GetComponent<BulletBase3>().timeFollow =
                timeFollowBulletCircle;
            bulletCircleFollowControllers[i].bullet.m_bulletSpeed = speedBulletCircleFollow;
        }

        bulletRiceController.InitBullet(this, false);
        bulletRiceController.bullet.SetDamage(damageBulletRice);
        bulletRiceController.bullet.m_bulletSpeed = speedBulletRice;
        LightingController.InitBullet(this, false);
        for (int i = 0; i < LightingController.listWave.Count; i++)
        {
            LightingController.listWave[i].m_bulletSpeed = speedLighting;
            LightingController.listWave[i].SetDamage(damageLighting);
        }

        bulletFollowControllers.InitBullet(this, false);
        for (int i = 0; i < bulletFollowControllers.listWave.Count; i++)
        {
            bulletFollowControllers.listWave[i].SetDamage(damageRocketFollow);
            bulletFollowControllers.listWave[i].m_bulletPrefab.GetComponent<BulletBase3>().timeFollow = timeFollowRocket;
            bulletFollowControllers.listWave[i].m_bulletSpeed = speedFollowRocket;
        }
    }

    /// <summary>
    /// Puts the boss back into its entry state: appear phase, untouchable, idle, and every attack
    /// object hidden and re-parented to the boss.
    /// </summary>
    private void ResetInfo()
    {
        stateMove = StateMove.MoveAppear;
        // Both colliders stay off with isStartTakeDamage false until Move finishes the appear
        // phase, so the boss cannot be hit while rising.
        boxBody.enabled = false;
        col.enabled = false;

        isShooting = false;
        isStartTakeDamage = false;

        followPlayer = false;
        isStopMove = false;
        //Two Laser State
        laserLeft.transform.GetChild(0).gameObject.SetActive(false);
        laserRight.transform.GetChild(0).gameObject.SetActive(false);
        laserLeft.transform.GetChild(1).gameObject.SetActive(false);
        laserRight.transform.GetChild(1).gameObject.SetActive(false);
        for (int i = 0; i < listObjLaze.Count; i++)
        {
            listObjLaze[i].ActiveBox(false);
        }

        isLaserning = false;
        laserHead.gameObject.SetActive(false);
        boxLaser.enabled = false;
        for (int i = 0; i < warningObj.Length; i++)
        {
            warningObj[i].SetActive(false);
            // BombLockDirectionState detaches these markers, so they are brought back under the
            // boss here.
            warningObj[i].transform.parent = transform;
        }

        for (int i = 0; i < booms.Length; i++)
        {
            booms[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < warnings.Length; i++)
        {
            warnings[i].gameObject.SetActive(false);
        }

        tmpTimeShot = 0;

        // Explosion_Fx
        bigExplosion_Fx.SetActive(false);
        // FXExploisionSpawn detaches both effects; they are re-attached at fixed local offsets so
        // the next death plays them at the same spots on the body.
        bigExplosion_Fx.transform.parent = transform;
        bigExplosion_Fx.transform.localPosition = new Vector3(-0.25f, 1.09f, 0f);
        holyExplosion_Fx.SetActive(false);
        holyExplosion_Fx.transform.parent = transform;
        holyExplosion_Fx.transform.localPosition = new Vector3(2.66f, -3.28f, 0f);
    }
    /// <summary>
    /// Registers all seven attacks in enum order; the order of allAtateAttack is the order indexed
    /// by currentStateAttack.
    /// </summary>
    protected override void SetUpStateAttack()
    {
        base.SetUpStateAttack();
        allAtateAttack.Add((int) StateAttack.TwoLaserAttack);
        allAtateAttack.Add((int) StateAttack.CircleBulletAttack);
        allAtateAttack.Add((int) StateAttack.RiceBulletAttack);
        allAtateAttack.Add((int) StateAttack.LightTrailAttack);
        allAtateAttack.Add((int) StateAttack.ShazamAttack);
        allAtateAttack.Add((int) StateAttack.BombLockDirection);
        allAtateAttack.Add((int) StateAttack.LaserHeadAttack);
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
                // Once the boss is above halfCenter.y it becomes hittable and switches to random
                // wandering.
                if (halfCenter.y < transform.position.y)
                {
                    boxBody.enabled = true;
                    col.enabled = true;

                    // Priming tmpTimeShot with timeDelayShoot means the first increment in Shoot
                    // pushes it past the threshold, so the first attack starts at once instead of
                    // after a full delay.
                    tmpTimeShot = timeDelayShoot;

                    stateMove = StateMove.MoveRandom;
                    isStartTakeDamage = true;
                    return;
                }

                // Rises at five times the normal move speed.
                transform.Translate(Vector3.up * moveSpeed * 5 * Time.deltaTime);
                break;
            case StateMove.MoveRandom:
                // A new random target is picked once the boss is within 0.5 units of the current
                // one.
                if (Vector2.Distance(transform.position, destinationMove) < 0.5f)
                {
                    destinationMove = GetPositionRandom();
                }

                transform.position = Vector3.MoveTowards(transform.position, destinationMove,
                    moveSpeed * Time.deltaTime);
                break;
        }
    }

    #region SHOOT
    /// <summary>
    /// Counts up to timeDelayShoot, then starts the attack at currentStateAttack; isShooting stays
    /// true until that attack's chain finishes.
    /// </summary>
    protected override void Shoot()
    {
        if (!IsCanShoot())
        {
            return;
        }

        base.Shoot();
        tmpTimeShot += Time.deltaTime;
        if (tmpTimeShot > (timeDelayShoot))
        {
            tmpTimeShot = 0;
            isShooting = true;
            // Each branch starts turn 0 of one attack; the attack itself advances
            // currentStateAttack when done.
            if (allAtateAttack[currentStateAttack] == (int) StateAttack.BombLockDirection)
            {
                BombLockDirectionTurn(0, 0);
            }
            else
            if (allAtateAttack[currentStateAttack] == (int) StateAttack.CircleBulletAttack)
            {
                CircleBulletAttackState(0);
            }
            else if (allAtateAttack[currentStateAttack] == (int) StateAttack.LaserHeadAttack)
            {
                // The head laser begins with a body rotation, which then starts
                // LaserHeadAttackState.
                RotationBoss();
            }
            else if (allAtateAttack[currentStateAttack] == (int) StateAttack.LightTrailAttack)
            {
                LightTrailAttackState(0);
            }
            else if (allAtateAttack[currentStateAttack] == (int) StateAttack.RiceBulletAttack)
            {
                RiceBulletState(0);
            }
            else if (allAtateAttack[currentStateAttack] == (int) StateAttack.ShazamAttack)
            {
                // Random.Range with ints excludes the upper bound, so each Shazam round has 3, 4
                // or 5 shots.
                numTurnBulletShazam = UnityEngine.Random.Range(3, 6);
                ShazamAttack(0);
            }
            else if (allAtateAttack[currentStateAttack] == (int) StateAttack.TwoLaserAttack)
            {
                TwoLaserAttackState(0);
            }
        }
    }

    /// <summary>
    /// One turn charges for 1 second, goes live 0.25 seconds later, fires for timeLifeLaser, then
    /// waits timeDelayShootLaser; with defaults that is 4.25 seconds per turn and about 12.75
    /// seconds for three turns.
    /// </summary>
    private void TwoLaserAttackState(int turn)
    {
        if (turn >= numTurnShootLaser || isDie)
        {
            isShooting = false;
            ChangeStateAttack();
            return;
        }

        // Only the first turn starts the aim loop, which points the two lasers at the ship with
        // offsets of 30 and -30 until isShooting turns false, then rotates both back to zero over
        // 0.5 seconds.
        if (turn == 0)
        {
            StartCoroutine(Helper.StartThread(() =>
            {
                if (isLaserning == false)
                {
                    Helper.LookAtToPositionAngleDetal(Singleton<GameController>.Instance.shipController.gameObject
                        .transform.position,
                        laserLeft, 30, 20f);
                    Helper.LookAtToPositionAngleDetal(Singleton<GameController>.Instance.shipController.gameObject
                        .transform.position,
                        laserRight, -30, 20f);
                }
            }, () => { return isShooting == false; }, () =>
            {
                laserLeft.transform.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, 0), 0.5f);
                laserRight.transform.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, 0), 0.5f);
            }, 0.01f));
        }

        // The first child is shown while charging and swapped for the second child when the beams
        // go live.
        laserLeft.transform.GetChild(0).gameObject.SetActive(true);
        laserRight.transform.GetChild(0).gameObject.SetActive(true);
        turn += 1;
        float actionTime = 1f;
        StartCoroutine(Helper.StartAction(() =>
        {
            float timw_Time = 0.25f;
            // isLaserning is set 0.25 seconds before the beams turn on, so the aim freezes just
            // before the hitboxes activate.
            isLaserning = true;
            Helper.StartActionNotUseCorutines(() =>
            {
                // Stops the swap if the boss died during the charge.
                if (isDie) return;
                laserLeft.transform.GetChild(0).gameObject.SetActive(false);
                laserRight.transform.GetChild(0).gameObject.SetActive(false);
                laserLeft.transform.GetChild(1).gameObject.SetActive(true);
                laserRight.transform.GetChild(1).gameObject.SetActive(true);
                for (int i = 0; i < listObjLaze.Count; i++)
                {
                    listObjLaze[i].ActiveBox(true);
                }

                Helper.StartActionNotUseCorutines(() =>
                {
                    laserLeft.transform.GetChild(1).gameObject.SetActive(false);
                    laserRight.transform.GetChild(1).gameObject.SetActive(false);
                    isLaserning = false;
                    for (int i = 0; i < listObjLaze.Count; i++)
                    {
                        listObjLaze[i].ActiveBox(false);
                    }

                    // The next turn is scheduled only after the beams are off, so turns never
                    // overlap.
                    Helper.StartActionNotUseCorutines(() => { TwoLaserAttackState(turn); }, timeDelayShootLaser);
                }, timeLifeLaser);
            }, timw_Time);
        }, actionTime));
    }

    /// <summary>
    /// Every 0.5 seconds fires the first two circle controllers, so the array needs at least two
    /// entries; five turns take about 2.5 seconds.
    /// </summary>
    private void CircleBulletAttackState(int turn)
    {
        // Checking isDie stops the chain after death, as in the other attacks.
        if (turn >= numTurnShootbulletCircle || isDie)
        {
            isShooting = false;
            ChangeStateAttack();
            return;
        }

        animator.SetTrigger("SpinAlert");
        bulletCircleFollowControllers[0].Shoot();
        bulletCircleFollowControllers[1].Shoot();
        turn += 1;
        Helper.StartActionNotUseCorutines(() => { CircleBulletAttackState(turn); }, 0.5f);
    }

    /// <summary>
    /// No fixed delay between shots: each turn starts when the previous 0.05-second slide
    /// completes, so 20 turns last about one second.
    /// </summary>
    private void RiceBulletState(int turn)
    {
        if (turn >= numTurnShootbulletRice || isDie)
        {
            isShooting = false;
            // Recentres the emitter after its random slides.
            bulletRiceController.transform.localPosition = Vector3.zero;
            ChangeStateAttack();
            return;
        }

        animator.SetTrigger("PincerAtatck");
        turn += 1;

        // Random.Range with ints gives a local x from -20 to 19.
        bulletRiceController.transform.DOLocalMoveX(UnityEngine.Random.Range(-20, 20), 0.05f)
            .OnComplete(() =>
            {
                bulletRiceController.Shoot();
                RiceBulletState(turn);
            });
    }

    private void LightTrailAttackState(int turn)
    {
        // Returns on death without clearing isShooting or isStopMove; Die sets both itself.
        if (isDie)
        {
            return;
        }

        if (turn >= numTurnLightingTrail)
        {
            isShooting = false;
            // Hands movement back to Move, which was halted on turn 0.
            isStopMove = false;
            ChangeStateAttack();
            return;
        }

        followPlayer = true;
        if (turn == 0)
        {
            // isStopMove halts Move so the tracking loop alone positions the boss during this
            // attack.
            isStopMove = true;
            StartCoroutine(Helper.StartThread(() =>
            {
                if (followPlayer)
                {
                    Vector3 pos = Vector3.zero;
                    // Falls back to x = 0 when the ship is missing or inactive.
                    float destinationX = Singleton<GameController>.Instance.shipController != null &&
                                         Singleton<GameController>.Instance.shipController.gameObject.activeInHierarchy
                        ? Singleton<GameController>.Instance.shipController.transform.position.x
                        : 0;
                    // Lerp closes a share of the gap each tick: boss at 0, ship at 5, speed 10 and
                    // deltaTime 0.02 give a factor of 0.2 and a new x of 1.
                    pos.x = Mathf.Lerp(transform.position.x, destinationX,
                        speedMoveFlowPlayerLaightTrail * Time.deltaTime);
                    // Clamped between the side markers so tracking cannot carry the boss off
                    // screen.
                    if (pos.x < Singleton<GameManager>.Instance.tranSideLeft.position.x)
                    {
                        pos.x = Singleton<GameManager>.Instance.tranSideLeft.position.x;
                    }

                    if (pos.x > Singleton<GameManager>.Instance.tranSideRight.position.x)
                    {
                        pos.x = Singleton<GameManager>.Instance.tranSideRight.position.x;
                    }

                    pos.y = transform.position.y;
                    pos.z = transform.position.z;
                    transform.position = pos;
                }
            }, () => { return isShooting == false || isDie; }, null, 0.01f));
        }

        animator.SetTrigger("BodyAttack");
        animator.SetTrigger("FrontGunAttack");
        turn += 1;
        LightingController.Shoot();
        // One lighting volley per second until numTurnLightingTrail is reached.
        Helper.StartActionNotUseCorutines(() => { LightTrailAttackState(turn); }, 1f);
    }

    /// <summary>
    /// Spawns one pooled Shazam bullet per second at a random spot, for the count drawn in Shoot.
    /// </summary>
    public void ShazamAttack(int turn)
    {
        if (turn >= numTurnBulletShazam || isDie)
        {
            isShooting = false;
            ChangeStateAttack();
            return;
        }

        animator.SetTrigger("BodyAttack");
        turn += 1;
        Vector3 posInstance = Vector3.zero;
        // Random spot between 10% and 90% of the screen width and 15% and 60% of its height,
        // converted to world units.
        float randomX = UnityEngine.Random.Range(
            Camera.main.ScreenToWorldPoint(new Vector2(0.1f * Screen.width, 0)).x,
            Camera.main.ScreenToWorldPoint(new Vector2(0.9f * Screen.width, 0)).x);
        float randomY = UnityEngine.Random.Range(
            Camera.main.ScreenToWorldPoint(new Vector2(0, 0.15f * Screen.height)).y,
            Camera.main.ScreenToWorldPoint(new Vector2(0, 0.6f * Screen.height)).y);
        posInstance.x = randomX;
        posInstance.y = randomY;
        BulletShazamD2 bullet =
            Singleton<GameController>.Instance.poolController.GetPoolBulletShazamD2(posInstance, "BulletShazamD2");
        bullet.Init(damageShazam, timeLifeShazam, speedShazam, radiusShazamExplosinon);
        Helper.StartActionNotUseCorutines(() => { ShazamAttack(turn); }, 1f);
    }

    /// <summary>
    /// Turns the body half a circle either way over 2 seconds, then shows the head laser, enables
    /// its hitbox 0.7 seconds later, starts the rocket turns and slides the boss toward the ship's
    /// x until isShooting turns false.
    /// </summary>
    private void RotationBoss()
    {
        // Ten equally likely values, five of them even, so each direction has a one-in-two chance.
        float turn = UnityEngine.Random.Range(0, 10) % 2 == 0 ? 180 : -180;
        boxBody.gameObject.transform.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, turn), 2f)
            .OnComplete(() =>
            {
                laserHead.gameObject.SetActive(true);
                Helper.StartActionNotUseCorutines(() => { boxLaser.enabled = true; }, 0.7f);
                LaserHeadAttackState(0);
                StartCoroutine(Helper.StartThread(() =>
                {
                    Vector3 pos = Vector3.zero;
                    pos.x = Mathf.Lerp(transform.position.x,
                        Singleton<GameController>.Instance.shipController.transform.position.x,
                        speedFollowPlayer * Time.deltaTime);
                    pos.y = transform.position.y;
                    pos.z = transform.position.z;
                    transform.position = pos;
                }, () => { return isShooting == false; }, null, 0.01f));
            });
    }

    /// <summary>
    /// Fires the follow rockets once a second; after the last turn it ends the laser, hides it 0.5
    /// seconds later and turns the body back.
    /// </summary>
    private void LaserHeadAttackState(int turn)
    {
        if (turn >= numTurnShootRocket || isDie)
        {
            laserHead.SetTrigger("LaserEnd");
            Helper.StartActionNotUseCorutines(() => { laserHead.gameObject.SetActive(false); }, 0.5f);
            boxLaser.enabled = false;
            // isShooting is cleared only after the 2-second turn back, so the next attack cannot
            // start mid-rotation.
            boxBody.gameObject.transform.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, 0), 2f).OnComplete(() =>
                {
                    isShooting = false;
                    isStopMove = false;
                    ChangeStateAttack();
                }
            );
            return;
        }

        turn += 1;
        animator.SetTrigger("ShootGunSmallBack");
        animator.SetTrigger("ShootGunBack");
        bulletFollowControllers.Shoot();
        Helper.StartActionNotUseCorutines(() => { LaserHeadAttackState(turn); }, 1f);
    }

    /// <summary>
    /// Launches four bomb pairs: turn 0 uses index 0, turn 1 index 2, turn 2 index 4 and turn 3
    /// index 6, each with warningObj[turn].
    /// </summary>
    private void BombLockDirectionTurn(int turn, int index)
    {
        UnityEngine.Events.UnityAction actionEnd = null;

        // The call scheduled after turn 3 arrives with turn 4 and ends here.
        if (turn > 3)
        {
            return;
        }

        // Only the fourth pair carries actionEnd, so the attack ends when both of that pair's
        // bombs have exploded.
        if (turn == 3)
        {
            actionEnd = () =>
            {
                ChangeStateAttack();
                isShooting = false;
                for (int i = 0; i < warningObj.Length; i++)
                {
                    warningObj[i].SetActive(false);
                    warningObj[i].transform.parent = transform;
                }

                for (int i = 0; i < booms.Length; i++)
                {
                    booms[i].gameObject.SetActive(false);
                }

                for (int i = 0; i < warnings.Length; i++)
                {
                    warnings[i].gameObject.SetActive(false);
                }
            };
        }

        BombLockDirectionState(warnings[index], warnings[index + 1], booms[index], booms[index + 1],
            warningObj[turn], actionEnd);
        turn += 1;
        index += 2;
        // With the default timeLock of 1 the delay is zero, so the next pair starts at once.
        Helper.StartActionNotUseCorutines(() => { BombLockDirectionTurn(turn, index); }, timeLock - 1);
    }

    /// <summary>
    /// Draws two warning lines that track the ship for timeLock seconds, then freezes the target
    /// and drives both bombs along their lines until each explodes near it, running actionEnd once
    /// both have.
    /// </summary>
    private void BombLockDirectionState(LineRenderer warningL, LineRenderer warningR, BombSkillD2 boomL,
        BombSkillD2 boomR, GameObject warningObj, UnityEngine.Events.UnityAction actionEnd = null)
    {
        float timer = 0;
        Vector3 posLock = Vector3.zero;
        warningL.gameObject.SetActive(true);
        warningR.gameObject.SetActive(true);
        boomL.transform.parent = warningL.transform;
        boomL.transform.localPosition = Vector3.zero;
        boomR.transform.parent = warningR.transform;
        boomR.transform.localPosition = Vector3.zero;
        boomL.gameObject.SetActive(false);
        boomR.gameObject.SetActive(false);
        float distanceL = 0;
        float distanceR = 0;
        // Initial target; refreshed every tick until the lock.
        posLock = Singleton<GameController>.Instance.shipController.gameObject.transform.position;
        // Detached so the marker stays at the world target while the boss keeps moving.
        warningObj.transform.parent = null;
        // Both lines start with zero length at their own origins.
        warningL.SetPosition(0, warningL.gameObject.transform.position);
        warningR.SetPosition(0, warningR.gameObject.transform.position);
        warningL.SetPosition(1, warningL.gameObject.transform.position);
        warningR.SetPosition(1, warningR.gameObject.transform.position);
        StartCoroutine(Helper.StartThread(() =>
        {
            timer += Time.deltaTime;
            // While tracking, each line is drawn to the previous tick's target and then the target
            // is refreshed to the ship.
            if (timer < timeLock)
            {
                warningL.SetPosition(0, warningL.gameObject.transform.position);
                warningR.SetPosition(0, warningR.gameObject.transform.position);
                warningL.SetPosition(1, posLock);
                warningR.SetPosition(1, posLock);
                // Explosion flags are cleared while tracking so the later check needs both bombs
                // to explode after the lock.
                boomL.isExprosion = false;
                boomR.isExprosion = false;
                posLock = Singleton<GameController>.Instance.shipController.gameObject.transform.position;
                return;
            }

            // posLock is no longer updated past this point, so it is the frozen target.
            warningObj.transform.position = posLock;
            warningObj.SetActive(true);
            warningL.SetPosition(0, warningL.gameObject.transform.position);
            warningR.SetPosition(0, warningR.gameObject.transform.position);
            warningL.SetPosition(1, posLock);
            warningR.SetPosition(1, posLock);
            // boomL is inactive only on the first tick after the lock, so the trigger fires once
            // per pair.
            if (!boomL.gameObject.activeInHierarchy)
            {
                
                animator.SetTrigger("SpinAlert");
            }

            boomL.transform.parent = null;
            boomR.transform.parent = null;
            boomL.gameObject.SetActive(true);
            boomR.gameObject.SetActive(true);
            // The bomb advances speedBoom * deltaTime along the line each tick: with the target 5
            // units away, speedBoom 10 and deltaTime 0.02, it gains 0.2 a tick and comes within
            // 0.4 after 23 ticks.
            distanceL = Vector2.Distance(warningL.GetPosition(0), boomL.transform.position) +
                        speedBoom * Time.deltaTime;
            Vector3 posBoomL = Helper.GetPointDistanceFromObject(distanceL,
                (posLock - warningL.transform.position).normalized, warningL.GetPosition(0));
            boomL.transform.position = posBoomL;
            distanceR = Vector2.Distance(warningR.GetPosition(0), boomR.transform.position) +
                        speedBoom * Time.deltaTime;
            Vector3 posBoomR = Helper.GetPointDistanceFromObject(distanceR,
                (posLock - warningR.transform.position).normalized, warningR.GetPosition(0));
            boomR.transform.position = posBoomR;
            // Explodes once within 0.4 units of the locked target.
            if (Vector2.Distance(boomL.transform.position, posLock) < 0.4f)
            {
                boomL.Exloision(damageBoom);
            }

            if (Vector2.Distance(boomR.transform.position, posLock) < 0.4f)
            {
                boomR.Exloision(damageBoom);
            }

            // With both exploded, the pair is hidden, the bombs are parked at (1000, 1000), the
            // lines collapse, the marker returns under the boss and actionEnd runs.
            if (boomL.isExprosion && boomR.isExprosion)
            {
                warningL.gameObject.SetActive(false);
                warningR.gameObject.SetActive(false);
                boomL.gameObject.SetActive(false);
                boomR.gameObject.SetActive(false);
                boomL.transform.position = 1000 * (Vector2.one);
                boomR.transform.position = 1000 * (Vector2.one);
                warningL.SetPosition(0, warningL.gameObject.transform.position);
                warningR.SetPosition(0, warningR.gameObject.transform.position);
                warningL.SetPosition(1, warningL.gameObject.transform.position);
                warningR.SetPosition(1, warningR.gameObject.transform.position);
                warningObj.SetActive(false);
                warningObj.transform.parent = transform;
                if (actionEnd != null)
                {
                    actionEnd();
                }
            }
        }, () => { return isShooting == false; }, null, 0.01f));
    }

    #endregion

    #region DIE
    /// <summary>
    /// Marks the boss dead, awards score and coins, halts movement and shooting, counts the kill
    /// and clears bomb visuals before the death effects play.
    /// </summary>
    protected override void Die()
    {
        isDie = true;
        Singleton<GameController>.Instance.RemoveEnemy(this, false);
        Singleton<GameController>.Instance.uiController.topUIPanel.ShowScore(score);
        Singleton<GameController>.Instance.AddCoin(coin);
        isStopMove = true;
        isShooting = false;
        PlaySoundDestroy();
        // Only bosses not spawned by another enemy count toward the kill mission.
        if (isSpawnByEnemy == false)
        {
            Singleton<GameController>.Instance.data.numEnemyDie += 1;
            Singleton<GameController>.Instance.uiController.uiMissionIngame.ShowMission(TypeUIMission.Kill_All_Enemy,
                Singleton<GameController>.Instance.data.numEnemyDie);
        }

        // Bomb objects may be detached mid-attack, so they are hidden and re-parented here.
        for (int i = 0; i < warningObj.Length; i++)
        {
            warningObj[i].SetActive(false);
            warningObj[i].transform.parent = transform;
        }

        for (int i = 0; i < booms.Length; i++)
        {
            booms[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < warnings.Length; i++)
        {
            warnings[i].gameObject.SetActive(false);
        }

        StartCoroutine(FXExploisionSpawn());
    }

    public IEnumerator FXExploisionSpawn()
    {
        bigExplosion_Fx.SetActive(true);
        // Detached so the explosion stays where the boss died.
        bigExplosion_Fx.transform.parent = null;
        yield return new WaitForSeconds(0.7f);
        holyExplosion_Fx.transform.parent = null;
        holyExplosion_Fx.SetActive(true);
        // Play shaking cam
        yield return new WaitForSeconds(0.75f);
        EventManager.Instance.Raise(shakingCamera);
        // Removal with true happens only after both effects and the camera shake.
        Singleton<GameController>.Instance.RemoveEnemy(this, true);
        // Stops the StartThread loops the attacks started on this component.
        StopAllCoroutines();
    }

    #endregion
}
