/*
 * Runs a multi-phase boss: three "doors" of child enemies are cleared in turn, and the boss
 * attacks only after the third door is reached. Awake hooks death events to the door logic.
 * InitInfor resets state, registers every door enemy with GameController, reorders the laser
 * patterns and configures the weapons. Move brings the boss down, then makes it wander, and that
 * switch is what arms door 1. Door 1 deaths and door 2 tower deaths each start a tween that moves
 * the body down to the next door. Once currentDoor is 3, Shoot picks an attack; each attack chains
 * timed callbacks and ends by clearing isShooting and calling ChangeStateAttack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class BigBoss7 : BossAttackSequen
{
    /// <summary>
    /// Set to MoveAppear by ResetInfo and switched to MoveRandom once by Move; the door 1
    /// activation in ChangeDoor waits for that switch.
    /// </summary>
    private StateMove stateMove;
    /// <summary>
    /// Values are stored as ints in allAtateAttack and compared in Shoot, so the declared order
    /// fixes the numbers (LaserSquence = 0 through FiveSin = 4).
    /// </summary>
    enum StateAttack
    {
        LaserSquence, LaserHead, CircleBullet, RocketFollow, FiveSin
    }

    enum StateMove
    {
        MoveAppear, MoveRandom, None
    }

    [Header("Body")]
    public Collider2D boxBody;
    public GameObject body;
    public Animator animator;


    [Header("Doors")]
    public EnemyController[] enemysDoor_1;
    /// <summary>
    /// Counts EnemyBigBoss7Die events while currentDoor is 1; reaching enemysDoor_1.Length starts
    /// the move to door 2.
    /// </summary>
    int numEnemyDoor_1_Die;
    [HideInInspector]
    public bool isEnemyDoor_1_Attack;


    public EnemyController[] enemysDoor_2;
    int numEnemyDoor_2_Die;
    [HideInInspector]
    public bool isEnemyDoor_2_Attack;


    /// <summary>
    /// Initialised with a back-reference to this boss, and each one gets DieEvent when the boss
    /// dies.
    /// </summary>
    public EnemyBigBoss7Door2r5[] enemysDoor_2r5;


    public EnemyController[] enemysDoor_3;
    int numEnemyDoor_3_Die;
    [HideInInspector]
    public bool isEnemyDoor_3_Attack;


    /// <summary>
    /// Set to 1 in InitInfor; it becomes 2 or 3 only when the matching tween completes, so Shoot
    /// stays idle while the body is moving.
    /// </summary>
    int currentDoor;
    public override void Awake()
    {
        // Screen centre in world space; pointCT gets the same point with z forced to 0 and is used
        // as the centre for circle bullets.
        halfCenter = Camera.main.ScreenToWorldPoint(Screen.width * 0.5f * Vector2.right + Screen.height * 0.5f * Vector2.up);

        pointCT = Camera.main.ScreenToWorldPoint(Screen.width * 0.5f * Vector2.right + Screen.height * 0.5f * Vector2.up);
        pointCT.z = 0;

        // The sender is ignored, so every EnemyBigBoss7Die event counts as one door death for
        // whichever door is current.
        this.RegisterListener(EventID.EnemyBigBoss7Die, (sender) =>
        {
            EnemyDoorDie();
        });
        this.RegisterListener(EventID.TowerLaserBigDie, (sender) =>
        {
            CheckChangeStateLaserSmall_Door2();
        });
        this.RegisterListener(EventID.TowerLaserSmallDie, (sender) =>
        {
            StartCoroutine(CheckChangeStateFlyEnemys_Door2());
        });
    }

    /// <summary>
    /// Holds the laser pattern numbers 1 to 4 in play order; currentIndexSpawn points at the next
    /// one to run.
    /// </summary>
    private int[] laserSpawnIndex;
    private int currentIndexSpawn;
    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);

        // Runs before ChangeDoor(1) so that stateMove is MoveAppear again and door 1 arms only
        // after a fresh descent.
        ResetInfo();

        currentDoor = 1;
        // ChangeDoor(1) does not write currentDoor, so it is set just above.
        ChangeDoor(currentDoor);

        for (int i = 0; i < enemysDoor_1.Length; i++)
        {
            // Every entry of enemysDoor_1 and enemysDoor_2 must carry a TowerBigBoss7 component;
            // otherwise GetComponent returns null and the boss assignment throws. Adding each
            // entry to listEnemy lets GameController track it like any other enemy.
            this.enemysDoor_1[i].InitInfor(this.infoWave);
            this.enemysDoor_1[i].isSpawnByEnemy = true;
            this.enemysDoor_1[i].GetComponent<TowerBigBoss7>().boss = this;
            Singleton<GameController>.Instance.listEnemy.Add(this.enemysDoor_1[i]);
        }

        for (int i = 0; i < enemysDoor_2.Length; i++)
        {
            this.enemysDoor_2[i].InitInfor(this.infoWave);
            this.enemysDoor_2[i].isSpawnByEnemy = true;
            this.enemysDoor_2[i].GetComponent<TowerBigBoss7>().boss = this;
            // Entries without FlyEnemyBoss7 count as towers and get their hitbox right away; the
            // cast expects those entries to be TowerBigBoss7 itself. Fly enemies stay inactive
            // until CheckChangeStateFlyEnemys_Door2 calls EventAppear.
            if (enemysDoor_2[i].GetComponent<FlyEnemyBoss7>() == null)
            {
                TowerBigBoss7 tower = enemysDoor_2[i] as TowerBigBoss7;
                tower.ActiveBox(true);
            }

            Singleton<GameController>.Instance.listEnemy.Add(this.enemysDoor_2[i]);
        }

        for (int i = 0; i < enemysDoor_2r5.Length; i++)
        {
            enemysDoor_2r5[i].InitInfor(this.infoWave);
            enemysDoor_2r5[i].isSpawnByEnemy = true;
            enemysDoor_2r5[i].boss = this;
            Singleton<GameController>.Instance.listEnemy.Add(enemysDoor_2r5[i]);
        }

        // Starts as [1,2,3,4] and is then reordered by Helper.DisruptiveArrayInt; the values must
        // stay 1 to 4 to match the four LaserSequenceIndex coroutines.
        laserSpawnIndex = new int[4]; 
        for (int i = 0; i < 4; i++)
        {
            laserSpawnIndex[i] = i + 1; 
        }
        laserSpawnIndex = Helper.DisruptiveArrayInt(laserSpawnIndex);

        //--- States Attaak
        for (int i = 0; i < lasersSequence.Length; i++)
        {
            // Each sequence laser gets the configured damage and stays hidden until a pattern
            // coroutine turns it on.
            lasersSequence[i].m_atk = damageLaserSequence; 
            lasersSequence[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < lasersHead.Length; i++)
        {
            lasersHead[i].gameObject.SetActive(false);
            // Child 0 of each head laser is switched separately from its parent in LaserHeadState,
            // so both start off.
            lasersHead[i].gameObject.transform.GetChild(0).gameObject.SetActive(false);
        }

        // Flips a positive inspector value, so 5 becomes -5; a negative value is kept and 0 stays
        // 0.
        if (speedBulletSin > 0) speedBulletSin = -speedBulletSin;
        for (int i = 0; i < gunShootSin.Length; i++)
        {
            gunShootSin[i].Init(speedBulletSin, damageBulletSin, true);
        }

        for (int i = 0; i < gunShootCricle.Length; i++)
        {
            gunShootCricle[i].Init(speedBulletCricle, damageBulletCricle);
        }

        //--- Rocket Follow
        for (int i = 0; i < posShootRocket.Length; i++)
        {
            // The follow time is written onto the prefab that the first wave references, so every
            // rocket spawned from that prefab uses it.
            posShootRocket[i].InitBullet(this, false);
            posShootRocket[i].listWave[0].m_bulletSpeed = speedBulletFollow;
            posShootRocket[i].listWave[0].SetDamage(damageRocket);
            posShootRocket[i].listWave[0].m_bulletPrefab.GetComponent<BulletBase3>().timeFollow = timeFolowRocket;
        }

        //setup
        objBreak.SetActive(false);
        // Explosion effects are hidden and parented under parentExploEnd at fixed offsets;
        // FXExploisionSpawn detaches them, so running InitInfor again puts them back in place.
        bigExplosion_Fx[0].SetActive(false);
        bigExplosion_Fx[0].transform.parent = parentExploEnd;
        bigExplosion_Fx[0].transform.localPosition = new Vector3(-2.14f, 2.73f, 0);

        bigExplosion_Fx[1].SetActive(false);
        bigExplosion_Fx[1].transform.parent = parentExploEnd;
        bigExplosion_Fx[1].transform.localPosition = new Vector3(-0.04f, 1.53f, 0);

        bigExplosion_Fx[2].SetActive(false);
        bigExplosion_Fx[2].transform.parent = parentExploEnd;
        bigExplosion_Fx[2].transform.localPosition = new Vector3(2.12f, 2.73f, 0);

        holyExplosion_Fx.SetActive(false);
        holyExplosion_Fx.transform.parent = parentExploEnd;
        holyExplosion_Fx.transform.localPosition = new Vector3(1.81f, -0.69f, 0);

        // Idle effect on and attack effect off; Shoot turns FxAttack on and ChangeStateAttack
        // turns it off.
        FxIdle.SetActive(true);
        FxAttack.SetActive(false);
    }

    void ResetInfo()
    {
        // Hitboxes stay off and isStartTakeDamage stays false until Move sees the boss reach y
        // 5.5, so it cannot be hurt while entering.
        boxBody.enabled = false;
        col.enabled = false;

        tmpTimeShot = 0;
        stateMove = StateMove.MoveAppear;
        isStartTakeDamage = false;

        numEnemyDoor_1_Die = 0;
        numEnemyDoor_2_Die = 0;
        numEnemyDoor_3_Die = 0;

        isEnemyDoor_1_Attack = false;
        isEnemyDoor_2_Attack = false;
        isEnemyDoor_3_Attack = false;

        currentIndexSpawn = 0;
        // Same local y as the body position ChangeDoor(1) sets for door 1.
        transform.GetChild(0).transform.localPosition = new Vector3(0, -5.5f, 0);
    }
    protected override void SetUpStateAttack()
    {
        base.SetUpStateAttack();

        // The order of these Adds sets the list order: index 0 LaserHead, 1 LaserSquence, 2
        // RocketFollow, 3 FiveSin, 4 CircleBullet. Shoot reads the enum value at
        // currentStateAttack.
        allAtateAttack.Add((int)StateAttack.LaserHead);
        allAtateAttack.Add((int)StateAttack.LaserSquence);
        allAtateAttack.Add((int)StateAttack.RocketFollow);
        allAtateAttack.Add((int)StateAttack.FiveSin);
        allAtateAttack.Add((int)StateAttack.CircleBullet);
    }

    void EnemyDoorDie()
    {
        // lenght is only used as the door 1 threshold; door 3 deaths are counted but do not change
        // the door.
        int lenght = 0;
        if (currentDoor == 1)
        {
            lenght = enemysDoor_1.Length;
            numEnemyDoor_1_Die++;
            // With 4 door 1 enemies, the fourth event makes 4 >= 4 and starts the move to door 2.
            if (numEnemyDoor_1_Die >= lenght)
            {
                ChangeDoor(2); 
            }
        }
        else if(currentDoor == 3)
        {
            lenght = enemysDoor_3.Length;
            numEnemyDoor_3_Die++;
        }
        
    }

    void ChangeDoor(int door)
    {
        if (door == 1)
        {
            body.transform.localPosition = new Vector3(0, -5.5f, 0);
            // The second lambda reports when Move has switched to MoveRandom; the first marks door
            // 1 as attacking and enables the hitbox of each door 1 tower.
            StartCoroutine(Helper.StartAction(()=> 
            {
                isEnemyDoor_1_Attack = true;
                for (int i = 0; i < enemysDoor_1.Length; i++)
                {
                    TowerBigBoss7 tower = enemysDoor_1[i] as TowerBigBoss7;
                    tower.ActiveBox(true);
                }
               
            }, ()=> 
            {
                return stateMove == StateMove.MoveRandom;
            }));

        }
        else if (door == 2)
        {
            // Moves the body to local y -17.1 over 9 seconds. The tween is kept in the tween field
            // so that PauseChangeDoor can pause and resume it.
            tween = body.transform.DOLocalMoveY(-17.1f, 9)
                .OnUpdate(() => 
                {
                    // A paused tween gets no OnUpdate calls, so each break in play starts a single
                    // PauseChangeDoor coroutine.
                    if (!Singleton<GameController>.Instance.isActionIngame)
                    {
                        StartCoroutine(PauseChangeDoor());
                    }
                })
                .OnComplete(() =>
                {
                    // currentDoor and the door 2 flag change only when the descent finishes.
                    currentDoor = 2;
                    isEnemyDoor_2_Attack = true;
                });
        }

        else if (door == 3)
        {
            // The door 3 descent is longer: local y -62.9 over 20 seconds.
            tween = body.transform.DOLocalMoveY(-62.9f, 20)
                .OnUpdate(() =>
                {
                    if (!Singleton<GameController>.Instance.isActionIngame)
                    {
                        StartCoroutine(PauseChangeDoor());
                    }
                })
                .OnComplete(() =>
                {
                    currentDoor = 3;
                    // Preloading the timer means the first Shoot frame at door 3 goes over the
                    // delay (for example 3 + 0.016 > 3) and attacks at once.
                    tmpTimeShot = timeDelayShoot;
                    
                });
        }
    }
    /// <summary>
    /// Holds the door tween still while the game is not in action and resumes it with Play once
    /// isActionIngame is true again.
    /// </summary>
    IEnumerator PauseChangeDoor()
    {
        tween.Pause();

        yield return new WaitUntil(()=> Singleton<GameController>.Instance.isActionIngame == true);
        tween.Play();
    }

    DG.Tweening.Tweener tween;
    /// <summary>
    /// x is drawn between 40% and 60% of the screen width, converted to world space; y is a fixed
    /// world range of 4.8 to 5.8.
    /// </summary>
    protected override Vector2 GetPositionRandom()
    {
        float __w = UnityEngine.Random.Range(Camera.main.ScreenToWorldPoint(Screen.width * 0.4f * Vector2.right).x, Camera.main.ScreenToWorldPoint(Screen.width * 0.6f * Vector2.right).x);
        float __h = UnityEngine.Random.Range(4.8f, 5.8F);
        return new Vector2(__w, __h);
    }

    protected override void Move(Vector3 dir)
    {
        if (isStopMove)
            return;

        if (stateMove == StateMove.MoveAppear)
        {
            // The first frame at or below y 5.5 enables the hitboxes and damage, switches to
            // wandering and picks the first target. Every frame above that line translates the
            // boss down by moveSpeed * deltaTime.
            if (this.transform.position.y <= 5.5f)
            {
                boxBody.enabled = true;
                col.enabled = true;

                tmpTimeShot = timeDelayShoot;
                stateMove = StateMove.MoveRandom;
                isStartTakeDamage = true;

                destinationMove = GetPositionRandom();
                // The game timer (isActiveTimePlay) starts only when the boss finishes entering.
                Singleton<GameController>.Instance.data.isActiveTimePlay = true;
            }
            else
            {
                transform.Translate(Vector3.down * moveSpeed * Time.deltaTime);
            }
        }
        else if (stateMove == StateMove.MoveRandom)
        {
            // A new target is picked within 0.5 units of the old one, so the boss keeps drifting;
            // at 0.2 * moveSpeed, a moveSpeed of 5 gives 1 unit per second.
            if (Vector2.Distance(transform.position, destinationMove) < 0.5f)
            {
               destinationMove = GetPositionRandom();
            }
            this.transform.position = Vector3.MoveTowards(this.transform.position, destinationMove, 0.2f * moveSpeed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Runs on each TowerLaserBigDie event. enemysDoor_2 needs at least two entries, and only
    /// entries 0 and 1 are checked; once both are dead, every entry with a TowerLaserSmall gets
    /// EventAppear.
    /// </summary>
    public void CheckChangeStateLaserSmall_Door2()
    {
        if (enemysDoor_2[0].isDie && enemysDoor_2[1].isDie)
        {
            for (int i = 0; i < enemysDoor_2.Length; i++)
            {
                TowerLaserSmall tower = enemysDoor_2[i].GetComponent<TowerLaserSmall>();
                if (tower != null)
                {
                    tower.EventAppear(); 
                }
            }
        }
    }
    /// <summary>
    /// Runs on each TowerLaserSmallDie event. When every non-fly entry of door 2 is dead, it starts
    /// the door 3 descent and brings the fly enemies in one at a time, 0.4 s apart. Each one is
    /// aimed at the ship's position at the moment it appears.
    /// </summary>
    public IEnumerator CheckChangeStateFlyEnemys_Door2()
    {
        bool isTowerDieAll = true;
        for (int i = 0; i < enemysDoor_2.Length; i++)
        {
            FlyEnemyBoss7 fly = enemysDoor_2[i].GetComponent<FlyEnemyBoss7>();

            if (fly == null )
            {
                if (enemysDoor_2[i].isDie == false)
                {
                    isTowerDieAll = false;
                    break;
                }
            }
        }

        if (isTowerDieAll)
        {
            ChangeDoor(3);
            List<FlyEnemyBoss7> flyEnemys = new List<FlyEnemyBoss7>();
            for (int i = 0; i < enemysDoor_2.Length; i++)
            {
                FlyEnemyBoss7 fly = enemysDoor_2[i].GetComponent<FlyEnemyBoss7>();
                if (fly != null)
                {
                    flyEnemys.Add(fly);
                }
            }
            for (int i = 0; i < flyEnemys.Count; i++)
            {
                flyEnemys[i].EventAppear(Singleton<GameController>.Instance.shipController.gameObject.transform.position);
                yield return new WaitForSeconds(0.4f);
            }
        }
    }
    /// <summary>
    /// Attacks happen only at door 3 and only when IsCanShoot allows it.
    /// </summary>
    protected override void Shoot()
    {
        if (currentDoor != 3)
            return;

        if (!IsCanShoot())
        {
            return;
        }
        base.Shoot();

        // With timeDelayShoot at 3, the attack starts on the first frame the timer passes 3, and
        // the timer then restarts at 0.
        tmpTimeShot += Time.deltaTime;
        if (tmpTimeShot > timeDelayShoot)
        {
            tmpTimeShot = 0;
            isShooting = true;

            FxAttack.SetActive(true);

            // The branch is chosen by the enum value stored at currentStateAttack, not by the
            // index itself.
            if (allAtateAttack[currentStateAttack] == (int)StateAttack.CircleBullet)
            {
                ShootCircleBullet(0);
            }
            else if (allAtateAttack[currentStateAttack] == (int)StateAttack.FiveSin)
            {
                ShootSinBullet(0);
            }
            else if (allAtateAttack[currentStateAttack] == (int)StateAttack.LaserHead)
            {
                AttackLaserHeadState();
            }
            else if (allAtateAttack[currentStateAttack] == (int)StateAttack.LaserSquence)
            {
                LaserSequenceHandle();
            }
            else if (allAtateAttack[currentStateAttack] == (int)StateAttack.RocketFollow)
            {
                ShootRocketFollow(0);
            }
        }
    }

    /// <summary>
    /// Steps through the four pattern numbers; after the fourth, the array is reordered and play
    /// restarts at 0, so each pattern runs once per round.
    /// </summary>
    void ChangeSequenceIndexs()
    { 
        currentIndexSpawn++;
        if (currentIndexSpawn >= laserSpawnIndex.Length)
        {
            laserSpawnIndex = Helper.DisruptiveArrayInt(laserSpawnIndex);  
            currentIndexSpawn = 0;
        }
    }
    void LaserSequenceHandle()
    {
        if (laserSpawnIndex[currentIndexSpawn] == 1)
        {
            StartCoroutine(LaserSequenceIndex_1());
        }
        else if (laserSpawnIndex[currentIndexSpawn] == 2)
        {
            StartCoroutine(LaserSequenceIndex_2());
        }
        else if (laserSpawnIndex[currentIndexSpawn] == 3)
        {
            StartCoroutine(LaserSequenceIndex_3());
        }
        else if (laserSpawnIndex[currentIndexSpawn] == 4)
        {
            StartCoroutine(LaserSequenceIndex_4());
        }
    }

    /// <summary>
    /// Sweeps forward one laser at a time: step i turns on laser i and turns off laser i-1, and the
    /// extra step (i = 5) turns off laser 4. This needs at least five lasers. Animator trigger
    /// names are 1-based, and with the default 0.2 s interval the sweep takes 1 s.
    /// </summary>
    IEnumerator LaserSequenceIndex_1()
    {
        for (int i = 0; i < 6; i++)
        {
            if (i == 5)
            {
                animator.SetTrigger("LaserEnd_5");
                lasersSequence[4].gameObject.SetActive(false);
                break;
            }
            animator.SetTrigger("LaserStart_"+(i+1));
            lasersSequence[i].gameObject.SetActive(true);
            
            if(i > 0)
            {
                animator.SetTrigger("LaserEnd_" + i);
                lasersSequence[i - 1].gameObject.SetActive(false);
            }
            yield return new WaitForSeconds(timeDelayShootLaser);
        }
        ChangeSequenceIndexs();
        ChangeStateAttack();
        isShooting = false;
    }
    /// <summary>
    /// The same sweep in reverse: it starts at laser 4 and turns off laser i+1 each step, and the
    /// extra step (i = -1) turns off laser 0.
    /// </summary>
    IEnumerator LaserSequenceIndex_2()
    {
        for (int i = 4; i >= -1; i--)
        {
            if (i == -1)
            {
                animator.SetTrigger("LaserEnd_1");
                lasersSequence[0].gameObject.SetActive(false);
                break;
            }
            animator.SetTrigger("LaserStart_" + (i + 1));
            lasersSequence[i].gameObject.SetActive(true);

            if (i < 4)
            {
                animator.SetTrigger("LaserEnd_" + (i + 2));
                lasersSequence[i+1].gameObject.SetActive(false);
            }
            yield return new WaitForSeconds(timeDelayShootLaser);
        }
        ChangeSequenceIndexs();
        ChangeStateAttack();
        isShooting = false;
    }
    /// <summary>
    /// Outer pair (0 and 4) first, then the middle laser, which is held for two intervals because
    /// step 2 changes nothing, then pair 1 and 3, then all off. That is four waits, 0.8 s by
    /// default.
    /// </summary>
    IEnumerator LaserSequenceIndex_3()
    {
        for (int i = 0; i <= 4; i++)
        {
            if (i == 4)
            {
                animator.SetTrigger("LaserEnd_2");
                animator.SetTrigger("LaserEnd_4");

                lasersSequence[1].gameObject.SetActive(false);
                lasersSequence[3].gameObject.SetActive(false);
                break;
            }
            if (i == 0)
            {
                animator.SetTrigger("LaserStart_1");
                animator.SetTrigger("LaserStart_5");

                lasersSequence[0].gameObject.SetActive(true);
                lasersSequence[4].gameObject.SetActive(true);
            }
            else if(i == 1)
            {
                animator.SetTrigger("LaserEnd_1");
                animator.SetTrigger("LaserEnd_5");

                lasersSequence[0].gameObject.SetActive(false);
                lasersSequence[4].gameObject.SetActive(false);

                animator.SetTrigger("LaserStart_3");
                lasersSequence[2].gameObject.SetActive(true);
            }
            else if (i == 3)
            {
                animator.SetTrigger("LaserEnd_3");
                lasersSequence[2].gameObject.SetActive(false);

                animator.SetTrigger("LaserStart_2");
                animator.SetTrigger("LaserStart_4");
                lasersSequence[1].gameObject.SetActive(true);
                lasersSequence[3].gameObject.SetActive(true);
            }


            yield return new WaitForSeconds(timeDelayShootLaser);
        }
        ChangeSequenceIndexs();
        ChangeStateAttack();
        isShooting = false;
    }
    /// <summary>
    /// The mirror of pattern 3: pair 1 and 3, then the outer pair 0 and 4, held for two intervals,
    /// then the middle laser, then off.
    /// </summary>
    IEnumerator LaserSequenceIndex_4()
    {
        for (int i = 0; i <= 4; i++)
        {
            if (i == 4)
            {
                animator.SetTrigger("LaserEnd_3");
                lasersSequence[2].gameObject.SetActive(false);
                break;
            }
            if (i == 0)
            {
                animator.SetTrigger("LaserStart_2");
                animator.SetTrigger("LaserStart_4");

                lasersSequence[1].gameObject.SetActive(true);
                lasersSequence[3].gameObject.SetActive(true);
            }
            else if (i == 1)
            {
                animator.SetTrigger("LaserEnd_2");
                animator.SetTrigger("LaserEnd_4");

                lasersSequence[1].gameObject.SetActive(false);
                lasersSequence[3].gameObject.SetActive(false);

                animator.SetTrigger("LaserStart_1");
                animator.SetTrigger("LaserStart_5");

                lasersSequence[0].gameObject.SetActive(true);
                lasersSequence[4].gameObject.SetActive(true);
            }
            else if (i == 3)
            {
                animator.SetTrigger("LaserEnd_1");
                animator.SetTrigger("LaserEnd_5");

                lasersSequence[0].gameObject.SetActive(false);
                lasersSequence[4].gameObject.SetActive(false);

                animator.SetTrigger("LaserStart_3");
                lasersSequence[2].gameObject.SetActive(true);
            }

            yield return new WaitForSeconds(timeDelayShootLaser);
        }
        ChangeSequenceIndexs();
        ChangeStateAttack();
        isShooting = false;
    }
    [Header("Attack Config")]
    [SerializeField]
    private float timeDelayShoot = 3f;

    // varibles laser Sequence
    [SerializeField]
    private LaserBoss[] lasersSequence;
    [Header("Head Attack")]
    [Header("Laser Sequence Attack")]
    [SerializeField]
    private float timeDelayShootLaser = 0.2f;
    [SerializeField]
    private float damageLaserSequence = 10f;

    // varibles laser head
    [Header("Laser Head Attack")]
    [SerializeField]
    private Animator[] lasersHead;
    [SerializeField]
    private float timeDelayShootLaserHead = 0.5f;

    // varibles Shazam 
    [SerializeField]
    private int numTurnBulletShazam = 3;
    [SerializeField]
    private float speedShazam = 5f;
    [SerializeField]
    private float damageShazam = 10f;
    [SerializeField]
    private float timeLifeShazam = 3f;
    [SerializeField]
    private float radiusShazamExplosinon = 2.5f;

    // varibles shoot sin
    [Header("Bullet Move Sin")]
    [SerializeField]
    private BulletMoveSinController[] gunShootSin;
    [SerializeField]
    [Tooltip("Damage Đạn Sin")]
    private float damageBulletSin = 5f;
    [SerializeField]
    [Tooltip("Tốc độ Đạn Sin")]
    private float speedBulletSin = 5f;
    [SerializeField]
    private int numShootSin = 3;

    // varibles shoot cricle
    [SerializeField]
    private BulletMoveCircleBigBoss7Controller[] gunShootCricle;
    [Header("Bullet Circle")]
    [SerializeField]
    private int numShootCircle = 3;
    [SerializeField]
    private float damageBulletCricle = 5f;
    [SerializeField]
    private float speedBulletCricle = 5f;

    /// <summary>
    /// Screen centre with z set to 0, passed as the centre point for both circle guns.
    /// </summary>
    Vector3 pointCT;

    // varibles shoot rocket follow
    [SerializeField]
    private MultiBulletController[] posShootRocket;
    [Header("EnemyRocketFollow")]
    [SerializeField]
    private int numShootRocketFollow = 2;
    [SerializeField]
    private float speedBulletFollow = 5f;
    [SerializeField]
    private float damageRocket = 10f;
    [SerializeField]
    private float timeFolowRocket = 3f;


    /// <summary>
    /// Runs the head laser chain and the shazam chain side by side; only the head laser chain ends
    /// the attack.
    /// </summary>
    void AttackLaserHeadState()
    {
        animator.SetTrigger("HeadAttack_Start");
        LaserHeadState(0);
        ShazamAttack(0);
    }
    /// <summary>
    /// Each turn lights one head and calls itself after the delay. With 3 heads and 0.5 s, the
    /// heads start at 0, 0.5 and 1.0 s, turn 3 comes at 1.5 s, and cleanup runs at 2.0 s.
    /// </summary>
    void LaserHeadState(int turn)
    {
        if (turn >= lasersHead.Length)
        {
            Helper.StartActionNotUseCorutines(() =>
            {
                isShooting = false;
                isStopMove = false;
                ChangeStateAttack();

                for (int i = 0; i < lasersHead.Length; i++)
                {
                    lasersHead[i].gameObject.SetActive(false);
                }
                animator.SetTrigger("HeadAttack_End");

            }, 0.5f);
            return;
        }

        // The head object stays active after its turn; only its child goes off. The final cleanup
        // disables all head objects.
        lasersHead[turn].gameObject.SetActive(true); 
        lasersHead[turn].gameObject.transform.GetChild(0).gameObject.SetActive(true);
        // turn is incremented before the lambda captures it, so turn - 1 is the head just fired
        // and turn is the next one.
        turn++;

        Helper.StartActionNotUseCorutines(() =>
        {
            lasersHead[turn - 1].gameObject.transform.GetChild(0).gameObject.SetActive(false);
            lasersHead[turn - 1].SetTrigger("End");

            LaserHeadState(turn);

        }, timeDelayShootLaserHead);
    }
    /// <summary>
    /// Each turn spawns a pooled shazam bullet at a random point between 10% and 90% of the screen
    /// width and 15% and 60% of its height, then repeats after 1 s until numTurnBulletShazam is
    /// reached.
    /// </summary>
    public void ShazamAttack(int turn)
    {
        if (turn >= numTurnBulletShazam)
        {
            return;
        }

        animator.SetTrigger("BodyAttack");

        turn++;

        Vector3 bulletPosition = Vector3.zero;
        float __w = Random.Range(Camera.main.ScreenToWorldPoint(Screen.width * 0.1f * Vector2.right).x, Camera.main.ScreenToWorldPoint(Screen.width * 0.9f * Vector2.right).x);
        float __h = Random.Range(Camera.main.ScreenToWorldPoint(Screen.height * 0.15f * Vector2.up).y, Camera.main.ScreenToWorldPoint(Screen.height * 0.6f * Vector2.up).y);

        bulletPosition.x = __w;
        bulletPosition.y = __h;

        BulletShazamD2 bl = Singleton<GameController>.Instance.poolController.GetPoolBulletShazamD2(bulletPosition, "BulletShazamD2");
        bl.Init(damageShazam, timeLifeShazam, speedShazam, radiusShazamExplosinon);

        Helper.StartActionNotUseCorutines(() =>
        {
            ShazamAttack(turn);
        }, 1f);
    }
    /// <summary>
    /// The defaults give volleys at 0, 2 and 4 s; turn 3 comes at 6 s and the attack ends 1 s
    /// later. posShoot is refreshed each volley because the boss keeps moving.
    /// </summary>
    public void ShootSinBullet(int turn)
    {
        if (turn >= numShootSin)
        {
            Helper.StartActionNotUseCorutines(() => {
                isShooting = false;
                ChangeStateAttack();
            }, 1);
            return;
        }

        animator.SetTrigger("GunAtk");

        turn++;

        for (int i = 0; i < gunShootSin.Length; i++)
        {
            gunShootSin[i].posShoot = gunShootSin[i].transform.position;
            gunShootSin[i].Shoot();
        }

        Helper.StartActionNotUseCorutines(() => {
            ShootSinBullet(turn);
        }, 2);
    }

    /// <summary>
    /// Two guns fire around pointCT each second with opposite last arguments (-1 and 1); ArmAtk
    /// plays only on the first turn. With 3 volleys, the end check comes at 3 s and the attack ends
    /// at 4 s.
    /// </summary>
    public void ShootCircleBullet(int turn)
    {
        if (turn >= numShootCircle)
        {
            animator.SetTrigger("ArmAtk_End");
            Helper.StartActionNotUseCorutines(() => {
                isShooting = false;
                ChangeStateAttack();
            }, 1);
            return;
        }
        if(turn == 0)
        {
            animator.SetTrigger("ArmAtk");
        }

        turn++;

        gunShootCricle[0].posShoot = gunShootSin[0].transform.position;
        gunShootCricle[0].Shoot(pointCT, gunShootCricle[0].transform.position, -1);

        gunShootCricle[1].posShoot = gunShootSin[1].transform.position;
        gunShootCricle[1].Shoot(pointCT, gunShootCricle[1].transform.position, 1);

        Helper.StartActionNotUseCorutines(() => {
            ShootCircleBullet(turn);
        }, 1);
    }

    /// <summary>
    /// Unlike the other attacks, this one ends without an extra delay: with 2 volleys at 0 and 1 s,
    /// it ends at 2 s.
    /// </summary>
    public void ShootRocketFollow(int turn)
    {
        if (turn >= numShootRocketFollow)
        {
            isShooting = false;
            ChangeStateAttack();

            animator.SetTrigger("RocketAttack_End");
            return;
        }

        if(turn == 0)
        {
            animator.SetTrigger("RocketAttack_Start");
        }

        for (int i = 0; i < posShootRocket.Length; i++)
        {
            posShootRocket[i].Shoot();
        }

        turn++;

        Helper.StartActionNotUseCorutines(() => {
            ShootRocketFollow(turn);
        }, 1);
    }

  

    /// <summary>
    /// Every attack change also hides FxAttack, which Shoot turned on when the attack began.
    /// </summary>
    protected override void ChangeStateAttack()
    {
        base.ChangeStateAttack();
        FxAttack.SetActive(false);
    }

    #region Die
    [Header("====== EFFECT FX ======")]
    public GameObject objBreak; 
    public Transform parentExploEnd;
    public GameObject[] bigExplosion_Fx;
    public GameObject holyExplosion_Fx;
    public GameObject FxIdle;
    public GameObject FxAttack;
    /// <summary>
    /// One event instance is created here and raised for every shake.
    /// </summary>
    private EventShakingCamera shakingCamera = new EventShakingCamera();
    /// <summary>
    /// Does not call the base Die. It scores, pays coins, stops movement and kills the door 2r5
    /// enemies; the kill counts toward the mission only when the boss was not spawned by another
    /// enemy.
    /// </summary>
    protected override void Die()
    {
        isDie = true;
        Singleton<GameController>.Instance.RemoveEnemy(this, false);
        Singleton<GameController>.Instance.uiController.topUIPanel.ShowScore(score);
        Singleton<GameController>.Instance.AddCoin(coin);

        isStopMove = true;
        for (int i = 0; i < enemysDoor_2r5.Length; i++)
        {
            enemysDoor_2r5[i].DieEvent();
        }

        PlaySoundDestroy(); 
        if (!isSpawnByEnemy)
        {
            Singleton<GameController>.Instance.data.numEnemyDie ++;
            Singleton<GameController>.Instance.uiController.uiMissionIngame.ShowMission(TypeUIMission.Kill_All_Enemy, Singleton<GameController>.Instance.data.numEnemyDie);
        }

        StartCoroutine(FXExploisionSpawn());
    }

    /// <summary>
    /// Big explosions fire 0.5 s apart and are detached so they stay in place in the world. With 3
    /// of them, the holy explosion comes at 2.2 s, the camera shake at 2.95 s and objBreak at 3.2
    /// s. StopAllCoroutines then ends any other coroutine still running on this boss, such as laser
    /// patterns or fly spawns.
    /// </summary>
    public IEnumerator FXExploisionSpawn()
    {
        FxIdle.SetActive(false);
      
        for (int i = 0;i < bigExplosion_Fx.Length; i++)
        {
            bigExplosion_Fx[i].SetActive(true);
            bigExplosion_Fx[i].transform.parent = null;
            yield return new WaitForSeconds(0.5f);
        }

        yield return new WaitForSeconds(0.7f);

        holyExplosion_Fx.transform.parent = null;  
        holyExplosion_Fx.SetActive(true);  

        Helper.StartActionNotUseCorutines(() =>
        {
            objBreak.SetActive(true);  
        }, 1f);

        yield return new WaitForSeconds(0.75f); 

        EventManager.Instance.Raise(shakingCamera);
        StopAllCoroutines();
    }
    #endregion
}
