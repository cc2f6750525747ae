/*
 * Drives the upgrade-and-equip screen for two AE slots, left and right, reusing the ship-card
 * list, level fields and buttons of BaseUpgrade. Show reads which side is active from
 * UIMainMenuController, restores that side's saved pick through SetAESelected, and SetInfo then
 * fills in prices, attack and the lock, free, unequip and PvP-shop buttons for one item index.
 * Card clicks go through OnClickSelect, which updates the shared indexShipSelect and the per-side
 * id. Equip and unequip write the side's choice to profileUser. Coin, nut and diamond prices come
 * from the level table, the server ratio and a per-item coefficient, and upgrades charge them
 * through UpgradeSuccessed.
 */
using System.Collections;
using DG.Tweening;
using Sirenix.OdinInspector;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

public class AESelectPanel : BaseUpgrade
{
	[SerializeField]
	private GameObject objBtnFree;

	[SerializeField]
	private Text txtDescriptionFree;

	[SerializeField]
	private Image imgPriceUnlock;

	[SerializeField]
	private Image imgAELeft;

	[SerializeField]
	private Image imgAERight;

	[SerializeField]
	private Button btnAELeft;

	[SerializeField]
	private Button btnAERight;

	[SerializeField]
	private Button btnUnequip;

	[SerializeField]
	private GameObject objLeftSelect;

	[SerializeField]
	private GameObject objRightSelect;

	[SerializeField]
	private Button btnPVPShop;

	[SerializeField]
	private Transform posAELeft;

	[SerializeField]
	private Transform posAERight;

	private Vector3 posAEL;

	private Vector3 posAER;

	/// <summary>
	/// Item index last chosen on the left side; -1 means none is recorded. OnClickBack resets it,
	/// and OnUnequip uses it to find the card to clear.
	/// </summary>
	private int idAELeftSelect = -1;

	/// <summary>
	/// Right-side counterpart of idAELeftSelect, with the same -1 meaning and reset rule.
	/// </summary>
	private int idAERightSelect = -1;

	/// <summary>
	/// Rotation and mirrored scale for the tutorial hand when it points at the back button after an
	/// equip.
	/// </summary>
	private Vector3 rotationHand = new Vector3(0f, 0f, 90f);

	private Vector3 localScale = new Vector3(-1f, 1f, 1f);

	private int atk;

	public override void Start()
	{
		base.Start();
		btnAELeft.onClick.AddListener(OnClickAELeft);
		btnAERight.onClick.AddListener(OnClickAERight);
		btnUnequip.onClick.AddListener(OnUnequip);
		btnPVPShop.onClick.AddListener(OnClickPvPShop);
	}

	public override void OnEnableCanvas()
	{
		base.OnEnableCanvas();
		Singleton<GameManager>.Instance.tutorialController.ShowTutorial(isShow: false, null, Vector3.zero, null, Vector3.zero, Vector3.zero);
		StartCoroutine(WaitShowTut());
	}

	public override void OnDisableCanvas()
	{
		base.OnDisableCanvas();
		listShips[indexShipSelect].SetOnSelect(false);
	}

	public override void Show(bool _isShown, bool isShowAnimation = false)
	{
		base.Show(_isShown, isShowAnimation);
		if (isShow)
		{
			SetAESelected(Singleton<UIMainMenuController>.Instance.IsSelectAELeft());
			if (Singleton<UIMainMenuController>.Instance.IsSelectAELeft())
			{
				OnClickAELeft();
			}
			else
			{
				OnClickAERight();
			}
		}
		else
		{
			Singleton<UIMainMenuController>.Instance.DisableAllAE();
		}
	}

	/// <summary>
	/// Looks up the level table at _currentLevel, which callers pass as level minus one, so level 1
	/// reads entry 0. Example: entry 100, ratio3 1.5, coefficient 2 gives 300, and the cast
	/// truncates any fraction.
	/// </summary>
	private int GetPriceUpgrade(int _currentLevel, int idAE)
	{
		return (int)((float)Singleton<GameManager>.Instance.listAEData.infoUpgrade.coinUpgrade[_currentLevel] * ServerConfigManager.Instance.Config.genaralConfig.ratio3 * Singleton<GameManager>.Instance.listAEData.aeData[idAE].coefficientCoinUpgrade);
	}

