/*
 * Runs the settings screen: sound and music toggles, touch or swipe control, Facebook login, cloud
 * sync and save, language picker, gift code, feedback link, the ads-removal purchase and a
 * graphics quality slider. Awake wires every button once and subscribes to purchase events.
 * InitInfo runs from Start and again from OnEnableCanvas, and redraws toggles and labels from the
 * user profile. The quality slider snaps to levels 0 to 2 when a drag ends and applies a change
 * behind a waiting overlay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SkyForce;

public class SettingPanel : MonoBehaviour
{
    public MultiLanguage multiLanguage;
    public Image imgLanguage;
    [SerializeField]
    private Text txtVersion;
    [SerializeField]
    private Button btnRestorePuchase;
    [SerializeField]
    private Button btnSound;
    [SerializeField]
    private Button btnMusic;
    [SerializeField]
    private Button btnLoginFB;
    [SerializeField]
    private Button btnCtrTouch;
    [SerializeField]
    private Button btnCtrSwipe;
    [SerializeField]
    private Button btnFanpage;
    [SerializeField]
    private Button btnGiftcode;
    [SerializeField]
    private Button btnRemoveAds;
    [SerializeField]
    private Button btnSync;
    [SerializeField]
    private Button btnSave;
    [SerializeField]
    private Button btnLanguage;
    [SerializeField]
    private GameObject objSelectControlSwipe;
    [SerializeField]
    private GameObject objSelectControlTouch;
    [SerializeField]
    private Image imgMusic;
    [SerializeField]
    private Image imgSFX;
    [SerializeField]
    private Text imgIconFB;
    [SerializeField]
    private Slider slider;

    /// <summary>
    /// Cached Facebook login state; OnClickBtnFB uses it to choose between login and logout.
    /// </summary>
    private bool _isLogin;
    /// <summary>
    /// Graphics quality level that was loaded or last applied; QualityGraphic compares the snapped
    /// slider value with it to skip changes that do nothing.
    /// </summary>
    private int numQuantity;

    protected void Awake()
    {
        // Paired with the RemoveListener in OnDestroy, so the handler is detached when the panel
        // is destroyed.
        EventManager.Instance.AddListener<EventBuySuccess>(RemoveAdsDone);
        // The button is hidden up front when ads are already removed; RemoveAdsDone hides it after
        // a later purchase.
        if (Singleton<GameManager>.Instance.isRemveAds)
        {
            btnRemoveAds.gameObject.SetActive(false);
        }

        numQuantity = Singleton<PlayerDataManager>.Instance.GetQuanlityGraphic();
        btnSound.onClick.AddListener(delegate
        {
            OnClickBtnSound();
        });

        btnMusic.onClick.AddListener(delegate
        {
            OnClickBtnMusic();
        });

        btnLoginFB.onClick.AddListener(delegate
        {
            OnClickBtnFB();
        });

        btnCtrTouch.onClick.AddListener(delegate
        {
            OnClickBtnCtrTouch();
        });
        btnCtrSwipe.onClick.AddListener(delegate
        {
            OnClickBtnCtrSwipe();
        });

        btnSync.onClick.AddListener(Sync);
        btnSave.onClick.AddListener(SaveData);

        btnLanguage.onClick.AddListener(() => Language(true));
        btnGiftcode.onClick.AddListener(delegate
        {
            OnClickBtnGiftCode();
        });

        btnRemoveAds.onClick.AddListener(OnClickRemoveAds);
        btnFanpage.onClick.AddListener(OnClickBtnFeedback);

        // Shows the saved quality level on the slider.
        slider.value = (float)numQuantity;
        btnRestorePuchase.gameObject.SetActive(false);
    }

    public void Show(bool isShow)
    {
        gameObject.SetActive(isShow);
    }
    void Sync()
    {
        // Only the confirm button runs the cloud sync; the second button is given no callback.
        SingletonUIPopup<DialogBehaviour>.Instance.ShowDialog(TypeTitlePopup.Warning, TypeContentPopup.Sync, delegate
        {
            PlayfabHelper.SysncDataFromCloud();

        }, null, Localization.Get("btn_sync"), Localization.Get("btn_keep"), TypeButtonPopup.Orange, TypeButtonPopup.Blue);
    }

    void SaveData()
    {
        SingletonUIPopup<DialogBehaviour>.Instance.ShowDialog(TypeTitlePopup.Warning, TypeContentPopup.Save, delegate
        {
            PlayfabHelper.SaveData();
        }, null, Localization.Get("btn_save"), Localization.Get("btn_no"), TypeButtonPopup.Orange, TypeButtonPopup.Blue);
    }

    private void Start()
    {
        InitInfo();
    }

    public void OnEnableCanvas()
    {
        InitInfo();
    }

    /// <summary>
    /// Runs on Start and on OnEnableCanvas, so a reopened panel is redrawn from the current
    /// profile.
    /// </summary>
    void InitInfo()
    {
        // Init UI ControlShip
        if (Singleton<GameManager>.Instance.profileUser.GetTypeControl() == TypeControl.SWIPE)
        {
            SetupUiControl(true);
        }
        else
        {
            SetupUiControl(false);
        }

        // Init UI SFX
        if (Singleton<GameManager>.Instance.profileUser.GetOnSoundFX())
        {
            // Sprite index 1 is the on icon and 0 the off icon, the same mapping the click
            // handlers use.
            imgSFX.sprite = Singleton<GameManager>.Instance.dataUI.spriteSFx[1];
        }
        else
        {
            imgSFX.sprite = Singleton<GameManager>.Instance.dataUI.spriteSFx[0];
        }

        // Init UI Music
        if (Singleton<GameManager>.Instance.profileUser.GetOnMusic())
        {
            imgMusic.sprite = Singleton<GameManager>.Instance.dataUI.spriteMusic[1];
        }
        else
        {
            imgMusic.sprite = Singleton<GameManager>.Instance.dataUI.spriteMusic[0];
        }

        // The version label joins the localized prefix, a fixed build number and the player id
        // with a dash; UpdateUI builds the same text.
        txtVersion.text = Localization.Get("lb_version") + " 8.2" + '-' + Singleton<GameManager>.Instance.profileUser.idPlayer;

        CheckLoginFB();

        imgLanguage.sprite = multiLanguage.GetSpriteCurrentLanguage();
    }

    public void CheckLoginFB()
    {
        if (Singleton<GameManager>.Instance.facebookController.IsLogin())
        {
            SetIconLoginFB(true);
            _isLogin = true;
        }
        else
        {
            // Sets the login label here, and SetIconLoginFB then sets it again to the same text.
            imgIconFB.text = Localization.Get("btn_login");
            SetIconLoginFB(false);
            _isLogin = false;
        }
    }

    #region ClickButton    

    private void OnClickBtnSound()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        // Reads the current state before switching, so each click flips it, and the icon follows
        // the new state.
        if (Singleton<GameManager>.Instance.profileUser.GetOnSoundFX())
        {
            Singleton<SoundManager>.Instance.SettingFxSound(false);
            imgSFX.sprite = Singleton<GameManager>.Instance.dataUI.spriteSFx[0];

        }
        else
        {
            Singleton<SoundManager>.Instance.SettingFxSound(true);
            imgSFX.sprite = Singleton<GameManager>.Instance.dataUI.spriteSFx[1];

        }
    }

    void OnClickBtnMusic()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        if (Singleton<GameManager>.Instance.profileUser.GetOnMusic())
        {
            Singleton<SoundManager>.Instance.SettingMusic(false);
            imgMusic.sprite = Singleton<GameManager>.Instance.dataUI.spriteMusic[0];
        }
        else
        {
            Singleton<SoundManager>.Instance.SettingMusic(true);
            imgMusic.sprite = Singleton<GameManager>.Instance.dataUI.spriteMusic[1];


        }
    }

    void OnClickBtnGiftCode()
    {
        Singleton<UIMainMenuController>.Instance.OpenPanelGiftCode();
    }

    void OnClickRemoveAds()
    {
        Singleton<GameManager>.Instance.iapController.PurchaseProduct(IdPackIap.Remove_Ads, false);
    }

    void OnClickBtnFeedback()
    {
        // Tries the group link through the app scheme first, then checks elapsed level time
        // against one second to decide whether to also open the web address.
        float tmp = Time.timeSinceLevelLoad;
        Application.OpenURL("fb://group/000000000000000");
        if ((Time.timeSinceLevelLoad - tmp) <= 1f)
            Application.OpenURL("https://www.facebook.com/groups/000000000000000/");
    }

    void OnClickBtnFB()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        // Chooses login or logout from the cached flag set by CheckLoginFB or SetIconLoginFB, not
        // from a fresh query.
        if (!_isLogin)
        {
            Singleton<GameManager>.Instance.facebookController.LoginFacebook();
        }
        else
        {
            Singleton<GameManager>.Instance.facebookController.LogOut();
        }
    }

    void OnClickBtnCtrTouch()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");

        // The highlight changes first, then the choice is saved as TOUCH; InitInfo later rebuilds
        // the highlight from the saved value.
        SetupUiControl(false);
        Singleton<GameManager>.Instance.profileUser.SaveTypeControl((int)TypeControl.TOUCH);
    }

    void OnClickBtnCtrSwipe()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");

        SetupUiControl(true);
        Singleton<GameManager>.Instance.profileUser.SaveTypeControl((int)TypeControl.SWIPE);
    }

    #endregion
     
    void SetupUiControl(bool isSwipe)
    {
        objSelectControlSwipe.SetActive(isSwipe);
        objSelectControlTouch.SetActive(!isSwipe);
    }

    #region Facebook

    public void SetIconLoginFB(bool isLogin)
    {
        string str;

        if (!isLogin)
        {
            imgIconFB.text = str = Localization.Get("btn_login");
            _isLogin = false;
        }
        else
        {
            imgIconFB.text = str = Localization.Get("btn_logout");
            _isLogin = true;
        }
    }

    public void RestorePurchase()
    {
        Singleton<GameManager>.Instance.iapController.RestorePurchase();
    }

    #endregion

    #region Quality Game

    void QualityGraphic()
    {
        // Snaps the dragged value to a whole level: above 1.5 gives 2, above 0.5 gives 1, anything
        // else gives 0. For example, 1.3 snaps to 1.
        if (slider.value > 1.5f)
        {
            slider.value = 2f;

        }
        else if (slider.value > 0.5f)
        {
            slider.value = 1f;
        }
        else
        {
            slider.value = 0f;
        }

        // No overlay or coroutine runs when the snapped level equals the current one.
        if (numQuantity == (int)slider.value)
            return;
        numQuantity = (int)slider.value;
        SingletonUICanvas<WaitingCanvas>.Instance.Show(LocalizePvp.waiting);
        StartCoroutine(SetGraphic());
    }

    IEnumerator SetGraphic()
    {
        // The short delay lets the waiting canvas appear before the level is saved and applied.
        yield return new WaitForSeconds(0.1f);

        Singleton<PlayerDataManager>.Instance.SaveQuanlityGraphic(numQuantity);
        QualitySettings.SetQualityLevel(numQuantity);
        numQuantity = (int)slider.value;
        // Keeps the overlay up for another half second after the level is applied.
        yield return new WaitForSeconds(0.5f);
        SingletonUICanvas<WaitingCanvas>.Instance.Hide();
    }

    /// <summary>
    /// Quality is applied from the end of a slider drag, which runs the snap and compare in
    /// QualityGraphic.
    /// </summary>
    public void EndDrag(BaseEventData data)
    {
        QualityGraphic();
    }

    #endregion

    public void Language(bool isActive)
    {
        if (isActive)
        {
            // Pushes a closer onto the shared stack so the stack owner can close the picker later;
            // closing pops that entry.
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(() => Language(false));
        }
        else
        {
            Singleton<GameManager>.Instance.PopStack();
        }

        multiLanguage.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// Does less than InitInfo: refreshes only the version label and the login label, and leaves
    /// toggles and icons as they are.
    /// </summary>
    public void UpdateUI()
    {
        txtVersion.text = Localization.Get("lb_version") + " 8.2" + '-' + Singleton<GameManager>.Instance.profileUser.idPlayer;
        CheckLoginFB();
    }

    void RemoveAdsDone(EventBuySuccess data)
    {
        // Ignores every other purchase, including ship skins.
        if(data.typeIdPack == IdPackIap.Remove_Ads)
            btnRemoveAds.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        EventManager.Instance.RemoveListener<EventBuySuccess>(RemoveAdsDone);
    }
}
