/*
 * Extends the diamond row with three layouts chosen from two stored flags, GetBuyPackIAP and
 * GetBuyPackIAPOneTime, and from whether the pack id is among the first five entries of
 * listIdX2Pack. The layouts are a one-time offer, a normal row, and an x2/x3 row, each with its
 * own background and title sprites. GetDiamondBought applies the same branching to compute the
 * diamond amount. PurchaseProduct stores that amount in GameManager before buying. On success,
 * ReloadLayout sets both flags and rebuilds the row, which then falls into the normal layout.
 */
using UnityEngine;
using SkyForce;
using UnityEngine.UI;

public class ElementShopPurchaseNew : ElementShopPurchase
{
    [SerializeField] private GameObject objDiamondSale;
    [SerializeField] private Text txtDiamondStart;
    [SerializeField] Image imgBg;
    [SerializeField] Image imgTitle;

    public override void SetInfo()
    {
        base.SetInfo();

        // This condition matches the one in GetDiamondBought, so the label always shows the amount
        // that will be stored on purchase.
        var b_Bought = Singleton<PlayerDataManager>.Instance.GetBuyPackIAP((int)type);
        // The sale object is shown by default and hidden only in the normal layout.
        // txtDiamondStart always shows the base reward amount.
        objDiamondSale.SetActive(true);
        txtDiamondStart.text = Singleton<GameManager>.Instance.iapConfig.dictInfoPackage[type].listRewardPack[0].amount.ToString();
        if (b_Bought || !IsIdX2((int)type))
        {
            if (!Singleton<PlayerDataManager>.Instance.GetBuyPackIAPOneTime((int)type))
            {
                txtNumberDiamond.text = GetDiamondBought().ToString();
                string strName = Localization.Get("lb_one_time_offer");
                string strColor = "<color=#FFE479FF>" + strName + "</color>";
                txtNamePack.text = strColor;
                imgBg.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listSprBgShopIAP[(int)Bg_Package.Limit];
                imgTitle.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listSprTitleShopIAP[(int)Bg_Package.Limit];
            }
            else
            {
                objDiamondSale.SetActive(false);
                txtNumberDiamond.text = GetDiamondBought().ToString();
                imgBg.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listSprBgShopIAP[(int)Bg_Package.Normal];
                imgTitle.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listSprTitleShopIAP[(int)Bg_Package.Normal];
            }
        }
        else
        {
            // An x2 pack gets the "lb_x2_pack" label when the one-time flag is set and the
            // "lb_x3_pack" label otherwise. The amount is the doubled value from GetDiamondBought.
            string strName;
            if (Singleton<PlayerDataManager>.Instance.GetBuyPackIAPOneTime((int)type))
            {
                strName = Localization.Get("lb_x2_pack");
            }
            else
            {
                strName = Localization.Get("lb_x3_pack");
            }
            txtNumberDiamond.text = GetDiamondBought().ToString();
            string strColor = "<color=#FFFFFFFF>" + strName + "</color>";
            txtNamePack.text = strColor;
            imgBg.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listSprBgShopIAP[(int)Bg_Package.X];
            imgTitle.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listSprTitleShopIAP[(int)Bg_Package.X];
        }
    }

    /// <summary>
    /// Only indexes 0 to 4 are checked, so listIdX2Pack must hold at least five entries.
    /// </summary>
    private bool IsIdX2(int id)
    {
        for (int i = 0; i < 5; i++)
        {
            if (Singleton<GameManager>.Instance.listIdX2Pack[i] == id)
                return true;
        }
        return false;
    }

    public override void PurchaseProduct()
    {
        // The amount is stored before the base call starts the purchase, so it is already set when
        // the purchase completes.
        Singleton<GameManager>.Instance.diamondBought = GetDiamondBought();
        base.PurchaseProduct();
    }

    /// <summary>
    /// Example with numberDiamondOneTimePurchase 300, first reward 100 and ratio 1.5. An x2 pack
    /// that is unbought and has no one-time flag gives 300×2 = 600, times 1.5 = 900. With both
    /// flags set it gives 100 × 1.5 = 150. The int cast drops fractions, so 101 × 1.5 = 151.5
    /// becomes 151.
    /// </summary>
    private int GetDiamondBought()
    {
        var d = 0;
        var b_Bought = Singleton<PlayerDataManager>.Instance.GetBuyPackIAP((int)type);
        if (b_Bought || !IsIdX2((int)type))
        {
            if (!Singleton<PlayerDataManager>.Instance.GetBuyPackIAPOneTime((int)type))
            {
                d = Singleton<GameManager>.Instance.iapConfig.dictInfoPackage[type].numberDiamondOneTimePurchase;
            }
            else
            {
                d = Singleton<GameManager>.Instance.iapConfig.dictInfoPackage[type].listRewardPack[0].amount;
            }
        }
        else
        {
            if (Singleton<PlayerDataManager>.Instance.GetBuyPackIAPOneTime((int)type))
            {
                d = Singleton<GameManager>.Instance.iapConfig.dictInfoPackage[type].listRewardPack[0].amount * 2;
            }
            else
            {
                d = Singleton<GameManager>.Instance.iapConfig.dictInfoPackage[type].numberDiamondOneTimePurchase * 2;
            }
        }
        d = (int)(d * ServerConfigManager.Instance.Config.genaralConfig.ratioDiamondShopIAP);
        return d;
    }

    public override void OnPurchaseSucess(EventPurchaseDiamondSuccess data)
    {
        if (!isBuy)
        {
            return;
        }

        if (!data.isSucess)
        {
            isBuy = false;
            return;
        }
        if (isBuy)
        {
            MoveCollectCoin();
        }
        // The flags are set and the row rebuilt before the new-purchase counter is incremented.
        ReloadLayout();
        isBuy = false;

        int numberBought = Singleton<PlayerDataManager>.Instance.GetNumberBuyIAPNew();
        Singleton<PlayerDataManager>.Instance.SetNumberBuyIAPNew(numberBought + 1);
    }

    /// <summary>
    /// Both flags are written before SetInfo, so the rebuild picks the normal layout with the plain
    /// reward amount. The pack id is also passed to RemoveIdPackBought.
    /// </summary>
    private void ReloadLayout()
    {
        
        Singleton<PlayerDataManager>.Instance.SetBuyPackIAP((int)type, true);
        Singleton<PlayerDataManager>.Instance.SetBuyPackIAPOneTime((int)type, true);
        Singleton<PlayerDataManager>.Instance.SetBuyDiamond(true);
        Singleton<GameManager>.Instance.RemoveIdPackBought((int)type);

        SetInfo();
    }
}
