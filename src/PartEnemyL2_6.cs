/*
 * Runs one part of an EnemyL2_6 group. InitPath sets it following a spline through
 * SplineAnimatorL2_6, and it shoots whenever isCheckEnemyShoot allows. SetupMove stops path
 * following and starts a timed straight-line lerp toward the player ship's current position. After
 * the configured delay and idle time, the part attacks and dies as L2_1 parts do, but it damages
 * only the ship. Colliders start disabled in InitPartEnemy and only change through
 * ActiveBoxCollider. Death reports to the parent through CheckDieAllEnemy; finishing the path
 * reports through the spline animator.
 */
using UnityEngine;
using SkyForce;

public class PartEnemyL2_6 : EnemyMoveFollowPath
{
    /// <summary>
    /// Assigned in InitPartEnemy. SplineAnimatorL2_6 also reads it when the path completes.
    /// </summary>
    public EnemyL2_6 enemyController { get; set; }

    [SerializeField]
    Collider2D colliderDamPerSecond;

    [SerializeField]
    Animator animator;

    /// <summary>
    /// Cleared by Die and Reset; nothing in this class sets it.
    /// </summary>
    public bool isContainShield;
    /// <summary>
    /// Set by InitPath and cleared by Die. While false, UpdateEnemy returns at once, so the part
    /// neither moves, shoots, nor attacks.
    /// </summary>
    public bool isMove { get; set; }

    Vector3 target;
    protected bool isMoveCompleted;

    protected bool isAttack;
    protected float time;
    protected float timeDlay;

    /// <summary>
    /// Cleared by SetupMove so that Move stops driving the spline while the part lerps toward the
    /// player.
    /// </summary>
    bool isMoveFollowPath;

    float rotationZ;

