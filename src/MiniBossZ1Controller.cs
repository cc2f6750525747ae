/*
 * Drives a segmented mini-boss whose head follows a cycle of spline paths while each tail segment
 * eases toward the one in front of it. Before the fight, InitInfor runs ResetInfo, parents every
 * piece under a holder object and starts the first path. After that, UpdateEnemy runs each frame
 * and calls MoveTail and Shoot. Shoot runs three independent timers: tail eddy and dart volleys,
 * side-gun volleys, and the head fan or laser. Each timer starts a coroutine and holds a busy flag
 * that the coroutine clears when it ends. When the head dies, numElementLife reaches zero, the
 * next path keeps it on screen, and finishing that path sets off the chained explosions and
 * removal.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class MiniBossZ1Controller : EnemyMoveStraight
{
    public enum StateAnimation
    {
        Idle, ToothsIdle, Spin, Attack
    }

    [Space(50)]
    [Header("====== OBJECT ELEMENT ======")]
    public GameObject bodys;
    public GameObject tail;
    public GameObject hpBars;
    public Animator animHead;
    [SerializeField]
    GameObject shadowParentZ1;
    CircleCollider2D boxHead;
    bool isOnPathDie = false;

    /// <summary>
    /// Path indexes used once every element is dead: if the current path is not one of them, entry
    /// 1 is used when the head is at x &gt;= 0 and entry 0 otherwise, so at least two entries are
    /// needed.
    /// </summary>
    [SerializeField]
    int[] indexPathInScreen;

    bool bossIsOver = false;

    public Collider2D myCol;
    Rigidbody2D rigid;

    [Tooltip("Biến chứa dữ liệu đường đi")]
    public LevelController paths;
    [Tooltip("Khoảng cách ngắn nhất giữa các đuôi")]
    public float spaceTail;

    SplineAnimatorChangePath splineAnimatorChangePath;

    /// <summary>
    /// Set to the segment count in InitInfor and lowered once per ElementDie call; at zero the
    /// colliders turn off and NextpathSetUp switches to the final path.
    /// </summary>
    int numElementLife;
    [Tooltip("Các điểm nổ cuối cùng")]
    public Transform[] PosExploisions;
    GameObject bossZ1;
    [HideInInspector]
    public bool headIsPauseMove;
    [Tooltip("Khoảng cách giữa 2 lần bắn các loạt đạn")]
    public float timeAttackPartTals;
    float tmpTimeAttackPartTails = 0;
    /// <summary>
    /// Selects the tail volley pattern in AttackTails: 1 puts eddies on even indexes and darts on
    /// odd ones, 2 swaps them, and the value cycles 1, 2, 1.
    /// </summary>
    int currentGunShoot = 0;
    bool isShootingPartTails = false;

    [Tooltip("Các thân bắn đạn xoáy và phi tiêu")]
    public List<BulletController> bulletEddyController;
    [Space(50)]
    [Header("====== BODY ATTACK CONFIG ======")]
    public List<PartMiniBossZ1> partTails = new List<PartMiniBossZ1>();
    [Tooltip("Khoảng cách thời gian bắn giữa các thân")]
    public float timeSpaceShootPartTails = 1f;

    [Tooltip("Khoảng thời gian giữa 2 loạt đạn của các súng thân Boss")]
    public float timeDelayShootTailHands = 1f;

    float tmpTimeShootTailHands = 0f;
    int randomShootTailHands = 0;
    [Tooltip("Khoảng cách bắn giữa 2 cặp súng trong 1 phase bắn")]
    public float timeSpaceShootTailHands = 1f;
    bool isShootingTailHand = false;

    [Space(50)]
    [Header("====== HAND BODY ATTACK CONFIG ======")]
    public List<PartMiniBossZ1> partTailsHasGun = new List<PartMiniBossZ1>();

    [Space(50)]
    [Header("====== HEAD ATTACK ======")]
    [Tooltip("Khoảng cách bắn giữa 2 lần bắn ở Đầu")]
    public float timeDelayShootHead = 3f;
    float tmpTimeShootHead = 0f;
    int randomShootHead = 0;
    [Space(5)]
    [Header("====== Attack Bullet Fan======")]
    [Tooltip("Thời gian bắn đạn rẻ quạt")]
    public float durationShootAEBullet4 = 5f;
    bool isShootingHead = false;

    public BulletController bulletControllerAEBullet4;
    [Header("====== Attack Laser Warning======")]
    public GameObject[] lasers;
    public MultiBulletController laserController;
    [Tooltip("Thời gan nhắm mục tiêu")]
    public float timeLockTarget;

    [Space(50)]
    [Header("====== CONFIG BULLET======")]
    [Tooltip("Damage của đạn tỏa xoáy")]
    public float damageBulletEddy = 5f;
    [Space(1)]
    [Tooltip("Damage đạn phi tiêu")]
    public float damageBulletSword = 5f;
    [Tooltip("Thời gian đuổi mục tiêu của đạn Phi tiêu")]
    public float timeFolowTargetBulletSword = 1.5f;
    [Space(1)]
    [Tooltip("Damage đạn bắn theo mục tiêu của súng 2 bên thân")]
    public float damageBulletWithTarget = 5f;

    [Tooltip("Damage đạn giật của súng 2 bên thân")]

    public float damageBulletTankT1 = 5f;
    [Space(1)]
    [Tooltip("Damage đạn rẻ quạt ở Đầu")]
    public float damageBulletFand = 5f;

    [Tooltip("Damage đạn Laser cảnh báo ở đầu")]
    public float damageBulletLaserWarning = 5f;

    [Space(1)]
    [Tooltip("Damage đạn tên lửa đuổi ở Đuôi")]
    public float damageBulletRocketFolowInLastTail = 5f;
    [Tooltip("Thời gian đuổi mục tiêu của đạn tên lửa ở Đuôi")]
    public float timeFolowTRocketInLastTail = 1.5f;

    [Space(50)]
    [Header("====== FX CONFIG ======")]
    public GameObject break_FX;
    public GameObject headEnegry_FX;
    public GameObject explosionHead_FX;
    public GameObject holy_FX;

    /// <summary>
    /// Path tween over the current waypoints; it stays paused and is only sampled through
    /// PathGetPoint, while tweener below does the actual moving.
    /// </summary>
    Tween t;
    int currentIndexPath;
    Tweener tweener;
    EventShakingCamera shakingCamera = new EventShakingCamera();

    [Tooltip("Tốc độ di chuyển của Head")]
    public float speed = 1;
    [Tooltip("Khoảng cách giữa các đuôi")]
    public float minDistance = 0.25f;
    [Tooltip("Tốc độ quay của đuôi")]
    public float rotationSpeed = 50;
    /// <summary>
    /// Segment renderers in chain order: index 0 is the head, and MoveTail, SetUpShadow and
    /// FXAllExploisionSpawn only act on indexes 1 and up, each following the one before it.
    /// </summary>
    [Space(50)]
    [Header("====== TAILS MOVE CONFIG ======")]
    public List<LineRenderer> tails = new List<LineRenderer>();
    #region BATTLE
    /// <summary>
    /// Restores pooled state for a new spawn: it builds the holder object once, pulls the hp bar,
    /// bodies and tail back under this transform, re-enables the colliders and renderers on
    /// segments 1 and up, resets the FX and clears every timer and busy flag.
    /// </summary>
    public void ResetInfo()
    {
        if (bossZ1 == null)
        {
            bossZ1 = new GameObject();
            bossZ1.name = "Mini Boss Z1";
        }
        bossZ1.SetActive(true);
        this.transform.parent = null;
        hpBars.transform.parent = this.transform;
        bodys.transform.parent = this.transform;
        tail.transform.parent = this.transform;
        // Cached here because SetActiveCol, called just below, writes rigid.bodyType.
        if(rigid == null)
        {
            rigid = GetComponent<Rigidbody2D>();
        }
        SetActiveCol(true);
        for (int i = 1; i < tails.Count; i++)
        {
            tails[i].GetComponent<PartMiniBossZ1>().SetActiveCol(true);

        }
        for (int i = tails.Count - 1; i >= 1; i--)
        {
            tails[i].transform.Find("Animation Body").gameObject.GetComponent<MeshRenderer>().enabled = true;
            tails[i].GetComponent<LineRenderer>().enabled = true;
        }
        break_FX.SetActive(false);
        headEnegry_FX.SetActive(true);
        explosionHead_FX.SetActive(false);
        holy_FX.SetActive(false);
        holy_FX.transform.parent = this.transform;
        holy_FX.transform.localPosition = Vector3.zero;
        currentIndexPath = 0;
        isShootingPartTails = false;
        isShootingTailHand = false;
        isShootingHead = false;
        isDie = false;
        isOnPathDie = false;
        bossIsOver = false;
        currentGunShoot = 0;
        isShootingPartTails = false;
        randomShootTailHands = 0;
        isShootingTailHand = false;
        randomShootHead = 0;
        headIsPauseMove = false;
        tmpTimeAttackPartTails = 0;
        tmpTimeShootTailHands = 0;
        tmpTimeShootHead = 0;

        // Layers 0 to 2 at full weight and layer 3 at zero. Layer 3 is the one the head attack
        // coroutines raise to 1 and StopAttackHead drops back to 0.
        animHead.SetLayerWeight(0, 1);
        animHead.SetLayerWeight(1, 1);
        animHead.SetLayerWeight(2, 1);
        animHead.SetLayerWeight(3, 0);
        animHead.SetBool("IsStopAttack", false);
    }
    /// <summary>
    /// base.InitInfor runs before ResetInfo, and ResetInfo first parents everything to this
    /// transform. The lines below then reverse that, so the holder ends up owning the boss, hp bar,
    /// bodies and tail, and disabling it in ExploisionHead hides them all at once.
    /// </summary>
    public override void InitInfor(InfoWave infoWave)
    {
        //InitInfo
        base.InitInfor(infoWave);

        ResetInfo();

        //Parent ship to target
        hpBars.transform.parent = bossZ1.transform;
        bodys.transform.parent = bossZ1.transform;
        tail.transform.parent = bossZ1.transform;
        this.transform.parent = bossZ1.transform;

        //InitInfo Part Animator
        for (int i = 0; i < partTails.Count; i++)
        {
            partTails[i].InitInfor(infoWave);
            partTails[i].InitPartEnemy(this);
        }
        //InitInfo Bullet
        for (int i = 0; i < bulletEddyController.Count; i++)
        {

            bulletEddyController[i].InitBullet(this, false);
            bulletEddyController[i].bullet.SetDamage(damageBulletEddy);
        }
        laserController.InitBullet(this, false);
        for (int i = 0; i < laserController.listWave.Count; i++)
        {
            laserController.listWave[i].SetDamage(damageBulletLaserWarning);
        }
        bulletControllerAEBullet4.InitBullet(this, false);
        bulletControllerAEBullet4.bullet.SetDamage(damageBulletFand);
        bulletControllerAEBullet4.gameObject.SetActive(false);

        // Overrides the 0 from ResetInfo, because AttackTails only fires for values 1 and 2.
        currentGunShoot = 1;
        numElementLife = tails.Count;
        InitPath();

        break_FX.SetActive(false);
        // Shadow links are set after a short delay; each segment's ShadowEffectZ1 is pointed at
        // the "Shadow" child of the segment in front of it.
        Invoke("SetUpShadow", 0.3f);
    }
    void SetUpShadow()
    {
        for (int i = 1; i < tails.Count; i++)
        {
            tails[i].GetComponent<ShadowEffectZ1>().conncetObject = tails[i - 1].transform.Find("Shadow").gameObject;
        }
    }
    /// <summary>
    /// Adds a SplineAnimatorChangePath only when no spline animator exists yet, so a reused boss
    /// keeps its component and splineAnimator always refers to it.
    /// </summary>
    void InitPath()
    {
        if (splineAnimator == null)
        {

            splineAnimatorChangePath = gameObject.AddComponent<SplineAnimatorChangePath>();
        }
        splineAnimator = splineAnimatorChangePath;
        MoveHead();
    }
    /// <summary>
    /// Tail follow comes first so segments chase the head's last position, then attacks; the boss
    /// is removed once it falls more than 2 units below the bottom screen bound.
    /// </summary>
    public override void UpdateEnemy(Vector3 dir)
    {
        MoveTail();
        Move(dir);
        Shoot();
        if(transform.position.y < GameManager .Instance .tranSideBottom.position .y - 2)
        {
            GameController.Instance.RemoveEnemy(this, true);

        }
    }

    /// <summary>
    /// Each branch counts up with Time.deltaTime only while its busy flag is false, so the wait to
    /// the next attack starts after the previous one finishes.
    /// </summary>
    protected override void Shoot()
    {
        //ATTACK BULLET EDDY AND FOLOW
        if (!isShootingPartTails)
        {

            tmpTimeAttackPartTails += Time.deltaTime;
            if (tmpTimeAttackPartTails >= timeAttackPartTals)
            {
                isShootingPartTails = true;
                tmpTimeAttackPartTails = 0f;

                StartCoroutine(AttackTails());
            }
        }

        //ATTACK BULLET FROM PART HAS GUN
        if (!isShootingTailHand)
        {

            tmpTimeShootTailHands += Time.deltaTime;
            if (tmpTimeShootTailHands >= timeDelayShootTailHands)
            {
                tmpTimeShootTailHands = 0;
                isShootingTailHand = true;
                // Range(0, 100) yields 0 to 99, so 51 of the 100 values run the Base3 volley and
                // 49 run the T1 volley.
                randomShootTailHands = UnityEngine.Random.Range(0, 100);
                if (randomShootTailHands <= 50)
                {
                    StartCoroutine(ShootHandTail_BulletBase3());
                }
                else
                {
                    StartCoroutine(ShootHandTail_BulletT1());
                }
            }
        }
        // Tail and side-gun attacks above keep running after the head dies; only the head attacks
        // stop here.
        if (isDie)
            return;
        //ATTACK BULLET ON MY HEAD
        if (!isShootingHead)
        {

            tmpTimeShootHead += Time.deltaTime;
            if (tmpTimeShootHead >= timeDelayShootHead)
            {
                randomShootHead = UnityEngine.Random.Range(1, 101);
                tmpTimeShootHead = 0;
                isShootingHead = true;
                if (randomShootHead <= 100)
                {
                    StartCoroutine(WaitToStopAEWave4());

                }
                else
                {
                    StartCoroutine(WaitToShootRocketLaser());

                }
            }
        }
        else
        {
            if (randomShootHead <= 100)
            {
                ShootAEWave4();
            }
            else
            {
                LaserLookAt(GameController.Instance.shipController.gameObject.transform.position);

            }
        }
    }

    /// <summary>
    /// Polls each frame until the FSM is back in its in-game state, then restarts the movement
    /// tween that MoveHead paused.
    /// </summary>
    public IEnumerator ResumeMove()
    {
        yield return new WaitUntil(() => GameController.Instance.fsmController.GameFSM.currentState == GameController.Instance.fsmController.inGameState);
        tweener.Play();

    }
    /// <summary>
    /// Samples the path by a 0 to 1 value over duration = spline length / moveSpeed, so a path 20
    /// units long at moveSpeed 4 takes 5 seconds. Finishing the path starts NextpathSetUp.
    /// </summary>
    void MoveHead()
    {



        Spline path = splineAnimatorChangePath.InitPath(paths.listPath[currentIndexPath].listPos); ;
        float duration = path.Length / moveSpeed;


        t = transform.DOPath(paths.listPath[currentIndexPath].listPos.ToArray(), duration, PathType.CatmullRom, PathMode.TopDown2D, 100);
        t.Pause();
        
        t.ForceInit();
        tweener = DOVirtual.Float(0, 1, duration, (v) =>
        {
            // When the game is not in action the tween pauses itself and a ResumeMove coroutine
            // waits to restart it, so the boss freezes mid-path rather than jumping ahead.
            if (!GameController.Instance.isActionIngame)
            {
                StartCoroutine(ResumeMove());
                tweener.Pause();
            }
            else
            {

            }

            Vector3 nextPos = t.PathGetPoint(v);
            //rotation
            if (!bossIsOver && GameController.Instance.isActionIngame)
            {

                Vector3 currentPos = transform.position;
                // The heading from the current to the next sample point plus 90 degrees turns the
                // sprite to face along the path; for example, moving straight right gives atan2 0
                // = 0, so the rotation is 90.
                float angle = Mathf.Atan2((nextPos.y - currentPos.y), nextPos.x - currentPos.x) * Mathf.Rad2Deg;

                rotationEnemy.transform.rotation = Quaternion.Euler(0, 0, angle + 90f);
                transform.position = nextPos;
            }

        }).OnComplete(() =>
        {
            StartCoroutine(NextpathSetUp());
        });
    }
    /// <summary>
    /// Hands the spline to each segment from 1 up, 0.55 seconds apart, so segments start one after
    /// another instead of together.
    /// </summary>
    IEnumerator SetUpMoveForTail(Spline path, WrapMode wrapMode)
    {
        for (int i = 1; i < tails.Count; i++)
        {
            yield return new WaitForSeconds(0.55f);
            tails[i].GetComponent<PartMiniBossZ1>().InitPathOveride(path, wrapMode, paths, this);

        }

    }

    /// <summary>
    /// Each segment i slerps toward segment i - 1 with a factor that grows with the gap: deltaTime
    /// 0.02, dist 1.5, minDistance 0.25 and speed 1 give T = 0.12, applied as 0.144.
    /// </summary>
    public void MoveTail()
    {
        if (bossIsOver)
        {
            return;
        }
        float lerpSpeed = speed;
        //smooth movement for all parts of the tail
        for (int i = 1; i < tails.Count; i++)
        {
            // get current and target transforms
            Transform currentPart = tails[i].transform;
            Transform destPart = tails[i - 1].transform;

            // check distance
            float dist = Vector3.Distance(destPart.position, currentPart.position);
            // if distance between dest and current transform is too big, move
            float spaceBtwTail = spaceTail;
            // The boss spacing is set here and raised for segment 1, but the movement checks below
            // only read spaceBtwTail.
            float spaceBtwBoss = spaceTail;
            Vector3 newpos = destPart.position;
            newpos.z = tails[0].transform.position.z;

            float T = Time.deltaTime * dist / minDistance * lerpSpeed;
            if (i == 1)
            {
                spaceBtwTail = spaceTail + 0.2f;
                spaceBtwBoss = spaceTail + 0.2f;
            }
            // While the head waits between paths, segment 1 needs a gap of spaceTail + 2.7 before
            // it moves, and the others need spaceTail, so the chain closes up behind the stopped
            // head. In motion the gaps are fixed at 1.2 and 1.1.
            if (headIsPauseMove)
            {
                if (i == 1)
                {
                    if (dist >= spaceBtwTail + 2.5f)
                    {
                        currentPart.position = Vector3.Slerp(currentPart.position, newpos, T * 1.2f);

                    }
                }
                else if (dist >= spaceBtwTail)
                {

                    currentPart.position = Vector3.Slerp(currentPart.position, newpos, T * 1.2f);
                }
            }
            else
            {
                if (i == 1)
                {
                    if (dist >= 1.2f)
                    {
                        currentPart.position = Vector3.Slerp(currentPart.position, newpos, T * 1.2f);

                    }
                }
                else if (dist >= 1.1f)
                {

                    currentPart.position = Vector3.Slerp(currentPart.position, newpos, T * 1.2f);
                }

            }


            // check rotation

            currentPart.rotation = Quaternion.Slerp(currentPart.rotation, destPart.rotation, rotationSpeed * Time.deltaTime);

            tails[i].sortingLayerName = "Enemy";
            tails[i].sortingOrder = -1;

            //current line
            tails[i].SetPosition(1, currentPart.transform.position);
            tails[i].SetPosition(0, destPart.transform.position);
        }
    }

    /// <summary>
    /// Empty on purpose for this enemy, because the head moves through the path tween in MoveHead
    /// and not through the straight move of the base class.
    /// </summary>
    protected override void Move(Vector3 dir)
    {
    }

    /// <summary>
    /// The one-second pause with headIsPauseMove set lets the tail catch up. If the previous path
    /// was the final one, it starts the explosions and ends without moving again.
    /// </summary>
    IEnumerator NextpathSetUp()
    {
        headIsPauseMove = true;
        yield return new WaitForSeconds(1f);
        if (isOnPathDie)
        {
            //break find paths cause off game
            bossIsOver = true;
            StartCoroutine(FXAllExploisionSpawn());
            yield break;
        }
        // While elements remain, paths are used in turn and wrap to 0 after the last. With none
        // left, one on-screen path is chosen and isOnPathDie is set, so the end of that path ends
        // the fight.
        if (numElementLife > 0)
        {
            currentIndexPath++;
            if (currentIndexPath >= paths.listPath.Count)
            {
                currentIndexPath = 0;

            }

        }
        else
        {
            bool testOnPos = false;
            for (int i = 0; i < indexPathInScreen.Length; i++)
            {
                if (currentIndexPath == indexPathInScreen[i])
                {
                    testOnPos = true;
                    break;

                }
            }
            if (!testOnPos)
            {
                if (transform.position.x >= 0)
                {
                    currentIndexPath = indexPathInScreen[1];
                }
                else
                {
                    currentIndexPath = indexPathInScreen[0];

                }

            }
            isOnPathDie = true;
        }
        headIsPauseMove = false;
        MoveHead();
    }
    /// <summary>
    /// Walks every tail gun in order, timeSpaceShootPartTails apart, waiting whenever the FSM
    /// leaves the in-game state, and then clears the busy flag so Shoot can restart its timer.
    /// </summary>
    public IEnumerator AttackTails()
    {
        if (currentGunShoot == 1)
        {
            for (int i = 0; i < bulletEddyController.Count; i++)
            {
                while (GameController.Instance.fsmController.GameFSM.currentState != GameController.Instance.fsmController.inGameState)
                {
                    yield return null;
                }
                if (i % 2 == 0)
                {
                    PartTailAttack_BulletEddy(i);
                }
                else
                {
                    PartTailAttack_DartsFolow(i);
                }
                yield return new WaitForSeconds(timeSpaceShootPartTails);
            }
        }
        else if (currentGunShoot == 2)
        {
            for (int i = 0; i < bulletEddyController.Count; i++)
            {
                while (GameController.Instance.fsmController.GameFSM.currentState != GameController.Instance.fsmController.inGameState)
                {
                    yield return null;
                }
                if (i % 2 == 0)
                {
                    PartTailAttack_DartsFolow(i);
                }
                else
                {
                    PartTailAttack_BulletEddy(i);
                }
                yield return new WaitForSeconds(timeSpaceShootPartTails);
            }

        }
        isShootingPartTails = false;
        currentGunShoot++;
        if (currentGunShoot > 2)
        {
            currentGunShoot = 1;
        }
    }

    /// <summary>
    /// Dead parts skip their shot. The spawn point is copied to the wave spawner before Shoot so
    /// the eddy comes from that gun's current position.
    /// </summary>
    void PartTailAttack_BulletEddy(int indexTail)
    {
        if (partTails[indexTail].isDie == true)
        {
            return;
        }
        WaveBulletEnemyBase6 bulletWaveEddySpawner = bulletEddyController[indexTail].bullet as WaveBulletEnemyBase6;
        bulletWaveEddySpawner.posShoot = bulletEddyController[indexTail].gameObject.transform.position;
        bulletEddyController[indexTail].Shoot();

    }

    /// <summary>
    /// Fires three pooled homing darts at 60, 180 and 300 degrees from straight down, each spawned
    /// 1 unit out from the gun in that direction, with the sword damage and follow time from this
    /// component.
    /// </summary>
    void PartTailAttack_DartsFolow(int indexTail)
    {
        for (int i = 0; i < 3; i++)
        {
            if (partTails[indexTail].isDie == true)
            {
                continue;
            }
            Vector3 posShoot = bulletEddyController[indexTail].gameObject.transform.position;
            BulletBigBoss4 bulletBigBoss4 = GameController.Instance.poolController.GetPoolBulletRocketFolow(posShoot, "DartsFolow");
            float angle = 60;
            if (i == 1)
            {
                angle = 180;
            }
            else if (i == 2)
            {
                angle = 300;
            }
            Vector3 directionShootFolowBoss = Helper.GetDirectionFromAngle(Vector2.down, angle, posShoot);
            bulletBigBoss4.SetUpInforBullet(damageBulletSword, timeFolowTargetBulletSword, 0);
            bulletBigBoss4.Init(Helper.GetPointDistanceFromObject(1, directionShootFolowBoss.normalized, posShoot), GameController.Instance.shipController.gameObject, false);
        }

    }

    /// <summary>
    /// Collects up to four non-null gun parts, passes the array through Helper.DisruptiveArray,
    /// then fires the living ones one at a time, timeSpaceShootTailHands apart, pausing outside the
    /// in-game state.
    /// </summary>
    public IEnumerator ShootHandTail_BulletT1()
    {
        PartMiniBossZ1[] tmpPartTails = new PartMiniBossZ1[4];
        int index = 0;
        for (int i = 0; i < partTailsHasGun.Count; i++)
        {
            if (partTailsHasGun[i] == null)
            {
                continue;
            }
            tmpPartTails[index] = partTailsHasGun[i];
            index++;
        }
        tmpPartTails = Helper.DisruptiveArray(tmpPartTails) as PartMiniBossZ1[];
        for (int i = 0; i < tmpPartTails.Length; i++)
        {
            if (tmpPartTails[i] == null)
            {
                continue;
            }
            if (tmpPartTails[i].isDie == true)
            {
                continue;
            }
            while (GameController.Instance.fsmController.GameFSM.currentState != GameController.Instance.fsmController.inGameState)
            {
                yield return null;
            }
            tmpPartTails[i].ShootBulletT1();
            yield return new WaitForSeconds(timeSpaceShootTailHands);
        }
        isShootingTailHand = false;
    }
    /// <summary>
    /// Same selection and pacing as ShootHandTail_BulletT1, but each part's Base3 volley runs as
    /// its own coroutine, so volleys can overlap when they outlast the spacing.
    /// </summary>
    public IEnumerator ShootHandTail_BulletBase3()
    {
        PartMiniBossZ1[] tmpPartTails = new PartMiniBossZ1[4];
        int index = 0;
        for (int i = 0; i < partTailsHasGun.Count; i++)
        {
            if (partTailsHasGun[i] == null)
            {
                continue;
            }
            tmpPartTails[index] = partTailsHasGun[i];
            index++;
        }
        tmpPartTails = Helper.DisruptiveArray(tmpPartTails) as PartMiniBossZ1[];
        for (int i = 0; i < tmpPartTails.Length; i++)
        {
            if (tmpPartTails[i] == null)
            {
                continue;
            }
            if (tmpPartTails[i].isDie == true)
            {
                continue;
            }
            while (GameController.Instance.fsmController.GameFSM.currentState != GameController.Instance.fsmController.inGameState)
            {
                yield return null;
            }
            StartCoroutine(tmpPartTails[i].ShootBulletBase3());
            yield return new WaitForSeconds(timeSpaceShootTailHands);
        }
        isShootingTailHand = false;
    }

    /// <summary>
    /// Converts the head segment's z rotation into the fan's center angle per quadrant: z = 45
    /// gives 225, z = 135 gives 225, z = 200 gives 20 and z = 300 gives 120. When z is exactly 0,
    /// no branch matches and the previous angle stays.
    /// </summary>
    public void ShootAEWave4()
    {
        WaveAE4 bulletPool = bulletControllerAEBullet4.bullet as WaveAE4;
        float z = tails[0].transform.eulerAngles.z;

        if (z > 270 && z < 360)
        {
            bulletPool.m_waveCenterAngle = z - 180;
        }
        if (z > 0 && z < 90)
        {
            bulletPool.m_waveCenterAngle = 180 + z;
        }
        if (z > 180 && z < 270)
        {
            bulletPool.m_waveCenterAngle = z - 180;
        }
        if (z > 90 && z < 180)
        {
            bulletPool.m_waveCenterAngle = 360 - z;
        }
        if (z == 90)
        {
            bulletPool.m_waveCenterAngle = 270;
        }
        if (z == 180)
        {
            bulletPool.m_waveCenterAngle = 0;
        }
        if (z == 270)
        {
            bulletPool.m_waveCenterAngle = 90;
        }
        if (z == 360)
        {
            bulletPool.m_waveCenterAngle = 180;
        }

        bulletControllerAEBullet4.gameObject.SetActive(true);
        bulletControllerAEBullet4.Shoot();
    }
    /// <summary>
    /// Keeps the fan attack going for durationShootAEBullet4 seconds, while Shoot calls
    /// ShootAEWave4 each frame, then hides the emitter, clears the busy flag and signals the
    /// animator to stop.
    /// </summary>
    public IEnumerator WaitToStopAEWave4()
    {
        animHead.SetLayerWeight(3, 1f);

        animHead.SetBool("IsStopAttack", false);
        yield return new WaitForSeconds(durationShootAEBullet4);

        isShootingHead = false;
        bulletControllerAEBullet4.gameObject.SetActive(false);
        animHead.SetBool("IsStopAttack", true);
    }
    /// <summary>
    /// Shows each laser's warning child, waits timeLockTarget while Shoot aims the lasers at the
    /// ship, then fires. If the head died during the wait, it does not fire and isShootingHead
    /// stays set.
    /// </summary>
    public IEnumerator WaitToShootRocketLaser()
    {
        if (!isDie)
        {

            for (int i = 0; i < lasers.Length; i++)
            {
                lasers[i].transform.GetChild(0).gameObject.SetActive(true);

            }
        }
        animHead.SetLayerWeight(3, 1f);
        animHead.SetBool("IsStopAttack", false);

        yield return new WaitForSeconds(timeLockTarget);
        if (!isDie)
        {
            laserController.Shoot();

            for (int i = 0; i < lasers.Length; i++)
            {
                lasers[i].transform.GetChild(0).gameObject.SetActive(false);

            }
            isShootingHead = false;
        }
        animHead.SetBool("IsStopAttack", true);
    }
    public void StopAttackHead()
    {
        animHead.SetLayerWeight(3, 0);

    }
    /// <summary>
    /// Turns each laser toward the target with Atan2 plus 90 degrees. Quaternion.Slerp clamps its
    /// factor to 1, and deltaTime * 500 passes 1 at any frame time over 2 ms, so the lasers snap to
    /// the target.
    /// </summary>
    public void LaserLookAt(Vector3 target)
    {
        for (int i = 0; i < lasers.Length; i++)
        {

            float dirX = target.x - lasers[i].transform.position.x;
            float dirY = target.y - lasers[i].transform.position.y;

            float angle = Mathf.Atan2(dirY, dirX) * Mathf.Rad2Deg + 90;
            Quaternion rot = Quaternion.AngleAxis(angle, Vector3.forward);
            lasers[i].transform.rotation = Quaternion.Slerp(lasers[i].transform.rotation, rot, Time.deltaTime * 500);
        }
    }
    /// <summary>
    /// Once dead, the head ignores further hits, which keeps Die from running a second time.
    /// </summary>
    public override void HP(float atk, bool _isDamagePerSecond = false, object obj = null)
    {
        if (isDie)
            return;
        base.HP(atk, _isDamagePerSecond, obj);

    }
    /// <summary>
    /// Pays out score and coins, counts the head as one lost element and shuts off head FX, fan,
    /// laser warnings, collider and hp bar. The boss stays on its path until NextpathSetUp starts
    /// the explosions.
    /// </summary>
    protected override void Die()
    {
        isDie = true;
        GameController.Instance.uiController.topUIPanel.ShowScore(score);

        GameController.Instance.AddCoin(coin);
        PlaySoundDestroy();
        ElementDie();
        headEnegry_FX.SetActive(false);
        explosionHead_FX.SetActive(true);
        bulletControllerAEBullet4.gameObject.SetActive(false);

        for (int i = 0; i < lasers.Length; i++)
        {
            lasers[i].transform.GetChild(0).gameObject.SetActive(false);
        }
        col.enabled = false;

        g_Hp.SetActive(false);
        break_FX.SetActive(true);
    }
    /// <summary>
    /// At zero remaining elements it stops the spline animator and turns off the colliders of the
    /// head and every segment from 1 up, so nothing can be hit during the final path.
    /// </summary>
    public void ElementDie()
    {
        numElementLife--;
        if (numElementLife <= 0)
        {
            splineAnimatorChangePath.speed = 0;
            SetActiveCol(false);
            for (int i = 1; i < tails.Count; i++)
            {
                tails[i].GetComponent<PartMiniBossZ1>().SetActiveCol(false);
            }
        }
    }

    /// <summary>
    /// Turning the explosion FX off and then on restarts it. After 1.3 seconds of FX it counts the
    /// kill unless the boss was spawned by another enemy, shakes the camera, hides the holder and
    /// removes the enemy. StopAllCoroutines comes last because it would stop this coroutine too.
    /// </summary>
    public IEnumerator ExploisionHead()
    {
        explosionHead_FX.SetActive(false);

        explosionHead_FX.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        holy_FX.SetActive(true);
        yield return new WaitForSeconds(0.8f);
        if (isSpawnByEnemy == false)
        {

            GameController.Instance.data.numEnemyDie++;
            GameController.Instance.uiController.uiMissionIngame.ShowMission(TypeUIMission.Kill_All_Enemy, GameController.Instance.data.numEnemyDie);
        }
        EventManager.Instance.Raise(shakingCamera);
        bossZ1.SetActive(false);
        GameController.Instance.RemoveEnemy(this, true);
        StopAllCoroutines();
    }

    /// <summary>
    /// Blows up the segments from the last one back to index 1, 0.1 seconds apart, hiding each mesh
    /// and line. With six segments, that is five steps over 0.5 seconds before the head explosion
    /// starts.
    /// </summary>
    public IEnumerator FXAllExploisionSpawn()
    {
        for (int i = tails.Count - 1; i >= 1; i--)
        {

            tails[i].GetComponent<PartMiniBossZ1>().ReActiveExplosionHead_FX();

            tails[i].transform.Find("Animation Body").gameObject.GetComponent<MeshRenderer>().enabled = false;
            tails[i].GetComponent<LineRenderer>().enabled = false;
            yield return new WaitForSeconds(0.1f);

        }
        StartCoroutine(ExploisionHead());


    }
    /// <summary>
    /// Colliders off makes the body kinematic and colliders on makes it dynamic, so physics forces
    /// only act while the boss can be hit; rigid must already be set, which ResetInfo ensures.
    /// </summary>
    public void SetActiveCol(bool isActive)
    {
        col.enabled = isActive;
        myCol.enabled = isActive;
        if (isActive == false)
        {
            rigid.bodyType = RigidbodyType2D.Kinematic;
        }
        else
        {
            rigid.bodyType = RigidbodyType2D.Dynamic;

        }
    }
    #endregion
}
