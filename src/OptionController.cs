/*
 * Tabbed options popup with profile, setting and friend tabs hosted under content. Showing it
 * hides the main menu and hiding it restores the menu; OpenPanelProfile pushes Back onto
 * GameManager's close stack, and Back pops it and hides every tab. Each ShowPanelX(true) marks its
 * own selector, hides the other two tabs and then shows its panel, creating the profile and
 * setting canvases on first use behind the waiting canvas. The false branches only hide their own
 * panel, so the tabs can call one another without looping.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class OptionController : UIPopup
{
    [SerializeField] private Transform content;

    [SerializeField] private Button btnProfile;
    [SerializeField] private GameObject gSelectProfile;
    [SerializeField] private Button btnSetting;
    [SerializeField] private GameObject gSelectSetting;
    [SerializeField] private Button btnFriend;
    [SerializeField] private GameObject gSelectFriend;
    [SerializeField] private Button btnBack;

    /// <summary>
    /// These stay null until their tab, or ChangeName, first creates them.
    /// </summary>
    public ProfileController uiProfile { get; set; }
    public UIChangeName uiChangeName { get; set; }
    public SettingPanel settingPanel { get; set; }
    /// <summary>
    /// Assigned in the inspector; unlike the properties above, ShowPanelFriend uses them without
    /// null checks.
    /// </summary>
    public FriendsPanel friendsPanel;
    public UIFriendsPanel uiFriendsPanel;

    void Start()
    {
        btnProfile.onClick.AddListener(() => { this.ShowPanelProfile(true); });
        btnSetting.onClick.AddListener(() => { this.ShowPanelSetting(true); });
        btnFriend.onClick.AddListener(() => { this.ShowPanelFriend(true); });
        btnBack.onClick.AddListener(Back);
    }

    public override void Show(bool _isShown, bool isShowAnimation = false)
    {
        base.Show(_isShown, isShowAnimation);
        if (_isShown)
            Singleton<UIMainMenuController>.Instance.HideMain(false);
        else Singleton<UIMainMenuController>.Instance.ShowMain(false);
    }

    public void OpenPanelProfile()
    {
        // Back pops this entry through PopStack when it runs.
        Singleton<GameManager>.Instance.m_objectCloseStack.Push(Back);
        this.Show(true);
        this.ShowPanelProfile(true);
    }

    /// <summary>
    /// Pops the close stack, hides the popup, which restores the main menu, then hides all three
    /// tabs.
    /// </summary>
    public void Back()
    {
        Singleton<GameManager>.Instance.PopStack();
        this.Show(false);
        this.ShowPanelProfile(false);
        this.ShowPanelSetting(false);
        this.ShowPanelFriend(false);
    }

    /// <summary>
    /// The first call creates the change-name canvas and later calls reshow it; either way a
    /// closure calling Close is pushed onto the close stack, one per call.
    /// </summary>
    public void ChangeName()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        if (uiChangeName == null)
        {
            GameObject go = Singleton<UIMainMenuController>.Instance.CreateLayer("UI/UIProfile/CanvasChangeName");
            uiChangeName = go.GetComponent<UIChangeName>();
        }
        else
        {
            uiChangeName.Show(true);
        }
        Singleton<GameManager>.Instance.m_objectCloseStack.Push(() =>
        {
            uiChangeName.Close();
        });
    }

    private void ShowPanelProfile(bool isShow)
    {
        if (isShow)
        {
            // The waiting canvas covers the load and is hidden in the creation callback or right
            // after reshowing.
            SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, null,10);
            gSelectSetting.SetActive(false);
            gSelectProfile.SetActive(true);
            gSelectFriend.SetActive(false);
            this.ShowPanelSetting(false);
            this.ShowPanelFriend(false);

            if (this.uiProfile == null)
            {
                // The new canvas is parented to content without keeping its world position, and is
                // stored so later visits reuse it.
                Singleton<UIMainMenuController>.Instance.CreateLayer("UI/UIProfile/CanvasProfile", (obj) => {
                    obj.transform.SetParent(this.content, false);
                    this.uiProfile = obj.GetComponent<ProfileController>();
                    SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                }, false);
            }
            else
            {
                uiProfile.Show(true);
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
            }
            Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        }
        else
        {
            if (this.uiProfile != null)
            {
                uiProfile.Show(false);
            }
        }
    }

    /// <summary>
    /// Mirrors ShowPanelProfile for the setting canvas.
    /// </summary>
    private void ShowPanelSetting(bool isShow)
    {
        if (isShow)
        {
            SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, null, 10);
            gSelectSetting.SetActive(true);
            gSelectProfile.SetActive(false);
            gSelectFriend.SetActive(false);
            this.ShowPanelFriend(false);
            this.ShowPanelProfile(false);

            if (this.settingPanel == null)
            {
                Singleton<UIMainMenuController>.Instance.CreateLayer("UI/UISetting/CanvasSetting", (obj) => {
                    obj.transform.SetParent(this.content, false);
                    this.settingPanel = obj.GetComponent<SettingPanel>();
                    SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                }, false);
            }
            else
            {
                settingPanel.Show(true);
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
            }
            Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        }
        else
        {
            if (this.settingPanel != null)
            {
                settingPanel.Show(false);
            }
        }
    }

    private void ShowPanelFriend(bool isShow)
    {
        if (isShow)
        {
            // There is no waiting canvas or click sound here; uiFriendsPanel is shown or hidden in
            // both branches, while friendsPanel is only hidden.
            gSelectSetting.SetActive(false);
            gSelectProfile.SetActive(false);
            gSelectFriend.SetActive(true);
            this.ShowPanelSetting(false);
            this.ShowPanelProfile(false);
        }
        else {
            friendsPanel.Show(false);
        }
        uiFriendsPanel.Show(isShow);
    }
}
