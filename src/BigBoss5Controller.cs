/*
 * Runs a boss that first descends into view and then drifts between random points, while Shoot
 * ticks three attack loops each frame. Its detachable parts either fire, spawn a creep squad or
 * dive at the player. The squad creeps fire on a shared event, and the main body chains timed
 * volleys. While any part survives (countGuns above 0) the body uses only the C1 volley, and its
 * own collider stays off until PartDie sees no parts left; after that it rotates through C, sound
 * wave and C1 attacks and may turn invisible. Each attack chain keeps a busy flag that only its
 * last delayed step clears.
 */
using UnityEngine;

public class BigBoss5Controller : EnemyLeaderSquard
{
    [Header("====== Component Config ======")]
    public Collider2D collider;

    public Animator animator;

    public GameObject bodyMainBoss;

    /// <summary>
    /// Seconds counted toward timeDelayAttackPart; AttackParts acts when the count reaches the
    /// delay and then resets it to 0.
    /// </summary>
    float tmpTimeAttackPart;
    [HideInInspector]
    public PartBigBoss5.StateMove stateMoveParts;
    /// <summary>
    /// Holder of all parts; it is unparented during a dive and re-parented at local zero when the
    /// parts return.
    /// </summary>
    public GameObject partParent;
    /// <summary>
    /// Dive target in world space: the player ship's position at the moment the dive starts, then
    /// clamped to the inner part of the screen.
    /// </summary>
    Vector3 destinationMoveParts;
    /// <summary>
    /// True from the start of a dive until the parts are back; while it is set, AttackParts neither
    /// fires the parts nor spawns a squad.
    /// </summary>
    bool isMoveDownPlayer;

    #region state attack
    StateMove stateMove;
    /// <summary>
    /// Values double as animator layer indices: ResetInfo turns layers 0 and 1 on and layers 2 to 4
    /// off, and each attack sets the weight of its own layer.
    /// </summary>
    public enum StateAnimation
    {
        Idle = 0,
        Engine = 1,
        Invisible = 2,
        ShootSoundWave = 3,
        ShootC = 4
    }
    /// <summary>
    /// Stored as ints in allAtateAttack, whose entries MainBossAttack reads through the index
    /// currentStateAttack.
    /// </summary>
    public enum StateAttack
    {
        AttackC1 = 0,
        AttackC = 1,
        AttackSoundWave = 2,
        Invisible = 3,
        None = 4,
    }
    private enum StateMove
    {
        MoveAppear=0,
        MoveRandom=1,
        None=2,
    }
    StateAttack stateAttack;

    /// <summary>
    /// While set, AttackParts does not count toward the next part attack; MoveBack clears it once a
    /// dive ends.
    /// </summary>
    public bool isPartAttacking { get; set; }
    #endregion state attack

    [Header("====== EFFECT FX ======")]
    public DataExplosion dataExplosion;
    public GameObject bodyEffect;
    public GameObject soundWaveAttackEffect;
    public GameObject attackCEffect;

