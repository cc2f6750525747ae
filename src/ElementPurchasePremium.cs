/*
 * Shows one shop pack entry with its store-localized price. Once pack 11 is recorded as bought, a
 * days-and-hours countdown replaces the buy button. Start wires the button and subscribes to
 * EventBuySuccess, OnDestroy unsubscribes, and a successful Premium_Pack purchase reruns
 * SetLayout. The buy button opens the pack panel through ShowPack rather than purchasing directly.
 */
using System;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

public class ElementPurchasePremium : MonoBehaviour
{
    public IdPackIap type;
    [SerializeField]
    Text txtPrice;
    [SerializeField]
    Button btnBuy;
    [SerializeField]
    GameObject objTime;
    [SerializeField]
    Text txtTime;
    ElementShopPackConfig dataPremium;

    // Start is called before the first frame update
    void Start()
    {
        btnBuy.onClick.AddListener(OnClickBtnBuy);
        EventManager.Instance.AddListener<EventBuySuccess>(OnBuySuccess);
    }
    private void OnDestroy()
    {
        EventManager.Instance.RemoveListener<EventBuySuccess>(OnBuySuccess);
    }

    public void SetLayout()
    {
        // Assumes type is already a key in dictInfoPricePack.
        txtPrice.text = Singleton<GameManager>.Instance.iapController.dictInfoPricePack[type].localizedPrice;
        if (Singleton<PlayerDataManager>.Instance.GetPurchaseSuccessPack(11))
        {
            btnBuy.gameObject.SetActive(false);
            objTime.SetActive(true);
            // Days left are 30 minus the premium day counter; hours are 24 minus the whole hours
            // since local midnight. At 15:40 with 12 days counted, the label reads "18 d : 9 h".
            int day = 30 - Singleton<PlayerDataManager>.Instance.GetNumerDailyPremium();
            DateTime _timeNow = DateTime.Now;
            DateTime start = new DateTime(_timeNow.Year, _timeNow.Month, _timeNow.Day, 0, 0, 0);
            long nowTicks = _timeNow.Ticks;
            long startTicks = start.Ticks;
            long timeLeftTicks = nowTicks - startTicks;
            TimeSpan timeLeft = new TimeSpan(timeLeftTicks);
            double hour = timeLeft.TotalHours;
            int hourconvert = 24 - (int)hour;
            txtTime.text = string.Format("{0} d : {1} h", day, hourconvert);
        }
        else
        {
            btnBuy.gameObject.SetActive(true);
            objTime.SetActive(false);
        }
        ActiveObjLight(true);
    }

    void OnClickBtnBuy()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        Singleton<UIMainMenuController>.Instance.ShowPack((int)type);
    }

    void Purchase()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        Singleton<GameManager>.Instance.iapController.PurchaseProduct(type, false);
    }

    void OnBuySuccess(EventBuySuccess _data)
    {
        if (_data.typeIdPack == IdPackIap.Premium_Pack)
        {
            SetLayout();
        }
    }

    [SerializeField] GameObject objLight;
    public void ActiveObjLight(bool isActive)
    {
        objLight.SetActive(isActive);
    }
}
