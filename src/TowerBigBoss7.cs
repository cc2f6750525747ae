/*
 * Base for the boss-seven towers. InitInfor copies the inspector stats into the enemy fields and
 * leaves the hit box off. IsDoorAttack gates damage and shooting by reading the boss's attack flag
 * for this tower's door. Once timePerShoting has built up, Shoot starts a ShootHandle burst of avl
 * shots, timePerShot apart, while the tower turns toward the player. When the burst ends, the
 * tower rotates back to zero.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using Spine.Unity;
using Spine;

public class TowerBigBoss7 : EnemyE3
{
    public int door;
    [HideInInspector]
    public BigBoss7 boss;
    public Animator animator;
    public float speedRotationToPlayer = 5f;

    public float maxHP = 5000f;
    public float damage = 10f;
    public float speedBullet = 15f;

    public virtual void Awake()
    {
    }

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        // Zero speed plus the empty Move keeps towers stationary.
        moveSpeed = 0f;
        isShotting = false;
        hpMax = maxHP;
        atk = damage;
        hp = maxHP;
        bulletSpeed = speedBullet;
        // Starting at the full period means the first ungated Shoot tick fires at once.
        tmpTimePerShot = timePerShoting;
        ActiveBox(false);
        
        if (animator != null)
        {
            animator.gameObject.GetComponent<SkeletonAnimator>().enabled = true;
        }
    }

    public void ActiveBox(bool active)
    {
        col.enabled = active;
        box.enabled = active;
    }

    protected override void Move(Vector3 dir)
    {
    }

    protected virtual void BossDie()
    {
        // Killing itself with hpMax damage sends the death through the normal HP path.
        if (!isDie)
            HP(hpMax);
    }

    protected virtual bool IsDoorAttack()
    {
        // With no boss, the tower is never hittable and never shoots. A door other than 1, 2 or 3
        // is always active.
        if (boss == null)
            return false;
        if (door == 1)
        {
            if (!boss.isEnemyDoor_1_Attack)
                return false;
        }
        else if (door == 2)
        {
            if (!boss.isEnemyDoor_2_Attack)
                return false;
        }
        else if (door == 3)
        {
            if (!boss.isEnemyDoor_3_Attack)
                return false;
        }
        return true;
    }

    public override void HP(float atk, bool _isDamagePerSecond = false, System.Object obj = null)
    {
        if (!IsDoorAttack())
            return;
        base.HP(atk, _isDamagePerSecond, obj);
    }

    protected override void Shoot()
    {
        if (!IsDoorAttack())
            return;
        if (isDie)
            return;
        // While a burst runs, Shoot only turns toward the ship and skips the timer, so the next
        // period counts from the burst's end.
        if (isShotting)
        {
            Helper.LookAtToPosition(GameController.Instance.shipController.gameObject.transform.position, transformEnemy.gameObject, speedRotationToPlayer);
            return;
        }
        tmpTimePerShot += Time.deltaTime;
        if (tmpTimePerShot >= timePerShoting)
        {
            isShotting = true;
            tmpTimePerShot = 0f;
            ShootHandle(0);
        }
    }

    protected override void ShootHandle(int turn)
    {
        if (isDie)
            return;
        // turn counts shots already fired. With avl 3, shots leave at 0, timePerShot and
        // 2×timePerShot, unless the enemy-shoot check fails or the tower dies first.
        if (turn >= avl || !isCheckEnemyShoot())
        {
            isShotting = false;
            transformEnemy.transform.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, 0), 1.5f);
            return;
        }
        turn++;
        bulletController.Shoot();
        Helper.StartActionNotUseCorutines(() =>
        {
            ShootHandle(turn);
        }, timePerShot);
    }

    protected virtual void PostEventWhenDie()
    {

    }

    protected override void Die()
    {
        base.Die();
        // The shared die event is posted first, then any subclass event from PostEventWhenDie.
        EventDispatcherExtension.PostEvent(this, EventID.EnemyBigBoss7Die);
        PostEventWhenDie();
        ActiveBox(false);
        
        if (animator != null)
        {
            animator.gameObject.GetComponent<SkeletonAnimator>().enabled = false;
        }
    }
}
