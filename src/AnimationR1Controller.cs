/*
 * Switches a Spine skeleton between two rotation animations on track 0. RotationUp or RotationDown
 * plays a one-shot transition, and the Complete handler registered in Awake then loops the
 * matching idle animation, so each transition settles into its own idle pose.
 */
using System;
using Spine;
using Spine.Unity;
using UnityEngine;
public class AnimationR1Controller : MonoBehaviour
{
    [SpineAnimation]
    public string ANI_ROTATION_UP;
    [SpineAnimation]
    public string ANI_IDLE_ROTATION_UP;
    [SpineAnimation]
    public string ANI_ROTATION_DOWN;
     [SpineAnimation]
    public string ANI_IDLE_ROTATION_DOWN;
    [SerializeField]
    private SkeletonAnimation skeletonAnimation;
    private void Awake() {
        skeletonAnimation.state.Complete += new Spine.AnimationState.TrackEntryDelegate(OnCompleted);
    }
    private void SetAnimation(string name, bool loop = false)
    {
        skeletonAnimation.state.SetAnimation(0, name, loop);
    }

    public void RotationUp()
    {
        SetAnimation(ANI_ROTATION_UP);
    }
    public void RotationDown()
    {
        SetAnimation(ANI_ROTATION_DOWN);
    }

    /// <summary>
    /// Looping idles also fire Complete on every cycle. They fall through both checks, because only
    /// the two transition names are matched.
    /// </summary>
    void OnCompleted(TrackEntry entry)
    {
        if(entry.animation.name.Equals(ANI_ROTATION_UP)){
            SetAnimation(ANI_IDLE_ROTATION_UP,true);
        }
        else if(entry.animation.name.Equals(ANI_ROTATION_DOWN)){
            SetAnimation(ANI_IDLE_ROTATION_DOWN,true);
        }
    }
}
