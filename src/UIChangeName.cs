/*
 * Popup for renaming the player. The first rename is free; after it the flag is saved and every
 * later one costs 100 diamonds. Note that isFree holds the saved flag, so true means the free
 * rename is already used. Both paths update the profile name, call OnChangeName, refresh the
 * profile view or top menu and close.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIChangeName : UIPopup
{
    public Button btnChangeName;
    public Button btnClose;
    public InputField inpName;
    public GameObject warning;
    public GameObject gFree;
    public GameObject gFee;

    bool isFree;
    IntProfile priceChangeName;
    public OnChangeName OnChangeName;
    protected override void Awake()
    {
        base.Awake();
        // Price of a paid rename, in diamonds.
        priceChangeName = new IntProfile(100);
        btnClose.onClick.AddListener(Close);
        btnChangeName.onClick.AddListener(OnclickChangeName);
        isFree = Singleton<PlayerDataManager>.Instance.GetFreeChangeProfile();
        // gFree shows while the free rename is still unused, gFee once it is gone.
        gFree.SetActive(!isFree);
        gFee.SetActive(isFree);
    }

    public void Show(bool isShown)
    {
        // Reopening clears the input and any warning left from before.
        base.Show(isShown, false);
        if (warning.activeSelf)
            warning.SetActive (false);
        inpName.text = string.Empty;
    }

    private void OnclickChangeName()
    {
        // Names shorter than 3 characters or only whitespace get a warning: "ab" and three spaces
        // fail, while " ab" passes because the length check counts the space.
        if(inpName.text.Length < 3 || inpName.text.Trim().Length == 0)
        {
            warning.SetActive(true);
            Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        }
        else
        {
            if(isFree)
            {
                // Too few diamonds opens the not-enough panel and closes this popup without
                // charging or renaming.
                if (Singleton<GameManager>.Instance.profileUser.GetDiamond() < priceChangeName.Value)
                {
                    Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, SkyForce.TypeNotEnough.Diamond);
                    Close();
                    return;
                }
                // The cost is taken as a negative diamond amount before the rename is applied.
                Singleton<GameManager>.Instance.profileUser.AddDiamond(-priceChangeName.Value, "change_name", false);
                Singleton<GameManager>.Instance.profileUser.ChaneName(inpName.text);
                if(OnChangeName != null)
                {
                    OnChangeName(inpName.text);
                }
                if (Singleton<UIMainMenuController>.Instance.optionController.uiProfile != null)
                    Singleton<UIMainMenuController>.Instance.optionController.uiProfile.SetName();
                else
                    Singleton<UIMainMenuController>.Instance.topUIMenuPanel.SetName();
                Close();
            }
            else
            {
                // Marks the free rename as used, swaps the free and fee markers, and persists the
                // flag after renaming so the next open and a Facebook login both see it.
                isFree = true;
                gFree.SetActive(!isFree);
                gFee.SetActive(isFree);
                Singleton<GameManager>.Instance.profileUser.ChaneName(inpName.text);
                if (OnChangeName != null)
                {
                    OnChangeName(inpName.text);
                }
                if (Singleton<UIMainMenuController>.Instance.optionController.uiProfile != null)
                    Singleton<UIMainMenuController>.Instance.optionController.uiProfile.SetName();
                else
                    Singleton<UIMainMenuController>.Instance.topUIMenuPanel.SetName();
                Singleton<PlayerDataManager>.Instance.SetFreeChangeProfile(isFree);
                Close();
            }
        }
    }

    public void Close()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        Singleton<GameManager>.Instance.PopStack();
        Show(false);
    }

    public void OnchangeValue(string usename)
    {
        // Editing the name hides the warning as soon as the text changes.
        if (warning.activeSelf)
            warning.SetActive(false);
    }
}
