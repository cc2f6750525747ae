/*
 * Friends tab of the options menu, switching between the friend list and the mail content. Opening
 * it or picking the friend tab runs Init, which either requests friends and shows the friends
 * panel or shows a login button. The try-again and login buttons hide the friends panel while
 * visible, and try-again repeats the friend tab only when that tab was last chosen.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFriendsPanel : MonoBehaviour
{
    [SerializeField] private Button btnFriend;
    [SerializeField] private Button btnInvite;
    [SerializeField] private Button btnMail;
    [SerializeField] private GameObject objFriendSelected;
    [SerializeField] private GameObject objMailSelected;
    [SerializeField] private GameObject objContentMail;
    [SerializeField] private Button btnTryagain;
    [SerializeField] private Button btnLogin;
    /// <summary>
    /// Last chosen tab, read by try-again to decide whether to reload friends.
    /// </summary>
    Tab tabFriend = Tab.Friend;


    private void Start()
    {
        btnFriend.onClick.AddListener(OnClickTabFriend);
        btnMail.onClick.AddListener(OnClickTabMail);
        btnTryagain.onClick.AddListener(OnClickBtnTryAgain);
        btnLogin.onClick.AddListener(OnClickBtnLogin);
    }

    public void Show(bool _isShown)
    {
        if (_isShown)
            Init();
        gameObject.SetActive(_isShown);
    }

    private void Init ()
    {
        // Resets to the friend tab with the login and try-again buttons hidden before deciding
        // what to show.
        SetActiveBtnLogin(false);
        SetActiveBtnTryAgain(false);
        objFriendSelected.SetActive(true);
        objMailSelected.SetActive(false);
        objContentMail.SetActive(false);

        if (Singleton<GameManager>.Instance.facebookController.IsLogin())
        {
            // The request is sent before the panel is shown; its result fills the panel or brings
            // back the try-again button.
            Singleton<GameManager>.Instance.facebookController.GetFriends();
            Singleton<UIMainMenuController>.Instance.optionController.friendsPanel.Show(true);
        }
        else
        {
            SetActiveBtnLogin(true);
        }
    }

    private void OnClickClaimAll()
    {

    }

    private void OnClickTabFriend()
    {
        Init();
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        tabFriend = Tab.Friend;
    }

    private void OnClickTabMail()
    {
        SetActiveBtnTryAgain(false);
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        Singleton<UIMainMenuController>.Instance.optionController.friendsPanel.Show(false);
        SetActiveBtnLogin(false);

        objFriendSelected.SetActive(false);
        objMailSelected.SetActive(true);
        objContentMail.SetActive(true);

        tabFriend = Tab.Mail;
    }

    private void OnClickBtnTryAgain()
    {
        // On the mail tab try-again only hides itself.
        if(tabFriend == Tab.Friend)
            OnClickTabFriend();

        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        SetActiveBtnTryAgain(false);
    }

    private void OnClickBtnLogin()
    {
        // FacebookController.GetFriends logs in first when needed, so this button both logs in and
        // loads friends.
        SetActiveBtnLogin(false);
        Singleton<UIMainMenuController>.Instance.optionController.friendsPanel.Show(true);
        Singleton<GameManager>.Instance.facebookController.GetFriends();
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }

    public void SetActiveBtnTryAgain(bool isActive)
    {
        // Showing the button hides the friends panel; hiding the button leaves the panel as it is.
        btnTryagain.gameObject.SetActive(isActive);
        if (isActive)
            Singleton<UIMainMenuController>.Instance.optionController.friendsPanel.Show(false);
    }

    private void SetActiveBtnLogin(bool isActive)
    {
        // Same rule as the try-again button: a visible login button hides the friends panel.
        btnLogin.gameObject.SetActive(isActive);
        if (isActive)
            Singleton<UIMainMenuController>.Instance.optionController.friendsPanel.Show(false);
    }
}
