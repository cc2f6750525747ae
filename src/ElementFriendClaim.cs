/*
 * One row of the friends list, showing a friend's name and avatar with a button to claim a diamond
 * reward for that friend. The claimed flag is kept per friend id in PlayerDataManager. A click
 * pays the reward, saves the flag and asks the friends panel to recheck its Claim All button.
 */
using UnityEngine;
using UnityEngine.UI;
using AlroRex.Sdk.Helper.FacebookHelper;

public class ElementFriendClaim : MonoBehaviour
{
    [SerializeField] private Image avatar;
    [SerializeField] private Text txtName;
    private string idUser;
    [SerializeField] private Button btnClamb;
    [SerializeField] private GameObject objDisableBtnClamb;

    private void Start()
    {
        btnClamb.onClick.AddListener(OnClickClambDiamond);
    }

    public void SetInfo(string name, string ProfileImageURL, string id)
    {
        txtName.text = name;
        Singleton<FbController>.Instance.GetProfilePicture(ProfileImageURL, avatar);
        idUser = id;
        // A friend already claimed, even in an earlier session, gets the disabled object instead
        // of the button.
        if(Singleton<PlayerDataManager>.Instance.GetClambDiamondFriend(id))
        {
            SetBtnClamb(false);
        }
        else
        {
            SetBtnClamb(true);
        }
    }

    public string GetIdUser()
    {
        return idUser;
    }

    private void OnClickClambDiamond()
    {
        // Reward amount comes from dataUI.diamondClambFriend; the button is hidden and the flag
        // saved right after, so the same row pays only once.
        Singleton<GameManager>.Instance.profileUser.AddDiamond(Singleton<GameManager>.Instance.dataUI.diamondClambFriend, "friend", false);
        SetBtnClamb(false);
        Singleton<PlayerDataManager>.Instance.SaveClambDiamond(idUser, true);
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        // The recheck lets Claim All turn off once this was the last unclaimed row.
        Singleton<UIMainMenuController>.Instance.optionController.friendsPanel.CheckShowClaimAll();
    }

    /// <summary>
    /// The button and its disabled object are always set opposite, so exactly one of them shows.
    /// </summary>
    public void SetBtnClamb(bool isActive)
    {
        btnClamb.gameObject.SetActive(isActive);
        objDisableBtnClamb.SetActive(!isActive);
    }
}
