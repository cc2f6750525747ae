/*
 * Shows one rank tier in the PVP reward list: rank icon and labels, the tier's gift, a progress
 * bar toward its point requirement, and a highlighted background for the current rank.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class PVPRewardItem : MonoBehaviour
{
	public Image rankIcon;
	public Text levelRank;
	public Text rankTxt;
	public Image progressImage;
	public PVP_Gift gift;
	public Text progressTxt;
	public SkyForce.PVPRank rank;
	public PVPConfigRewardItem rewardItem;
	public int progress;

	public void SetReward(SkyForce.PVPRank rank, PVPConfigRewardItem rewardItem)
	{
		this.rank = rank;
		this.rewardItem = rewardItem;
		// The rank icon is only set when a GameManager exists; the labels and gift are filled
		// either way.
		if (GameManager.Instance != null)
		{
			rankIcon.sprite = PvpSprite.Instance.rankSprites[(int)rank];
		}
		levelRank.text = SkyForce.PVPRankHelper.getLevelRankTxt(rank);
		rankTxt.text = SkyForce.PVPRankHelper.getRankTxt(rank) + " " + SkyForce.PVPRankHelper.getLevelRankTxt(rank);
		gift.SetReward(rewardItem);
	}

	public void setProgress(int progress)
	{
		this.progress = progress;
		// The stored field keeps the raw value, but the bar and label are capped, e.g. 150 against
		// a request of 100 gives a full bar and "100/100".
		if (progress > rewardItem.pointRequest)
		{
			progress = rewardItem.pointRequest;
		}
		float x = (float)progress / (float)rewardItem.pointRequest;
		progressImage.transform.localScale = new Vector3(x, 1, 1);
		progressTxt.text = string.Empty + progress + "/" + rewardItem.pointRequest;
	}

	public void setReceivedGift(bool isReceived)
	{
		gift.setReceivedGift(isReceived);
	}

	public void setIsCurrentRank(bool isCurrentRank)
	{
		if (isCurrentRank)
		{
			GetComponent<Image>().sprite = PvpSprite.Instance.rewardItem_bgCurrentRank;
		}
		else
		{
			GetComponent<Image>().sprite = PvpSprite.Instance.rewardItem_bgNormal;
		}
	}
}