	/// <summary>
	/// Integer division of the coin price, so 300 coins costs 1 diamond and any coin price under
	/// 200 costs 0 diamonds.
	/// </summary>
	private int GetPriceDiamondUprade(int _currentLevel, int idSE)
	{
		return GetPriceUpgrade(_currentLevel, idSE) / 200;
	}

	/// <summary>
	/// Same formula as the coin price but over the nut table, scaled by the same coin coefficient.
	/// </summary>
	private int GetMaterial(int _currentLevel, int idAE)
	{
		return (int)((float)Singleton<GameManager>.Instance.listAEData.infoUpgrade.materialNutUpgrade[_currentLevel] * ServerConfigManager.Instance.Config.genaralConfig.ratio3 * Singleton<GameManager>.Instance.listAEData.aeData[idAE].coefficientCoinUpgrade);
	}

	/// <summary>
	/// Fills the detail view for one item and sets currentLevel, which later price checks and
	/// upgrades read, so it must run for the item they act on.
	/// </summary>
	public void SetInfo(int idAE)
	{
		// An unowned item (level 0) is shown as level 1, so price lookups use table entry 0.
		currentLevel = ((Singleton<PlayerDataManager>.Instance.GetCurrentLevelAE(idAE) > 0) ? Singleton<PlayerDataManager>.Instance.GetCurrentLevelAE(idAE) : 1);
		txtNameAircraft.text = Localization.Get("tit_name_AE_" + (idAE + 1));
		txtCurrentLevel.text = string.Concat(currentLevel, "/", Singleton<GameManager>.Instance.listAEData.aeData[idAE].maxLevel);
		txtCoinUpgrade.text = "" + GetPriceUpgrade(currentLevel - 1, idAE);
		txtCoinUpgradeLock.text = txtCoinUpgrade.text;
		txtDiamondUpgrade.text = string.Format("{0}", GetPriceDiamondUprade(currentLevel - 1, idAE));
		txtDiamondUpgradeLock.text = txtDiamondUpgrade.text;
		// Attack grows linearly: start 50, step 10 at level 3 gives 50 + 2 * 10 = 70.
		atk = Singleton<GameManager>.Instance.listAEData.aeData[idAE].atkStart + (currentLevel - 1) * Singleton<GameManager>.Instance.listAEData.aeData[idAE].atkUP;
		txtAtk.text = "" + atk;
		txtCoinUnlock.text = "" + Singleton<GameManager>.Instance.listAEData.aeData[idAE].priceUnlock;
		SetMaterial(idAE, Singleton<GameManager>.Instance.profileUser.GetNut(), GetMaterial(currentLevel - 1, idAE));
		bool flag = ((currentLevel == Singleton<GameManager>.Instance.listAEData.aeData[idAE].maxLevel) ? true : false);
		SetUpgradeMax(flag, idAE);
		// At max level there is no next step, so the attack-gain badge is hidden.
		if (flag)
		{
			objUpATK.SetActive(false);
			txtAtkUp.text = string.Empty;
		}
		else
		{
			int atkUP = Singleton<GameManager>.Instance.listAEData.aeData[idAE].atkUP;
			if (atkUP > 0)
			{
				objUpATK.SetActive(true);
				txtAtkUp.text = "" + atkUP;
			}
			else
			{
				objUpATK.SetActive(false);
				txtAtkUp.text = string.Empty;
			}
		}
		LockUpgrade(!listShips[idAE].IsUnlocked());
		// Items 0 and 3 get the free button while locked and pass false to SetBtnUnequip whatever
		// their lock state. The other items pass their locked state and never show the free
		// button.
		if (idAE == 0 || idAE == 3)
		{
			EnableBtnFree(!listShips[idAE].IsUnlocked());
			txtDescriptionFree.text = Localization.Get("btn_Free_AE_" + (idAE + 1));
			if (Singleton<UIMainMenuController>.Instance.IsSelectAELeft())
			{
				SetBtnUnequip(false, idAE, Singleton<GameManager>.Instance.profileUser.GetCurrentAELeftSelect());
			}
			else
			{
				SetBtnUnequip(false, idAE, Singleton<GameManager>.Instance.profileUser.GetCurrentAERightSelect());
			}
		}
		else
		{
			if (Singleton<UIMainMenuController>.Instance.IsSelectAELeft())
			{
				SetBtnUnequip(!listShips[idAE].IsUnlocked(), idAE, Singleton<GameManager>.Instance.profileUser.GetCurrentAELeftSelect());
			}
			else
			{
				SetBtnUnequip(!listShips[idAE].IsUnlocked(), idAE, Singleton<GameManager>.Instance.profileUser.GetCurrentAERightSelect());
			}
			EnableBtnFree(false);
		}
		SetIconUnlock(idAE);
		// Items 4 and 5 show the PvP shop button while locked and hide the unlock and free
		// buttons. Every other item hides the shop button.
		switch (idAE)
		{
		case 4:
			btnPVPShop.gameObject.SetActive(!listShips[idAE].IsUnlocked());
			if (btnUnlock.gameObject.activeSelf)
			{
				btnUnlock.gameObject.SetActive(false);
			}
			if (objBtnFree.gameObject.activeSelf)
			{
				objBtnFree.gameObject.SetActive(false);
			}
			break;
		case 5:
			btnPVPShop.gameObject.SetActive(!listShips[idAE].IsUnlocked());
			if (btnUnlock.gameObject.activeSelf)
			{
				btnUnlock.gameObject.SetActive(false);
			}
			if (objBtnFree.gameObject.activeSelf)
			{
				objBtnFree.gameObject.SetActive(false);
			}
			break;
		default:
			btnPVPShop.gameObject.SetActive(false);
			break;
		}
		// The upgrade button animation follows IsEnoughConditionUpgrade, which reads the
		// currentLevel set above.
		if (IsEnoughConditionUpgrade(idAE))
		{
			SetAniBtnUpgrade(true);
		}
		else
		{
			SetAniBtnUpgrade(false);
		}
	}

