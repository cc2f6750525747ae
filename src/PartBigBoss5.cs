/*
 * Destroyable part of a BigBoss5Controller boss that takes damage, fires a warning-then-rocket
 * attack at the player ship and hides its two connector lines when destroyed. Awake records the
 * local positions of the connectors' children, and ActiveConnectOtherPart restores those
 * positions. The boss's isPartAttacking flag is shared with the boss: ShootBulletI1 sets it, and
 * once it clears the warning stops tracking the ship. On death the part stays active but is moved
 * offscreen, removes its creeps from the boss and reports PartDie.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class PartBigBoss5 : PartEnemy
{
    public enum StateAttack
    {
        SpawnCreep,
        RocketWarning,
        DownToPlayer
    }
    public enum StateMove
    {
        Defend,
        DownToPlayer,
        MoveBack,
        None
    }

    private BigBoss5Controller boss;
    StateAttack stateAttack;
    StateMove stateMove;

    public GameObject connectPart_1;
    /// <summary>
    /// Local positions of connectPart_1's first and second children, used to show the connector
    /// again.
    /// </summary>
    Vector3 rememberPosConnect_1_1;
    Vector3 rememberPosConnect_1_2;

    public GameObject connectPart_2;
    Vector3 rememberPosConnect_2_1;
    Vector3 rememberPosConnect_2_2;

    public Collider2D collider;
    private EventShakingCamera shakingCamera = new EventShakingCamera();

    #region RocketWarning
    [Header("====== Attack Rocket I1 Config ======")]
    public float timeWarning;
    public float damageRocketI1;
    public GameObject objWarning;
    public BulletController controllerRocketI1;
    #endregion

    /// <summary>
    /// Each creep in this list is removed from the boss when this part dies.
    /// </summary>
    public List<GreepBigBoss5> myCreeps = new List<GreepBigBoss5>();
    public float ratioHpCreep;
    public float speed_I1 = 10;

    public void Awake()
    {
        // Each connect part must have at least two children.
        rememberPosConnect_1_1 = connectPart_1.transform.GetChild(0).gameObject.transform.localPosition;
        rememberPosConnect_1_2 = connectPart_1.transform.GetChild(1).gameObject.transform.localPosition;
        rememberPosConnect_2_1 = connectPart_2.transform.GetChild(0).gameObject.transform.localPosition;
        rememberPosConnect_2_2 = connectPart_2.transform.GetChild(1).gameObject.transform.localPosition;
    }

    public void ResetInfo()
    {
    }

    public override void InitPartEnemy(EnemyController enemy)
    {
        gameObject.SetActive(true);
        SetBreakBattle(false);
        this.battleShipEnemy = enemy;
        // Part HP is a share of the boss HP: 1000 with ratioHpGun 0.2 gives 200.
        hp = enemy.hp * ratioHpGun;
        hpMax = hp;

        if (!isUseTimeShotParent)
        {
            timeShoot = timeShotFixed;
        }

        tmpTimeShot = timeShoot;
        isRotation = true;

        if (bulletController != null)
        {
            bulletController.InitBullet(this, false);
        }

        ResetInfo();
        // ShootBulletI1 and Die use boss, so the enemy passed in is expected to be a
        // BigBoss5Controller.
        boss = enemy as BigBoss5Controller;
        isRotation = false;
        controllerRocketI1.InitBullet(this, false);
        // The rocket's damage and speed are applied again on every init.
        controllerRocketI1.bullet.SetDamage(damageRocketI1);
        controllerRocketI1.bullet.m_bulletSpeed = speed_I1;
        ActiveConnectOtherPart(true);

        // Both colliders stay off until ActiveBox(true) is called.
        ActiveBox(false);
    }

    public void ActiveConnectOtherPart(bool isActive)
    {
        if (isActive)
        {
            connectPart_1.transform.GetChild(0).gameObject.transform.localPosition = rememberPosConnect_1_1;
            connectPart_1.transform.GetChild(1).gameObject.transform.localPosition = rememberPosConnect_1_2;
            connectPart_2.transform.GetChild(0).gameObject.transform.localPosition = rememberPosConnect_2_1;
            connectPart_2.transform.GetChild(1).gameObject.transform.localPosition = rememberPosConnect_2_2;
        }
        else
        {
            // Connectors are hidden by moving them far away instead of deactivating them.
            connectPart_1.transform.GetChild(0).gameObject.transform.localPosition = Vector3.one * 10000;
            connectPart_1.transform.GetChild(1).gameObject.transform.localPosition = Vector3.one * 10000;
            connectPart_2.transform.GetChild(0).gameObject.transform.localPosition = Vector3.one * 10000;
            connectPart_2.transform.GetChild(1).gameObject.transform.localPosition = Vector3.one * 10000;
        }
    }

    protected override void Shoot()
    {
    }

    public void ActiveBox(bool isActive)
    {
        if (collider != null)
        {
            collider.enabled = isActive;
        }
        if (col != null)
        {
            col.enabled = isActive;
        }
    }

    public override void HP(float atk, bool _isDamagePerSecond = false, object obj = null)
    {
        // Hits after death are ignored.
        if (hp <= 0)
        {
            return;
        }

        // A damage-per-second source is recorded in the first free slot; if it is already listed
        // the hit is dropped, and if no slot is free it deals no damage.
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
        // The HP bar appears on the first hit that lands.
        if (!g_Hp.activeSelf)
        {
            g_Hp.SetActive(true);
        }

        if (hp <= 0)
        {
            FXExploision();
            isDie = true;
            SetBreakBattle(true);
            // The owning enemy is told which gun broke before the bar empties and Die runs.
            battleShipEnemy.UpdateListGun(this);
            scaleHp.x = 0;
            PlaySoundDestroy();
            Die();
        }
        else
        {
            // For example, hp 150 of hpMax 200 scales the bar to 0.75.
            scaleHp.x = hp / hpMax;
        }

        progressHp.localScale = scaleHp;
    }

    public void ShootBulletI1()
    {
        boss.isPartAttacking = true;
        objWarning.SetActive(true);
        // Helper.StartThread keeps turning the warning toward the player ship until the second
        // delegate reports that isPartAttacking has cleared or the part has died.
        StartCoroutine(Helper.StartThread(
            () =>
            {
                RotationWarningFollowTarget(Singleton<GameController>.Instance.shipController.gameObject.transform.position);
            },
            () =>
            {
                return !boss.isPartAttacking || isDie == true;
            }, null, 0.01f));
        // After timeWarning, a still-living part clears the flag, hides the warning and fires the
        // rocket.
        Helper.StartActionNotUseCorutines(() =>
        {
            if (isDie)
            {
                return;
            }

            boss.isPartAttacking = false;
            objWarning.SetActive(false);
            controllerRocketI1.Shoot();
        }, timeWarning);
    }

    public void RotationWarningFollowTarget(Vector3 target)
    {
        float angle;
        // A target exactly at the origin gives angle 0.
        if (target == Vector3.zero)
        {
            angle = 0;
        }
        else
        {
            // Atan2 measures from the x axis; a target straight above gives 90 plus the 90 offset,
            // so 180.
            angle = Mathf.Atan2(target.y - objWarning.transform.position.y, target.x - objWarning.transform.position.x) * Mathf.Rad2Deg + 90;
        }

        // At 60 fps, 500 times deltaTime is about 8.3, which Lerp clamps to 1, so the rotation
        // snaps to the target.
        objWarning.transform.rotation = Quaternion.Lerp(objWarning.transform.rotation, Quaternion.Euler(0, 0, angle), 500 * Time.deltaTime);
    }

    protected override void Die()
    {
        base.Die();
        ActiveConnectOtherPart(false);
        for (int i = 0; i < myCreeps.Count; i++)
        {
            boss.RemoveCreep(myCreeps[i]);
        }

        // After base.Die the part is kept active and parked at (-1000, -1000) instead.
        gameObject.SetActive(true);
        EventManager.Instance.Raise(shakingCamera);
        FXExploision();
        // Override mode lets this Transform drive the Spine bone, so the offscreen move also moves
        // the bone.
        GetComponent<Spine.Unity.SkeletonUtilityBone>().mode = Spine.Unity.SkeletonUtilityBone.Mode.Override;
        transform.position = new Vector3(-1000, -1000, 0);
        // The boss is notified only after all cleanup has run.
        boss.PartDie();
    } 
}
