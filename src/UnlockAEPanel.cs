/*
 * Shows the unlock offer for one AE and buys it with coins or diamonds. SetUnlockByCoin picks the
 * currency and SetInforUnlockShip fills the panel for an index. The inherited unlock button then
 * runs OnClickUnlock, which charges the AE's priceUnlock, closes the panel and grants the AE.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockAEPanel : UnlockShipPanel
{
	[SerializeField] private Text imgTitle;
    /// <summary>
    /// Chooses the currency for both the price icons and the charge; it is false, meaning diamonds,
    /// until SetUnlockByCoin sets it, and must be set before SetInforUnlockShip for the icons to
    /// match.
    /// </summary>
    bool isUnlockByCoin;

    [SerializeField]
    private Image iconPrice;

    [SerializeField]
    private Image iconPriceLock;

    protected override void OnClickClose()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        Singleton<UIMainMenuController>.Instance.ShowUnlockAEPanel(false);
    }

    public override void SetInforUnlockShip(int index)
    {
        idShipSelected = index;
        // The name key counts from 1 while the condition key below uses the raw index, e.g. index
        // 0 reads tit_name_AE_1 and tit_condition_unlock_AE_0.
        txtName.text = Localization.Get("tit_name_AE_" + (index + 1));
        imgShip.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.dataUIAELobby.imgEnableAE[idShipSelected];
        
        txtCoinLock.text = string.Format("{0}", Singleton<GameManager>.Instance.listAEData.aeData[idShipSelected].priceUnlock);
        // Locked and unlocked layouts show the same price.
        txtCoinUnlock.text = txtCoinLock.text;
        
        txtDesToUnlock.text = Localization.Get("tit_condition_unlock_AE_" + index);
        txtDesToUnlockWhenLock.text = txtDesToUnlock.text;
        
        var isSatisfyCondition = Singleton<PlayerDataManager>.Instance.GetConditionUnlockAE(idShipSelected);
        SetBtnLock(isSatisfyCondition);

        // The title reads left or right depending on which AE slot the menu controller has
        // selected.
        var isLeft = Singleton<UIMainMenuController>.Instance.IsSelectAELeft();
        imgTitle.text = isLeft ? Localization.Get("tit_left") : Localization.Get("tit_right");
        
        iconPrice.sprite = isUnlockByCoin ? Singleton<GameManager>.Instance.dataUI.coin : Singleton<GameManager>.Instance.dataUI.diamond;
        iconPriceLock.sprite = isUnlockByCoin ? Singleton<GameManager>.Instance.dataUI.coinLock : Singleton<GameManager>.Instance.dataUI.diamondLock;

        iconPriceLock.SetNativeSize();
        iconPrice.SetNativeSize();
        imgTitle.SetNativeSize();
    }

    protected override void OnClickUnlock()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");

        if (isUnlockByCoin)
        {
            // The same priceUnlock is compared with whichever balance the currency flag picks; on
            // success the price is deducted before the panel closes and the AE is granted, and the
            // select panel is told last so it sees the new ownership.
            if (Singleton<GameManager>.Instance.profileUser.GetCoin() >= Singleton<GameManager>.Instance.listAEData.aeData[idShipSelected].priceUnlock)
            {
                Singleton<GameManager>.Instance.profileUser.AddCoin(-Singleton<GameManager>.Instance.listAEData.aeData[idShipSelected].priceUnlock, Analytics.UNLOCK_AE);
                OnClickClose();
                Singleton<GameManager>.Instance.profileUser.AddAE((SkyForce.TypeAE)idShipSelected);
                Singleton<UIMainMenuController>.Instance.aESelectPanel.SetUnlockShipSuccessed();
            }
            else
            {
                // Too few coins opens the coin shortage panel and charges nothing.
                Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, SkyForce.TypeNotEnough.Coin);
            }
        }
        else
        {
            if (Singleton<GameManager>.Instance.profileUser.GetDiamond() >= Singleton<GameManager>.Instance.listAEData.aeData[idShipSelected].priceUnlock)
            {
                Singleton<GameManager>.Instance.profileUser.AddDiamond(-Singleton<GameManager>.Instance.listAEData.aeData[idShipSelected].priceUnlock, Analytics.UNLOCK_AE);
                OnClickClose();
                Singleton<GameManager>.Instance.profileUser.AddAE((SkyForce.TypeAE)idShipSelected);
                Singleton<UIMainMenuController>.Instance.aESelectPanel.SetUnlockShipSuccessed();
            }
            else
            {
                Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, SkyForce.TypeNotEnough.Diamond);
            }
        }
    }

    public void SetUnlockByCoin(bool isCoin)
    {
        this.isUnlockByCoin = isCoin;
    }
}
