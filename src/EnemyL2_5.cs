/*
 * Adds an entrance to the laser pair. After setup it smooth-damps to a point 7 units below the top
 * edge at its current x, and only within 0.3 of that point does the inherited movement run.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

public class EnemyL2_5 : EnemyL2_3
{
    // Start
    private bool isStopMove;

    private Vector3 velocity;

    private Vector3 targetStart = Vector3.zero;

    private float offsetY = 7f;

    private float smoothTime = 20f;

    protected override void SetupEnemy()
    {
        base.SetupEnemy();
        this.targetStart.x = transform.position.x;
        this.targetStart.y = GameManager.Instance.tranSideTop.position.y - offsetY;
        this.isStopMove = false;
    }

    protected override void Move(Vector3 dir)
    {
        this.StartMove();
        if (!this.isStopMove)
        {
            return;
        }
        base.Move(dir);
    }

    /// <summary>
    /// smoothTime is scaled by deltaTime, so at 60 fps it is about 0.33 s. With one part or fewer
    /// left the entrance is skipped, and an unfinished entrance keeps Move returning early.
    /// </summary>
    private void StartMove()
    {
        if (isStopMove || countEnemy <= 1) return;

        transform.position = Vector3.SmoothDamp(transform.position, targetStart, ref velocity, smoothTime * Time.deltaTime);
        if (Vector3.Distance(transform.position, targetStart) < 0.3f)
        {
            isStopMove = true;
        }
    }

    public override void DebugDie()
    {
        DebugCustom.LogEditor("Die L2_5");
    }
}
