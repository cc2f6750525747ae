/*
 * Manages the in-app purchase screen: a product list, a premium element, an optional
 * double-diamond marker and a VIP detail view that swaps with the product list. Awake wires the
 * back button and checks the marker. Start and each new showing call GameManager.SetupShopIAPNew,
 * then refresh every purchase element and the premium layout.
 */
using System.Collections.Generic;
using DG.Tweening;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

public class ShopIAP : UICanvas
{
    public Button btnBack;
    [SerializeField] private List<ElementShopPurchase> listElementShopPurchase;
    [SerializeField] private GameObject objX2Diamond;
    [SerializeField] private Button btnDetailVip;
    [SerializeField] private GameObject objShopIAP;
    [SerializeField] private GameObject objDetailVip;
    [SerializeField] private DetailVipController detailVipController;
    [SerializeField] private ElementPurchasePremium elementPremium;

    protected override void Awake()
    {
        base.Awake();
        Init();
    }

    private void Start()
    {
        Singleton<GameManager>.Instance.SetupShopIAPNew();
        SetInfoElementPurchase();
        btnDetailVip.onClick.AddListener(OnClickBtnDetailVip);
        detailVipController.Init();
    }

    public override void OnDisableCanvas()
    {
        base.OnDisableCanvas();
        if (elementPremium != null)
        {
            // Turns off the premium element's light when the canvas is disabled.
            elementPremium.ActiveObjLight(false);
        }
    }

    public override void Show(bool _isShown, bool isShowAnimation = false)
    {
        if (_isShown)
        {
            // A show request while already shown returns before base.Show, so the refresh and any
            // show animation are skipped.
            if (isShow)
            {
                return;
            }

            Singleton<GameManager>.Instance.SetupShopIAPNew();
            CheckShowX2Coin();
            SetInfoElementPurchase();
            detailVipController.Init();
        }

        base.Show(_isShown, isShowAnimation);
    }

    public void Init()
    {
        btnBack.onClick.AddListener(Back);
        CheckShowX2Coin();
    }

    void Back()
    {
        Singleton<UIMainMenuController>.Instance.ClosePanelIAP();
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }

    private void SetInfoElementPurchase()
    {
        for (int i = 0; i < listElementShopPurchase.Count; i++)
        {
            listElementShopPurchase[i].SetInfo();
        }

        if (elementPremium != null)
        {
            elementPremium.SetLayout();
        }
    }

    public void CheckShowX2Coin()
    {
        // When the remote flag show_shop_iap_new is on, the marker is left as it is. Otherwise it
        // is hidden once the first-diamond-purchase preference is 1; nothing here shows it again.
        if (RocketRemoteConfig.GetConfig("show_shop_iap_new").BooleanValue) return;
        if (PlayerPrefs.GetInt("IsFirstPurchaseDiamond",0) == 1)
        {
            objX2Diamond.SetActive(false);
        }
    }

    private void OnClickBtnDetailVip()
    {
        bool isActive = objDetailVip.activeSelf;
        ActiveDetailVip(!isActive);
    }

    public bool IsShowDetailVip()
    {
        return objDetailVip.activeSelf;
    }

    public void ActiveDetailVip(bool isActive)
    {
        // Exactly one of the product view and the VIP detail view is active; the detail button
        // flips between them.
        objShopIAP.SetActive(!isActive);
        objDetailVip.SetActive(isActive);
    }
}
