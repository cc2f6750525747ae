/*
 * Moves a PartEnemyL2_6 along its spline and stops updating once the path is complete. At that
 * point it tells the part's parent that the part left the screen, then deactivates the object.
 */
using UnityEngine;
using SkyForce;

public class SplineAnimatorL2_6 : SplineAnimator
{
    private PartEnemyL2_6 partEnemy;
    private bool isMove;

    public override void Init(WrapMode type, Transform rotation, bool isEnemy = true, TypeBattleBreak _typeBreak = TypeBattleBreak.None)
    {
        base.Init(type, rotation, isEnemy, _typeBreak);
        isMove = true;
    }

    public override void UpdateSpline()
    {
        if (!isMove) return;

        base.UpdateSpline();
    }

    /// <summary>
    /// The isComplete guard makes completion run only once. It needs a PartEnemyL2_6 on the same
    /// object whose enemyController has already been assigned.
    /// </summary>
    public override void CompletePath()
    {
        if (isComplete) return;
        isComplete = true;
        isMove = false;
        partEnemy = gameObject.GetComponent<PartEnemyL2_6>();
        partEnemy.enemyController.CheckMoveOutScreen();
        gameObject.SetActive(false);
    }
}
