/*
 * Base unlock popup for aircraft, which the AE, SE and satellite panels extend. SetInforUnlockShip
 * stores the index and fills the name, picture, price and condition texts, then SetBtnLock shows
 * either the locked layout or the buy button. Start attaches the virtual OnClickClose and
 * OnClickUnlock, so subclasses change behaviour by overriding them.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockShipPanel : UIPopup
{
    [SerializeField]
    protected Button btnClose;

	[SerializeField]
	protected Button btnUnlock;

	[SerializeField]
	protected Image imgShip;
	
	[SerializeField]
	protected Text txtName;

	[SerializeField]
	protected Text txtCoinUnlock;

	[SerializeField]
	protected Text txtCoinLock;
	
	[SerializeField]
	protected Text txtDesToUnlock;

	[SerializeField]
	protected Text txtDesToUnlockWhenLock;

	[SerializeField]
	protected GameObject objBtnLock;

	[SerializeField]
	protected GameObject objSatisfyCondition;

	[SerializeField]
	protected GameObject objNotSatisfyCondition;

	/// <summary>
	/// Index set by SetInforUnlockShip and read by OnClickUnlock, so the panel must be filled
	/// before the unlock button is used.
	/// </summary>
	protected int idShipSelected;

	protected virtual void Start()
	{
		btnClose.onClick.AddListener(OnClickClose);
		btnUnlock.onClick.AddListener(OnClickUnlock);
	}

    protected virtual void OnClickClose()
    {
        Singleton<UIMainMenuController>.Instance.ShowUnlockShipPanel(false);
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }

    protected virtual void OnClickUnlock()
    {
        // The coinUnlock amount is charged in diamonds; on success the panel closes before the
        // aircraft is granted and the select panel notified.
        if (Singleton<GameManager>.Instance.profileUser.GetDiamond() >= Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[idShipSelected].coinUnlock)
        {
            Singleton<GameManager>.Instance.profileUser.AddDiamond(-Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[idShipSelected].coinUnlock, Analytics.UNLOCK_AIRCRAFT);
            OnClickClose();
            // The (byte) cast keeps only the low 8 bits of the index before the enum conversion.
            Singleton<GameManager>.Instance.profileUser.AddAircraft((SkyForce.TypeAircraft)(byte)idShipSelected);
            Singleton<UIMainMenuController>.Instance.aircraftSelectPanel.SetUnlockShipSuccessed();
        }
        else
        {
            Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, SkyForce.TypeNotEnough.Diamond);
        }       
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }

	public virtual void SetInforUnlockShip(int index)
	{
		idShipSelected = index;
		txtName.text = Localization.Get("tit_name_ship_" + index);
		imgShip.sprite = Singleton<GameManager>.Instance.dataUI.GetIconShip(index);
		imgShip.SetNativeSize();
		txtCoinLock.text = string.Format("{0}", Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[index].coinUnlock);
		txtCoinUnlock.text = string.Format("{0}", Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[index].coinUnlock);
		txtDesToUnlock.text = Localization.Get("tit_condition_unlock_ship_" + index);
		txtDesToUnlockWhenLock.text = Localization.Get("tit_condition_unlock_ship_" + index);
		var isSatisfyCondition = Singleton<PlayerDataManager>.Instance.GetConditionUnlockShip(index);
		SetBtnLock(isSatisfyCondition);
	}

	/// <summary>
	/// Exactly one of the two condition layouts is active, and the unlock button exists only when
	/// the condition is met, so an unmet condition leaves nothing to click.
	/// </summary>
	protected virtual void SetBtnLock(bool isSatisfy)
	{
		objBtnLock.SetActive(!isSatisfy);
		objSatisfyCondition.SetActive(isSatisfy);
		objNotSatisfyCondition.SetActive(!isSatisfy);
		btnUnlock.gameObject.SetActive(isSatisfy);
	}
}
