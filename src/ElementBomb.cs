/*
 * Moves one bomb in two phases. After waiting its delay, it eases toward the given target. Once
 * within 0.2 units, it resets the timer, waits the same delay again, then climbs along its local
 * up at 10 units per second. Init must run before reuse so the bomb restarts at phase one.
 */
using UnityEngine;

public class ElementBomb : MonoBehaviour
{
    float timeMoveP1 = 0.3f;
    float timeDelayToMove;
    bool isMoveP2;
    Vector3 velocity;
    float speedMoveP2 = 10f;
    float time;
    IHealth ihealth;

    public void Init()
    {
        isMoveP2 = false;
        time = 0;
    }

    public void UpdateBomb(Vector3 target)
    {
        MoveP1(target);
        MoveP2();
    }

    void MoveP1(Vector3 target)
    {
        if (!isMoveP2)
            time += Time.deltaTime;
        if (time < timeDelayToMove || isMoveP2)
            return;
        transform.position = Vector3.SmoothDamp(transform.position, target, ref velocity, timeMoveP1);
        if (Vector3.Distance(transform.position, target) < 0.2f)
        {
            isMoveP2 = true;
            time = 0;
        }
    }

    void MoveP2()
    {
        if (!isMoveP2)
            return;
        time += Time.deltaTime;
        if (time < timeDelayToMove)
            return;
        transform.Translate(Vector3.up * speedMoveP2 * Time.deltaTime);
    }

    public void SetTimeDelay(float time)
    {
        timeDelayToMove = time;
    }
}
