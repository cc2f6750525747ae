/*
 * Aims the inherited linear shot at the target Transform by rewriting m_angle before each shot.
 */
using UbhUtilSpace;
using UnityEngine;

public class WaveBulletMinibossTank : WaveBulletEnemyBase1
{
    public Transform target;

    public override void Init(UnityEngine.Object character, bool isLobby = false)
    {
        // base.Init is skipped, so the inherited copy of the enemy's bulletSpeed does not happen
        // here.
        this.character = character;
        isLooby = isLobby;
    }

    public override void Shot()
    {
        // The aim is recomputed on every call, even while a shot is still running.
        difference = target.position - transform.position;
        difference = difference.normalized;
        m_angle = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg - 90;
        base.Shot();
    }
}
