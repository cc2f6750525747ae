/*
 * A homing ship bullet. InitFollow accepts an optional target collider and keeps it only if
 * Helper.isCheckEnemyTarget accepts its position. GetTarget_ can look for a new target within 17
 * units, preferring EnemySky over EnemyWater and rejecting enemies to the left of the bullet.
 * While shooting, UpdateMove turns the bullet toward the target, or upward when there is none, and
 * moves it along its up axis.
 */
using DG.Tweening;
using UnityEngine;

public class SE3Bullet : ShipBullet
{
    Vector3 pseudoTarget;
    private Quaternion newRotation;
    private GameObject target;
    private Collider2D col;
    private float tmpTime;
    private Vector3 posOffset = Vector3.zero;
    private float timeFindEnemy = 0.1f;
    public void InitFollow(Vector3 pos, Collider2D _target)
    {
        if (_target != null)
        {
            col = _target;
            // The collider offset is added to the aim point, so the bullet steers at the
            // collider's offset from the target's pivot.
            posOffset.x = col.offset.x;
            posOffset.y = col.offset.y;
            target = _target.gameObject;
            if (!Helper.isCheckEnemyTarget(target.transform.position))
            {
                target = null;
            }
            
        }
        else
        {
            target = null;
        }

        
        pseudoTarget = this.transform.position;
    }

    public override void UpdateMove()
    {
        if (!shooting)
        {
            return;
        }

        if (target == null)
        {
            // x stays where InitFollow recorded it, so the bullet aims 7 units above its current
            // height on its starting column. A factor of 0.015 makes the turn slow.
            pseudoTarget.y = transform.position.y + 7;
            newRotation = Quaternion.LookRotation(transform.position - pseudoTarget, Vector3.forward);
            newRotation.x = 0.0f;
            newRotation.y = 0;
            transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, 0.015f);
            transform.localPosition += transform.up.normalized * m_speed * UbhTimer.instance.deltaTime;
        }
        else
        {
            // A target that is inactive or whose collider is disabled is dropped. The bullet does
            // not move on that call.
            if (!target.activeInHierarchy || !col.enabled)
            {
                target = null;
            }
            else
            {
                // Subtracting both the target position and posOffset aims at the target's pivot
                // plus the collider offset.
                newRotation = Quaternion.LookRotation(transform.position - target.transform.position - posOffset,
                    Vector3.forward);
                newRotation.x = 0.0f;
                newRotation.y = 0;
                transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, 0.03f );
                transform.localPosition += transform.up.normalized * m_speed * UbhTimer.instance.deltaTime;
            }
        }
    }

    private void GetTarget_()
    {
        if (target == null)
        {
            col = Physics2D.OverlapCircle(transform.position, 17f,
                1 << LayerMask.NameToLayer("EnemySky"));
            if (col == null)
            {
                col = Physics2D.OverlapCircle(transform.position, 17f,
                    1 << LayerMask.NameToLayer("EnemyWater"));
            }

            if (col != null)
            {
                target = col.gameObject;
                // Targets with smaller x than the bullet are rejected, as are those
                // Helper.isCheckEnemyTarget refuses. In that case col keeps the rejected collider
                // but target stays null.
                if (!Helper.isCheckEnemyTarget(target.transform.position) || target.transform.position.x < transform.position.x)
                {
                    target = null;
                }
                else
                {
                    posOffset.x = col.offset.x;
                    posOffset.y = col.offset.y;
                }
            }
        }
    }
    private void GetTarget()
    {
        GetTarget_();
    }
}
