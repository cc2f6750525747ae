/*
 * A homing player-skill bullet driven through a Rigidbody2D velocity. InitFollow must run first to
 * fetch the body and to take an optional starting target. Without a target, the bullet turns
 * toward a fixed heading and searches a 17-unit circle for an enemy every 0.1 seconds, preferring
 * the EnemySky layer over EnemyWater. With a target that stays active, has its collider enabled
 * and is accepted by Helper.isCheckEnemyTarget, it steers toward that target. When any of those
 * checks fails, it drops the target and resumes searching on later frames.
 */
using UnityEngine;
using SkyForce;

public class BulletSkillShip4 : ShipBullet
{
    GameObject target;
    Collider2D col;
    bool isTarget;
    Vector3 targetVitual = Vector3.zero;
    Vector3 posOffset = Vector3.zero;
    Rigidbody2D body;
    Quaternion newRotation;
    float timeFindEnemy = 0.1f;
    float tmpTime;

    public void InitFollow(Vector3 pos, Collider2D _target)
    {
        if (body == null)
        {
            body = GetComponent<Rigidbody2D>();
        }

        // A target whose collider is disabled counts the same as no target.
        if (_target != null && _target.enabled)
        {
            col = _target;
            // The collider offset is stored so that steering aims at the target's position plus
            // this offset.
            posOffset.x = col.offset.x;
            posOffset.y = col.offset.y;
            target = _target.gameObject;
            if (!Helper.isCheckEnemyTarget(target.transform.position))
            {
                target = null;
                isTarget = false;
            }
            else
            {
                isTarget = true;
            }
        }
        else
        {
            target = null;
            isTarget = false;
        }
        tmpTime = 0;
    }

    void GetTarget_()
    {
        if (target == null)
        {
            // The search looks for enemy-sky colliders first and checks the water layer only when
            // nothing from the sky layer is in range.
            col = Physics2D.OverlapCircle((Vector2)transform.position, 17.0f, 1 << LayerMask.NameToLayer("EnemySky"));
            if (col == null)
            {
                col = Physics2D.OverlapCircle((Vector2)transform.position, 17.0f, 1 << LayerMask.NameToLayer("EnemyWater"));
            }

            if (col != null)
            {
                target = col.gameObject;
                posOffset.x = col.offset.x;
                posOffset.y = col.offset.y;
                if (!Helper.isCheckEnemyTarget(target.transform.position))
                {
                    target = null;
                    isTarget = false;
                }
                else
                {
                    isTarget = true;
                }
            }
        }
    }

    void GetTarget()
    {
        // This timer only runs while there is no target, so a search happens about every 0.1
        // seconds until one is found.
        tmpTime += Time.deltaTime;
        if (tmpTime > timeFindEnemy)
        {
            tmpTime = 0;
            GetTarget_();
        }
    }

    public void InitDamage(int percent)
    {
        // The new attack is a percentage of the current atk, so atk 40 with percent 50 gives 20; a
        // second call scales the already reduced value again.
        atk = atk*percent/100f;
    }

    public override void UpdateMove()
    {
        if (target == null)
        {
            targetVitual.x = transform.position.x;
            targetVitual.y = transform.position.y + 3;
            targetVitual.z = transform.position.z;

            newRotation = Quaternion.LookRotation(transform.position - targetVitual, Vector3.forward);
            newRotation.x = 0.0f;
            newRotation.y = 0.0f;

            transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, 0.15f);

            // Velocity is set every frame from the current facing, so the bullet moves along
            // whatever direction the slerp has reached so far.
            body.velocity = transform.up * m_speed;
            GetTarget();
        }
        else if (target.activeInHierarchy && col.enabled && isTarget)
        {
            newRotation = Quaternion.LookRotation(transform.position - target.transform.position - posOffset, Vector3.forward);
            newRotation.x = 0.0f;
            newRotation.y = 0.0f;

            transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, 0.15f);

            // update position
            body.velocity = transform.up * m_speed;
        }
        else
        {
            // After the target is dropped, the last velocity is left in place, and the next frame
            // takes the no-target branch and starts searching.
            isTarget = false;
            target = null;
        }
    }

    public override void ShowExploision()
    {
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(posExploision, TypeEffectExploision.EffectE_xploision_Enemy_Sky1);
    }
}
