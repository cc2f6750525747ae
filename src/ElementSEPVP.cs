/*
 * Fills a PvP SE card from saved data. A level above zero marks the card unlocked; otherwise the
 * owned coupon count is compared with maxCoupon. The icon is shown as enabled as soon as any
 * coupon is owned.
 */
using UnityEngine;
using UnityEngine.UI;

public class ElementSEPVP : ElementAEPVP
{
    public ElementSEPVP()
    {
    }

    public override void SetInfo(int idShip)
    {
        id = idShip;
        int score = PlayerDataManager.Instance.GetCurrentLevelSE(idShip);
        if (score > 0)
        {
            isUnlock = true;
        }
        else
        {
            isUnlock = false;
        }
        numberCouponOwned = PlayerDataManager.Instance.GetNumberCouponOwendSEPvP(idShip);
        txtOwned.text = numberCouponOwned.ToString();
        txtDisable.text = string.Format("/{0}", GameManager.Instance.listSEData.listSEData[idShip].maxCoupon);
        txtEnable.text = txtDisable.text;
        if (!isUnlock)
        {
            if (numberCouponOwned >= 1) objTextDisable.SetActive(false);

			// Example: with maxCoupon 10 and 10 coupons owned, the card counts as unlocked here,
			// but unlike the PvP ship card nothing is saved.
			if (numberCouponOwned >= GameManager.Instance.listSEData.listSEData[idShip].maxCoupon)
			{
				isUnlock = true;
				objTextCoupon.SetActive(false);
			}
		}
		else objTextCoupon.SetActive(false);
        
        SetStateImageShip(isUnlock, id);
    }

    protected override void SetStateImageShip(bool isUnlock, int id)
    {
        // Any owned coupon selects the enabled sprite, even while the card is still locked.
        imgShip.sprite = numberCouponOwned > 0 || isUnlock ? UIMainMenuController.Instance.dataLobby.dataUISELobby.imgEnableSE[id] : UIMainMenuController.Instance.dataLobby.dataUISELobby.imgDisableSE[id];
    }
}
