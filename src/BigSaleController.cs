/*
 * Runs a timed sale popup whose settings come from server title data. CheckBigSale hides the
 * main-menu sale button, logs in if needed and loads a show flag. SetData or SetDataReviewIOS then
 * picks a diamond or ship offer and loads its config. SetDataBigSaleDiamond or SetDataBigSaleShip
 * checks the player level and the date window, fills the popup, shows the menu button, starts the
 * countdown and may open the popup once. typeSale, saleDiamondData and saleShipData are shared by
 * Show, Buy and BuySuccess, so a config must have loaded before Buy is pressed, and Update counts
 * the offer down to its end.
 */
using DG.Tweening;
using Newtonsoft.Json;
using PlayFab;
using SkyForce;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class BigSaleController : UIPopup
{
    public Sprite bgSaleDiamond;
    public Sprite iconSaleDiamond;
    /// <summary>
    /// Art for each aircraft type in the ship offer; if a type has no entry here,
    /// SetDataBigSaleShip falls back to the diamond offer.
    /// </summary>
    public Dictionary<TypeAircraft, IconBigSale> listBGSaleShip;

    [SerializeField] private Image iconBG;
    [SerializeField] private Image icon;
    [SerializeField] private IdPackIap idPackSaleDiamond;
    [SerializeField] private IdPackIap idPackSaleShip;
    [SerializeField] private Text txtPriceSaleOld;
    [SerializeField] private Text txtPriceSaleNew;
    [SerializeField] private Text txtTimeSale;
    [SerializeField] private Text txtQuantity;
    [SerializeField] private Text txtUptoMore;
    [SerializeField] private Toggle tgDontShow;
    [SerializeField] private Button btnClose;
    [SerializeField] private Button btnBuy;

    /// <summary>
    /// Title data keys passed to ServerConfigManager.loadTitleData; the "ios_" keys are read only
    /// on the SetDataReviewIOS path.
    /// </summary>
    private string keyBigSaleDiamond = "BigSaleConfig";
    private string keyBigSaleShip_Frag = "BigSaleConfig_Ship";
    private string keyBigSaleShip_Own = "BigSaleConfig_Ship_Own";
    private string keyShowBigSale = "ShowBigSale";
    private string keyReviewIos = "VersionReviewIOS";
    private string keyBigSaleDiamond_ReviewIos = "ios_BigSaleConfig";
    private string keyBigSaleShip_ReviewIos = "ios_BigSaleConfig_Ship";
    private SaleDiamondConfig saleDiamondData;
    private SaleShipConfig saleShipData;
    private TypeSale typeSale;
    /// <summary>
    /// _time collects frame time until a whole second has passed; timeSale holds the offer's
    /// remaining seconds and drops by one at each whole second in Update.
    /// </summary>
    private float _time,timeSale;
    /// <summary>
    /// Reused for the time since the start date, then the time left until the end date, then the
    /// countdown span rebuilt in Update.
    /// </summary>
    private TimeSpan elapsedSpan;
    /// <summary>
    /// Set only after the date window check passes; Update counts down only while it is true.
    /// </summary>
    private bool isSale = false;
    /// <summary>
    /// Mirrors the last value passed to Show, so that Update closes the popup only when it is
    /// actually open.
    /// </summary>
    private bool isOpen = false;

    /// <summary>
    /// Wires the two buttons, then starts the config chain once.
    /// </summary>
    void Start()
    {
        btnClose.onClick.AddListener(Close);
        btnBuy.onClick.AddListener(Buy);
        CheckBigSale();
    }
    public void CheckBigSale()
    {
        // The button stays hidden unless a later config callback finds an active offer, so a load
        // that never completes leaves it hidden.
        Singleton<UIMainMenuController>.Instance.topUIMenuPanel.btnBigSale.gameObject.SetActive(false);
        if (PlayfabHelper.isLoggedIn())
        {
            // Both branches make the same load; when not logged in, it waits until login succeeds.
            ServerConfigManager.Instance.loadTitleData(keyShowBigSale, SetData, LoadConfigError);
        }
        else
        {
            // Login errors go to this empty callback, so after a failed login the config is never
            // loaded and the button stays hidden.
            System.Action<PlayFabError> _boz = ((PlayFabError error) =>
            {

            });
            PlayfabHelper.LoginPlayfab((result) =>
            {
                ServerConfigManager.Instance.loadTitleData(keyShowBigSale, SetData, LoadConfigError);

            }, _boz);
        }
    }
    /// <summary>
    /// Stores the version in GameManager and chooses the config path: for example 83 goes to
    /// SetData with the usual keys, while 82 or less goes to SetDataReviewIOS and the "ios_" keys.
    /// </summary>
    void CallBackReviewIOSDOne(int versionIOS)
    {
        Singleton<GameManager>.Instance.versionIOS = versionIOS;
        if (versionIOS > 82)
        {
            ServerConfigManager.Instance.loadTitleData(keyShowBigSale, SetData, LoadConfigError);
        }
        else
        {
            ServerConfigManager.Instance.loadTitleData(keyShowBigSale, SetDataReviewIOS, LoadConfigError);
        }
    }
    void CallBackReviewIOSError()
    {
    }
    public override void Show(bool _isShown, bool isShowAnimation = false)
    {
        base.Show(_isShown, isShowAnimation);
        isOpen = _isShown;
        if (_isShown)
        {
            // While the popup is open, a completed purchase calls BuySuccess; the callback is
            // cleared again when the popup closes.
            Singleton<GameManager>.Instance.iapController.actionBuySuccess = BuySuccess;
            // The toggle is hidden on every open. The config callbacks turn it back on right after
            // their own Show call, so it appears only when the popup opens by itself.
            if (tgDontShow.gameObject.activeSelf)
            {
                tgDontShow.gameObject.SetActive(false);
            }

            // The labels follow whichever offer typeSale names; SHIP_FRAG has no case here, so its
            // labels keep their previous text.
            switch (typeSale)
            {
                case TypeSale.DIAMOND:
                    txtUptoMore.text = string.Format(Localization.Get("lb_upto_more"),saleDiamondData.percentSaleOff);
                    ShowPrice(idPackSaleDiamond, saleDiamondData.percentSaleOff);
                    break;
                case TypeSale.SHIP:
                    txtUptoMore.text = string.Format(Localization.Get("lb_upto_more"), saleShipData.percentSaleOff);
                    ShowPrice(idPackSaleShip, saleShipData.percentSaleOff);
                    break;
            }

            // Close is pushed when the popup opens and popped when it closes, so each Show(true)
            // has to be matched by exactly one Show(false).
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(Close);
        }
        else
        {
            Singleton<GameManager>.Instance.iapController.actionBuySuccess = null;
            Singleton<GameManager>.Instance.m_objectCloseStack.Pop();
        }
    }

    /// <summary>
    /// Fills the old price label from Helper.GetFakePrice, using the pack metadata and the percent
    /// off, and the new price label from the store's localized price.
    /// </summary>
    public void ShowPrice(IdPackIap _idPack, int percentSaleOff)
    {
        // When the pack metadata is still null, the labels are written again after two seconds;
        // they are also written immediately below.
        if (Singleton<GameManager>.Instance.iapController.dictInfoPricePack[_idPack].metadata == null)
        {
            Observable.Timer(TimeSpan.FromSeconds(2)).Subscribe(i =>
            {
                txtPriceSaleOld.text = Helper.GetFakePrice(Singleton<GameManager>.Instance.iapController.dictInfoPricePack[_idPack].metadata, percentSaleOff);
                txtPriceSaleNew.text = Singleton<GameManager>.Instance.iapController.dictInfoPricePack[_idPack].localizedPrice;
            });
        }
        txtPriceSaleOld.text = Helper.GetFakePrice(Singleton<GameManager>.Instance.iapController.dictInfoPricePack[_idPack].metadata, percentSaleOff);
        txtPriceSaleNew.text = Singleton<GameManager>.Instance.iapController.dictInfoPricePack[_idPack].localizedPrice;
    }

    /// <summary>
    /// Parses the show flag; nothing happens unless it parses and isShow is true. The values 1 and
    /// 2 and any unknown value pick the diamond offer, while 3 picks the ship offer read from
    /// keyBigSaleShip_Own.
    /// </summary>
    private void SetData(string json)
    {
        CheckShowSale data = JsonConvert.DeserializeObject<CheckShowSale>(json);
        if (data != null && data.isShow == true)
        {
            switch (data.typeSale)
            {
                case 1:
                    typeSale = TypeSale.DIAMOND;
                    ServerConfigManager.Instance.loadTitleData(keyBigSaleDiamond, SetDataBigSaleDiamond, LoadConfigError);
                    break;
                case 2:
                    typeSale = TypeSale.DIAMOND;
                    ServerConfigManager.Instance.loadTitleData(keyBigSaleDiamond, SetDataBigSaleDiamond, LoadConfigError);
                    break;
                case 3:
                    typeSale = TypeSale.SHIP;
                    ServerConfigManager.Instance.loadTitleData(keyBigSaleShip_Own, SetDataBigSaleShip, LoadConfigError);
                    break;
                default:
                    typeSale = TypeSale.DIAMOND;
                    ServerConfigManager.Instance.loadTitleData(keyBigSaleDiamond, SetDataBigSaleDiamond, LoadConfigError);
                    break;
            }
        }

    }

    /// <summary>
    /// Runs when the diamond config arrives. The art and the quantity are filled first, then three
    /// gates return early: player level below minLevelShow, start date still ahead, or end date
    /// already passed. The offer becomes active only after all three pass.
    /// </summary>
    private void SetDataBigSaleDiamond(string json)
    {
        saleDiamondData = JsonConvert.DeserializeObject<SaleDiamondConfig>(json);

        if (saleDiamondData != null)
        {
            iconBG.sprite = bgSaleDiamond;
            icon.gameObject.SetActive(false);

            txtQuantity.text = saleDiamondData.diamond.ToString();

            if (Singleton<PlayerDataManager>.Instance.GetLevelReached() < saleDiamondData.minLevelShow)
            {
                return;
            }
            // The device's local time is compared with the config dates.
            DateTime _now = System.DateTime.Now;
            elapsedSpan = _now - saleDiamondData.GetStartDate;

            if (elapsedSpan.TotalSeconds < 0)
            {
                return;
            }

            elapsedSpan = saleDiamondData.GetEndDate - _now;
            timeSale = (float)elapsedSpan.TotalSeconds;
            if (timeSale < 0)
            {
                return;
            }
            else
            {
                // Days are folded into hours: 1 day, 2 h, 3 min and 4 s left are shown as 26, 3,
                // 4.
                txtTimeSale.text = Helper.FormatTime(elapsedSpan.Hours + elapsedSpan.Days * 24, elapsedSpan.Minutes, elapsedSpan.Seconds);
                // Starts the per-second countdown in Update from timeSale.
                isSale = true;
            }

            Singleton<UIMainMenuController>.Instance.topUIMenuPanel.btnBigSale.gameObject.SetActive(true);

            Singleton<UIMainMenuController>.Instance.topUIMenuPanel.iconBGBigSale.sprite = iconSaleDiamond;
            Singleton<UIMainMenuController>.Instance.topUIMenuPanel.iconBGBigSale.SetNativeSize();

            Singleton<UIMainMenuController>.Instance.topUIMenuPanel.iconBigSale.gameObject.SetActive(false);

            // The popup opens by itself only while GameManager.isShowBigSale is false, and never
            // while the DontShowSaleOffToDay preference is 1. The menu button is already visible
            // in either case.
            if (Singleton<GameManager>.Instance.isShowBigSale || PlayerPrefs.GetInt("DontShowSaleOffToDay", 0) == 1)
            {
                return;
            }
            Singleton<GameManager>.Instance.isShowBigSale = true;
            Show(true, false);
            // Must come after Show, which hides the toggle. This makes the toggle visible only
            // when the popup opens by itself, and Close reads it only then.
            tgDontShow.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Ship counterpart of SetDataBigSaleDiamond, with the same level and date gates plus a check
    /// on the ship itself.
    /// </summary>
    private void SetDataBigSaleShip(string json)
    {
        saleShipData = JsonConvert.DeserializeObject<SaleShipConfig>(json);
        if (saleShipData != null)
        {
            txtQuantity.text = saleShipData.quantity.ToString();
            if (Singleton<PlayerDataManager>.Instance.GetLevelReached() < saleShipData.minLevelShow)
            {
                return;
            }
            // If there is no art for the ship type, or the player already has that ship at an
            // upgrade level above zero, typeSale is switched first and the diamond offer is loaded
            // instead. Show and Buy then treat it as a diamond sale.
            if (!listBGSaleShip.ContainsKey((TypeAircraft)saleShipData.type) || Singleton<PlayerDataManager>.Instance.GetCurrentLevelShipUpgrade(saleShipData.type) > 0)
            {
                typeSale = TypeSale.DIAMOND;
                ServerConfigManager.Instance.loadTitleData(keyBigSaleDiamond, SetDataBigSaleDiamond, LoadConfigError);
                return;
            }
            icon.gameObject.SetActive(true);
            iconBG.sprite = listBGSaleShip[(TypeAircraft)saleShipData.type].bg;
            icon.sprite = listBGSaleShip[(TypeAircraft)saleShipData.type].icon;
            icon.SetNativeSize();

            DateTime _now = System.DateTime.Now;
            elapsedSpan = _now - saleShipData.GetStartDate;

            if (elapsedSpan.TotalSeconds < 0)
            {
                return;
            }

            elapsedSpan = saleShipData.GetEndDate - _now;
            timeSale = (float)elapsedSpan.TotalSeconds;
            if (timeSale < 0)
            {
                return;
            }
            else
            {
                txtTimeSale.text = Helper.FormatTime(elapsedSpan.Hours + elapsedSpan.Days * 24, elapsedSpan.Minutes, elapsedSpan.Seconds);
                isSale = true;
            }

            Singleton<UIMainMenuController>.Instance.topUIMenuPanel.btnBigSale.gameObject.SetActive(true);
            Singleton<UIMainMenuController>.Instance.topUIMenuPanel.iconBigSale.gameObject.SetActive(true);

            // The menu icon and its background come from the same entry as the popup art.
            Singleton<UIMainMenuController>.Instance.topUIMenuPanel.iconBigSale.sprite = listBGSaleShip[(TypeAircraft)saleShipData.type].iconMainMenu;
            Singleton<UIMainMenuController>.Instance.topUIMenuPanel.iconBigSale.SetNativeSize();

            Singleton<UIMainMenuController>.Instance.topUIMenuPanel.iconBGBigSale.sprite = listBGSaleShip[(TypeAircraft)saleShipData.type].bgIconMainMenu;
            Singleton<UIMainMenuController>.Instance.topUIMenuPanel.iconBGBigSale.SetNativeSize();

            if (Singleton<GameManager>.Instance.isShowBigSale || PlayerPrefs.GetInt("DontShowSaleOffToDay", 0) == 1)
            {
                return;
            }
            Singleton<GameManager>.Instance.isShowBigSale = true;
            Show(true, false);
            tgDontShow.gameObject.SetActive(true);

        }
    }
    private void LoadConfigError()
    {
    }

    private void Close()
    {
        Show(false, false);
        // The preference is written, whether the toggle is on or off, only when the toggle was
        // shown. Closing a popup that was opened from the menu button leaves the preference
        // unchanged.
        if (tgDontShow.gameObject.activeSelf)
        {
            if (tgDontShow.isOn)
            {
                PlayerPrefs.SetInt("DontShowSaleOffToDay", 1);
            }
            else
            {
                PlayerPrefs.SetInt("DontShowSaleOffToDay", 0);
            }
        }
    }

    /// <summary>
    /// Buys the pack that matches typeSale, and both ship kinds use idPackSaleShip. The reward is
    /// not granted here but later in BuySuccess, through the IAP callback set in Show.
    /// </summary>
    private void Buy()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        switch (typeSale)
        {
            case TypeSale.DIAMOND:
                DebugCustom.LogEditor("DIAMOND");
                Singleton<GameManager>.Instance.iapController.PurchaseProduct(idPackSaleDiamond, true);
                break;
            case TypeSale.SHIP_FRAG:
                DebugCustom.LogEditor("SHIP_FRAG");
                Singleton<GameManager>.Instance.iapController.PurchaseProduct(idPackSaleShip, false);
                break;
            case TypeSale.SHIP:
                DebugCustom.LogEditor("SHIP");
                Singleton<GameManager>.Instance.iapController.PurchaseProduct(idPackSaleShip, false);
                break;
            default:
                DebugCustom.LogEditor("NONE");
                break;
        }
    }
    /// <summary>
    /// Grants the reward for the current typeSale from the loaded config: diamonds, fragments of
    /// the sale ship, or the ship itself. Only the ship case closes the popup.
    /// </summary>
    private void BuySuccess()
    {
        switch (typeSale)
        {
            case TypeSale.DIAMOND:
                Singleton<GameManager>.Instance.profileUser.AddDiamond(saleDiamondData.diamond,"iap", false);
                break;
            case TypeSale.SHIP_FRAG:
                Singleton<GameManager>.Instance.profileUser.AddFragment( (TypeAircraft)saleShipData.type, saleShipData.quantity );
                Singleton<UIMainMenuController>.Instance.UpdateInfoShip();
                break;
            case TypeSale.SHIP:
                Singleton<GameManager>.Instance.profileUser.AddAircraft((TypeAircraft)saleShipData.type);
                Singleton<UIMainMenuController>.Instance.UpdateInfoShip();
                Close();
                break;
        }
    }

    /// <summary>
    /// Called when a ship is obtained. If it is the ship on sale, the offer switches to the diamond
    /// sale and the ship data is cleared, so a later call does nothing.
    /// </summary>
    public void UpdateBigSaleShip(TypeAircraft typeShip)
    {
        if (saleShipData != null)
        {
            if (saleShipData.type == (byte)typeShip)
            {
                // The button stays hidden until SetDataBigSaleDiamond shows it again, which
                // happens only if its gates pass.
                Singleton<UIMainMenuController>.Instance.topUIMenuPanel.btnBigSale.gameObject.SetActive(false);
                typeSale = TypeSale.DIAMOND;
                ServerConfigManager.Instance.loadTitleData(keyBigSaleDiamond, SetDataBigSaleDiamond, LoadConfigError);
                saleShipData = null;
            }
        }

    }

    protected override void Update()
    {
        if (isSale)
        {
            // Unscaled time keeps the countdown running even when Time.timeScale is zero.
            _time += Time.unscaledDeltaTime;
            if (_time >= 1.0f)
            {
                // Resetting to zero drops whatever time went past the full second.
                _time = 0;
                // Example: timeSale 2.5 ticks to 1.5, then 0.5 (shown as 0 seconds), then -0.5,
                // which ends the offer on the third tick.
                timeSale--;
                if (timeSale > 0)
                {
                    elapsedSpan = TimeSpan.FromSeconds(timeSale);
                    txtTimeSale.text = Helper.FormatTime(elapsedSpan.Hours + elapsedSpan.Days * 24, elapsedSpan.Minutes, elapsedSpan.Seconds);
                }
                else
                {
                    // When the countdown reaches zero it stops, closes the popup if it is open and
                    // hides the menu button.
                    isSale = false;
                    if (isOpen) Close();
                    Singleton<UIMainMenuController>.Instance.topUIMenuPanel.btnBigSale.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Review counterpart of SetData that reads the "ios_" keys. Unlike SetData it ignores isShow,
    /// and the value 2 picks the ship-fragment offer instead of diamonds.
    /// </summary>
    private void SetDataReviewIOS(string json)
    {
        CheckShowSale data = JsonConvert.DeserializeObject<CheckShowSale>(json);
        if (data != null)
        {
            switch (data.typeSale)
            {
                case 1:
                    typeSale = TypeSale.DIAMOND;
                    ServerConfigManager.Instance.loadTitleData(keyBigSaleDiamond_ReviewIos, SetDataBigSaleDiamond, LoadConfigError);
                    break;
                case 2:
                    typeSale = TypeSale.SHIP_FRAG;
                    ServerConfigManager.Instance.loadTitleData(keyBigSaleShip_ReviewIos, SetDataBigSaleShip, LoadConfigError);
                    break;
                case 3:
                    typeSale = TypeSale.SHIP;
                    // Both ship kinds load the same key. Only typeSale decides whether BuySuccess
                    // grants fragments or the ship, unless SetDataBigSaleShip switches the offer
                    // to diamonds.
                    ServerConfigManager.Instance.loadTitleData(keyBigSaleShip_ReviewIos, SetDataBigSaleShip, LoadConfigError);
                    break;
                default:
                    typeSale = TypeSale.DIAMOND;
                    ServerConfigManager.Instance.loadTitleData(keyBigSaleDiamond_ReviewIos, SetDataBigSaleDiamond, LoadConfigError);
                    break;
            }

        }

    }
}
