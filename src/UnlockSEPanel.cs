/*
 * Shows the unlock offer for one SE, always priced in diamonds, reusing the base panel's buttons
 * and lock layout.
 */
using UnityEngine;

public class UnlockSEPanel : UnlockShipPanel
{
    /// <summary>
    /// Only calls the base Start, which attaches the close and unlock handlers; these resolve to
    /// this class's overrides.
    /// </summary>
    protected override void Start()
    {
        base.Start();
    }

    protected override void OnClickClose()
    {
        Singleton<UIMainMenuController>.Instance.ShowUnlockSEPanel(false);
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");      
    }

    public override void SetInforUnlockShip(int index)
    {
        idShipSelected = index;
        txtName.text = Localization.Get("tit_name_SE_" + index);
        imgShip.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.dataUISELobby.imgEnableSE[idShipSelected];

        // Both price labels show diamondUnlock; the text fields keep their inherited coin names.
        txtCoinLock.text = string.Format("{0}", Singleton<GameManager>.Instance.listSEData.listSEData[idShipSelected].diamondUnlock);
        txtCoinUnlock.text = txtCoinLock.text;

        txtDesToUnlock.text = Localization.Get("tit_condition_unlock_SE_" + index);
        txtDesToUnlockWhenLock.text = txtDesToUnlock.text;
        
        var isSatisfyCondition = Singleton<PlayerDataManager>.Instance.GetConditionUnlockSE(idShipSelected);
        SetBtnLock(isSatisfyCondition);
    }

    protected override void OnClickUnlock()
    {
        // On success the diamonds are deducted, the panel closed, the SE granted and the SE select
        // panel notified in that order; otherwise the diamond shortage panel opens and nothing is
        // charged.
        if (Singleton<GameManager>.Instance.profileUser.GetDiamond() >= Singleton<GameManager>.Instance.listSEData.listSEData[idShipSelected].diamondUnlock)
        {
            Singleton<GameManager>.Instance.profileUser.AddDiamond(-Singleton<GameManager>.Instance.listSEData.listSEData[idShipSelected].diamondUnlock, Analytics.UNLOCK_SE);
            OnClickClose();
            Singleton<GameManager>.Instance.profileUser.AddSE((SkyForce.TypeSE)idShipSelected);
            Singleton<UIMainMenuController>.Instance.sESelectPanel.SetUnlockShipSuccessed();
        }
        else
        {
            Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, SkyForce.TypeNotEnough.Diamond);
        }
        
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }
}