	private void SetIconUnlock(int idAE)
	{
		if (Singleton<GameManager>.Instance.listAEData.aeData[idAE].isUnlockByCoin)
		{
			imgPriceUnlock.sprite = Singleton<GameManager>.Instance.dataUI.coin;
		}
		else
		{
			imgPriceUnlock.sprite = Singleton<GameManager>.Instance.dataUI.diamond;
		}
		imgPriceUnlock.SetNativeSize();
	}

	private void EnableBtnFree(bool islock)
	{
		objBtnFree.SetActive(islock);
	}

	/// <summary>
	/// Opens the unlock panel for the item in indexShipSelect, telling it whether that item is
	/// bought with coin or diamond.
	/// </summary>
	protected override void OnClickUnlock()
	{
		Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
		Singleton<UIMainMenuController>.Instance.ShowUnlockAEPanel(true);
		Singleton<UIMainMenuController>.Instance.unlockAEPanel.SetUnlockByCoin(Singleton<GameManager>.Instance.listAEData.aeData[indexShipSelect].isUnlockByCoin);
		Singleton<UIMainMenuController>.Instance.unlockAEPanel.SetInforUnlockShip(indexShipSelect);
	}

	/// <summary>
	/// Clears both remembered side ids so the next Show restores picks only from saved profile
	/// data. It also marks the equip tutorial as done.
	/// </summary>
	public override void OnClickBack()
	{
		idAELeftSelect = -1;
		idAERightSelect = -1;
		Singleton<UIMainMenuController>.Instance.ShowAESelectPanel(false);
		Singleton<GameManager>.Instance.tutorialController.SetDoneTutorial(TypeTutorial.TutEquipAE);
		Singleton<GameManager>.Instance.tutorialController.ShowTutorial(isShow: false, null, Vector3.zero, null, Vector3.zero, Vector3.zero);
		base.OnClickBack();
	}

	/// <summary>
	/// Indexes above 5 are ignored, so only six items respond. SetChangeAEOnUpgrade receives the
	/// new index and the old indexShipSelect, which is only overwritten at the end. The old card is
	/// deselected before the new one is selected.
	/// </summary>
	protected override void OnClickSelect(int index)
	{
		if (index > 5)
		{
			return;
		}
		base.OnClickSelect(index);
		SetInfo(index);
		Singleton<UIMainMenuController>.Instance.SetChangeAEOnUpgrade(index, indexShipSelect, Singleton<UIMainMenuController>.Instance.IsSelectAELeft());
		listShips[indexShipSelect].SetOnSelect(false);
		listShips[index].SetOnSelect(true);
		if (Singleton<UIMainMenuController>.Instance.IsSelectAELeft())
		{
			idAELeftSelect = index;
		}
		else
		{
			idAERightSelect = index;
		}
		indexShipSelect = index;
	}

