using UnityEngine;

/// <summary>
/// Animation-event receiver for the boss body; every handler writes into bigBoss, so that reference
/// must be assigned before any event fires.
/// </summary>
public class BodyBigBoss4 : MonoBehaviour
{
    public BigBoss4Controller bigBoss;

    private void ActiveBoxGunHand()
    {
        for(int i = 0; i < bigBoss.handChild_Fx.Length; i++)
        {
            bigBoss.handChild_Fx[i].SetActive(true);
        }
    }

    /// <summary>
    /// Khi bắt đầu xuất hiện khung hình tiếp theo thì set isAppearing = false
    /// </summary>
    public void AppearDoneEvent()
    {
        // The hands skip shooting while isAppearing is true, so this event is what lets them start
        // firing.
        bigBoss.isAppearing = false;
    }

    /// <summary>
    /// Ngừng Layer animator laze
    /// </summary>
    public void StopLayerAnimLaze()
    {
        // Layer index 3 is assumed to be the laser layer; weight 0 mutes it without changing its
        // state.
        bigBoss.animator.SetLayerWeight(3, 0);
    }

    /// <summary>
    /// Cho phép colliders va chạm
    /// </summary>
    public void EnableColliderLaze()
    {
        for (int i = 0; i < bigBoss.colliderLaze.Length; i++)
        {
            bigBoss.colliderLaze[i].enabled = true;
        }
    }

    /// <summary>
    /// handle: sự kiện swords dừng di chuyển loại spinning
    /// </summary>
    public void EventSpinIdleOver()
    {
        // Acts only once the animator has left spin idle; while IsSpinIdle is true the swords keep
        // following their bones.
        if (bigBoss.animator.GetBool("IsSpinIdle") == false)
        {
            // Fixed count of 4, so swords must hold at least four entries, each with a
            // SkeletonUtilityBone.
            for (int i = 0; i < 4; i++)
            {
                bigBoss.swords[i].GetComponent<Spine.Unity.SkeletonUtilityBone>().mode = Spine.Unity.SkeletonUtilityBone.Mode.Override;
            }
        }
    }
}
