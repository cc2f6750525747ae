/*
 * Offers the smallest diamond pack that covers a shortfall. SetInfo picks the pack and fills in
 * its price and amount, and the buy button starts the purchase. Closing, by hand or on the
 * purchase event, resumes both revive panels' countdowns.
 */
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

public class NotEnoughDiamondsPanel : UIPopup
{
    [SerializeField] private Button btnClose;
    [SerializeField] private Button btnBuy;
    [SerializeField] private Text txtPrice;
    [SerializeField] private Text txtAmount;

    private IdPackIap idPack = IdPackIap.One;

    private void Start()
    {
        btnClose.onClick.AddListener(OnClickClose);
        btnBuy.onClick.AddListener(OnClickBuyDiamond);
    }

    /// <summary>
    /// Checks pack ids 1 to 6 in order and takes the first whose first reward is at least the
    /// shortfall. If none qualifies, idPack keeps its earlier value, which is One at first.
    /// </summary>
    public void SetInfo(int amountDiamond)
    {
        for (int i = 1; i <= 6; i++)
        {
            if(amountDiamond <= Singleton<GameManager>.Instance.iapConfig.dictInfoPackage[(IdPackIap)i].listRewardPack[0].amount)
            {
                idPack = (IdPackIap)i;
                break;
            }
        }

        txtPrice.text = Singleton<GameManager>.Instance.iapController.dictInfoPricePack[idPack].localizedPrice;
        txtAmount.text = string.Format("x{0}", Singleton<GameManager>.Instance.iapConfig.dictInfoPackage[idPack].listRewardPack[0].amount);
        // diamondBought records the chosen pack's diamond amount on GameManager before any
        // purchase.
        Singleton<GameManager>.Instance.diamondBought = Singleton<GameManager>.Instance.iapConfig.dictInfoPackage[idPack].listRewardPack[0].amount;
    }

    public override void OnEnableCanvas()
    {
        EventManager.Instance.AddListener<EventClosePanelNotEnough>(OnBuySuccess);
    }

    public override void OnDisableCanvas()
    {
        EventManager.Instance.RemoveListener<EventClosePanelNotEnough>(OnBuySuccess);
    }

    public void OnClickClose()
    {
        Singleton<GameController>.Instance.uiController.ShowNotEnoughDiamondsPanel(false, 0);
        // Both backup panels are resumed, since the shortfall can come from either one's diamond
        // button.
        Singleton<GameController>.Instance.uiController.needBackupPanel.SetStopCountTime(false);
        Singleton<GameController>.Instance.uiController.needBackupPercentPanel.SetStopCountTime(false);
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }

    private void OnClickBuyDiamond()
    {
        Singleton<GameManager>.Instance.iapController.PurchaseProduct(idPack, true);
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }

    private void OnBuySuccess(EventClosePanelNotEnough data)
    {
        OnClickClose();
    }
}
