/*
 * A homing enemy rocket that turns toward the player ship for a time set from the enemy config in
 * Init, then keeps flying on its last heading. Nothing moves until shooting is set. Each frame the
 * rocket turns by a fixed slerp factor of 0.15 and advances along its local up axis at m_speed.
 * The state it uses (isTarget, tmpTimeFollow, timeFollow, newRotation, pseudoTarget) is held in
 * the base class.
 */
using UnityEngine;

public class BulletRocketTank : BulletBase3
{
    public override void Init(Object character)
    {
        base.Init (character);
        timeFollow = Singleton<GameManager>.Instance.enemyConfig.timeFollowRocketTank;

    }

    public override void UpdateMove()
    {
        if (!shooting)
        {
            return;
        }

        // update new rotation 
        if (Singleton<GameController>.Instance.shipController == null)
        {
            // With no ship controller, the rocket steers using a point 3 units above itself, which
            // gives it a fixed heading that does not depend on any ship.
            pseudoTarget.x = transform.position.x;
            pseudoTarget.y = transform.position.y + 3;
            pseudoTarget.z = transform.position.z;

            newRotation = Quaternion.LookRotation(transform.position - pseudoTarget, Vector3.forward);
            // Zeroing the x and y components leaves only the rotation about the z axis, which
            // keeps the rocket flat in the 2D plane.
            newRotation.x = 0.0f;
            newRotation.y = 0.0f;

            transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, 0.15f);

            // update position
            transform.localPosition += transform.up.normalized * m_speed * UbhTimer.instance.deltaTime;
            return;
        }

        if (isTarget)
        {
            // The follow timer uses Time.deltaTime, while movement uses UbhTimer's deltaTime.
            tmpTimeFollow += Time.deltaTime;
            if (tmpTimeFollow > timeFollow)
            {
                isTarget = false;
            }

            // update new rotation 

            newRotation = Quaternion.LookRotation(transform.position - Singleton<GameController>.Instance.shipController.transform.position, Vector3.forward);
            newRotation.x = 0.0f;
            newRotation.y = 0.0f;

            transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, 0.15f);

            // update position
            transform.localPosition += transform.up.normalized * m_speed * UbhTimer.instance.deltaTime;
        }
        else
        {
            // After following ends, newRotation keeps its last value, so the rocket settles on the
            // final heading it had toward the ship.
            transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, 0.15f);

            // update position
            transform.localPosition += transform.up.normalized * m_speed * UbhTimer.instance.deltaTime;
        }
    }
}
