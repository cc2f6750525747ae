/*
 * Moves a pooled battle-break object each frame, either along a spline or straight down, and hands
 * it back to the pool once it falls below the screen's bottom marker. Callers run InitInfo first,
 * then call UpdateEnemy every frame.
 */
using UnityEngine;
using SkyForce;

public class BattleBreakeMove : MonoBehaviour
{
    public TypeBattleBreak typeBattleBreak;

    private float speed;

    private float speedMoveStraight = 0.65f;

    private bool isPool;

    public SplineAnimator splineAnimator;

    [SerializeField]
    private GameObject objAnimation;

    public void InitInfo(Spline path, WrapMode wrapMode, float speed)
    {
        // Clearing the flag lets a reused object be pooled again.
        isPool = false;
        if (splineAnimator != null)
        {
            splineAnimator.speed = speed;
            splineAnimator.spline = path;
            splineAnimator.Init(wrapMode, transform, false, TypeBattleBreak.Battle);
        }
        else {
            // When the field is unassigned, the SplineAnimator on this GameObject is fetched and
            // kept for later frames.
            splineAnimator = gameObject.GetComponent<SplineAnimator>();
            splineAnimator.speed = speed;
            splineAnimator.spline = path;
            splineAnimator.Init(wrapMode, transform, false, TypeBattleBreak.Battle);
        }
    }

    public void UpdateEnemy()
    {
        if(splineAnimator != null)
        {
            splineAnimator.UpdateSpline();
        }
        else
        {
            // Falls at 0.65 world units per second, scaled by frame time.
            transform.localPosition += Vector3.down * speedMoveStraight * Time.deltaTime;
            CheckRemoveObject();
        }
    }

    public void ActiveAnimation(bool isActive)
    {
        objAnimation.SetActive(isActive);
    }

    private void CheckRemoveObject()
    {
        // The flag makes the pool return and the controller removal happen once per use.
        if (isPool)
            return;

        // Removal waits until the object is 2 units below the bottom marker.
        if(transform.position.y < Singleton<GameManager>.Instance.tranSideBottom.position.y - 2f)
        {
            isPool = true;
            Singleton<GameController>.Instance.poolController.DestroyBattleBreak(typeBattleBreak, this);
            Singleton<GameController>.Instance.RemoveBattleBreakMove(this);
        }
    }
}
