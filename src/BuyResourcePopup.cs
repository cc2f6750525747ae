/*
 * Sells one resource kind (coin, gear, gas or nut) for diamonds, in multiples of a bundle size
 * from the server config. Show records the kind, runs the one-time Init, resets the count to 1 and
 * sets the title and icon. Changes to the count from the input field, a tap or a held plus/minus
 * button go through SetQuantity, which recomputes quantity and price and refreshes the buttons.
 * The pointer handlers set the hold state and Update advances it each frame. Buy charges the last
 * computed price, grants the last computed quantity and starts the flying-icon coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using SkyForce;
using System.Collections;
using System;

[Singleton("UI/UIShop/CanvasBuyResourcePopup")]
public class BuyResourcePopup : SingletonUIPopupAutoClose<BuyResourcePopup>
{
    public Sprite iconCoin;
    public Sprite iconGear;
    public Sprite iconGas;
    public Sprite iconNut;
    public Text title;
    public Image icon;

    #region Hold
    /// <summary>
    /// Press-and-hold state for the plus and minus buttons: isStartHold marks a press in progress,
    /// isHold turns on once the press has lasted timeStartHold, tmpTime accumulates frame time, and
    /// isSubHold selects minus over plus.
    /// </summary>
    bool isHold;
    bool isStartHold;
    float tmpTime;
    bool isSubHold;
    #endregion
    #region Quantily
    /// <summary>
    /// Amount of the resource a purchase grants: num times the configured bundle size.
    /// </summary>
    IntProfile quantity;
    #endregion
    #region BUY STICK
    /// <summary>
    /// SetQuantity shows exactly one of these two, depending on whether the diamond balance covers
    /// the price.
    /// </summary>
    public Button btnBuy;
    public GameObject btnBuyDisable;
    #endregion

    #region NUM
    public Button btnAdd;
    public Image imgAddCoin;
    public Button btnSub;
    public Image imgSubCoin;
    public Sprite sprOn;
    public Sprite sprOff;
    #endregion

    public Button btnClose;
    public Text txtQuantity;
    public Text txtPrice;
    public Text txtPriceOff;
    IntProfile price;
    IntProfile num;
    /// <summary>
    /// timeStartHold is the delay before repeating starts; timeHold is the threshold tmpTime must
    /// reach for each repeat in Update.
    /// </summary>
    float timeHold = 0.5f;
    float timeStartHold = 0.1f;
    public InputField ipQuantiy;
    /// <summary>
    /// Resource kind on sale; SetQuantity, Show, Buy and the icon animation all switch on it, and a
    /// kind not listed in SetQuantity leaves quantity and price unchanged.
    /// </summary>
    SkyForce.TypeNotEnoughPopup type;
    bool isInited;
    public  Transform transInstanceItem;
    public override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Creates the value holders and attaches the listeners on the first call only. Show calls it,
    /// so these fields stay null until the popup has been shown once.
    /// </summary>
    public void Init()
    {
        if (isInited)
        {
            return;
        }
        else
        {
            isInited = true;
        }
        quantity = new IntProfile(1000);
        price = new IntProfile(10);
        num = new IntProfile(1);
        ipQuantiy.text = num.ToString();
        SetQuantity(num.Value);
        btnBuy.onClick.AddListener(Buy);
        btnClose.onClick.AddListener(Close);
        // Empty text or "0" is replaced with "1" instead of being parsed; any other text becomes
        // num and goes through SetQuantity.
        ipQuantiy.onValueChanged.AddListener((string str) =>
        {
            if (string.IsNullOrEmpty(str) || str == "0")
            {
                ipQuantiy.text = "1";

            }
            else
            {

                num.Value = int.Parse(str);
                SetQuantity(num.Value);
            }

        });

    }

    /// <summary>
    /// Example: with a bundle size of 100, a unit price of 2 and _num 3, quantity is 300, the label
    /// shows x300 and price is 600. Math.Round defaults to rounding half values to the even
    /// integer, so 2.5 becomes 2.
    /// </summary>
    void SetQuantity(int _num)
    {
        switch (type)
        {
            case SkyForce.TypeNotEnoughPopup.Coin:
                quantity.Value = _num * ServerConfigManager.Instance.Config.brpConfig.xCoin;
                price.Value = (int)Math.Round((double)(quantity.Value * ServerConfigManager.Instance.Config.brpConfig.pCoin));
                break;

            case SkyForce.TypeNotEnoughPopup.Gas:
                quantity.Value = _num * ServerConfigManager.Instance.Config.brpConfig.xGas;
                price.Value = (int)Math.Round((double)(quantity.Value * ServerConfigManager.Instance.Config.brpConfig.pGas));
                break;
            case SkyForce.TypeNotEnoughPopup.Gear:
                quantity.Value = _num * ServerConfigManager.Instance.Config.brpConfig.xGear;
                price.Value = (int)Math.Round((double)(quantity.Value * ServerConfigManager.Instance.Config.brpConfig.pGear));
                break;
            case SkyForce.TypeNotEnoughPopup.Nut:
                quantity.Value = _num * ServerConfigManager.Instance.Config.brpConfig.xNut;
                price.Value = (int)Math.Round((double)(quantity.Value * ServerConfigManager.Instance.Config.brpConfig.pNut));
                break;


        }

        txtQuantity.text = string.Format("x{0}", quantity.Value);
        txtPrice.text = price.ToString();
        txtPriceOff.text = price.ToString();
        // Both step buttons are re-enabled first and then disabled at the limits: minus at 1 or
        // below, plus at 999 or above.
        btnSub.interactable = true;
        imgSubCoin.sprite = sprOn;
        btnAdd.interactable = true;
        imgAddCoin.sprite = sprOn;
        if (_num <= 1)
        {
            btnSub.interactable = false;
            imgSubCoin.sprite = sprOff;
        }
        if (_num >= 999)
        {
            btnAdd.interactable = false;
            imgAddCoin.sprite = sprOff;
        }
        // Uses the price just computed, so raising the count past the diamond balance swaps the
        // buy button out at once.
        if (Singleton<GameManager>.Instance.profileUser.GetDiamond() < price.Value)
        {
            btnBuy.gameObject.SetActive(false);
            btnBuyDisable.SetActive(true);
        }
        else
        {
            btnBuy.gameObject.SetActive(true);
            btnBuyDisable.SetActive(false);
        }
    }
    /// <summary>
    /// Only records the kind; the labels and price refresh at the next Show or count change.
    /// </summary>
    public void SetTypePopup(SkyForce.TypeNotEnoughPopup type)
    {
        this.type = type;
    }
    public void Show(SkyForce.TypeNotEnoughPopup type, bool _isShown, bool isShowAnimation = false)
    {
        // type is set before base.Show and Init so that the SetQuantity calls use the new kind.
        // Each opening resets the count to 1.
        this.type = type;
        base.Show(_isShown, isShowAnimation);
        // isShow holds the state after base.Show, so hiding through this overload skips the reset
        // and relabeling.
        if (isShow)
        {
            Init();
            num.Value = 1;
            ipQuantiy.text = "1";
            SetQuantity(num.Value);
            switch (type)
            {
                case SkyForce.TypeNotEnoughPopup.Coin:
                    title.text = Localization.Get("tit_coin");
                    icon.sprite = iconCoin;
                    icon.SetNativeSize();
                    break;

                case SkyForce.TypeNotEnoughPopup.Gear:
                    icon.sprite = iconGear;
                    icon.SetNativeSize();
                    title.text = Localization.Get("tit_gear");
                    break;
                case SkyForce.TypeNotEnoughPopup.Nut:
                    icon.sprite = iconNut;
                    icon.SetNativeSize();
                    title.text = Localization.Get("tit_nut");
                    break;
                case SkyForce.TypeNotEnoughPopup.Gas:
                    icon.sprite = iconGas;
                    icon.SetNativeSize();
                    title.text = Localization.Get("tit_gas");
                    break;
            }
        }
    }
    /// <summary>
    /// The balance is checked again here because the popup stays open after a purchase and
    /// SetQuantity is not rerun. Diamonds are taken by adding the negative price. If the balance
    /// falls short, the popup closes and the not-enough-diamonds panel opens.
    /// </summary>
    void Buy()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        if (Singleton<GameManager>.Instance.profileUser.GetDiamond() >= price.Value)
        {

            switch (type)
            {
                case TypeNotEnoughPopup.Coin:
                   
                    Singleton<GameManager>.Instance.profileUser.AddCoin(quantity.Value,Analytics.POPUP);
                    Singleton<GameManager>.Instance.profileUser.AddDiamond(-price.Value, Analytics.POPUP);
                    MoveCollectCoin();
                    break;

                case TypeNotEnoughPopup.Gear:
                   
                    Singleton<GameManager>.Instance.profileUser.AddMaterialGear(quantity.Value);
                    Singleton<GameManager>.Instance.profileUser.AddDiamond(-price.Value, Analytics.POPUP);
                    MoveCollectCoin();
                    Singleton<UIMainMenuController>.Instance.UpdateInfoShip();
                    break;
                case TypeNotEnoughPopup.Nut:
                     
                    Singleton<GameManager>.Instance.profileUser.AddNut(quantity.Value);
                    Singleton<GameManager>.Instance.profileUser.AddDiamond(-price.Value, Analytics.POPUP);
                    MoveCollectCoin();
                    Singleton<UIMainMenuController>.Instance.UpdateInfoAE();
                    Singleton<UIMainMenuController>.Instance.UpdateInfoSE();
                    break;
                case TypeNotEnoughPopup.Gas:
                   
                    Singleton<GameManager>.Instance.profileUser.AddGas(quantity.Value);
                    Singleton<GameManager>.Instance.profileUser.AddDiamond(-price.Value, Analytics.POPUP);
                    MoveCollectCoin();
                    Singleton<UIMainMenuController>.Instance.UpdateInfoSatellite();
                    break;


            }
        }
        else
        {
            Close();

            Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Diamond);

        }
    }
    void Close()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        Show(false);
    }

    void MoveCollectCoin()
    { 
        StartCoroutine(InstanceItemMove());
    }
    /// <summary>
    /// Each icon starts at transInstanceItem and passes through a point shifted sideways by up to
    /// offsetXInstanceItemMove and raised by offsetYInstanceItemMove. Coins fly to the coin icon;
    /// gas, gear and nut all fly to the energy icon.
    /// </summary>
    IEnumerator InstanceItemMove()
    {
        IMove moveItem;
        Vector3 pos = Vector3.zero; 
        for (int i = 0; i < Singleton<GameManager>.Instance.dataPlayer.numberItemMove; i++)
        {
            moveItem = new MoveLine();
            pos.x = UnityEngine.Random.Range(transInstanceItem.position.x - Singleton<GameManager>.Instance.dataPlayer.offsetXInstanceItemMove, transInstanceItem.position.x + Singleton<GameManager>.Instance.dataPlayer.offsetXInstanceItemMove);
            pos.y = transInstanceItem.position.y + Singleton<GameManager>.Instance.dataPlayer.offsetYInstanceItemMove;
            switch (type)
            {
                case TypeNotEnoughPopup.Coin:
                    moveItem.Move(SkyForce.TypeMoveItem.Coin, transInstanceItem.position, pos, Singleton<UIMainMenuController>.Instance.uiTopMainMenu.PosIconCoin());
                    break;
                case TypeNotEnoughPopup.Gas:
                    moveItem.Move(SkyForce.TypeMoveItem.Gas, transInstanceItem.position, pos, Singleton<UIMainMenuController>.Instance.uiTopMainMenu.PosIconEnergy());
                    break;
                case TypeNotEnoughPopup.Gear:
                    moveItem.Move(SkyForce.TypeMoveItem.Gear, transInstanceItem.position, pos, Singleton<UIMainMenuController>.Instance.uiTopMainMenu.PosIconEnergy());
                    break;
                case TypeNotEnoughPopup.Nut:
                    moveItem.Move(SkyForce.TypeMoveItem.Nut, transInstanceItem.position, pos, Singleton<UIMainMenuController>.Instance.uiTopMainMenu.PosIconEnergy());
                    break;

            }
            yield return new WaitForSeconds(0.1f);
        }

    }
    #region PRIVATE BUTTON


    /// <summary>
    /// Steps the count by one and keeps the input field text matching it.
    /// </summary>
    void AddQuantityCoin()
    {
        num.Value++;
        ipQuantiy.text = num.ToString();
        SetQuantity(num.Value);
    }

    void SubQuantityCoin()
    {
        num.Value--;
        ipQuantiy.text = num.ToString();
        SetQuantity(num.Value);
    }

    public void Add_PointerDown()
    {
        isSubHold = false;
        isStartHold = true;
        tmpTime = 0;
    }

    /// <summary>
    /// Releasing ends any hold and then adds one step, so a quick tap adds exactly one bundle.
    /// </summary>
    public void Add_PointerUp()
    {
        if (isHold || isStartHold)
        {
            ResetHold();
        }

        AddHold();

    }


    /// <summary>
    /// Steps up only below 999; at the cap it calls ResetHold, which stops the repeat.
    /// </summary>
    void AddHold()
    {

        if (num.Value < 999)
        {

            AddQuantityCoin();
        }
        else
        {
            ResetHold();
        }
    }

    void SubHold()
    {
        if (num.Value > 0)
        {
            SubQuantityCoin();
        }
        else
        {
            ResetHold();
        }
    }
    public void Sub_PointerUp()
    {
        if (isHold || isStartHold)
        {
            ResetHold();
        }

        SubHold();
    }


    public void Sub_PointerDown()
    {
        isSubHold = true;
        isStartHold = true;
        tmpTime = 0;
    }

    void ResetHold()
    {
        isHold = false;
        isStartHold = false;
        tmpTime = 0;
    }
    #endregion
    // Update is called once per frame
    protected override void Update()
    {
        // Before isHold is set, tmpTime measures the start delay. At timeStartHold, tmpTime jumps
        // to timeHold, so the next frame already meets the threshold. tmpTime is not reset after a
        // step, so a step then runs every frame until release or a ResetHold. At 60 fps, a 0.4 s
        // press waits about 6 frames, then steps on about 18 frames, plus one on release.
        if (isStartHold)
        {
            if (isHold)
            {
                tmpTime += Time.deltaTime;

                if (tmpTime >= timeHold)
                {
                    if (isSubHold)
                    {
                        SubHold();
                    }
                    else
                    {
                        AddHold();
                    }
                    
                }
            }
            else
            {

                tmpTime += Time.deltaTime;
                if (tmpTime >= timeStartHold)
                {
                    isHold = true;
                    tmpTime = timeHold;
                }
            }

        }
    }
}
