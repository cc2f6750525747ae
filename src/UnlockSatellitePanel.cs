/*
 * Shows the unlock offer for one satellite and buys it with coins or diamonds, following the same
 * flow as the AE panel but without a title. The currency set by SetUnlockByCoin decides both the
 * icons drawn in SetInforUnlockShip and the balance charged in OnClickUnlock.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockSatellitePanel : UnlockShipPanel
{
    /// <summary>
    /// False, meaning diamonds, until SetUnlockByCoin is called; set it before SetInforUnlockShip
    /// so the icons match the charge.
    /// </summary>
    bool isUnlockByCoin;

    [SerializeField]
    private Image iconPrice;

    [SerializeField]
    private Image iconPriceLock;

    protected override void OnClickClose()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        Singleton<UIMainMenuController>.Instance.ShowUnlockSatellitePanel(false);
    }

    public override void SetInforUnlockShip(int index)
    {
        idShipSelected = index;
        // Name and condition keys both use the raw index, e.g. index 2 reads tit_name_Satellite_2.
        txtName.text = Localization.Get("tit_name_Satellite_" + index);
        imgShip.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.dataUISatelliteLobbyConfig.imgEnableSatellite[idShipSelected];

        txtCoinLock.text = string.Format("{0}", Singleton<GameManager>.Instance.satelliteData.listDataSatellite[idShipSelected].priceUnlock);
        txtCoinUnlock.text = txtCoinLock.text;
        
        txtDesToUnlock.text = Localization.Get("tit_condition_unlock_Satellite_" + index);
        txtDesToUnlockWhenLock.text = txtDesToUnlock.text;

        // Whether the player meets the satellite's unlock condition decides if the buy button is
        // shown at all.
        var isSatisfyCondition = Singleton<PlayerDataManager>.Instance.GetConditionUnlockSatellite(idShipSelected);
        SetBtnLock(isSatisfyCondition);

        // Coin or diamond sprites for the normal and locked price layouts, resized to their native
        // size so differently shaped icons are not stretched.
        iconPrice.sprite = isUnlockByCoin ? Singleton<GameManager>.Instance.dataUI.coin : Singleton<GameManager>.Instance.dataUI.diamond;
        iconPriceLock.sprite = isUnlockByCoin ? Singleton<GameManager>.Instance.dataUI.coinLock : Singleton<GameManager>.Instance.dataUI.diamondLock;
        
        iconPriceLock.SetNativeSize();
        iconPrice.SetNativeSize();
    }

    protected override void OnClickUnlock()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");

        if (isUnlockByCoin)
        {
            // priceUnlock is checked against the chosen balance; on success it is deducted, the
            // panel closes, the satellite is granted and the satellite select panel is told, in
            // that order.
            if (Singleton<GameManager>.Instance.profileUser.GetCoin() >= Singleton<GameManager>.Instance.satelliteData.listDataSatellite[idShipSelected].priceUnlock)
            {
                Singleton<GameManager>.Instance.profileUser.AddCoin(-Singleton<GameManager>.Instance.satelliteData.listDataSatellite[idShipSelected].priceUnlock, Analytics.UNLOCK_SATELLITE);
                OnClickClose();
                Singleton<GameManager>.Instance.profileUser.AddSatellite((SkyForce.TypeSatellite)idShipSelected);
                Singleton<UIMainMenuController>.Instance.satelliteSelectPanel.SetUnlockShipSuccessed();
            }
            else
            {
                // Too few coins opens the coin shortage panel and charges nothing.
                Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, SkyForce.TypeNotEnough.Coin);
            }
        }
        else
        {
            if (Singleton<GameManager>.Instance.profileUser.GetDiamond() >= Singleton<GameManager>.Instance.satelliteData.listDataSatellite[idShipSelected].priceUnlock)
            {
                Singleton<GameManager>.Instance.profileUser.AddDiamond(-Singleton<GameManager>.Instance.satelliteData.listDataSatellite[idShipSelected].priceUnlock, Analytics.UNLOCK_SATELLITE);
                OnClickClose();
                Singleton<GameManager>.Instance.profileUser.AddSatellite((SkyForce.TypeSatellite)idShipSelected);
                Singleton<UIMainMenuController>.Instance.satelliteSelectPanel.SetUnlockShipSuccessed();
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
