/*
 * Plays a ship's Spine animations on three tracks: track 0 carries the intro, attack and skew
 * states, track 1 the power effect and track 2 a looping trail. Public calls start a state, and
 * OnCompleted, hooked to the skeleton's Complete event, chains each one-shot clip into its looping
 * follow-up. The flags decide which calls take effect: a skew only starts from the attack loop,
 * and its recovery only starts once the skew's hold loop is on track 0.
 */
using Spine.Unity;
using UnityEngine;

public class AnimationShipController : MonoBehaviour
{
    [SerializeField] private SkeletonAnimation skeletonAnimation;

    [SpineAnimation] public string ANI_START;
    [SpineAnimation] public string ANI_START1;
    [SpineAnimation] public string ANI_ATTACK;
    [SpineAnimation] public string ANI_SKEW_LEFT;
    [SpineAnimation] public string ANI_SKEW_LEFT1;
    [SpineAnimation] public string ANI_SKEW_LEFT2;
    [SpineAnimation] public string ANI_SKEW_RIGHT;
    [SpineAnimation] public string ANI_SKEW_RIGHT1;
    [SpineAnimation] public string ANI_SKEW_RIGHT2;

    [SpineAnimation] public string ANI_POW_ON;
    [SpineAnimation] public string ANI_POW_IDLE;
    [SpineAnimation] public string ANI_POW_OFF;

    [SpineAnimation] public string ANI_TRAIL;

    private bool isAttack;
    private bool isSkewRight;
    private bool isSkewLeft;
    /// <summary>
    /// Starts true so that the first SkewLeft or SkewRight is accepted; false means a skew is in
    /// progress.
    /// </summary>
    private bool isAttacking = true;

    private void Awake()
    {
        skeletonAnimation.state.Complete += OnCompleted;

        if (!string.IsNullOrEmpty(ANI_TRAIL))
        {
            SetAnimation(ANI_TRAIL, 2, true);
        }
    }

    public void PowOn()
    {
        SetAnimation(ANI_POW_ON, 1, false);
    }
    
    public void PowOff()
    {
        SetAnimation(ANI_POW_OFF, 1, false);
    }

    /// <summary>
    /// Plays on track 0 only; the overload with an int layer serves tracks 1 and 2.
    /// </summary>
    private void SetAnimation(string name, bool loop = false, float timeScale = 1f)
    {
        skeletonAnimation.state.SetAnimation(0, name, loop).timeScale = timeScale;
    }

    private void SetAnimation(string name, int layer, bool loop = false)
    {
        skeletonAnimation.state.SetAnimation(layer, name, loop);
    }

    public void Appear()
    {
        SetAnimation(ANI_START, true, 1f);
    }

    public void SkewLeft()
    {
        // Because a skew needs isAttacking and clears it, a second skew can't start while one
        // runs, so at most one skew flag is set.
        if (isSkewLeft == false && isAttacking == true)
        {
            isSkewLeft = true;
            isAttacking = false;
            SetAnimation(ANI_SKEW_LEFT, false, 1.5f);
        }
    }

    public void SkewRight()
    {
        if (isSkewRight == false && isAttacking == true)
        {
            isSkewRight = true;
            isAttacking = false;
            SetAnimation(ANI_SKEW_RIGHT, false, 1.5f);
        }
    }

    public void Attack()
    {
        if (isAttack == false && isAttacking == false)
        {
            if (isSkewLeft)
            {
                // Ignored until the skew intro has finished and its hold loop is playing; a call
                // made during the intro does nothing and has to be repeated.
                if (skeletonAnimation.state.GetCurrent(0).animation.name.Equals(ANI_SKEW_LEFT1))
                {
                    isAttack = true;
                    SetAnimation(ANI_SKEW_LEFT2, false, 2f);
                }
            }
            else if (isSkewRight)
            {
                if (skeletonAnimation.state.GetCurrent(0).animation.name.Equals(ANI_SKEW_RIGHT1))
                {
                    isAttack = true;
                    SetAnimation(ANI_SKEW_RIGHT2, false, 2f);
                }
            }
            else
            {
                // With no skew active, the attack loop resumes directly.
                SetAnimation(ANI_ATTACK, true, 1f);
                isAttacking = true;
            }
        }
    }

    public void EndStart()
    {
        SetAnimation(ANI_START1, false, 1f);
    }

    private void OnCompleted(Spine.TrackEntry entry)
    {
        if (entry.animation.name.Equals(ANI_START1))
        {
            SetAnimation(ANI_ATTACK, true, 1f);
        }

        else if (entry.animation.name.Equals(ANI_SKEW_LEFT))
        {
            SetAnimation(ANI_SKEW_LEFT1, true, 1f);
        }

        else if (entry.animation.name.Equals(ANI_SKEW_LEFT2))
        {
            // Clears the skew state and returns to the attack loop, which makes skews possible
            // again.
            if (isAttack)
            {
                isSkewLeft = false;
                isAttack = false;
                SetAnimation(ANI_ATTACK, true, 1f);
                isAttacking = true;
            }
        }

        else if (entry.animation.name.Equals(ANI_SKEW_RIGHT))
        {
            SetAnimation(ANI_SKEW_RIGHT1, true, 1f);
        }

        else if (entry.animation.name.Equals(ANI_SKEW_RIGHT2))
        {
            if (isAttack)
            {
                isSkewRight = false;
                isAttack = false;
                SetAnimation(ANI_ATTACK, true, 1f);
                isAttacking = true;
            }
        }

        // This is a separate if, checked whatever clip finished; POW_ON is followed by the looping
        // POW_IDLE on the same track, while POW_OFF has no follow-up.
        if (entry.animation.name.Equals(ANI_POW_ON))
        {
            SetAnimation(ANI_POW_IDLE, 1, true);
        }
    }
}
