/*
 * Shows one diamond purchase row. SetInfo fills the colored pack name, the first reward amount and
 * the store price. The buy button calls PurchaseProduct, which sets isBuy. Every row hears every
 * EventPurchaseDiamondSuccess, and isBuy lets only the row that started the purchase play the
 * diamond effect. The virtual members are overridden by ElementShopPurchaseNew.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

public class ElementShopPurchase : MonoBehaviour
{
    [SerializeField] protected Text txtNamePack;
    [SerializeField] protected Text txtNumberDiamond;
    [SerializeField] private Text txtPrice;
    [SerializeField] private Button btnBuy;
    public IdPackIap type;
    /// <summary>
    /// Marks that this row started the pending purchase, and it is cleared when the result arrives.
    /// </summary>
    protected bool isBuy;

    private void Start()
    {
        btnBuy.onClick.AddListener(PurchaseProduct);
        EventManager.Instance.AddListener<EventPurchaseDiamondSuccess>(OnPurchaseSucess);
    }

    private void OnDestroy()
    {
        EventManager.Instance.RemoveListener<EventPurchaseDiamondSuccess>(OnPurchaseSucess);
    }

    public virtual void SetInfo()
    {
        // The type must be a key in both dictInfoPackage and dictInfoPricePack, and listRewardPack
        // needs at least one entry.
        string strName = Localization.Get(Singleton<GameManager>.Instance.iapConfig.dictInfoPackage[type].name);
        string strColor = "<color=#4AAAFFFF>" + strName + "</color>";
        txtNamePack.text = strColor;
        txtNumberDiamond.text = Singleton<GameManager>.Instance.iapConfig.dictInfoPackage[type].listRewardPack[0].amount.ToString();
        txtPrice.text = Singleton<GameManager>.Instance.iapController.dictInfoPricePack[type].localizedPrice;
    }

    public virtual  void PurchaseProduct()
    {
        isBuy = true;
        Singleton<GameManager>.Instance.iapController.PurchaseProduct(type, true);
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }

    /// <summary>
    /// A failed result clears the flag with no effect. A success plays the diamond flight once and
    /// clears the flag.
    /// </summary>
    public virtual void OnPurchaseSucess(EventPurchaseDiamondSuccess data)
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

        isBuy = false;
    }

    protected void MoveCollectCoin()
    {
        StartCoroutine(InstanceItemMove());
    }

    /// <summary>
    /// Spawns numberItemMove diamonds 0.1 seconds apart from the row's position, each rising to a
    /// random point and then heading to the diamond icon.
    /// </summary>
    IEnumerator InstanceItemMove()
    {
        Vector3 target = Vector3.zero;
        for (int i = 0; i < Singleton<GameManager>.Instance.dataPlayer.numberItemMove; i++)
        {
            IMove moveItem = new MoveLine();
            target.x = UnityEngine.Random.Range(
                transform.position.x - Singleton<GameManager>.Instance.dataPlayer.offsetXInstanceItemMove,
                transform.position.x + Singleton<GameManager>.Instance.dataPlayer.offsetXInstanceItemMove);
            target.y = transform.position.y + Singleton<GameManager>.Instance.dataPlayer.offsetYInstanceItemMove;
            moveItem.Move(TypeMoveItem.Diamond, transform.position, target, Singleton<UIMainMenuController>.Instance.uiTopMainMenu.PosIconDiamond());
            yield return new WaitForSeconds(0.1f);
        }
    }
}
