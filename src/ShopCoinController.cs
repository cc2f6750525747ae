/*
 * Lists coin or diamond shop items by reusing a pool of ElementShopCoin instances, and manages
 * resetting them. A manual reset costs diamonds, and an automatic reset follows a 12-hour
 * countdown. Init must run first because it creates priceReset and listProduct, which Show and
 * SetInfo read. SetInfo fills the pool from the chosen config and then GetTimeReset checks the
 * saved reset time and starts the countdown. Update advances that countdown every frame.
 */
using SkyForce;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopCoinController : UICanvas
{
    public DataShopCoinConfig dataShopCoin, dataShopDiamond;
    public GameObject prefabsElementShopCoin;
    public Transform parent;
    public Button btnReset;
    public GameObject gResetDisable;
    public Text txtPriceReset, txtPriceResetDisable, txtTime;
    [SerializeField]
    private List<ElementShopCoin> listProduct;
    private TypeShop typeShop;
    /// <summary>
    /// Countdown restart value in seconds after an automatic reset; 43200 s is 12 hours.
    /// GetTimeReset declares a local of the same name that hides this constant.
    /// </summary>
    private const int timeReset = 43200;//12h
    /// <summary>
    /// Diamond cost of a manual reset, set to 10 in Init.
    /// </summary>
    private IntProfile priceReset;
    /// <summary>
    /// Seconds left before the next automatic reset.
    /// </summary>
    private float tmpTimeReset;
    private TimeSpan timeSpanReset;
    /// <summary>
    /// Accumulates unscaled frame time so the countdown and its text change about once per second,
    /// even while the game's time scale is altered.
    /// </summary>
    private float _time;
   
    public override void Show(bool _isShown, bool isShowAnimation = false)
    {
        // The caller's animation flag is ignored; the canvas always shows or hides without
        // animation.
        base.Show(_isShown, false);
        if (_isShown)
        {
            txtPriceReset.text = Localization.Get("btn_reset") + "  " + priceReset.Value;
            txtPriceResetDisable.text = txtPriceReset.text;
            CheckResetShop();
            for (int i = 0; i < listProduct.Count; i++)
            {
                if (listProduct[i].gameObject.activeSelf)
                {
                    listProduct[i].CheckActive();
                }
            }
        }
    }

    public void Init()
    {
        priceReset = new IntProfile(10);
        if (listProduct == null)
        {
            listProduct = new List<ElementShopCoin>();
        }
        btnReset.onClick.AddListener(ResetShop);
        txtPriceReset.text = Localization.Get("btn_reset") + "  " + priceReset.Value;
        txtPriceResetDisable.text = txtPriceReset.text;
    }
    /// <summary>
    /// CSHOP uses the coin config and any other type uses the diamond config. All pooled elements
    /// are hidden, existing ones are reinitialized and shown, and only the surplus is instantiated.
    /// Example: 4 pooled and 6 products reuse 4 and add 2; with 3 products the fourth stays hidden.
    /// </summary>
    public void SetInfo(TypeShop typeShop)
    {
        this.typeShop = typeShop;
        List<ElementShopCoinConfig> listDataProduct;
        switch (typeShop)
        {
            case TypeShop.CSHOP:
                listDataProduct = dataShopCoin.listDataShopCoin;
                break;
            default:
                listDataProduct = dataShopDiamond.listDataShopCoin;
                break;
        }
        int count = listProduct.Count;
        for (int i = 0; i < count; i++)
        {
            listProduct[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < listDataProduct.Count; i++)
        {
            var id = i;
            if (i < count)
            {
                listProduct[i].Init(id, listDataProduct[id]);
                listProduct[i].gameObject.SetActive(true);
            }
            else
            {
                ElementShopCoin element = Instantiate(prefabsElementShopCoin, parent).GetComponent<ElementShopCoin>();
                element.Init(id, listDataProduct[id]);
                listProduct.Add(element);
            }
        }
        GetTimeReset();
    }
    public void CheckActive()
    {
        for (int i = 0; i < listProduct.Count; i++)
        {
            if (listProduct[i].gameObject.activeSelf)
            {
                listProduct[i].CheckActive();
            }
        }
    }

    /// <summary>
    /// Reloads item info only while the diamond shop is showing.
    /// </summary>
    public void UpdateShopDiamod()
    {
        if (typeShop == TypeShop.DSHOP)
        {
            for (int i = 0; i < listProduct.Count; i++)
            {
                if (listProduct[i].gameObject.activeSelf)
                {
                    listProduct[i].ReLoadInfo();
                }
            }
        }
    }

    public void Back()
    {
        Singleton<GameManager>.Instance.PopStack();
        Show(false, false);
    }

    public void ResetShopCoin()
    {
        for (int i = 0; i < listProduct.Count; i++)
        {
            if (listProduct[i].gameObject.activeSelf)
            {
                listProduct[i].Reset();
            }
        }
    }

    /// <summary>
    /// The reset button is offered as soon as any pooled item shows its disabled buy state;
    /// otherwise the disabled reset placeholder is shown.
    /// </summary>
    public void CheckResetShop()
    {
        for (int i = 0; i < listProduct.Count; i++)
        {
            if (listProduct[i].btnBuyDisable.activeSelf)
            {
                SetActiveReset(true);
                return;
            }
        }
        SetActiveReset(false);
    }

    /// <summary>
    /// Without enough diamonds the not-enough panel opens and nothing is spent. Otherwise
    /// priceReset is deducted with the reason "reset_shop", visible items are reset and the button
    /// is disabled.
    /// </summary>
    private void ResetShop()
    {
        if (Singleton<GameManager>.Instance.profileUser.GetDiamond() < priceReset.Value)
        {
            Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Diamond);
        }
        else
        {
            Singleton<GameManager>.Instance.profileUser.AddDiamond(-priceReset.Value, "reset_shop", false);
            ResetShopCoin();
            SetActiveReset(false);
        }
    }
    private void GetTimeReset()
    {
        //Hàm làm là sẽ tự động reset mỗi 12h
        DateTime tmpTime;
        // The next reset target is 11:59:59 or 23:59:59 today. For example, at 09:30:00 the
        // countdown starts at about 8999 s.
        DateTime dateTimeNow = DateTime.Now;
        string time = Singleton<PlayerDataManager>.Instance.GetTimeResetShop();
        if (dateTimeNow.Hour < 12)
        {
            tmpTime = new DateTime(dateTimeNow.Year, dateTimeNow.Month, dateTimeNow.Day, 11, 59, 59);
        }
        else
        {
            tmpTime = new DateTime(dateTimeNow.Year, dateTimeNow.Month, dateTimeNow.Day, 23, 59, 59);
        }
        // On first run the target itself is saved. Later, if 12 or more hours have passed since
        // the saved time, the shop resets and the current time is saved; the countdown is set
        // either way.
        if (string.IsNullOrEmpty(time))
        {           
            Singleton<PlayerDataManager>.Instance.SaveTimeResetShop(tmpTime.ToString());
        }
        else
        {
            // The saved string comes from DateTime.ToString and is read back with DateTime.Parse,
            // both using the current culture.
            DateTime timeReset = DateTime.Parse(time);          
            if ((dateTimeNow - timeReset).TotalHours >= 12)
            {
                AutoResetShop();
                Singleton<PlayerDataManager>.Instance.SaveTimeResetShop(DateTime.Now.ToString());
            }
        }
        tmpTimeReset = (float)(tmpTime - dateTimeNow).TotalSeconds;
    }

    private void TimeCountDownReset()
    {
        _time += Time.unscaledDeltaTime;
        if (_time >= 1)
        {
            // The whole accumulated amount is subtracted, which can be slightly more than one
            // second.
            tmpTimeReset -= _time;
            timeSpanReset = TimeSpan.FromSeconds(tmpTimeReset);
            if (isShow)
            {
                txtTime.text = Helper.FormatTime(timeSpanReset.Hours, timeSpanReset.Minutes, timeSpanReset.Seconds);
            }
            // When the countdown runs out, it restarts at 12 hours, items are reset and the
            // current time is saved, whether or not the panel is shown.
            if (tmpTimeReset <= 0)
            {
                tmpTimeReset = timeReset;
                AutoResetShop();
                Singleton<PlayerDataManager>.Instance.SaveTimeResetShop(DateTime.Now.ToString());
            }
            _time = 0;
        }
    }

    private void AutoResetShop()
    {
        ResetShopCoin();
    }

    /// <summary>
    /// Exactly one of the reset button and its disabled placeholder is visible.
    /// </summary>
    public void SetActiveReset(bool isActive)
    {
        btnReset.gameObject.SetActive(isActive);
        gResetDisable.SetActive(!isActive);
    }

    protected override void Update()
    {
        TimeCountDownReset();
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        for (int i = 0; i < listProduct.Count; i++)
        {
            if (listProduct[i].gameObject.activeSelf)
            {
                listProduct[i].UpdateIconSkinShip();
            }
        }
    }
}