	public override void OnClickBtnUpgrade()
	{
		base.OnClickBtnUpgrade();
		// A nut shortage wins over a coin shortage: lacking both, or lacking only nuts, opens the
		// nut panel. Only a coin shortage with enough nuts opens the coin panel.
		if (Singleton<GameManager>.Instance.profileUser.GetNut() < GetMaterial(currentLevel - 1, indexShipSelect) && Singleton<GameManager>.Instance.profileUser.GetCoin() < GetPriceUpgrade(currentLevel - 1, indexShipSelect))
		{
			Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Nut);
		}
		else if (Singleton<GameManager>.Instance.profileUser.GetNut() < GetMaterial(currentLevel - 1, indexShipSelect))
		{
			Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Nut);
		}
		else if (Singleton<GameManager>.Instance.profileUser.GetCoin() < GetPriceUpgrade(currentLevel - 1, indexShipSelect))
		{
			Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Coin);
		}
		else
		{
			UpgradeSuccessed(indexShipSelect, currentLevel);
		}
	}

	/// <summary>
	/// Saves the new level first, then charges the price of the old level. currentLevel still holds
	/// the old value until SetInfo refreshes it, so SetInfo has to come after the charge. Moving it
	/// earlier would bill the next level's price. The coin path takes both coins and nuts; the
	/// diamond path takes diamonds only.
	/// </summary>
	public override void UpgradeSuccessed(int idAE, int curLvl, bool isUpgradeCoin = true)
	{
		Singleton<PlayerDataManager>.Instance.SetCurrentLevelAE(idAE, currentLevel + 1);
		Analytics.LogUpAE(idAE, curLvl + 1);
		if (isUpgradeCoin)
		{
			Singleton<GameManager>.Instance.profileUser.AddCoin(-GetPriceUpgrade(curLvl - 1, idAE), Analytics.UP_AE, false);
			Singleton<GameManager>.Instance.profileUser.AddNut(-GetMaterial(currentLevel - 1, indexShipSelect));
		}
		else
		{
			Singleton<GameManager>.Instance.profileUser.AddDiamond(-GetPriceDiamondUprade(currentLevel - 1, indexShipSelect), Analytics.UP_AE, false);
		}
		SetInfo(idAE);
		base.UpgradeSuccessed(idAE, curLvl, isUpgradeCoin);
	}

	/// <summary>
	/// Reads the item already equipped on the active side before saving the new one, so that card's
	/// equip mark can be removed. Any negative saved value is treated as -1, meaning nothing to
	/// clear.
	/// </summary>
	protected override void OnClickEquip()
	{
		base.OnClickEquip();
		int num = -1;
		num = ((!Singleton<UIMainMenuController>.Instance.IsSelectAELeft()) ? ((Singleton<GameManager>.Instance.profileUser.GetCurrentAERightSelect() >= 0) ? Singleton<GameManager>.Instance.profileUser.GetCurrentAERightSelect() : (-1)) : ((Singleton<GameManager>.Instance.profileUser.GetCurrentAELeftSelect() >= 0) ? Singleton<GameManager>.Instance.profileUser.GetCurrentAELeftSelect() : (-1)));
		if (Singleton<UIMainMenuController>.Instance.IsSelectAELeft())
		{
			Singleton<GameManager>.Instance.profileUser.SaveCurrentAELeftSelect(indexShipSelect);
		}
		else
		{
			Singleton<GameManager>.Instance.profileUser.SaveCurrentAERightSelect(indexShipSelect);
		}
		if (num >= 0)
		{
			listShips[num].SetOnEquip(false);
		}
		listShips[indexShipSelect].SetOnEquip(true);
		// Hides the unequip button, then lets the tutorial point at the back button with the
		// mirrored hand.
		SetBtnUnequip(false, 1, 1);
		Singleton<GameManager>.Instance.tutorialController.CheckShowTutEquipAE(Singleton<UIMainMenuController>.Instance.mainCam, GetPosBtnBack(), ObjBtnBack(), rotationHand, localScale);
	}

	/// <summary>
	/// Writes -1 as the saved pick for the active side and clears the equip mark on the card
	/// remembered for that side.
	/// </summary>
	private void OnUnequip()
	{
		Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
		int num = -1;
		if (Singleton<UIMainMenuController>.Instance.IsSelectAELeft())
		{
			num = idAELeftSelect;
			Singleton<GameManager>.Instance.profileUser.SaveCurrentAELeftSelect(-1);
		}
		else
		{
			num = idAERightSelect;
			Singleton<GameManager>.Instance.profileUser.SaveCurrentAERightSelect(-1);
		}
		listShips[num].SetOnEquip(false);
		SetBtnUnequip(false, 1, 2);
	}

	/// <summary>
	/// SetAEWhenChangeSide runs before the side flag flips, so it still receives the right side's
	/// remembered id. The block only runs when the left image is not yet enabled, so clicking the
	/// active side again does not reload the selection.
	/// </summary>
	private void OnClickAELeft()
	{
		Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
		SetAEWhenChangeSide(isLeft: true);
		if (!imgAELeft.enabled)
		{
			imgAELeft.enabled = true;
			imgAERight.enabled = false;
			Singleton<UIMainMenuController>.Instance.SetSelectAELeft(true);
			objLeftSelect.SetActive(value: true);
			objRightSelect.SetActive(value: false);
			listShips[indexShipSelect].SetOnSelect(false);
			SetAESelected(isAELeft: true);
		}
	}

	/// <summary>
	/// Performs the same side switch as the click handlers, but without the sound and the
	/// side-change notice to UIMainMenuController.
	/// </summary>
	private void SetStartAE(bool isLeft)
	{
		if (isLeft)
		{
			if (!imgAELeft.enabled)
			{
				imgAELeft.enabled = true;
				imgAERight.enabled = false;
				Singleton<UIMainMenuController>.Instance.SetSelectAELeft(true);
				objLeftSelect.SetActive(value: true);
				objRightSelect.SetActive(value: false);
				listShips[indexShipSelect].SetOnSelect(false);
				SetAESelected(isAELeft: true);
			}
		}
		else if (!imgAERight.enabled)
		{
			imgAELeft.enabled = false;
			imgAERight.enabled = true;
			Singleton<UIMainMenuController>.Instance.SetSelectAELeft(false);
			objLeftSelect.SetActive(value: false);
			objRightSelect.SetActive(value: true);
			listShips[indexShipSelect].SetOnSelect(false);
			SetAESelected(isAELeft: false);
		}
	}

	private void OnClickAERight()
	{
		Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
		SetAEWhenChangeSide(isLeft: false);
		if (!imgAERight.enabled)
		{
			imgAELeft.enabled = false;
			imgAERight.enabled = true;
			Singleton<UIMainMenuController>.Instance.SetSelectAELeft(false);
			objLeftSelect.SetActive(value: false);
			objRightSelect.SetActive(value: true);
			listShips[indexShipSelect].SetOnSelect(false);
			SetAESelected(isAELeft: false);
		}
	}

	/// <summary>
	/// Loads the saved pick for the side into indexShipSelect and resolves it against the other
	/// side's saved pick. It then remembers the result as that side's id and reports it to
	/// UIMainMenuController as both the new and the old index.
	/// </summary>
	private void SetAESelected(bool isAELeft)
	{
		if (isAELeft)
		{
			indexShipSelect = Singleton<GameManager>.Instance.profileUser.GetCurrentAELeftSelect();
			int idAEOtherSelected = Singleton<GameManager>.Instance.profileUser.GetCurrentAERightSelect();
			SetAESelected(ref indexShipSelect, idAEOtherSelected, Singleton<GameManager>.Instance.profileUser.GetCurrentAELeftSelect());
			idAELeftSelect = indexShipSelect;
		}
		else
		{
			indexShipSelect = Singleton<GameManager>.Instance.profileUser.GetCurrentAERightSelect();
			int idAEOtherSelected2 = Singleton<GameManager>.Instance.profileUser.GetCurrentAELeftSelect();
			SetAESelected(ref indexShipSelect, idAEOtherSelected2, Singleton<GameManager>.Instance.profileUser.GetCurrentAERightSelect());
			idAERightSelect = indexShipSelect;
		}
		Singleton<UIMainMenuController>.Instance.SetChangeAEOnUpgrade(indexShipSelect, indexShipSelect, isAELeft);
	}

	/// <summary>
	/// Passes the id remembered for the side being left, plus the saved pick of that same side, to
	/// UIMainMenuController.
	/// </summary>
	private void SetAEWhenChangeSide(bool isLeft)
	{
		int idAESelected = (isLeft ? idAERightSelect : idAELeftSelect);
		int idAEOtherSelected = (isLeft ? Singleton<GameManager>.Instance.profileUser.GetCurrentAERightSelect() : Singleton<GameManager>.Instance.profileUser.GetCurrentAELeftSelect());
		Singleton<UIMainMenuController>.Instance.SetAEWhenChangeSelectAEOther(idAESelected, idAEOtherSelected, isLeft);
	}

	/// <summary>
	/// With no saved pick (-1), this falls back to item 0, or to item 1 when the other side holds
	/// 0. For example, other = 0 gives 1. The fallback is only selected, not marked equipped. A
	/// saved pick is selected, marked equipped and has its select button on. The other side's item
	/// stays marked equipped with its select button off.
	/// </summary>
	private void SetAESelected(ref int idAESelected, int idAEOtherSelected, int idAESaved)
	{
		if (idAESelected == -1)
		{
			idAESelected = ((idAEOtherSelected != 0) ? 0 : 1);
			listShips[idAESelected].SetOnSelect(true);
			SetInfo(idAESelected);
		}
		else
		{
			listShips[idAESelected].SetOnSelect(true);
			listShips[idAESelected].SetOnEquip(true);
			listShips[idAESelected].SetBtnSelect(true);
			SetInfo(idAESelected);
		}
		if (idAEOtherSelected != -1)
		{
			listShips[idAEOtherSelected].SetOnSelect(false);
			listShips[idAEOtherSelected].SetOnEquip(true);
			listShips[idAEOtherSelected].SetBtnSelect(false);
		}
	}

	public override void SetUnlockShipSuccessed()
	{
		base.SetUnlockShipSuccessed();
		Analytics.LogUnlockAE(indexShipSelect);
	}

	/// <summary>
	/// Waits half a second after the canvas is enabled before checking the equip tutorial. The
	/// tutorial then points at the first item's select button.
	/// </summary>
	private IEnumerator WaitShowTut()
	{
		yield return new WaitForSeconds(0.5f);
		Singleton<GameManager>.Instance.tutorialController.CheckShowTutEquipAE(Singleton<UIMainMenuController>.Instance.mainCam, GetPosBtnSelectAE1(), GetObjBtnSelectAE1(), Vector3.zero, Vector3.one);
	}

	public Vector3 GetPosAELeftUpgrade()
	{
		return posAELeft.position;
	}

	public Vector3 GetPosAERightUpgrade()
	{
		return posAERight.position;
	}

	public Vector3 GetPosEquip()
	{
		return btnEquip.transform.position;
	}

	public GameObject ObjBtnEquip()
	{
		return btnEquip.gameObject;
	}

	public Vector3 GetPosBtnBack()
	{
		return btnBack.transform.position;
	}

	public GameObject ObjBtnBack()
	{
		return btnBack.gameObject;
	}

	public Vector3 GetPosBtnSelectAE1()
	{
		return listBtnSelect[0].transform.position;
	}

	public GameObject GetObjBtnSelectAE1()
	{
		return listBtnSelect[0].gameObject;
	}

	private void OnClickPvPShop()
	{
		Singleton<UIMainMenuController>.Instance.OpenPanelShopPvP();
	}

	/// <summary>
	/// Uses currentLevel, which belongs to the item last passed to SetInfo, so index should match
	/// that item. It returns false when the item is locked, at max level, or short of either nuts
	/// or coins.
	/// </summary>
	public override bool IsEnoughConditionUpgrade(int index)
	{
		bool num = ((currentLevel == Singleton<GameManager>.Instance.listAEData.aeData[index].maxLevel) ? true : false);
		if (!listShips[index].IsUnlocked() || num)
		{
			return false;
		}
		if (Singleton<GameManager>.Instance.profileUser.GetNut() < GetMaterial(currentLevel - 1, index) && Singleton<GameManager>.Instance.profileUser.GetCoin() < GetPriceUpgrade(currentLevel - 1, index))
		{
			return false;
		}
		if (Singleton<GameManager>.Instance.profileUser.GetNut() < GetMaterial(currentLevel - 1, index))
		{
			return false;
		}
		if (Singleton<GameManager>.Instance.profileUser.GetCoin() < GetPriceUpgrade(currentLevel - 1, index))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Checks only the diamond price. UpgradeSuccessed with isUpgradeCoin false charges no coins or
	/// nuts.
	/// </summary>
	public override void OnClickBtnUpgradeDiamond()
	{
		base.OnClickBtnUpgradeDiamond();
		if (Singleton<GameManager>.Instance.profileUser.GetDiamond() < GetPriceDiamondUprade(currentLevel - 1, indexShipSelect))
		{
			Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Diamond);
		}
		else
		{
			UpgradeSuccessed(indexShipSelect, currentLevel, isUpgradeCoin: false);
		}
	}
}
