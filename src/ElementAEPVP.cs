/*
 * PvP AE slot that can be unlocked either by AE level or by owning maxCoupon coupons. It shows the
 * owned count against the maximum and uses the enabled sprite as soon as at least one coupon is
 * owned.
 */
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

public class ElementAEPVP : ElementShip
{

    [SerializeField]
    Button btn;
    public GameObject objTextDisable;
    public GameObject objTextCoupon;
    public Text txtDisable, txtEnable;
    public Text txtOwned;
    protected int numberCouponOwned;

    public override void SetInfo(int idShip)
    {
        this.id = idShip;
        int data = Singleton<PlayerDataManager>.Instance.GetCurrentLevelAE(idShip);
        isUnlock = data <= 0 ? false : true;
        numberCouponOwned = Singleton<PlayerDataManager>.Instance.GetNumberCouponOwendAEPvP(idShip);

        txtOwned.text = numberCouponOwned.ToString();
        txtDisable.text = string.Format("/{0}", Singleton<GameManager>.Instance.listAEData.aeData[idShip].maxCoupon);
        txtEnable.text = txtDisable.text;
        // Example with maxCoupon 5 and level 0: owning 3 coupons hides the disable text but keeps
        // the slot locked with the coupon counter visible, while owning 5 unlocks it and hides the
        // counter.
        if (!isUnlock)
        {
            if (numberCouponOwned >= 1)
            {
                objTextDisable.SetActive(false);
            }
            if (numberCouponOwned >= Singleton<GameManager>.Instance.listAEData.aeData[idShip].maxCoupon)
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
        // Checks numberCouponOwned as well as isUnlock, so a partly collected slot still shows the
        // enabled art. Unlike ElementAE, it does not resize to the native size.
        imgShip.sprite = (numberCouponOwned > 0 || isUnlock) ? Singleton<UIMainMenuController>.Instance.dataLobby.dataUIAELobby.imgEnableAE[id] : Singleton<UIMainMenuController>.Instance.dataLobby.dataUIAELobby.imgDisableAE[id];
    }
    public override void SetBtnSelect(bool isAELeft)
    {
        base.SetBtnSelect(isAELeft);
        btn.interactable = isAELeft;

    }

}
