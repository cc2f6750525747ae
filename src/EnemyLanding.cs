/*
 * Drives a spline path once, starting from Start, and copies the rotation of tranRotation onto the
 * shadow every frame so the shadow turns with the body. InitPath fetches the SplineAnimator from
 * this object when none was assigned.
 */
using UnityEngine;
using SkyForce;

public class EnemyLanding : MonoBehaviour
{
    public SplineAnimator splineAnimator { get; set; }
    [SerializeField]
    private Transform tranRotation;

    /// <summary>
    /// Shadow
    /// </summary>
    [SerializeField]
    private Transform tranShadow;

    private void Start()
    {
        InitPath();
    }

    private void Update()
    {
        splineAnimator.UpdateSpline();
        tranShadow.eulerAngles = tranRotation.eulerAngles;
    }

    public void InitPath()
    {
        if (splineAnimator == null)
        {
            splineAnimator = gameObject.GetComponent<SplineAnimator>();
        }
        splineAnimator.Init(WrapMode.Once, tranRotation, false, TypeBattleBreak.None);
    }
}