    #region ACTION
    EventShakingCamera shakingCamera = new EventShakingCamera();
    /// <summary>
    /// Puts every flag, timer and effect back to the starting state: parts attached, the body in
    /// its appear phase, no attack chain running and both colliders off. InitInfor calls it right
    /// after the base setup.
    /// </summary>
    public void ResetInfo()
    {
        numCreepLife = 0;
        isPartAttacking = false;
        isStartTakeDamage = false;

        stateMoveParts = PartBigBoss5.StateMove.Defend;
        stateMove = StateMove.MoveAppear;
        isMoveDownPlayer = false;
        isMainBossAttacking = false;
        isInvisibling = false;
        collider.enabled = false;

        partParent.transform.parent = this.transform;
        partParent.transform.localPosition = Vector2.zero;
        wasShootC = false;
        wasShootSoundWave = false;
        tmpTimeAttackPart = 0;
        tmpTimeCreepAttack = 0;
        tmpTimeAttacMainBoss = 0;
        tmpTimeInvisble = 0;
        // Layers 0 and 1 carry the base animation; layers 2 to 4 (Invisible, ShootSoundWave,
        // ShootC) start at zero weight.
        animator.SetLayerWeight(0, 1);
        animator.SetLayerWeight(1, 1);
        animator.SetLayerWeight(2, 0);
        animator.SetLayerWeight(3, 0);
        animator.SetLayerWeight(4, 0);
        dataExplosion.Init();
        // FXExploisionSpawn detaches the finish explosion on death, so it is parented back to the
        // body here at a fixed local offset.
        dataExplosion.objExploDieFinish.transform.parent = this.transform;
        dataExplosion.objExploDieFinish.transform.localPosition = new Vector3(2.14f, -3.46f, 0f);
        soundWaveAttackEffect.SetActive(false);
        attackCEffect.SetActive(false);
        ActiveBodyEffect(true);
        col.enabled = false;
        ActiveCollider(false);
    }
    public override void InitInfor( InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        ResetInfo();
        // Builds the creep squad and gives every three creeps to one part.
        SetUpSquard<GreepBigBoss5>(SkyForce.TypeEnemy.CreepBigBoss5);
        bulletController_C1.InitBullet(this);
        bulletController_C1.bullet.SetDamage(damageBulletC1);
        (bulletController_C1.bullet as UbhRandomShot).m_randomSpeedMin = speedBulletC1_Min;
        (bulletController_C1.bullet as UbhRandomShot).m_randomSpeedMax = speedBulletC1_Max;
        // C bullets spawn at a fixed world point at the horizontal centre, a quarter of the screen
        // height up; z is forced to 0 because the converted point carries the camera's depth.
        posSpawnBulletC = Camera.main.ScreenToWorldPoint(new Vector2(0.5f * Screen.width, 0.25f * Screen.height));
        posSpawnBulletC.z = 0;
        bulletControllerSoundWave.InitBullet(this);
        for (int i = 0; i < bulletControllerSoundWave.listWave.Count; i++)
        {
            bulletControllerSoundWave.listWave[i].SetDamage(damagebulletSoundWave);
            bulletControllerSoundWave.listWave[i].m_bulletSpeed = speedBulletSoundWave;
        }
        // Turns the inspector fractions into absolute HP thresholds, for example 0.6 with hpMax
        // 1000 gives 600. The fields themselves are overwritten, so from here on they hold HP
        // values.
        percentHpToShootC = hpMax *percentHpToShootC;
        percentHpToShootSoundWave = hpMax*percentHpToShootSoundWave;
    }
    protected override void SetUpSquard<T>(SkyForce.TypeEnemy typeCreep)
    {
        base.SetUpSquard<T>(typeCreep);
        // Slot spacing is one creep body's mesh size plus 0.25, measured on the first creep, so
        // the creep list must not be empty.
        spaceEachElement_X = creeps[0].gameObject.transform.Find("Body").GetComponent<MeshRenderer>().bounds.size.x + 0.25f;
        spaceEachElement_Y = creeps[0].gameObject.transform.Find("Body").GetComponent<MeshRenderer>().bounds.size.y + 0.25f;
        int tmpIndex = 0;
        // Creeps go to parts in groups of three: indexes 0 to 2 to listGuns[0], 3 to 5 to
        // listGuns[1], and so on, so listGuns needs at least ceil(numCreepTotal / 3) entries.
        for (int i = 0; i < numCreepTotal; i++)
        {
            if (i % 3 == 0 && i != 0)
            {
                tmpIndex++;
            }
            T tmpCreep = creeps[i] as T;
            PartBigBoss5 part = listGuns[tmpIndex] as PartBigBoss5;
            part.myCreeps.Add(tmpCreep as GreepBigBoss5);

            // A positive ratioHpCreep ties a creep's HP to its part; for example, part hp 300 with
            // ratio 0.2 gives each of its creeps 60 HP and the same hpMax.
            if (part.ratioHpCreep > 0)
            {
                tmpCreep.hp = part.hp * part.ratioHpCreep;
                tmpCreep.hpMax = tmpCreep.hp;
            }


            // Each creep starts at its part's position.
            SetPosSpawn(creeps[i], listGuns[tmpIndex].gameObject.transform);
        }
    }
    protected override void SetUpStateAttack()
    {
        base.SetUpStateAttack();
        // Adds AttackC1 to the attack list built by the base class.
        allAtateAttack.Add((int)StateAttack.AttackC1);
    }
    /// <summary>
    /// Chooses the body's next attack once every part is gone; while parts remain it does nothing,
    /// and MainBossAttack uses C1 anyway.
    /// </summary>
    void RandomStateAttack()
    {
        if (countGuns <= 0)
        {
            // A list with fewer than three entries is rebuilt as 2, 1, 0 (AttackSoundWave,
            // AttackC, AttackC1). The index is set to 0, the numeric value of AttackC1, so the
            // next lookup in MainBossAttack reads entry 0, which holds 2, AttackSoundWave.
            if (allAtateAttack.Count < 3)
            {
                allAtateAttack.Clear();
                allAtateAttack.Add(2);
                allAtateAttack.Add(1);
                allAtateAttack.Add(0);
                currentStateAttack = (int)StateAttack.AttackC1;
                return;
            }
            // With three or more entries, ChangeStateAttack makes the choice.
            ChangeStateAttack();
        }
    }
    protected override void Move(Vector3 dir)
    {
        // Part flight is advanced before the isStopMove check, so a dive or return keeps going
        // even while the body itself is stopped.
        if (stateMoveParts != PartBigBoss5.StateMove.Defend)
        {
            switch (stateMoveParts)
            {
                case PartBigBoss5.StateMove.DownToPlayer:
                    MoveDownPlayer();
                    break;
                case PartBigBoss5.StateMove.MoveBack:
                    MoveBack();
                    break;
            }
        }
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
            // The appear phase moves the body straight down until it is below halfCenter.y. It
            // then turns on damage, the part hit boxes, the colliders and the play timer, and
            // switches to random movement.
            if (halfCenter.y > this.transform.position.y)
            {
                isStartTakeDamage = true;
                stateMove = StateMove.MoveRandom;
                for (int i = 0; i < listGuns.Count; i++)
                {
                    PartBigBoss5 tmpPart = listGuns[i] as PartBigBoss5;
                    tmpPart.ActiveBox(true);
                }
                // Both attack timers start at their full delay, so the first part attack and the
                // first body attack begin on the next Shoot call with no wait.
                tmpTimeAttackPart = timeDelayAttackPart;
                tmpTimeAttacMainBoss = timeDelayAttackMainBoss;
                col.enabled = true;
                Singleton<GameController>.Instance.data.isActiveTimePlay = true;
                ActiveCollider(true);
            }
            else
            {
                transform.Translate(Vector3.down * moveSpeed * Time.deltaTime);
            }
        }
        else if (stateMove == StateMove.MoveRandom)
        {
            // A new target is drawn only when the body is within 0.5 units of the current one, so
            // it travels point to point at moveSpeed.
            if (Vector2.Distance(transform.position, destinationMove) < 0.5f)
            {
                destinationMove = GetPositionRandom();
            }
            transform.position = Vector3.MoveTowards(transform.position, destinationMove, moveSpeed * Time.deltaTime);
        }
    }
    /// <summary>
    /// On each frame that shooting is allowed, three loops tick on their own: parts (only while any
    /// part remains), squad creeps and the main body.
    /// </summary>
    protected override void Shoot()
    {
        if (!IsCanShoot())
        {
            return;
        }
        base.Shoot();
        if (countGuns > 0)
        {
            AttackParts();
        }
        CreepAttack();
        MainBossAttack();
    }
    /// <summary>
    /// Enables the body's own collider once countGuns is 0 or less; while parts remain it has no
    /// effect.
    /// </summary>
    public void PartDie()
    {
        if (countGuns <= 0)
        {
            collider.enabled = true;
        }
    }
    /// <summary>
    /// Scores, pays coin and counts the kill, then runs the delayed explosion in place of
    /// FXExploision, which is left empty here.
    /// </summary>
    protected override void Die()
    {
        isDie = true;
        // This removal passes false; FXExploisionSpawn makes a second call with true 1.5 s later.
        Singleton<GameController>.Instance.RemoveEnemy(this, false);
        Singleton<GameController>.Instance.uiController.topUIPanel.ShowScore(score);
        Singleton<GameController>.Instance.AddCoin(coin);
        isStopMove = true;
        PlaySoundDestroy();
        if (!isSpawnByEnemy)
        {
            Singleton<GameController>.Instance.data.numEnemyDie++;
            Singleton<GameController>.Instance.uiController.uiMissionIngame.ShowMission(TypeUIMission.Kill_All_Enemy, Singleton<GameController>.Instance.data.numEnemyDie);
        }
        FXExploisionSpawn();
    }
    public override void FXExploision()
    {
    }
    /// <summary>
    /// Plays the death explosion and detaches the finish effect from the body. After 1.5 s it
    /// shakes the camera, moves the body to (-1000, -1000), makes the second RemoveEnemy call and
    /// stops this object's coroutines.
    /// </summary>
    public void FXExploisionSpawn()
    {
        dataExplosion.ActiveExplosion();
        dataExplosion.objExploDieFinish.transform.parent = null;
        Helper.StartActionNotUseCorutines(() =>
        {
            EventManager.Instance.Raise(shakingCamera);
            bodyMainBoss.transform.position = new Vector3(-1000f, -1000f, 0f);
            Singleton<GameController>.Instance.RemoveEnemy(this, true);
            StopAllCoroutines();
        }, 1.5f);
    }
    #region MAIN ATTACK
    [Header("====== Part Config ======")]
    [Tooltip("Khoảng thời gian giữa 2 trạng thái tấn công của Parts")]
    public float timeDelayAttackPart = 5;
    public float speedMoveDownAttack = 10;
    public float timeInPlayer = 3;
    /// <summary>
    /// Every timeDelayAttackPart seconds, while no part attack is running, picks one action: a dive
    /// at the player when a formed squad has been wiped out, a volley from each living part while
    /// creeps are alive, or a new squad spawn when none are alive.
    /// </summary>
    void AttackParts()
    {
        if (!isPartAttacking)
        {
            tmpTimeAttackPart += Time.deltaTime;
            if (tmpTimeAttackPart >= timeDelayAttackPart)
            {
                tmpTimeAttackPart = 0;
                // The dive check runs first and sets isMoveDownPlayer, so the volley and spawn
                // branches below are skipped on the same tick.
                if (CreepWasSquard && numCreepLife <= 0)
                {
                    isCreepAttacking = false;
                    CreepWasSquard = false;
                    AttackMoveDownPlayer();
                }
                if (!isMoveDownPlayer)
                {                    
                    if (numCreepLife > 0)
                    {
                        // Pauses this timer until isPartAttacking is cleared again.
                        isPartAttacking = true;
                        for (int i = 0; i < listGuns.Count; i++)
                        {
                            if (!listGuns[i].isDie)
                            {
                                (listGuns[i] as PartBigBoss5).ShootBulletI1();
                            }
                        }
                    }
                    else
                    {
                        // With no creeps alive and no formed squad to avenge, a fresh squad is
                        // spawned instead.
                        ActionSpawnSquad();
                    }
                }
            }
        }
    }
    protected void AttackMoveDownPlayer()
    {
        isPartAttacking = true;
        // Unparenting lets the part holder move in world space apart from the body. The target is
        // fixed at the ship's current position and does not follow the ship afterwards.
        partParent.transform.parent = null;

        stateMoveParts = PartBigBoss5.StateMove.DownToPlayer;
        destinationMoveParts = Singleton<GameController>.Instance.shipController.gameObject.transform.position;
         
        isMoveDownPlayer = true;
    }
    protected void MoveDownPlayer()
    {
        // Moves toward the target at speedMoveDownAttack, then clamps the target to 15% to 85% of
        // the screen on each axis. For example, on a 1080-pixel-wide screen x is kept between the
        // world x of pixels 162 and 918; the clamp comes after the move, so it takes effect from
        // the next frame.
        partParent.transform.position = Vector3.MoveTowards(partParent.transform.position, destinationMoveParts, speedMoveDownAttack * Time.deltaTime);
        if (destinationMoveParts.x < Camera.main.ScreenToWorldPoint(new Vector2(0.15f * Screen.width, 0)).x)
        {
            destinationMoveParts = new Vector2(Camera.main.ScreenToWorldPoint(new Vector2(0.15f * Screen.width, 0)).x, destinationMoveParts.y);
        }
        if (destinationMoveParts.x > Camera.main.ScreenToWorldPoint(new Vector2(0.85f * Screen.width, 0)).x)
        {
            destinationMoveParts = new Vector2(Camera.main.ScreenToWorldPoint(new Vector2(0.85f * Screen.width, 0)).x, destinationMoveParts.y);
        }
        if (destinationMoveParts.y < Camera.main.ScreenToWorldPoint(new Vector2(0, 0.15f * Screen.height)).y)
        {
            destinationMoveParts = new Vector2(destinationMoveParts.x, Camera.main.ScreenToWorldPoint(new Vector2(0, 0.15f * Screen.height)).y);
        }
        if (destinationMoveParts.y > Camera.main.ScreenToWorldPoint(new Vector2(0, 0.85f * Screen.height)).y)
        {
            destinationMoveParts = new Vector2(destinationMoveParts.x, Camera.main.ScreenToWorldPoint(new Vector2(0, 0.85f * Screen.height)).y);
        }

        // On arrival the state becomes None, which neither branch of Move handles, so the parts
        // hover until timeInPlayer seconds pass and the return begins. Leaving DownToPlayer here
        // also keeps the delayed action from being scheduled more than once.
        if (Vector3.Distance(partParent.transform.position, destinationMoveParts) <= 0.2f)
        {
            stateMoveParts = PartBigBoss5.StateMove.None;
            Helper.StartActionNotUseCorutines(() =>
            {
                stateMoveParts = PartBigBoss5.StateMove.MoveBack;
            }, timeInPlayer);

        }
    }
    protected void MoveBack()
    {
        // The target is re-read every frame because the body keeps moving. Within 0.1 units the
        // parts are re-attached at local zero and all dive flags and the part timer are reset, so
        // the next part attack waits a full delay.
        destinationMoveParts = this.transform.position;
        partParent.transform.position = Vector3.MoveTowards(partParent.transform.position, destinationMoveParts, speedMoveDownAttack * Time.deltaTime);
        if (Vector3.Distance(partParent.transform.position, destinationMoveParts) <= 0.1f)
        {
            stateMoveParts = PartBigBoss5.StateMove.Defend;
            partParent.transform.parent = this.transform;
            partParent.transform.localPosition = Vector2.zero;
            isPartAttacking = false;
            tmpTimeAttackPart = 0;
            isMoveDownPlayer = false;
        }
    }
    #endregion MAIN ATTACK
    #region CREEP ATTACK
    [Header("====== Creep Config ======")]
    [Tooltip("Tỉ lệ creep tấn công")]
    public float percentCreepAttack = 30;
    [Tooltip("Khoảng thời gian giữa 2 trạng thái tấn công của Creep")]
    public float timeDelayCreepAttack = 5;

    float tmpTimeCreepAttack;
    protected void CreepAttack()
    {
        // Creep shots only start once a squad has formed.
        if (CreepWasSquard)
        {
            CreepShoot();
        }
    }
    /// <summary>
    /// Every timeDelayCreepAttack seconds, when no creep attack or squad change is in progress,
    /// rolls 1 to 100 (the int upper bound of Random.Range is exclusive). With percentCreepAttack
    /// 30, a roll of 30 or less, a 30% chance, posts BigBoss5CommandAttack. Each active
    /// GreepBigBoss5 answers by firing and clearing isCreepAttacking.
    /// </summary>
    protected void CreepShoot()
    {
        if (!isCreepAttacking && !isChangingSquad)
        {
            tmpTimeCreepAttack += Time.deltaTime;
            if (tmpTimeCreepAttack >= timeDelayCreepAttack)
            {
                tmpTimeCreepAttack = 0;
                int percent = Random.Range(1, 101);
                if (percent <= percentCreepAttack)
                {
                    isCreepAttacking = true;
                    this.PostEvent(EventID.BigBoss5CommandAttack);
                }
            }
        }
    }
    #endregion CREEP ATTACK
    #region MAIN BOSS ATTACK
    [Header("====== Main Boss Config ======")]
    public float timeDelayAttackMainBoss = 5;

	#region ATTACK C1
    /// <summary>
    /// Seconds counted toward timeDelayAttackMainBoss; it only counts while no body attack chain is
    /// running.
    /// </summary>
    float tmpTimeAttacMainBoss;
    /// <summary>
    /// Busy flag for the body's attack chains; MainBossAttack sets it and the last step of
    /// whichever chain it started clears it.
    /// </summary>
    bool isMainBossAttacking;
    [Header("Attack C1")]
    public BulletController bulletController_C1;
    public float speedBulletC1_Min = 4;
    public float speedBulletC1_Max = 6;
    public float damageBulletC1 = 10;
    /// <summary>
    /// Self-rescheduling chain started with turn 1. It fires at turns 1, 2 and 3, 1.5 s apart, and
    /// at turn 4, 4.5 s after the start, clears the busy flag and picks the next attack. If the
    /// boss has died, the chain stops at its next step.
    /// </summary>
    void ShootBulletC1(int turn)
    {
        if (isDie)
        {
            return;
        }
        if (turn > 3)
        {
            isMainBossAttacking = false;
            RandomStateAttack();
            return;
        }
        turn++;
        bulletController_C1.Shoot();
        Helper.StartActionNotUseCorutines(() =>
        {
            ShootBulletC1(turn);
        }, 1.5f);
    }
    #endregion ATTACK C1
    #region ATTACK C
    [Header("Attack C")]
    public GameObject bulletCPrefab;
    public int numShootICInTurn = 5;
    public float spaceTimeShootC = 1;
    public float damageBulletC = 10;
    public float timeScaleBulletC = 7;
    public float speedRotationBulletC = 50;
    public float percentHpToShootC = 0.6f;
    /// <summary>
    /// InitInfor overwrites this with a screen-relative point.
    /// </summary>
    public Vector3 posSpawnBulletC;
    bool wasShootC;
    /// <summary>
    /// Fires numShootICInTurn pooled C bullets from posSpawnBulletC, spaceTimeShootC apart. Turn 1
    /// turns the ShootC layer and effect on, and turn numShootICInTurn + 1 turns them off, clears
    /// the flag and picks the next attack. With 5 shots 1 s apart, the chain ends 5 s after it
    /// starts.
    /// </summary>
    void ShootBulletC(int turn)
    {
        if (isDie)
        {
            return;
        }
        if (turn > numShootICInTurn)
        {
            isMainBossAttacking = false;
            RandomStateAttack();
            animator.SetLayerWeight((int)StateAnimation.ShootC, 0);
            attackCEffect.SetActive(false);
            return;
        }
        if (turn == 1)
        {
            animator.SetLayerWeight((int)StateAnimation.ShootC, 1);
            attackCEffect.SetActive(true);
        }
        turn++;
        BulletCBigBoss5 tmpBullet = Singleton<GameController>.Instance.poolController.GetPoolBulletCBigBoss5(posSpawnBulletC, bulletCPrefab);
        tmpBullet.Init(0, damageBulletC, timeScaleBulletC, speedRotationBulletC);

        Helper.StartActionNotUseCorutines(() =>
        {
            ShootBulletC(turn);
        }, spaceTimeShootC);

    }
    #endregion ATTACK C
    #region ATTACK SOUND WAVE
    [Header("Attack Sound Wave")]
    public MultiBulletController bulletControllerSoundWave;
    public float speedBulletSoundWave = 10;
    public float damagebulletSoundWave = 10;
    public float percentHpToShootSoundWave = 0.7f;
    public float timeDelayTurnSoundWave = 1;
    bool wasShootSoundWave;
    /// <summary>
    /// Fires three sound-wave volleys timeDelayTurnSoundWave apart, with the layer and effect on.
    /// After the third, one more wait plus 0.5 s passes before the layer and effect go off and the
    /// flag clears. With a 1 s delay the chain ends 3.5 s after the start.
    /// </summary>
    void ShootSoundWave(int turn)
    {
        if (isDie)
        {
            return;
        }
        if (turn > 3)
        {
            Helper.StartActionNotUseCorutines(() =>
            {
                isMainBossAttacking = false;
                RandomStateAttack();
                animator.SetLayerWeight((int)StateAnimation.ShootSoundWave, 0);
                soundWaveAttackEffect.SetActive(false);
            }, 0.5f);
            return;
        }
        soundWaveAttackEffect.SetActive(true);
        turn++;
        bulletControllerSoundWave.Shoot();
        animator.SetLayerWeight((int)StateAnimation.ShootSoundWave, 1);
        Helper.StartActionNotUseCorutines(() =>
        {
            ShootSoundWave(turn);
        }, timeDelayTurnSoundWave);

    }
    #endregion ATTACK SOUND WAVE
    #region MAIN BOSS MAIN ATTACK
    /// <summary>
    /// Runs two timers: one for invisibility, which only counts once no parts remain, and one for
    /// the body attack.
    /// </summary>
    void MainBossAttack()
    {
        if (isDie)
        {
            return;
        }
        if (!isInvisibling)
        {
            if (countGuns <= 0)
            {
                tmpTimeInvisble += Time.deltaTime;
                if (tmpTimeInvisble >= timeDelayInvisble)
                {
                    tmpTimeInvisble = 0;
                    // Every timeDelayInvisble seconds, a roll of 1 to 100 at or under
                    // percenInvisible starts invisibility; with 50, half the checks succeed.
                    int percent = Random.Range(1, 101);
                    if (percent <= percenInvisible)
                    {
                        InvisibleBody();
                    }
                }
            }

        }
		else
		{
			// While invisible, the body collider and HP bar are forced off every frame.
			collider.enabled=false;
            g_Hp.gameObject.SetActive(false);
		}
        if (!isMainBossAttacking)
        {
            tmpTimeAttacMainBoss += Time.deltaTime;
            if (tmpTimeAttacMainBoss >= timeDelayAttackMainBoss)
            {
                tmpTimeAttacMainBoss = 0;
                isMainBossAttacking = true;
                // While any part survives the body only uses C1; after that the attack comes from
                // allAtateAttack at index currentStateAttack.
                if (countGuns > 0)
                {
                    ShootBulletC1(1);
                }
                else if (allAtateAttack[currentStateAttack] == (int)StateAttack.AttackC)
                {
                    ShootBulletC(1);
                }
                else if (allAtateAttack[currentStateAttack] == (int)StateAttack.AttackSoundWave)
                {
                    ShootSoundWave(1);
                }
                else if (allAtateAttack[currentStateAttack] == (int)StateAttack.AttackC1)
                {
                    ShootBulletC1(1);
                }
            }
        }
    }
    #endregion MAIN BOSS ATTACK
    #region INVISIBLE
    [Header("Invisible")]
    public float durationInvisble = 3;
    /// <summary>
    /// This field is not serialized, so the 10-second interval is fixed in code.
    /// </summary>
    float timeDelayInvisble = 10;
    [SerializeField]
    private float percenInvisible = 50;
    float tmpTimeInvisble;
    bool isInvisibling;
    /// <summary>
    /// Starts invisibility once: hides the body effect and col, raises the Invisible animator layer
    /// and schedules EndInvisble by name after durationInvisble. Invoke looks the method up by this
    /// string, so renaming EndInvisble breaks it without a compile error.
    /// </summary>
    void InvisibleBody()
    {
        if (isDie)
        {
            return;
        }
        if (isInvisibling)
        {
            return;
        }
        isInvisibling = true;
        ActiveBodyEffect(false);
        animator.SetBool("OffInvisible", false);
        animator.SetBool("OnInvisible", true);
        animator.SetLayerWeight((int)StateAnimation.Invisible, 1);
        Invoke("EndInvisble", durationInvisble);
    }
    /// <summary>
    /// Plays the off transition and restores the body effect at once. One second later it drops the
    /// Invisible layer, clears both animator bools and the flag, re-enables the collider and shows
    /// the HP bar only if the boss has taken damage. Nothing runs if the boss has died.
    /// </summary>
    void EndInvisble()
    {

		if(isDie)
		{
			return;
		}
        animator.SetBool("OffInvisible", true);
        animator.SetBool("OnInvisible", false);
        ActiveBodyEffect(true);
        Helper.StartActionNotUseCorutines(() =>
        {
            animator.SetLayerWeight((int)StateAnimation.Invisible, 0);
            animator.SetBool("OffInvisible", false);
            animator.SetBool("OnInvisible", false);
            isInvisibling = false;
            collider.enabled = true;
            if (hp < hpMax)
            {
                g_Hp.gameObject.SetActive(true);
            }
        }, 1);
    }

    /// <summary>
    /// Switches the body effect, its first child and col together; bodyEffect needs at least one
    /// child.
    /// </summary>
    void ActiveBodyEffect(bool isActive)
    {
        bodyEffect.SetActive(isActive);
        bodyEffect.transform.GetChild(0).gameObject.SetActive(isActive);
        col.enabled = isActive;
    }
    #endregion INVISIBLE
    #endregion MAIN BOSS ATTACK
    #region SUB CREEP
    protected void ActionSpawnSquad()
    {
        // Random.Range(1, 6) yields 1 to 5, one per formation, so each formation has a one-in-five
        // chance.
        int percent = Random.Range(1, 6);
        if (percent == 1)
        {
            SquadRectangleActive(SquadController.TypeCreateSquad.Spawn);
        }
        else if (percent == 2)
        {
            SquadTrapezoidActive(SquadController.TypeCreateSquad.Spawn);
        }
        else if (percent == 3)
        {
            SquadEquilateralTriangleActive(SquadController.TypeCreateSquad.Spawn);
        }
        else if (percent == 4)
        {
            SquadCircleActive(SquadController.TypeCreateSquad.Spawn);
        }
        else if (percent == 5)
        {
            SquadRhombusActive(SquadController.TypeCreateSquad.Spawn);
        }
        // After the spawn, formation changes repeat every timeChangeTypeSquad seconds.
        Helper.StartActionNotUseCorutines(() =>
        {
            ActionChangeSquad();
        }, timeChangeTypeSquad);
    }
    protected void ActionChangeSquad()
    {
        // Reschedules itself only while creeps are alive, so the loop ends on its first run after
        // the squad is wiped out.
        if (numCreepLife > 0)
        {
            isChangingSquad = true;
            // The next formation differs from the current one whenever typeSquadHas holds another
            // type.
            currentTypeSquad = GetTypeSquadRandom(currentTypeSquad);
            if (currentTypeSquad == SquadController.TypeSquad.Trapezoid)
            {
                SquadTrapezoidActive(SquadController.TypeCreateSquad.ChangeSquad);
            }
            else if (currentTypeSquad == SquadController.TypeSquad.Rectangle)
            {
                SquadRectangleActive(SquadController.TypeCreateSquad.ChangeSquad);
            }
            else if (currentTypeSquad == SquadController.TypeSquad.EquilateralTriangle)
            {
                SquadEquilateralTriangleActive(SquadController.TypeCreateSquad.ChangeSquad);
            }
            else if (currentTypeSquad == SquadController.TypeSquad.Circle)
            {
                SquadCircleActive(SquadController.TypeCreateSquad.ChangeSquad);
            }
            else if (currentTypeSquad == SquadController.TypeSquad.Rhombus)
            {
                SquadRhombusActive(SquadController.TypeCreateSquad.ChangeSquad);
            }
            // isChangingSquad blocks creep shots for 3 s after each formation change.
            Helper.StartActionNotUseCorutines(() =>
            {
                isChangingSquad = false;
            }, 3);
            Helper.StartActionNotUseCorutines(() =>
            {
                ActionChangeSquad();
            }, timeChangeTypeSquad);
        }
    }
    protected void SquadRectangleActive(SquadController.TypeCreateSquad typeCreate)
    {
        // The rectangle is 4 columns by 3 rows, starting at 25% of the screen width and 45% of its
        // height.
        int numCol = 4;
        int numRow = 3;
        posStartSquard = Camera.main.ScreenToWorldPoint(new Vector2(0.25f * Screen.width, 0.45f * Screen.height));
        if (typeCreate == SquadController.TypeCreateSquad.ChangeSquad)
        {
            ChangeSquard(SquadController.TypeSquad.Rectangle, SquadController.TypeMove.Curve, numCol, numRow, posStartSquard, new Vector2(spaceEachElement_X, spaceEachElement_Y));
        }
        else if (typeCreate == SquadController.TypeCreateSquad.Spawn)
        {
            SpawnCreepToSquard(SquadController.TypeSquad.Rectangle, SquadController.TypeMove.Curve, numCol, numRow, posStartSquard, new Vector2(spaceEachElement_X, spaceEachElement_Y));
        }
    }
    protected void SquadTrapezoidActive(SquadController.TypeCreateSquad typeCreate)
    {
        int numCol = 5;
        int numRow = 3;
        posStartSquard = Camera.main.ScreenToWorldPoint(new Vector2(0.2f * Screen.width, 0.45f * Screen.height));
        if (typeCreate == SquadController.TypeCreateSquad.ChangeSquad)
        {
            // This overload takes the start point before the counts, unlike the rectangle call.
            ChangeSquard(SquadController.TypeSquad.Trapezoid, SquadController.TypeMove.Curve, posStartSquard, numCol, numRow, new Vector2(spaceEachElement_X, spaceEachElement_Y));
        }
        else if (typeCreate == SquadController.TypeCreateSquad.Spawn)
        {
            SpawnCreepToSquard(SquadController.TypeSquad.Trapezoid, SquadController.TypeMove.Curve, posStartSquard, numCol, numRow, new Vector2(spaceEachElement_X, spaceEachElement_Y));
        }
    }
    protected void SquadEquilateralTriangleActive(SquadController.TypeCreateSquad typeCreate)
    {
        int numCol = 5;
        posStartSquard = Camera.main.ScreenToWorldPoint(new Vector2(0.25f * Screen.width, 0.55f * Screen.height));
        if (typeCreate == SquadController.TypeCreateSquad.ChangeSquad)
        {

            // Triangle spacing is 0.1 tighter in x and 0.2 tighter in y than the squad spacing.
            ChangeSquard(SquadController.TypeSquad.EquilateralTriangle, SquadController.TypeMove.Curve, posStartSquard, numCol, new Vector2(spaceEachElement_X - 0.1f, spaceEachElement_Y - 0.2f));
        }
        else if (typeCreate == SquadController.TypeCreateSquad.Spawn)
        {
            SpawnCreepToSquard(SquadController.TypeSquad.EquilateralTriangle, SquadController.TypeMove.Curve, posStartSquard, numCol, new Vector2(spaceEachElement_X - 0.1f, spaceEachElement_Y - 0.2f));
        }
    }
    protected void SquadCircleActive(SquadController.TypeCreateSquad typeCreate)
    {
        // The circle places all numCreepTotal creeps on a ring of radius 2 world units around the
        // screen centre.
        int numEle = numCreepTotal;
        float Radius = 2f;
        Vector3 center = Camera.main.ScreenToWorldPoint(new Vector2(0.5f * Screen.width, 0.5f * Screen.height));
        if (typeCreate == SquadController.TypeCreateSquad.ChangeSquad)
        {
            ChangeSquard(SquadController.TypeSquad.Circle, SquadController.TypeMove.Curve, center, numEle, Radius);
        }
        else if (typeCreate == SquadController.TypeCreateSquad.Spawn)
        {
            SpawnCreepToSquard(SquadController.TypeSquad.Circle, SquadController.TypeMove.Curve, center, numEle, Radius);
        }
    }
    protected void SquadRhombusActive(SquadController.TypeCreateSquad typeCreate)
    {
        int numRow = 4;
        // The rhombus uses 4 rows and only a horizontal spacing, 0.1 tighter than the squad
        // spacing.
        float spaceX = spaceEachElement_X - 0.1f;
        posStartSquard = Camera.main.ScreenToWorldPoint(new Vector2(0.5f * Screen.width, 0.55f * Screen.height));
        if (typeCreate == SquadController.TypeCreateSquad.ChangeSquad)
        {
            ChangeSquard(SquadController.TypeSquad.Rhombus, SquadController.TypeMove.Curve, posStartSquard, numRow, spaceX);
        }
        else if (typeCreate == SquadController.TypeCreateSquad.Spawn)
        {
            SpawnCreepToSquard(SquadController.TypeSquad.Rhombus, SquadController.TypeMove.Curve, posStartSquard, numRow, spaceX);
        }
    }

    /// <summary>
    /// Shuffles typeSquadHas in place with as many random swaps as it has entries, then returns the
    /// first type other than excludeType. The shared list's order changes on every call; if the
    /// list is empty or holds only excludeType, Circle is returned.
    /// </summary>
    protected SquadController.TypeSquad GetTypeSquadRandom(SquadController.TypeSquad excludeType)
    {
        SquadController.TypeSquad tmpSquadType = SquadController.TypeSquad.Circle;

        int numSquad = typeSquadHas.Count;
        for (int i = 0; i < numSquad; i++)
        {
            int index_1 = Random.Range(0, numSquad);
            int index_2 = Random.Range(0, numSquad);
            SquadController.TypeSquad tmp;
            tmp = typeSquadHas[index_1];
            typeSquadHas[index_1] = typeSquadHas[index_2];
            typeSquadHas[index_2] = tmp;
        }
        for (int i = 0; i < typeSquadHas.Count; i++)
        {
            if (typeSquadHas[i] != excludeType)
            {
                return typeSquadHas[i];
            }
        }
        return tmpSquadType;
    }
    #endregion SUB CREEP
    #endregion ACTION
}
