/*
 * Shows a PvP ship card. Like the base card, it unlocks on a saved level above zero. A locked ship
 * can also unlock by collecting maxCoupon coupons, which saves upgrade level 1 for it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ElementShipPvp : ElementShip
{
    public GameObject objTextDisable;
    public GameObject objTextCoupon;
    public Text txtDisable;
    public Text txtEnable;
    public Text txtOwned;
    private int numberCouponOwned;

    public override void SetInfo(int idShip)
    {
        // Ship 4 is hidden entirely until Helper reports it owned, and nothing else on the card is
        // filled in that case.
        if (idShip == 4 && !Helper.IsOwnedPvPShip(4))
        {
            gameObject.SetActive(false);
            return;
        }

        id = idShip;
        int score = PlayerDataManager.Instance.GetCurrentLevelShipUpgrade(idShip);
        if (score > 0)
        {
            isUnlock = true;
        }
        else
        {
            isUnlock = false;
        }


        numberCouponOwned = PlayerDataManager.Instance.GetNumberCouponOwendPvpShip(idShip);
        txtOwned.text = numberCouponOwned.ToString();
        txtDisable.text = string.Format("/{0}", GameManager.Instance.dataLevelPlayer.listPlayerData[idShip].maxCoupon);
        txtEnable.text = txtDisable.text;
        if (!isUnlock)
        {
            // The disable text hides as soon as one coupon is owned; the coupon counter stays
            // until the ship unlocks.
            if (numberCouponOwned >= 1) objTextDisable.SetActive(false);


            if (numberCouponOwned >= GameManager.Instance.dataLevelPlayer.listPlayerData[idShip].maxCoupon)
            {
                isUnlock = true;
                // Saving level 1 makes the level read above zero on later SetInfo calls, so those
                // calls take the unlocked path.
                PlayerDataManager.Instance.SetCurrentLevelUpgradeShip(idShip, 1);
                objTextCoupon.SetActive(false);
            }
        }
        else objTextCoupon.SetActive(false);


        SetStateImageShip(isUnlock, id);
        ActiveLightShip(id);
    }

    protected override void SetStateImageShip(bool isUnlock, int id)
    {
        imgShip.sprite = numberCouponOwned > 0 || isUnlock ? GameManager.Instance.dataUI.GetIconShip(id) : GameManager.Instance.dataUI.spriteShipDisable[id];
        // Rarity shows as enabled when a coupon is owned or the ship is unlocked, matching the
        // icon choice above.
        if (numberCouponOwned == 0 && !isUnlock)
        {
            imgRare.sprite = GameManager.Instance.dataUI.sprRareDisableShip;
        }
        else
        {
            int rare = GameManager.Instance.profileUser.GetCurrentRareShip(id);
            imgRare.sprite = GameManager.Instance.dataUI.sprRareEnableShip[rare];
        }

        imgRare.SetNativeSize();
        imgShip.SetNativeSize();
    }
}
