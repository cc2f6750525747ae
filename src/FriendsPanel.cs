/*
 * Builds the claim rows of the friends tab from a Facebook user list and drives the Claim All
 * button. Rows are only ever added, never removed, and that list also serves to skip duplicates
 * and to check for unclaimed friends. Claiming, single or all, is kept per friend id in
 * PlayerDataManager, and every change ends in CheckShowClaimAll.
 */
using AlroRex.Sdk.Helper.FacebookHelper;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FriendsPanel : MonoBehaviour
{
    public Transform transContents;
    public ElementFriendClaim elementFriendClaim;
    [SerializeField] private Button btnClaimAll;
    [SerializeField] private GameObject objDisableClaimAll;
    [SerializeField] private Text txtNoFriends;
    /// <summary>
    /// Localization key shown when the list holds no one to claim for.
    /// </summary>
    private const string txtNoFriend = "lb_no_friends";
    /// <summary>
    /// Rows made so far; repeated ShowFriends calls append to it, and duplicate ids are filtered
    /// against it.
    /// </summary>
    private List<ElementFriendClaim> listElementFriendClaim = new List<ElementFriendClaim>();

    private void Start()
    {
        btnClaimAll.onClick.AddListener(OnClickClaimAll);
        // Shown only when CheckShowClaimAll finds an unclaimed friend.
        CheckShowClaimAll();
    }
    
    public void Show(bool _isShown)
    {
        if (_isShown)
        {
            // Opening the panel clears any earlier no-friends message before new data arrives.
            SetTextNoFriends(string.Empty);
        }
        gameObject.SetActive(_isShown);
    }

    public void ShowFriends (List<FbUserInfo> leaders)
    {
        // A list of zero or one entry shows the no-friends text without building rows, even when
        // that single entry is not the player.
        if (leaders.Count > 1)
        {
            
            for (int i = 0; i < leaders.Count; i++)
            {
                // The player's own id and ids that already have a row are skipped, so fetching
                // friends and the leaderboard together adds each person once.
                if (!leaders[i].Id.Equals(Singleton<GameManager>.Instance.profileUser.GetIdUser())
                    && !IsSameIdUser(leaders[i].Id))
                {
                    ElementFriendClaim element = Instantiate(elementFriendClaim, transContents);
                    element.SetInfo(leaders[i].Name, leaders[i].ProfileImageURL, leaders[i].Id);
                    listElementFriendClaim.Add(element);
                }
            }

        }
        else
        {
            SetTextNoFriends(txtNoFriend);
        }
        Singleton<UIMainMenuController>.Instance.optionController.friendsPanel.CheckShowClaimAll();
    }

    private bool IsSameIdUser(string id)
    {
        for (int i = 0; i < listElementFriendClaim.Count; i++)
        {
            if (id.Equals(listElementFriendClaim[i].GetIdUser()))
            {
                return true;
            }
        }
        return false;
    }

    private void OnClickClaimAll()
    {
        // Only unclaimed rows pay: with 5 rows of which 2 are claimed, the reward is added 3
        // times.
        for (int i = 0; i < listElementFriendClaim.Count; i++)
        {
            if (!Singleton<PlayerDataManager>.Instance.GetClambDiamondFriend(listElementFriendClaim[i].GetIdUser()))
            {
                listElementFriendClaim[i].SetBtnClamb(false);
                Singleton<PlayerDataManager>.Instance.SaveClambDiamond(listElementFriendClaim[i].GetIdUser(), true);
                Singleton<GameManager>.Instance.profileUser.AddDiamond(Singleton<GameManager>.Instance.dataUI.diamondClambFriend, "friend", false);
            }
        }
        // After the loop no row is unclaimed, so the disabled object replaces the button without
        // rechecking.
        ShowBtnClaimAll(false);
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }

    private void ShowBtnClaimAll(bool isShow)
    {
        btnClaimAll.gameObject.SetActive(isShow);
        objDisableClaimAll.SetActive(!isShow);
    }

    /// <summary>
    /// The button shows if any row is unclaimed; with no rows it stays hidden.
    /// </summary>
    public void CheckShowClaimAll()
    {
        for (int i = 0; i < listElementFriendClaim.Count; i++)
        {
            if(!Singleton<PlayerDataManager>.Instance.GetClambDiamondFriend(listElementFriendClaim[i].GetIdUser()))
            {
                ShowBtnClaimAll(true);
                return;
            }
        }
        ShowBtnClaimAll(false);
    }

    private void SetTextNoFriends(string content)
    {
        txtNoFriends.text = Localization.Get(content);
    } 
}
