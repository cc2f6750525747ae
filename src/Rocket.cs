/*
 * A homing player rocket that UpdateMove moves only while shooting is set. FindTarget clears the
 * launch flag and picks one nearby enemy, trying the EnemySky layer first and then EnemyWater. For
 * the first 0.2 seconds the rocket turns gently upward. After that it steers hard toward the
 * chosen target, or upward when there is none or the target has been deactivated.
 */
using DG.Tweening;
using UnityEngine;

public class Rocket : ShipBullet
{
    private bool isTarget;
    public Collider2D targetRocket;

    private Rigidbody2D body;

    Vector3 pseudoTarget;
    private Vector3 direcCurent;
    private Quaternion newRotation;
    private bool isStart = false;
    private float timeRun;
    private float timeStart = 0.2f;
    public void FindTarget()
    {
        isStart = false;
        if (body == null)
        {
            body = GetComponent<Rigidbody2D>();
        }

        pseudoTarget = this.transform.position;
        // OverlapCircle returns a single collider within radius 7, or null. Water enemies are
        // searched only when no sky enemy is found.
        targetRocket = Physics2D.OverlapCircle(transform.position, 7,1 << LayerMask.NameToLayer("EnemySky"));
        if (targetRocket == null)
        {
            targetRocket = Physics2D.OverlapCircle(transform.position, 7,1 << LayerMask.NameToLayer("EnemyWater"));
        }
        
        if (targetRocket == null)
        {
            isTarget = false;
        }
        else
        {
            isTarget = true;
        }
    }

    public override void UpdateMove()
    {
        if (!shooting)
        {
            return;
        }

        if (isStart)
        {
            if (targetRocket == null)
            {
                // Only y is refreshed, and x stays where FindTarget recorded it. The aim point is
                // therefore 7 units above the rocket, on its starting column.
                pseudoTarget.y = transform.position.y + 7;
                newRotation = Quaternion.LookRotation(transform.position - pseudoTarget,
                    Vector3.forward);
                // Zeroing the x and y parts leaves a turn about z under which transform.up points
                // from the rocket toward the aim point. For example, an aim point directly to the
                // right gives a -90 degree z turn.
                newRotation.x = 0.0f;
                newRotation.y = 0;
                transform.rotation = Quaternion.Slerp(transform.rotation, newRotation,
                    0.5f);
                transform.localPosition += transform.up.normalized * m_speed * UbhTimer.instance.deltaTime;
            }
            else
            {
                // A deactivated target is dropped. The rocket does not move on that call and flies
                // upward from the next one.
                if (!targetRocket.gameObject.activeSelf)
                {
                    targetRocket = null;
                }
                else
                {
                    newRotation = Quaternion.LookRotation(transform.position - targetRocket.transform.position,
                        Vector3.forward);
                    newRotation.x = 0.0f;
                    newRotation.y = 0;
                    transform.rotation = Quaternion.Slerp(transform.rotation, newRotation,
                        0.5f);
                    transform.localPosition += transform.up.normalized * m_speed * UbhTimer.instance.deltaTime;
                }
            }
        }
        else
        {
            timeRun += Time.deltaTime;
            pseudoTarget.y = transform.position.y + 7;
            newRotation = Quaternion.LookRotation(transform.position - pseudoTarget,
                Vector3.forward);
            newRotation.x = 0.0f;
            newRotation.y = 0;
            // A factor of 0.03 per call turns slowly. The launch timer uses Time.deltaTime while
            // movement uses UbhTimer's deltaTime.
            transform.rotation = Quaternion.Slerp(transform.rotation, newRotation,
                0.03f);
            transform.localPosition += transform.up.normalized * m_speed * UbhTimer.instance.deltaTime;
            if (timeRun > timeStart)
            {
                isStart = true;
                timeRun = 0;
            }
        }
        

    }
}
