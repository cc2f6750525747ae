/*
 * Runs the main shop screen: coin, diamond and pack tabs, a paid reset and a twelve-hour automatic
 * reset countdown. Start calls Init once, which wires the buttons, inits any tab controllers
 * already assigned and computes the seconds left to the next boundary, then reopens the current
 * tab. A tab controller that is still null is loaded as a layer when its tab is first opened and
 * parented under content. Update advances the countdown every frame. When the countdown runs out,
 * it resets the coin and diamond tabs and stores the reset time through PlayerDataManager.
 */
using System;
using DG.Tweening;
using Firebase.Analytics;
using Sirenix.OdinInspector;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class ShopController : SerializedMonoBehaviour
{
    public GameObject panelReset;
    public Button btnCoin;
    public GameObject gCoinSelected, gDiamondSelected, gPackageSelected;
    public Button btnDiamond;
    public Button btnPackage;
    public Button btnReset;
    public GameObject gResetDisable;
    public Text txtPriceReset, txtPriceResetDisable;
    [SerializeField] private ShopCoinController shopCoinController;
    [SerializeField] private ShopDiamondController shopDiamondController;
    [SerializeField] private ShopPackController shopPackController;
    public Text txtTime;
    [SerializeField] private Transform content;

    /// <summary>
    /// Twelve hours in seconds; the countdown restarts from this value after each automatic reset.
    /// The local of the same name in GetTimeReset hides it inside that method.
    /// </summary>
    private const int timeReset = 43200;
    private IntProfile priceReset;
    /// <summary>
    /// Seconds left until the next automatic reset: set by GetTimeReset and lowered by
    /// TimeCountDownReset.
    /// </summary>
    private float tmpTimeReset;
    private TimeSpan timeSpanReset;
    private TapShop tapShopCurrent;
    private IDisposable tick;

    private void Start()
    {
        Init();
        OpenShop();
    }

    private bool isInit = false;

    public void Init()
    {
        // Guard so a second call, from outside or from Start, does not register the button
        // listeners twice or re-init the tab controllers.
        if(isInit) return;
        isInit = true;
        priceReset = new IntProfile(10);
        btnCoin.onClick.AddListener(OpenPanelShopCoin);
        btnDiamond.onClick.AddListener(OpenPanelShopDiamond);
        btnPackage.onClick.AddListener(OpenPanelShopPack);
        btnReset.onClick.AddListener(ResetShop);
        txtPriceReset.text = Localization.Get("btn_reset") + "  " + priceReset.Value;
        txtPriceResetDisable.text = txtPriceReset.text;
        // Start calls OpenShop right after Init, so the first tab shown is the coin tab.
        tapShopCurrent = TapShop.COIN;
        if (shopCoinController != null)
        {
            shopCoinController.Init();
        }

        if (shopDiamondController != null)
        {
            shopDiamondController.Init();
        }

        if (shopPackController != null)
        {
            shopPackController.Init();
        }

        GetTimeReset();
    }

    /// <summary>
    /// Unscaled seconds accumulated since the countdown label was last updated.
    /// </summary>
    float _time;

    public void UpdateShopPack()
    {
        shopPackController.UpdateDataPack();
    }

    public void UpdateShopDiamod()
    {
        shopDiamondController.UpdateShopDiamod();
    }

    public void CheckActive()
    {
        if (shopCoinController != null)
        {
            shopCoinController.CheckActive();
        }

        if (shopDiamondController != null)
        {
            shopDiamondController.CheckActive();
        }
    }

    public void Show(bool _isShown, bool isShowAnimation = false)
    {
        // Only refreshes the reset price label; the screen's visibility is not changed here.
        if (_isShown)
        {
            txtPriceReset.text = Localization.Get("btn_reset") + "  " + priceReset.Value;
            txtPriceResetDisable.text = txtPriceReset.text;
        }
    }

    public void CloseAll()
    {
        if (shopDiamondController != null)
        {
            shopDiamondController.Show(false);
        }

        if (shopPackController != null)
        {
            shopPackController.Show(false);
        }

        if (shopCoinController != null)
        {
            shopCoinController.Show(false);
        }
    }

    public void GetTimeReset()
    {
        DateTime timeReset;
        DateTime timenow = DateTime.Now;
        string timeResetTmp = Singleton<PlayerDataManager>.Instance.GetTimeResetShop();
        // Picks the next half-day boundary: at 09:30:00 it is 11:59:59 today, at 15:00:00 it is
        // 23:59:59 today.
        if (timenow.Hour < 12)
        {
            timeReset = new DateTime(timenow.Year, timenow.Month, timenow.Day, 11, 59, 59);
        }
        else
        {
            timeReset = new DateTime(timenow.Year, timenow.Month, timenow.Day, 23, 59, 59);
        }

        // With no stored time the boundary itself is saved. Otherwise a stored time at least 12
        // hours old triggers a catch-up reset for the time spent away.
        if (string.IsNullOrEmpty(timeResetTmp))
        {
            Singleton<PlayerDataManager>.Instance.SaveTimeResetShop(timeReset.ToString());
        }
        else
        {
            DateTime timeShopTmp = DateTime.Parse(timeResetTmp);
            if ((timenow - timeShopTmp).TotalHours >= 12)
            {
                AutoResetShop();
                Singleton<PlayerDataManager>.Instance.SaveTimeResetShop(DateTime.Now.ToString());
            }
        }

        // The countdown runs from the boundary, not from the stored time: at 09:30:00 it starts at
        // 8999 seconds.
        tmpTimeReset = (float) (timeReset - timenow).TotalSeconds;
    }

    public void OpenPanelShopCoin()
    {
        if (shopCoinController == null)
        {
            // The layer is created from a resource path. The callback parents it under content
            // with worldPositionStays false so it keeps its local layout, then inits it, sets its
            // shop type and shows it.
            Singleton<UIMainMenuController>.Instance.CreateLayer("UI/UIShop/UIShopIngame/CanvasShopCoin",
                obj =>
                {
                    obj.transform.SetParent(content,false);
                    shopCoinController = obj.GetComponent<ShopCoinController>();
                    shopCoinController.Init();
                    shopCoinController.SetInfo(TypeShop.CSHOP);
                    shopCoinController.Show(true);
                });
        }
        else
        {
            shopCoinController.Show(true);
        }

        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        // Other tabs are hidden only if their controllers exist; a tab never opened has nothing to
        // hide.
        if (shopDiamondController != null)
        {
            gDiamondSelected.SetActive(false);
            shopDiamondController.Show(false);
        }

        if (shopPackController != null)
        {
            gPackageSelected.SetActive(false);
            shopPackController.Show(false, false);
        }

        gCoinSelected.SetActive(true);
        // The coin and diamond tabs show the reset panel; the pack tab hides it.
        if (!panelReset.activeSelf)
        {
            panelReset.SetActive(true);
        }

        tapShopCurrent = TapShop.COIN;
    }

    public void OpenPanelShopDiamond()
    {
        if (shopDiamondController == null)
        {
            Singleton<UIMainMenuController>.Instance.CreateLayer("UI/UIShop/UIShopIngame/CanvasShopDiamond",
                obj =>
                {
                    obj.transform.SetParent(content,false);
                    shopDiamondController = obj.GetComponent<ShopDiamondController>();
                    shopDiamondController.Init();
                    shopDiamondController.Show(true);
                });
        }
        else
        {
            shopDiamondController.Show(true);
        }

        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        if (shopCoinController != null)
        {
            shopCoinController.Show(false);
            gCoinSelected.SetActive(false);
        }

        if (shopPackController != null)
        {
            gPackageSelected.SetActive(false);
            shopPackController.Show(false, false);
        }

        gDiamondSelected.SetActive(true);
        if (!panelReset.activeSelf)
        {
            panelReset.SetActive(true);
        }

        tapShopCurrent = TapShop.DIAMOND;
    }

    public void OpenPanelShopPack()
    {
        if (shopPackController == null)
        {
            Singleton<UIMainMenuController>.Instance.CreateLayer("UI/UIShop/UIShopIngame/CanvasShopPack",
                obj =>
                {
                    obj.transform.SetParent(content, false);
                    shopPackController = obj.GetComponent<ShopPackController>();
                    shopPackController.Init();
                    shopPackController.Show(true);
                });
        }
        else
        {
            shopPackController.Show(true);
        }

        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        if (shopCoinController != null)
        {
            shopCoinController.Show(false);
            gCoinSelected.SetActive(false);
        }

        if (shopDiamondController != null)
        {
            gDiamondSelected.SetActive(false);
            shopDiamondController.Show(false);
        }

        gPackageSelected.SetActive(true);
        // Packs have no reset, so the reset panel is hidden while this tab is current.
        panelReset.SetActive(false);
        tapShopCurrent = TapShop.PACK;
    }

    public void OpenShop()
    {
        // Reopens whichever tab was last recorded in tapShopCurrent.
        switch (tapShopCurrent)
        {
            case TapShop.COIN:
                OpenPanelShopCoin();
                break;
            case TapShop.DIAMOND:
                OpenPanelShopDiamond();
                break;
            case TapShop.PACK:
                OpenPanelShopPack();
                break;
        }
    }

    private void TimeCountDownReset()
    {
        // Unscaled time keeps the countdown running while the time scale is paused or slowed.
        _time += Time.unscaledDeltaTime;
        if (_time >= 1)
        {
            // The whole accumulated amount is subtracted, not exactly one second, so frame jitter
            // does not make the countdown drift. For example, 3600.5 less 1.016 gives 3599.484,
            // shown as 0 h 59 m 59 s.
            tmpTimeReset -= _time;
            timeSpanReset = TimeSpan.FromSeconds(tmpTimeReset);
            txtTime.text = Helper.FormatTime(timeSpanReset.Hours, timeSpanReset.Minutes, timeSpanReset.Seconds);
            if (tmpTimeReset <= 0)
            {
                // After reaching zero, the countdown restarts from the full twelve hours rather
                // than recomputing the next boundary.
                tmpTimeReset = timeReset;
                AutoResetShop();
                Singleton<PlayerDataManager>.Instance.SaveTimeResetShop(DateTime.Now.ToString());
            }

            _time = 0;
        }
    }

    private void AutoResetShop()
    {
        // Only the coin and diamond tabs are reset; the pack tab has no reset step.
        if (shopCoinController != null)
        {
            shopCoinController.ResetShopCoin();
        }

        if (shopDiamondController != null)
        {
            shopDiamondController.ResetShopCoin();
        }
    }

    void ResetShop()
    {
        // The price is compared against the player's diamonds. On a shortage nothing is spent and
        // the not-enough panel for diamonds is shown.
        if (Singleton<GameManager>.Instance.profileUser.GetDiamond() < priceReset.Value)
        {
            Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Diamond);
        }
        else
        {
            // Spends the price by adding its negative.
            Singleton<GameManager>.Instance.profileUser.AddDiamond(-priceReset.Value, "reset_shop",false);

            // The active selection marker decides which tab is reset: the coin tab if its marker
            // is on, otherwise the diamond tab.
            if (gCoinSelected.activeSelf)
            {
                shopCoinController.ResetShopCoin();
            }
            else
            {
                shopDiamondController.ResetShopCoin();
            }

            // The reset button switches to its disabled look after a paid reset;
            // ShopDiamondController.CheckResetShop turns it back on when it finds a sold-out item.
            SetActiveReset(false);
            // Only coin and diamond resets are logged; a PACK value logs nothing.
            switch (tapShopCurrent)
            {
                case TapShop.COIN:
                    Analytics.LogResetShop(TypeMoney.Coin);
                    break;
                case TapShop.DIAMOND:
                    Analytics.LogResetShop(TypeMoney.Diamond);
                    break;
            }
        }
    }

    public void SetActiveReset(bool isActive)
    {
        // Exactly one of the live button and its disabled placeholder is visible.
        btnReset.gameObject.SetActive(isActive);
        gResetDisable.SetActive(!isActive);
    }

    protected void Update()
    {
        TimeCountDownReset();
    }

    public void Back()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        Singleton<UIMainMenuController>.Instance.ClosePanelShop();
    }
}
