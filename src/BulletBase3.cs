/*
 * An enemy bullet that flies along its local up. For timeFollow seconds after FindTarget, it turns
 * toward the player ship; after that it keeps easing toward the last aim and then flies straight.
 * If the ship is missing or inactive, it turns to face +y instead. Each frame, rotation moves 15%
 * of the way to the goal through Slerp.
 */
using DG.Tweening;
using UnityEngine;

public class BulletBase3 : EnemyBullet
{
    protected bool isTarget;

    protected float tmpTimeFollow = 0;

    public float timeFollow = 1;

    protected Vector3 pseudoTarget = Vector3.zero;

    protected Quaternion newRotation;

    /// <summary>
    /// FindTarget restarts homing. It can be called again to aim anew at the ship's current
    /// position.
    /// </summary>
    public void FindTarget()
    {
        isTarget = true;
        tmpTimeFollow = 0;
    }

    public override void UpdateMove()
    {
        if (!shooting)
        {
            return;
        }

        if (Singleton<GameController>.Instance.shipController == null || !Singleton<GameController>.Instance.shipController.gameObject.activeInHierarchy)
        {
            // The pseudo target is a point 3 units straight above the bullet, so the bullet turns
            // to head upward.
            pseudoTarget.x = transform.position.x;
            pseudoTarget.y = transform.position.y + 3;
            pseudoTarget.z = transform.position.z;
            newRotation = Quaternion.LookRotation(transform.position - pseudoTarget,Vector3.forward);
            // Zeroing x and y keeps only the parts of the quaternion that turn around z, so the
            // sprite spins only in the 2D plane.
            newRotation.x = 0;
            newRotation.y = 0;
            transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, 0.15f);
            this.transform.localPosition += this.transform.up.normalized * m_speed * UbhTimer.instance.deltaTime;
        }
        else
        {
            if (isTarget)
            {
                // The homing window counts with Time.deltaTime, while the movement uses UbhTimer's
                // delta time.
                tmpTimeFollow += Time.deltaTime;
                if (tmpTimeFollow > timeFollow)
                {
                    isTarget = false;
                }
                newRotation = Quaternion.LookRotation(transform.position - Singleton<GameController>.Instance.shipController.transform.position, Vector3.forward);
                newRotation.x = 0;
                newRotation.y = 0;
                transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, 0.15f);
                this.transform.localPosition += this.transform.up.normalized * m_speed * UbhTimer.instance.deltaTime;
            }
            else
            {
                // newRotation still holds the last aim at the ship, so the bullet keeps turning
                // toward it until aligned and then flies straight.
                transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, 0.15f);
                this.transform.localPosition += this.transform.up.normalized * m_speed * UbhTimer.instance.deltaTime;
            }
        }
    }
}
