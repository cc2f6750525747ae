/*
 * Plays an open animation on a Spine SkeletonGraphic, then returns to the looping idle animation
 * and runs a stored callback once the open animation completes.
 */
using Spine.Unity;
using System;
using UnityEngine;

public class AnimationChest : MonoBehaviour
{
    [SpineAnimation]
    public string Ani_Idle;

    [SpineAnimation]
    public string Ani_Open;

    private SkeletonGraphic         skeleton;
    private Action                  actionComplelte;

    void Start()
    {
        skeleton = GetComponent<SkeletonGraphic>();
        skeleton.AnimationState.Complete += OnCompleted;
    }

    private void SetAnimIdle()
    {
        skeleton.AnimationState.SetAnimation(0, Ani_Idle, true);
    }

    public void SetAnimOpen(Action _actionComplelte)
    {
        // Replaces any earlier callback. Start must already have run so that skeleton is assigned.
        actionComplelte = _actionComplelte;
        skeleton.AnimationState.SetAnimation(0, Ani_Open, false);
    }

    private void OnCompleted(Spine.TrackEntry entry)
    {
        // Every completing track entry arrives here. Only one whose animation name matches
        // Ani_Open switches to idle and runs the callback.
        if (entry.animation.name.Equals(Ani_Open))
        {
            SetAnimIdle();
            if (actionComplelte != null)
            {
                actionComplelte();
            }
        }
    }
}
