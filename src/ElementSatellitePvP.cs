/*
 * PvP satellite slot with the same coupon unlock rules as ElementAEPVP, but it reads the satellite
 * level, the satellite coupon count, the satellite maxCoupon and the satellite sprites.
 */
using SkyForce;
using UnityEngine;

public class ElementSatellitePvP : ElementAEPVP
{
    public override void SetInfo(int idShip)
    {
        this.id = idShip;
        int data = Singleton<PlayerDataManager>.Instance.GetCurrentLevelSatellite(idShip);
        isUnlock = data <= 0 ? false : true;
        numberCouponOwned = Singleton<PlayerDataManager>.Instance.GetNumberCouponOwendSatellitePvP(idShip);

        txtOwned.text = numberCouponOwned.ToString();
        txtDisable.text = string.Format("/{0}", Singleton<GameManager>.Instance.satelliteData.listDataSatellite[idShip].maxCoupon);
        txtEnable.text = txtDisable.text;

        if (!isUnlock)
        {
            if (numberCouponOwned >= 1)
            {
                objTextDisable.SetActive(false);
            }
            // Owning as many coupons as maxCoupon counts as unlocked even when the satellite level
            // is zero.
            if (numberCouponOwned >= Singleton<GameManager>.Instance.satelliteData.listDataSatellite[idShip].maxCoupon)
            {
                isUnlock = true;
                objTextCoupon.SetActive(false);
            }
        }
        else
        {
            objTextCoupon.SetActive(false);
        }
        SetStateImageShip(isUnlock, id);
    }
    protected override void SetStateImageShip(bool isUnlock, int id)
    {
        imgShip.sprite = (numberCouponOwned > 0 || isUnlock) ? Singleton<UIMainMenuController>.Instance.dataLobby.dataUISatelliteLobbyConfig.imgEnableSatellite[id] : Singleton<UIMainMenuController>.Instance.dataLobby.dataUISatelliteLobbyConfig.imgDisableSatellite[id];
    }
}
