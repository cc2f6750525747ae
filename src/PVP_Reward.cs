/*
 * Draws the rank reward track from the profile. Entry i of RewardItems stands for rank i and
 * receives its reward from the server config, its share of the player's points, a current-rank
 * marker and a received flag. UpdateDisplay runs all four steps, and Start calls it once.
 */
using UnityEngine;
using SkyForce;


public class PVP_Reward : MonoBehaviour
{
    public PVPRewardItem[] RewardItems;

    void Start()
    {
        UpdateDisplay();
    }

    public void UpdateDisplay()
    {
        updateReward();
        updateProgress(Singleton<GameManager>.Instance.profileUser.GetPvpPoint());
        updateCurrentRank(Singleton<GameManager>.Instance.profileUser.GetCurrentRank());
        updateReceivedGift(Singleton<GameManager>.Instance.profileUser.GetPvpReceivedGiftRank());
    }

    public void updateReward()
    {
        for (int i = 0; i < RewardItems.Length; i++)
        {
            // The cast assumes rewardList and the rank enum are ordered the same way as
            // RewardItems.
            RewardItems[i].SetReward((PVPRank)i, ServerConfig.PvpConfig.rewardList[i]);
        }

    }

    public void updateProgress(int pvpPoint)
    {
        // Points fill ranks in order, each up to its pointRequest. For example, requests of 100,
        // 200 and 300 with 250 points give 100, 150 and 0.
        for (int i = 0; i < RewardItems.Length; i++)
        {
            int pra = ServerConfig.PvpConfig.rewardList[i].pointRequest;
            int value;
            if (pvpPoint >= pra)
            {
                value = pra;
                pvpPoint -= value;
            }
            else
            {
                value = pvpPoint;
                pvpPoint = 0;
            }

            RewardItems[i].setProgress(value);

        }
    }

    public void updateReceivedGift(PVPRank rank)
    {
        // The loop runs over indexes 0 to 14, so RewardItems needs at least fifteen entries. Every
        // rank up to and including the given one is marked received.
        for (int i = 0; i <= 14; i++)
        {
            if (i <= (int)rank)
            {
                RewardItems[i].setReceivedGift(true);
            }
            else
            {
                RewardItems[i].setReceivedGift(false);
            }
        }
    }

    public void updateCurrentRank(PVPRank rank)
    {
        // Only the entry whose index equals the rank is marked current; all others are cleared.
        for (int i = 0; i <= 14; i++)
        {
            if (i == (int)rank)
            {
                RewardItems[i].setIsCurrentRank(true);
            }
            else
            {
                RewardItems[i].setIsCurrentRank(false);
            }
        }
    }
}