    /// <summary>
    /// Lerp state: the start point, the time the approach clock started, and the straight-line
    /// length of the trip.
    /// </summary>
    Vector3 startPos;
    float startTime;
    float journeyLength;
    float distCovered, fracJourney;

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
    }

    /// <summary>
    /// The SplineAnimatorL2_6 is added only if none is assigned, so repeated calls reuse the same
    /// component. Path speed comes from this part's moveSpeed.
    /// </summary>
    public override void InitPath(Spline path, WrapMode wrapMode)
    {
        if (splineAnimator == null)
        {
            splineAnimator = gameObject.AddComponent<SplineAnimatorL2_6>();
        }
        splineAnimator.speed = moveSpeed;
        splineAnimator.spline = path;
        splineAnimator.Init(wrapMode, rotationEnemy, true);
        isMove = true;
        isMoveFollowPath = true;
    }

    /// <summary>
    /// Attack damage uses the same formula as the L2_1 parts. Unlike them, both colliders are
    /// switched off here.
    /// </summary>
    public virtual void InitPartEnemy(EnemyController enemy)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        enemyController = (EnemyL2_6)enemy;

        hp = enemy.hp;
        hpMax = hp;

        atk = Singleton<GameManager>.Instance.enemyConfig.ratioDamEnemyL * Singleton<GameController>.Instance.shipController.maxHp;
        if (infoWave != null)
        {
            atk += atk * infoWave.pathDamageBonus;
        }
        isMoveCompleted = true;
        isAttack = false;
        time = 0;
        timeDlay = 0;

        ActiveBoxCollider(false);
    }

    public void ActiveBoxCollider(bool isActive)
    {
        col.enabled = isActive;
        colliderDamPerSecond.enabled = isActive;
    }

    protected override void Move(Vector3 dir)
    {
        if (!isMove || !isMoveFollowPath) return;
        base.Move(dir);
    }

    /// <summary>
    /// isMove is cleared first, so any later update does nothing. The parent is told before the
    /// object is deactivated.
    /// </summary>
    protected override void Die()
    {
        isMove = false;
        FXExploision();
        enemyController.CheckDieAllEnemy();
        isContainShield = false;
        g_Hp.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Uses the same single-hit-per-slot rule for damage-per-second sources as the other parts. A
    /// fatal hit goes straight to Die and does not set scaleHp.x to 0.
    /// </summary>
    public override void HP(float atk, bool _isDamagePerSecond = false, object obj = null)
    {
        if (hp <= 0) return;

        if (_isDamagePerSecond)
        {
            if (obj == null)
            {
                Debug.LogError("Bug DPS roi");
                return;
            }
            for (int i = 0; i < listOjbDPS.Length; i++)
            {
                if (obj.Equals(listOjbDPS[i])) return;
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

        if (!g_Hp.activeSelf)
        {
            g_Hp.SetActive(true);
        }

        if (hp <= 0)
        {
            Die();
        }
        else
        {
            scaleHp.x = hp / hpMax;
        }

        progressHp.localScale = scaleHp;
        DropItem();
    }

    public override void FXExploision()
    {
        PlaySoundDestroy();
        EventManager.Instance.Raise(new EventShakingCamera());
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
    }

    /// <summary>
    /// Order per frame: path move, shooting, facing, approach, attack.
    /// </summary>
    public override void UpdateEnemy(Vector3 dir)
    {
        if (!isMove) return;
        Move(dir);
        if (isCheckEnemyShoot())
        {
            Shoot();
        }

        if (!isMoveCompleted)
        {
            RotationFollowTarget(target);
        }
        else
        {
            RotationFollowTarget(Vector3.zero);
        }
        MoveToPlayer();
        Attack();
    }

    /// <summary>
    /// Records the starting point, start time and distance for the lerp. Example: starting 6 units
    /// from the ship gives a journeyLength of 6.
    /// </summary>
    public void SetupMove()
    {
        target = Singleton<GameController>.Instance.shipController.shipData.transformShip.position;
        target.z = 0;
        isMoveCompleted = false;

        isMoveFollowPath = false;
        startTime = Time.time;
        journeyLength = Vector3.Distance(target, transform.position);
        startPos = transform.position;
    }

    /// <summary>
    /// During the delay, startTime keeps moving forward, so the lerp starts at fraction 0 when the
    /// delay ends. Example: journeyLength 6 at speed 3 gives a fraction of 0.5 after one second and
    /// 1 after two. The attack starts on the first frame the fraction goes past 1.
    /// </summary>
    void MoveToPlayer()
    {
        if (isMoveCompleted) return;

        timeDlay += Time.deltaTime;
        if (timeDlay < Singleton<GameManager>.Instance.enemyConfig.timeDelayMoveEnemyL)
        {
            startTime = Time.time;
            return;
        }
        distCovered = (Time.time - startTime) * Singleton<GameManager>.Instance.enemyConfig.speedMoveToPlayer;
        fracJourney = distCovered / journeyLength;
        transform.position = Vector3.Lerp(startPos, target, fracJourney);
        if (fracJourney > 1)
        {
            isMoveCompleted = true;
            isAttack = true;
            animator.SetTrigger(Helper.ANI_ATTACK_TRIGGER);
        }
    }

    /// <summary>
    /// Unlike the L2_1 attack, this one checks and damages only the player ship.
    /// </summary>
    void Attack()
    {
        if (!isAttack) return;
        time += Time.deltaTime;
        if (time >= Singleton<GameManager>.Instance.enemyConfig.timeIdleEnemyL)
        {
            isAttack = false;
            float distance = Vector3.Distance(transform.position, Singleton<GameController>.Instance.shipController.shipData.transformShip.position);
            if (distance <= Singleton<GameManager>.Instance.enemyConfig.radiusCollisionEnemyL)
            {
                Singleton<GameController>.Instance.shipController.HP(atk);
            }
            Die();
        }
    }

    /// <summary>
    /// Vector3.zero again means "return to upright". The turn eases at a fixed factor of 10 per
    /// second.
    /// </summary>
    public void RotationFollowTarget(Vector3 target)
    {
        if (target == Vector3.zero)
        {
            rotationZ = 0;
        }
        else
        {
            rotationZ = Mathf.Atan2(target.y - transform.position.y, target.x - transform.position.x) * 180 / Mathf.PI + 90;
        }

        rotationEnemy.rotation = Quaternion.Lerp(rotationEnemy.rotation, Quaternion.Euler(0, 0, rotationZ), 10 * Time.deltaTime);
    }

    /// <summary>
    /// Unity's editor also calls a method with this name when the component is reset. It clears
    /// only isContainShield.
    /// </summary>
    public void Reset()
    {
        isContainShield = false;
    }
}
