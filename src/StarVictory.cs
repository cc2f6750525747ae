/*
 * Plays the one-, two- or three-star Spine clip on the victory screen. When any of those three
 * clips completes, it starts the victory panel's score animation; the completion handler is
 * attached in Start.
 */
using UnityEngine;

public class StarVictory : MonoBehaviour
{
    [SerializeField]
    private Spine.Unity.SkeletonGraphic skeleton;
    [Spine.Unity.SpineAnimation]
    public string Ani_1star;
    [Spine.Unity.SpineAnimation]
    public string Ani_2star;
    [Spine.Unity.SpineAnimation]
    public string Ani_3star;


    private void Start()
    {
        skeleton.AnimationState.Complete += OnCompleted;
    }

    public void SetAimation(string nameAni)
    {
        skeleton.AnimationState.SetAnimation(0, nameAni, false);
    }

    /// <summary>
    /// Completions of any other clip name are ignored.
    /// </summary>
    private void OnCompleted(Spine.TrackEntry entry)
    {
        if (entry.Animation.Name.Equals(Ani_1star) || entry.Animation.Name.Equals(Ani_2star) || entry.Animation.Name.Equals(Ani_3star))
        {
            Singleton<GameController>.Instance.uiController.victoryPanel.SetStartAniScore(true);
        }
    }
}
