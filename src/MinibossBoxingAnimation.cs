/*
 * Drives a Spine skeleton on two tracks. Track 0 loops the body idle, and track 1 plays the arm
 * and attack animations. Each public Anim method replaces whatever track 1 is playing. OnCompleted
 * chains follow-ups: the skill and hand-out animations return to the arm idle, and the laser start
 * becomes the looping laser. Awake subscribes to Complete before starting the idle loops.
 */
using System;
using Spine.Unity;
using Spine;
using UnityEngine;
using Event = Spine.Event;

public class MinibossBoxingAnimation : MonoBehaviour
{
    [SerializeField]private SkeletonAnimation skeletonAnimation;
    [Spine.Unity.SpineAnimation] public string ANI_BODY_IDLE;
    [Spine.Unity.SpineAnimation] public string ANI_ARM_IDLE;
    [Spine.Unity.SpineAnimation] public string ANI_PUNCH_LEFT;
    [Spine.Unity.SpineAnimation] public string ANI_PUNCH_RIGHT;
    [Spine.Unity.SpineAnimation] public string ANI_SWORD_LEFT;
    [Spine.Unity.SpineAnimation] public string ANI_SWORD_RIGHT;
    [Spine.Unity.SpineAnimation] public string ANI_SWORD_ATTACK;
    [Spine.Unity.SpineAnimation] public string ANI_SWORD_IN;
    [Spine.Unity.SpineAnimation] public string ANI_SWORD_OUT;
    [Spine.Unity.SpineAnimation] public string ANI_START_LASER;
    [Spine.Unity.SpineAnimation] public string ANI_LASER;
    [Spine.Unity.SpineAnimation] public string ANI_HAND_IN;
    [Spine.Unity.SpineAnimation] public string ANI_HAND_OUT;
    [Spine.Unity.SpineAnimation] public string ANI_SKILL;

    void Awake()
    {
        skeletonAnimation.state.Complete += OnCompleted;
        StartAnim();
    }

    private void SetAnimation(string name ,bool loop = false, int layer = 0, float timeScale = 1)
    {
        // The timeScale is set on the returned track entry. AnimAttackBySkill passes 0.5 to play
        // at half speed.
        var track = skeletonAnimation.state.SetAnimation(layer, name, loop);
        track.timeScale = timeScale;
    }

    private void StartAnim()
    {
        AnimArm();
        SetAnimation(ANI_BODY_IDLE, true);
    }
    public void AnimArm()
    {
        SetAnimation(ANI_ARM_IDLE, true,1);
    }
    public void AnimHandIn()
    {
        SetAnimation(ANI_HAND_IN, false,1);
    }
    public void AnimHandOut()
    {
        SetAnimation(ANI_HAND_OUT, false,1);
    }
    public void AnimPunchLeft()
    {
        SetAnimation(ANI_PUNCH_LEFT, false,1);
    }
    public void AnimPunchRight()
    {
        SetAnimation(ANI_PUNCH_RIGHT, false,1);
    }
    public void AnimSwordIn()
    {
        SetAnimation(ANI_SWORD_IN, false,1);
    }
    public void AnimSwordAttack()
    {
        SetAnimation(ANI_SWORD_ATTACK, false,1);
    }
    public void AnimSwordOut()
    {
        SetAnimation(ANI_SWORD_OUT, false,1);
    }
    public void AnimAttackBySkill()
    {
        SetAnimation(ANI_SKILL, false,1,0.5f);
    }
    public void AnimAttackByLaser()
    {
        SetAnimation(ANI_START_LASER, false,1);
    }
    private void OnCompleted(TrackEntry entry)
    {
        // Completions are matched by animation name against the configured strings. Sword-in and
        // sword-attack fall through with no follow-up, and so does the looping ANI_LASER.
        if (entry.animation.name.Equals(ANI_SKILL))
        {
            AnimArm();
        }
        else if (entry.animation.name.Equals(ANI_SWORD_IN))
        {
        }else if (entry.animation.name.Equals(ANI_SWORD_ATTACK))
        {
        }else if (entry.animation.name.Equals(ANI_START_LASER))
        {
            SetAnimation(ANI_LASER,true,1);
            
        }else if (entry.animation.name.Equals(ANI_HAND_OUT))
        {
            AnimArm();
        }
        
    }
    /// <summary>
    /// Replacing track 1 with the arm idle ends any laser loop or attack in progress.
    /// </summary>
    public void StopAnim()
    {
        AnimArm();
    }
}
