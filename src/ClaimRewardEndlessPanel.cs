/*
 * Shows the gifts of one endless-mode milestone and claims them. SetInfo copies each gift's count
 * and type from the config entry at the given index into the reward slots by position. The claim
 * button grants and animates every slot, marks the milestone received in player data, refreshes
 * that milestone's element on the prestart panel, and hides this panel. SetInfo has to run first
 * so indexEpic names the right milestone.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClaimRewardEndlessPanel : UICanvas
{
    [SerializeField] private List<InfoRewardEndless> listReward = new List<InfoRewardEndless>();
    [SerializeField] Button btnClaim;
    private int indexEpic;

	// Start is called before the first frame update
	void Start()
	{
        btnClaim.onClick.AddListener(OnClickBtnClaim);
	}

    public void SetInfo(int _indexEpic, RewardEndlessConfig dataReward)
    {
        indexEpic = _indexEpic;
        for (int i = 0; i < listReward.Count; i++)
        {
            // Slot i takes gift i, so the milestone's gift list needs at least as many entries as
            // there are slots.
            listReward[i].SetInfo(dataReward.listDataRewardEndless[indexEpic].listDataGift[i].count, dataReward.listDataRewardEndless[indexEpic].listDataGift[i].type);
        }
    }

    private void OnClickBtnClaim()
    {
        for (int i = 0; i < listReward.Count; i++)
        {
            listReward[i].ClaimReward();
            listReward[i].ShowAinMoveItem();
        }
        // The received flag is saved before the prestart element is refreshed and the panel is
        // hidden.
        Singleton<PlayerDataManager>.Instance.SetReciveEpicEndless(indexEpic, true);
        Singleton<UIMainMenuController>.Instance.uiEndless.prestartEndlessMode.SetupEpicClaimed(indexEpic);
        Singleton<UIMainMenuController>.Instance.uiEndless.ShowClaimRewardPanel(false, null, 0);
    }


}
