/*
 * Tab button variant that can swap its icon for a Spine animation while an event is active. On its
 * first call, SetEvent(true) hides the plain icon, shows gEvent, hooks the completion callback and
 * starts the idle loop. Choosing the tab plays the click animation, which returns to idle when it
 * completes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Spine.Unity;
using Spine;
public class TabViewButtonEvent : TabViewButtonElement
{
    public GameObject gEvent;
    public SkeletonAnimation skeletonAnimation;

    #region Animation spine
    [SpineAnimation]
    public string ANI_IDLE;
    [SpineAnimation]
    public string ANI_CLICK;
    /// <summary>
    /// Guards SetAnimation, so no Spine call is made before SetEvent(true) has run once.
    /// </summary>
    private bool isInited = false;
    #endregion
    public override void OnBeChoose()
    {
        base.OnBeChoose();

        SetAnimation(ANI_CLICK, false);
        // Unlike ActiveNoti, this reads bgNoti directly, so it must be assigned on this subclass.
        if (bgNoti.activeSelf)
        {
            // Value 2 is not 1, so TabViewController.ActiveEvent keeps the notice hidden
            // afterward.
            PlayerPrefs.SetInt("EventBottom", 2);
            ActiveNoti(false);
        }
            
    }

    void SetAnimation(string name, bool loop)
    {
        if (isInited)
            skeletonAnimation.state.SetAnimation(0, name, loop);
    }

    void OnCompleted(TrackEntry entry)
    {
        if (entry.animation.name.Equals(ANI_CLICK))
        {
            SetAnimation(ANI_IDLE, true);
        }
    }

    public override void SetEvent(bool isActive)
    {
        base.SetEvent(isActive);

        imgIcon.enabled = !isActive;
        gEvent.SetActive(isActive);
        if (isActive)
        {
            // Subscribes only once, so repeated SetEvent(true) calls do not add duplicate
            // completion handlers.
            if (!isInited)
            {
                isInited = true;
                skeletonAnimation.state.Complete += OnCompleted;
                SetAnimation(ANI_IDLE, true);
            }
        }
    }
}
