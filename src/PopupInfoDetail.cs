/*
 * Info popup for a resource type. ShowInfo fills the title, icon and text from the popup config
 * list, indexed by the enum value. For gas, nut and gear, it also sets up a buy shortcut and a
 * watch-ad button with a remaining-views counter. A finished ad calls OnRewardVideo, which lowers
 * and saves the count, grants the resource and refreshes the main menu when it exists. The close
 * button, buy and reward paths all go through Close, which pops the entry ShowInfo pushed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using AlroRex.Sdk.Services.Manager;
using System.Collections.Generic;

public class PopupInfoDetail : UIPopup
{
    public Text imgTitle;
    public Image imgIcon;
    public Text content;
    public Button btnClose;
    [SerializeField] private GameObject objShowBuyItem;
    [SerializeField] private Button btnBuy;
    public Text txtDesRewardVideo;
    public Text txtNumberWatchVideo;
    public Button btnWatchVideo;
    public GameObject btnDisableVideo;
    /// <summary>
    /// Remaining ad views for the shown resource; SetInfo loads it and each reward lowers it by
    /// one.
    /// </summary>
    private int numberWatchVideo;
    /// <summary>
    /// Type passed to the last ShowInfo; the buy and reward handlers branch on it.
    /// </summary>
    private TypeTitleInfo type;

    private const string keyGas = "lb_get_gas_video";
    private const string keyNut = "lb_get_nut_video";
    private const string keygear = "lb_get_gear_video";

    /// <summary>
    /// Fetched from GameManager on the first ShowInfo and indexed by the TypeTitleInfo value, so
    /// the list order must match the enum.
    /// </summary>
    private List<DataElementPopupInfoConfig> listDataPopup;

    private static PopupInfoDetail _instance;

    public static PopupInfoDetail Instance
    {
        get
        {
            // If Awake has not registered an instance yet, the getter searches the scene instead.
            if (_instance == null)
            {
                _instance = FindObjectOfType<PopupInfoDetail>();
            }

            return _instance;
        }
    }

    protected override void Awake()
    {
        // A second instance destroys its own GameObject, and base.Awake still runs after that.
        if (_instance == null)
        {
            _instance = this;
        }
        else if (this != _instance)
        {
            Destroy(gameObject);
        }

        base.Awake();
    }

    private void Start()
    {
        btnClose.onClick.AddListener(Close);
        btnBuy.onClick.AddListener(OnClickBtnBuy);
        btnWatchVideo.onClick.AddListener(OnClickBtnWatchVideo);
    }
    public void ShowInfo(TypeTitleInfo typeTitle)
    {
        if (listDataPopup == null)
            listDataPopup = GameManager.Instance.dataPopupInfo.listDataPopup;

        type = typeTitle;
        SetInfo(typeTitle);
        // Close is pushed onto the GameManager close stack; Close pops that entry again.
        GameManager.Instance.m_objectCloseStack.Push(Close);
        imgTitle.text = Localization.Get(listDataPopup[(int)typeTitle].txtTitle);
        imgTitle.SetNativeSize();
        imgIcon.sprite = listDataPopup[(int)typeTitle].imgIcon;
        imgIcon.SetNativeSize();
        content.text = Localization.Get(listDataPopup[(int)typeTitle].content);
        Show(true, false);
    }

    private void Close()
    {
        GameManager.Instance.PopStack();
        Show(false, false);
    }

    private void SetInfo(TypeTitleInfo type)
    {
        objShowBuyItem.SetActive(true);
        // Build index 2 hides the buy and video panel, whatever the type.
        if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            objShowBuyItem.SetActive(false);
        }
        switch (type)
        {
            case TypeTitleInfo.GAS:
                numberWatchVideo = PlayerDataManager.Instance.GetNumberWatchVideo(SpinType.gas);
                txtDesRewardVideo.text = string.Format(Localization.Get(keyGas), GameManager.Instance.dataPlayer.numberRewardVideo);
                break;
            case TypeTitleInfo.NUT:
                numberWatchVideo = PlayerDataManager.Instance.GetNumberWatchVideo(SpinType.nut);
                txtDesRewardVideo.text = string.Format(Localization.Get(keyNut), GameManager.Instance.dataPlayer.numberRewardVideo);
                break;
            case TypeTitleInfo.GEAR:
                numberWatchVideo = PlayerDataManager.Instance.GetNumberWatchVideo(SpinType.engineer);
                txtDesRewardVideo.text = string.Format(Localization.Get(keygear), GameManager.Instance.dataPlayer.numberRewardVideo);
                break;
            // Other types hide the panel and leave numberWatchVideo unchanged.
            default:
                objShowBuyItem.SetActive(false);
                break;
        }

        // A count of zero or less shows the disabled-video cover and displays 0, for example 0/5
        // when numberVideoReward is 5; otherwise it shows something like 3/5.
        if (numberWatchVideo <= 0)
        {
            btnDisableVideo.SetActive(true);
            txtNumberWatchVideo.text = string.Format("{0}/{1}", 0, GameManager.Instance.dataPlayer.numberVideoReward);

        }
        else
        {
            btnDisableVideo.SetActive(false);
            txtNumberWatchVideo.text = string.Format("{0}/{1}", numberWatchVideo, GameManager.Instance.dataPlayer.numberVideoReward);
        }
    }

    private void OnClickBtnWatchVideo()
    {
        // If the ad is not loaded, a network attention dialog appears and the popup stays open.
        if (!SdkManager.Instance.AdsManager.IsInterstitialLoaded(5))
        {
            DialogAttentionController.Instance.ShowDialog(TypeTitlePopup.Attention, TypeContentPopup.Network, TypeButtonPopup.Blue, 99);

            return;
        }
        // OnRewardVideo is passed as the last callback; the amount it receives is not used.
        SdkManager.Instance.AdsManager.ShowInterstitial(5, null, null, null, OnRewardVideo);
    }

    private void OnClickBtnBuy()
    {
        // Opens the purchase popup for the matching resource, then closes this one; other types
        // just close.
        switch (type)
        {
            case TypeTitleInfo.GAS:
                SingletonUIPopup<BuyResourcePopup>.Instance.Show(SkyForce.TypeNotEnoughPopup.Gas, true, false);
                break;
            case TypeTitleInfo.NUT:
                SingletonUIPopup<BuyResourcePopup>.Instance.Show(SkyForce.TypeNotEnoughPopup.Nut, true, false);
                break;
            case TypeTitleInfo.GEAR:
                SingletonUIPopup<BuyResourcePopup>.Instance.Show(SkyForce.TypeNotEnoughPopup.Gear, true, false);
                break;
        }

        Close();
    }

    /// <summary>
    /// Each branch logs analytics, lowers the remaining count by one and saves it, and adds
    /// numberRewardVideo of the resource. It refreshes the related main-menu panels only when that
    /// menu exists.
    /// </summary>
    private void OnRewardVideo(int reward)
    {
        Debug.Log("nhan gift nut gas gear----");

        switch (type)
        {
            case TypeTitleInfo.GAS:
                Analytics.LogClickVideo(Analytics.video_gas);
                numberWatchVideo--;
                PlayerDataManager.Instance.SetNumberWatchVideo(SpinType.gas, numberWatchVideo);
                GameManager.Instance.profileUser.AddGas(GameManager.Instance.dataPlayer.numberRewardVideo);
                if (UIMainMenuController.Instance != null)
                {
                    UIMainMenuController.Instance.UpdateInfoSatellite();
                }
                break;
            case TypeTitleInfo.NUT:
                Analytics.LogClickVideo(Analytics.video_nut);
                numberWatchVideo--;
                PlayerDataManager.Instance.SetNumberWatchVideo(SpinType.nut, numberWatchVideo);
                GameManager.Instance.profileUser.AddNut(GameManager.Instance.dataPlayer.numberRewardVideo);
                if (UIMainMenuController.Instance != null)
                {
                    UIMainMenuController.Instance.UpdateInfoAE();
                    UIMainMenuController.Instance.UpdateInfoSE();
                }
                break;
            case TypeTitleInfo.GEAR:
                Analytics.LogClickVideo(Analytics.video_gear);
                numberWatchVideo--;
                PlayerDataManager.Instance.SetNumberWatchVideo(SpinType.engineer, numberWatchVideo);
                GameManager.Instance.profileUser.AddMaterialGear(GameManager.Instance.dataPlayer.numberRewardVideo);
                if (UIMainMenuController.Instance != null)
                {
                    UIMainMenuController.Instance.UpdateInfoShip();
                }

                break;
        }
        Close();
    }
}
