/*
 * A homing bullet. InitFollow locks onto a collider's object only if the collider is enabled and
 * Helper.isCheckEnemyTarget accepts the object's position. UpdateMove then turns the bullet toward
 * that point each frame and moves it along the new heading. With no target set, it uses the base
 * movement instead.
 */
using DG.Tweening;
using UnityEngine;
using SkyForce;

public class AE2Bullet : ShipBullet
{
    private GameObject target;
    private Vector3 targetVitual;
    private Collider2D col;
    private Vector3 Offset = Vector3.zero;
    private bool isTarget = false;

    public void InitFollow(Vector3 pos, Collider2D _target)
    {
        if (_target != null && _target.enabled)
        {
            col = _target;
            // The collider's offset is added to the object's position in UpdateMove, so the bullet
            // aims at the offset point, not at the pivot.
            Offset.x = _target.offset.x;
            Offset.y = _target.offset.y;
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
    }

    public override void UpdateMove()
    {
        // target is null when InitFollow rejected the collider, and also after the target is lost
        // below. In both cases the ship-bullet default movement takes over.
        if (target == null)
        {
            base.UpdateMove();
            return;
        }

        if (target.activeInHierarchy && col.enabled && isTarget)
        {
            targetVitual = (target.transform.position + Offset - transform.position).normalized;
            // The 90 degrees are subtracted because the sprite faces its local up. For example,
            // direction (1,0) gives atan2 = 0, so the angle is -90, which turns up toward +x.
            float angle = Mathf.Atan2(targetVitual.y, targetVitual.x) * Mathf.Rad2Deg - 90f;
            this.transform.rotation = Quaternion.Euler(0f, 0f, angle);
        }
        else
        {
            if (isTarget)
            {
                isTarget = false;
                target = null;
            }
        }
        this.transform.localPosition += targetVitual * m_speed * Time.deltaTime;
    }

    public override void ShowExploision()
    {
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(posExploision, TypeEffectExploision.EffectE_xploision_Enemy_Sky1);
        Singleton<SoundManager>.Instance.PlayFxSound("boom");
    }
}
