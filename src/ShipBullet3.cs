/*
 * A ship bullet that either flies like a plain ShipBullet or, after InitFollow, runs in two
 * phases. It first uses the base movement until it is 2 units from the ship. It then takes a
 * heading toward the target's collider offset point, or toward a point 7 units above the
 * InitFollow position when there is no target. While the target stays active with an enabled
 * collider, the bullet re-aims every frame; once the target is lost, the last heading is kept.
 * OnEnable clears the phase flag, so each enable starts again with the base movement.
 */
using DG.Tweening;
using UnityEngine;

public class ShipBullet3 : ShipBullet
{
    public bool isFollowTarget = false;
    private Collider2D targetRocket;

    private Quaternion newRotation;
    private bool isStart;

    private Vector3 targetVitual;
    private GameObject g_target;
    private float distance = 4;
    private Vector3 Offset = Vector3.zero;
    private void OnEnable()
    {
        isStart = false;
    }

    public void InitFollow(Vector3 pos, Collider2D target)
    {
        targetRocket = target;
        FindTarget();
        // Seven units above pos is the fallback aim point used when no target is kept.
        targetVitual = pos + Vector3.up * 7;
        isFollowTarget = true;
    }

    private void FindTarget()
    {
        if (targetRocket == null)
        {
            return;
        }
        g_target = this.targetRocket.gameObject;
        // Targets outside the GameManager side markers are dropped at once.
        if (!isCheckEnemyShoot(g_target.transform.position))
        {
            this.targetRocket = null;
        }
    }

    bool isCheckEnemyShoot(Vector3 pos)
    {
        // The bounds are inclusive: a position exactly on a marker still counts as inside.
        if (pos.y < Singleton<GameManager>.Instance.tranSideBottom.position.y)
        {
            return false;
        }
        
        if (pos.y > Singleton<GameManager>.Instance.tranSideTop.position.y)
        {
            return false;
        }

        if (pos.x < Singleton<GameManager>.Instance.tranSideLeft.position.x)
        {
            return false;
        }
        
        if (pos.x > Singleton<GameManager>.Instance.tranSideRight.position.x)
        {
            return false;
        }
        return true;
    }

    private void GetTarget(Vector3 pos)
    {
        if (targetRocket == null)
        {
            targetVitual.x = pos.x - transform.position.x;
            targetVitual.y = pos.y - transform.position.y;
        }
        else
        {
            // targetVitual becomes a unit direction from the bullet to pos, shifted by the
            // collider offset when a target is kept.
            targetVitual.x = pos.x - transform.position.x + targetRocket.offset.x;
            targetVitual.y = pos.y - transform.position.y + targetRocket.offset.y;
        }

        targetVitual.z = 0;
        targetVitual = targetVitual.normalized;
    }

    public override void UpdateMove()
    {
        if (!shooting)
        {
            return;
        }
        if (isFollowTarget)
        {
            if (isStart)
            {
                if (targetRocket != null)
                {
                    if (g_target.activeInHierarchy && targetRocket.enabled)
                    {
                        GetTarget(g_target.transform.position);
                        var angle = Mathf.Atan2(targetVitual.y, targetVitual.x) * Mathf.Rad2Deg ;
                        // Subtracting 90 turns the bullet's up axis onto the heading. Direction
                        // (1,0) gives atan2 0 and a -90 degree z rotation, which points up along
                        // +x.
                        transform.rotation =  Quaternion.Euler(0,0,angle - 90);
                    }
                    else
                    {
                        targetRocket = null;
                    }
                }
                // targetVitual is unit length, so the bullet moves m_speed units per second, even
                // after the target is lost.
                transform.localPosition += targetVitual * m_speed * Time.deltaTime;

            }
            else
            {
                base.UpdateMove();
                // GetDistance returns the squared distance, so a distance of 4 ends this phase 2
                // units from the ship.
                if (GetDistance(this.transform.position, shipController.transform.position) >= distance)
                {
                    isStart = true;
                    if (targetRocket == null)
                    {
                        // With no target, targetVitual still holds the point 7 units above pos
                        // from InitFollow. GetTarget turns it into the direction from the bullet
                        // to that point.
                        GetTarget(targetVitual);
                        var angle = Mathf.Atan2(targetVitual.y, targetVitual.x) * Mathf.Rad2Deg ;
                        transform.rotation =  Quaternion.Euler(0,0,angle - 90);
                    }
                    else
                    {
                        GetTarget(g_target.transform.position);
                        var angle = Mathf.Atan2(targetVitual.y, targetVitual.x) * Mathf.Rad2Deg ;
                        transform.rotation =  Quaternion.Euler(0,0,angle - 90);
                    }
                        
                }
            }
        }
        else
        {
            base.UpdateMove();
        }
    }

    private float GetDistance(Vector3 a, Vector3 b)
    {
        // This is the squared distance: points (0,0) and (3,4) give 25, not 5.
        return ((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
    }
}
