/*
 * Shows one sale layout chosen by TypeSaleTop and switches between a purchase mode and a claim
 * mode set through SetClaim. SetInfo reads isClaim when it sets the buttons, so SetClaim must be
 * called before SetInfo to take effect.
 */
using UnityEngine;
using UnityEngine.UI;
using SkyForce;
public class SalePanel : UIPopup
{
    [SerializeField] private Button btnClose;
    [SerializeField] private Button btnPurchase;
    [SerializeField] private Button btnClaim;
    [SerializeField] private Image imgInfo;
    [SerializeField] private GameObject[] listPanelSale;

    private bool isClaim;

    void Start()
    {
        btnClose.onClick.AddListener(OnClickBtnClose);
        btnPurchase.onClick.AddListener(OnClickPurchaseNow);
        btnClaim.onClick.AddListener(OnClickClaim);
        // Start resets isClaim, so a SetClaim call made before Start has run is overwritten.
        isClaim = false;
    }

    public override void Show(bool _isShown, bool isShowAnimation = false)
    {
        base.Show(_isShown, isShowAnimation);
    }

    /// <summary>
    /// Hides every layout, then shows the one whose array index equals the enum's integer value.
    /// </summary>
    void ShowPanelSale(TypeSaleTop type)
    {
        for (int i = 0; i < listPanelSale.Length; i++)
        {
            listPanelSale[i].SetActive(false);
        }
        listPanelSale[(int)type].SetActive(true);
    }

    public void SetInfo(TypeSaleTop type)
    {
        ShowPanelSale(type);
        if (isClaim)
        {
            btnClose.gameObject.SetActive(false);
            btnPurchase.gameObject.SetActive(false);
            btnClaim.gameObject.SetActive(true);
        }
        else
        {
            btnClose.gameObject.SetActive(true);
            btnPurchase.gameObject.SetActive(true);
            btnClaim.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Closing also raises EventPurchaseDiamondSuccess(true), and claiming goes through this same
    /// path.
    /// </summary>
    public void OnClickBtnClose()
    {
        Singleton<UIMainMenuController>.Instance.ShowSalePanel(false);
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        EventManager.Instance.Raise(new EventPurchaseDiamondSuccess(true));
    }

    /// <summary>
    /// Purchase does not buy anything here; it closes this panel and opens the IAP panel.
    /// </summary>
    void OnClickPurchaseNow()
    {
        Singleton<UIMainMenuController>.Instance.ShowSalePanel(false);
        Singleton<UIMainMenuController>.Instance.OpenPanelIAP();
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }

    void OnClickClaim()
    {
        OnClickBtnClose();
    }

    public void SetClaim(bool _isClaim)
    {
        isClaim = _isClaim;
    }
}
