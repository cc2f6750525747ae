/*
 * Runs one part of an EnemyL2_1 group that stays idle until SetupMove captures the player ship's
 * current position. After a configured delay, the part flies straight toward that fixed point.
 * When it gets within 0.3 units, or drifts more than 20 units away, it plays its attack animation
 * and idles for a configured time. It then damages the ship and any support player within a set
 * radius and destroys itself. Every death goes through Die, which reports to the parent through
 * CheckDieAllEnemy. HP lets each damage-per-second source hit only once while it holds a slot.
 */
using UnityEngine;
using SkyForce;

public class PartEnemyL2_1 : EnemyController
{
    /// <summary>
    /// Assigned by InitPartEnemy through a cast to EnemyL2_1, so the parent passed in must be of
    /// that type.
    /// </summary>
    protected EnemyL2_1 enemyController;
    public bool isMoveStraight;

    [SerializeField]
    Animator animator;

    [SerializeField]
    Collider2D colliderDamPerSecond;

    /// <summary>
    /// direction and target are fixed when SetupMove runs; later ship movement is not followed.
    /// </summary>
    private Vector3 direction;
    private Vector3 target;
    protected bool isMoveCompleted;

    /// <summary>
    /// These are reset in InitPartEnemy. time counts the idle period after arrival, and timeDlay
    /// counts the wait before the approach begins.
    /// </summary>
    protected bool isAttack;
    protected float time;
    protected float timeDlay;
    /// <summary>
    /// Used as a lerp factor per second. At 60 fps, 8 × 1/60 moves the rotation about 13% of the
    /// way toward its goal each frame.
    /// </summary>
    float speedRotate = 8;

    float rotationZ;

    Vector3 startPos;
    float startTime;
    float journeyLength;
    float distCovered, fracJourney;


    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
    }

    /// <summary>
    /// Copies the parent's hp as both current and maximum hp. Attack damage is a share of the
    /// player ship's maximum hp, raised by the wave's bonus. Example: ratio 0.1 and maxHp 500 give
    /// 50, and a bonus of 0.2 raises it to 60. isMoveCompleted starts true, so the part stays idle
    /// until SetupMove.
    /// </summary>
    public virtual void InitPartEnemy(EnemyController enemy)
    {
        if(!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        enemyController = (EnemyL2_1)enemy;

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

        ActiveBoxCollider(true);
    }

    protected override void Move(Vector3 dir)
    {
        base.Move(dir);
    }

    /// <summary>
    /// z is zeroed on both the target and the direction, so the approach stays in the 2D plane. If
    /// the part already sits on the target, Normalize leaves a zero vector, and the first move step
    /// ends the approach because the distance is under 0.3.
    /// </summary>
    public void SetupMove()
    {
        target = Singleton<GameController>.Instance.shipController.shipData.transformShip.position;
        target.z = 0;
        direction = target - transform.position;
        direction.z = 0;
        direction.Normalize();
        isMoveCompleted = false;
    }
    /// <summary>
    /// The delay clock only runs while an approach is pending. Example: at speed 5 and 60 fps the
    /// part moves about 0.083 units per frame. The check against 20 units also ends the approach if
    /// the part ends up far from the target.
    /// </summary>
    void MoveToPlayer()
    {
        if (isMoveCompleted) return;

        timeDlay += Time.deltaTime;
        if(timeDlay < Singleton<GameManager>.Instance.enemyConfig.timeDelayMoveEnemyL) return;

        transform.position += direction * Singleton<GameManager>.Instance.enemyConfig.speedMoveToPlayer * Time.deltaTime;
        if(Vector3.Distance(transform.position, target) < 0.3f || Vector3.Distance(transform.position, target) > 20)
        {
            isMoveCompleted = true;
            isAttack = true;
            animator.SetTrigger(Helper.ANI_ATTACK_TRIGGER);
        }
    }

    /// <summary>
    /// Fires once per approach, because isAttack is cleared as soon as the idle time is reached.
    /// The distance check uses the ship's position at that moment, not the stored target. The part
    /// dies whether or not anything was in range.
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

            if(Singleton<GameController>.Instance.playerSupport != null)
            {
                float distance1 = Vector3.Distance(transform.position, Singleton<GameController>.Instance.playerSupport.transform.position);
                if(distance1 <= Singleton<GameManager>.Instance.enemyConfig.radiusCollisionEnemyL)
                {
                    Singleton<GameController>.Instance.playerSupport.HP(Singleton<GameManager>.Instance.enemyConfig.dmgSupportPlayer);
                }
            }

            Die();
        }
    }

    /// <summary>
    /// CheckDieAllEnemy is called before the object is deactivated, so the parent sees this part's
    /// death while it is still active.
    /// </summary>
    protected override void Die()
    {
        FXExploision();
        enemyController.CheckDieAllEnemy();
        base.gameObject.SetActive(false);
        g_Hp.SetActive(false);
    }

    /// <summary>
    /// For a damage-per-second hit, a null source is logged and ignored. A source already held in a
    /// slot is also ignored. Otherwise the source takes the first free slot, and if every slot is
    /// taken the hit is dropped. Example: hp 100 of 100 hit for 30 leaves 70, and the bar scale
    /// becomes 0.7.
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

        // The hp bar appears on the first damaging hit.
        if (!g_Hp.activeSelf)
        {
            g_Hp.SetActive(true);
        }

        // Death on damage calls Die, so overrides of Die (such as shadow hiding) run here too.
        if (hp <= 0)
        {
            scaleHp.x = 0;
            Die();
        }
        else
        {
            scaleHp.x = hp / hpMax;
        }

        progressHp.localScale = scaleHp;
        // Runs after every hit that gets past the checks, whether or not it was fatal.
        DropItem();
    }

    public override void FXExploision()
    {
        PlaySoundDestroy();
        EventManager.Instance.Raise(new EventShakingCamera());
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
    }

    /// <summary>
    /// The part faces the target while approaching and eases back to upright otherwise. Movement
    /// runs before the approach step, and the attack runs last.
    /// </summary>
    public override void UpdateEnemy(Vector3 dir)
    {
        if(!isMoveCompleted)
        {
            RotationFollowTarget(target);
        }
        else
        {
            RotationFollowTarget(Vector3.zero);    
        }
        Move(dir);
        MoveToPlayer();
        Attack();
    }

    public void ActiveBoxCollider(bool isActive)
    {
        col.enabled = isActive;
        colliderDamPerSecond.enabled = isActive;
    }

    /// <summary>
    /// Vector3.zero means "return to upright", so a real target exactly at the origin is treated
    /// the same way. The +90 offset gives rotation 0 for a target straight below: atan2(-1, 0) is
    /// -90°, and -90 + 90 = 0.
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

        rotationEnemy.rotation = Quaternion.Lerp(rotationEnemy.rotation, Quaternion.Euler(0, 0, rotationZ), speedRotate * Time.deltaTime);
    }
}
