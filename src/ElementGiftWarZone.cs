/*
 * Drives one reward milestone button in the war-zone lobby. Init copies the configured gifts for
 * one reward index and wires the button. SetLayout compares the player's war turns across all
 * zones with that reward's turn requirement and switches the icon, glow and notification objects.
 * A click passes the index, the gift list and the claimable flag to the lobby's ShowGift. Init
 * must run before SetLayout or a click, since both read the index and lobby reference it stores.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class ElementGiftWarZone : MonoBehaviour
{
    private War_Lobby warLobby;

    [SerializeField]
    private GameObject objIconActive, objIconGrey, objLight, objNoti;

    [SerializeField]
    private Button btnGift;

    [SerializeField]
    private Text txtNumberPlay;

    private int indexGift;
    private bool isClaim = false;
    /// <summary>
    /// Holds copies of the config entries, so ShowGift receives fresh Gift objects rather than the
    /// config's own.
    /// </summary>
    private List<Gift> listGift = new List<Gift>();

    public void Init(War_Lobby _warLobby, int _indexGift)
    {
        warLobby = _warLobby;
        btnGift.onClick.AddListener(OnClickBtnGift);
        indexGift = _indexGift;
        for (int i = 0; i < Helper.WarConfig.rewards[indexGift].gifts.Count; i++)
        {
            Gift itemGift = new Gift();
            itemGift.typeGift = Helper.WarConfig.rewards[indexGift].gifts[i].typeGift;
            itemGift.quantity = Helper.WarConfig.rewards[indexGift].gifts[i].quantity;
            listGift.Add(itemGift);
        }
    }

    public void SetLayout()
    {
        // The requirement and the count differ in scope: the turn count comes from this reward's
        // config entry, while the progress is summed over all zones.
        int maxTurn = Helper.WarConfig.rewards[indexGift].turn;
        int currentTurn = Singleton<GameManager>.Instance.profileUser.GetWarTurnAllZone();
        txtNumberPlay.text = string.Format("{0}/{1}", currentTurn, maxTurn);
        // Example: with maxTurn 5 and currentTurn 5 the reward is reached. isClaim becomes true
        // whether or not it was already claimed; the claimed branch is the one that also disables
        // the button.
        if (currentTurn >= maxTurn)
        {
            bool hasClaimed = Singleton<PlayerDataManager>.Instance.GetClaimedWarZoneReward(indexGift);
            if (hasClaimed)
            {
                objIconActive.SetActive(false);
                objIconGrey.SetActive(true);
                objLight.SetActive(false);
                objNoti.SetActive(false);
                btnGift.interactable = false;
            }
            else
            {
                objIconActive.SetActive(true);
                objIconGrey.SetActive(false);
                objLight.SetActive(true);
                objNoti.SetActive(true);
            }
            isClaim = true;
        }
        else
        {
            objIconActive.SetActive(true);
            objIconGrey.SetActive(false);
            objLight.SetActive(false);
            objNoti.SetActive(false);
            isClaim = false;
        }
    }

    /// <summary>
    /// Called after a claim so the button re-reads the claimed flag and greys out.
    /// </summary>
    public void ReloadLayout()
    {
        SetLayout();
    }


    void OnClickBtnGift()
    {
        Debug.Log("click Gift");
        warLobby.ShowGift(indexGift, listGift, isClaim);
    }
}
