/*
 * Plays a one-shot Spine animation on a UI skeleton. When the clip named in Ani_Action finishes,
 * it tells the mission-failed panel to start its score animation.
 */
using UnityEngine;

public class SkullMissionFaild : MonoBehaviour
{
    [SerializeField]
    private Spine.Unity.SkeletonGraphic skeleton;
    [Spine.Unity.SpineAnimation]
    public string Ani_Action;
    
    private void Start()
    {
        skeleton.AnimationState.Complete += OnCompleted;
    }

    /// <summary>
    /// Plays on track 0 without looping, so Complete fires once for each call and reaches
    /// OnCompleted.
    /// </summary>
    public void SetAimation(string nameAni)
    {
        skeleton.AnimationState.SetAnimation(0, nameAni, false);
    }

    private void OnCompleted(Spine.TrackEntry entry)
    {
        if (entry.Animation.Name.Equals(Ani_Action))
        {
            Singleton<GameController>.Instance.uiController.missionFaildPanel.SetStartAniScore(true);
        }
    }
}
