/*
 * Base screen for ship upgrade panels built on UICanvas. Start wires the back, equip, upgrade and
 * unlock buttons, the optional diamond button and one select button per ship, and subscribes to
 * EventNotiUpgrade; OnDestroy removes that subscription. Showing the canvas refreshes every
 * ElementShip, and most hooks here only play the click sound, for subclasses to extend. The
 * upgrade hint (the animator's isUpgrade flag plus the notice marker) is set by
 * IsEnoughConditionUpgrade whenever a ship is selected, an upgrade succeeds or the event arrives.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BaseUpgrade : UICanvas
{
    [SerializeField] protected List<ElementShip> listShips;
    [SerializeField] protected Button btnBack;
    [SerializeField] protected List<Button> listBtnSelect;
    [SerializeField] protected Button btnEquip;
    [SerializeField] GameObject objLockUpgrade;
    [SerializeField] protected GameObject objUpgradeMax;
    [SerializeField] GameObject objLockUpgradeDiamond;
    [SerializeField] protected GameObject objUpgradeMaxDiamond;
    [SerializeField] protected Button btnUpgradeDiamonds;
    [SerializeField] GameObject objSelected;
    [SerializeField] protected Button btnUnlock;
    [SerializeField] protected Button btnUpgrade;

    [SerializeField] protected Text txtNameAircraft;
    [SerializeField] protected Text txtCurrentLevel;
    [SerializeField] protected Text txtCoinUpgrade;
    [SerializeField] protected Text txtCoinUpgradeLock;
    [SerializeField] protected Text txtCoinUnlock;
    [SerializeField] protected Text txtDiamondUpgrade;
    [SerializeField] protected Text txtDiamondUpgradeLock;

    [SerializeField] protected Text txtAtk, txtAtkUp;
    [SerializeField] protected Text txtHP, txtHPUp;
    [SerializeField] protected Text txtAoe, txtAoeUp;
    [SerializeField] protected Text txtCurrentMaterial;
    [SerializeField] protected Image imgMaterial;

    [SerializeField] protected GameObject objUpATK;
    [SerializeField] protected GameObject objUpHP;
    [SerializeField] protected GameObject objUpAOE;

    /// <summary>
    /// Set by subclasses; this base reads indexShipSelect but never assigns it.
    /// </summary>
    protected int currentLevel;
    protected int indexShipSelect;

    [SerializeField]
    private Animator animatorBtnUpgrade;
    [SerializeField]
    private GameObject objNoti;

    public virtual void Start()
    {
        btnBack.onClick.AddListener(OnClickBack);
        btnEquip.onClick.AddListener(OnClickEquip);
        btnUpgrade.onClick.AddListener(OnClickBtnUpgrade);
        btnUnlock.onClick.AddListener(OnClickUnlock);
        if (btnUpgradeDiamonds != null)
        {
            btnUpgradeDiamonds.onClick.AddListener(OnClickBtnUpgradeDiamond);
        }
        for (int i = 0; i < listBtnSelect.Count; i++)
        {
            // The copy gives each listener its own index; capturing i directly would leave every
            // button with the final loop value.
            var index = i;
            listBtnSelect[i].onClick.AddListener(() => OnClickSelect(index));
        }
        // Paired with the removal in OnDestroy, so a destroyed panel gets no further events.
        EventManager.Instance.AddListener<EventNotiUpgrade>(CheckNotiUpgrade);
    }
    private void OnDestroy()
    {
        EventManager.Instance.RemoveListener<EventNotiUpgrade>(CheckNotiUpgrade);
    }
    public override void Show(bool _isShown, bool isShowAnimation = false)
    {
        base.Show(_isShown, isShowAnimation);
        // isShow is read after base.Show has updated it, so the list refreshes only when the panel
        // opens.
        if (isShow)
        {
            SetInfoAllShip();
        }
    }
    public virtual void OnClickBack()
    {
        Singleton<UIMainMenuController>.Instance.ShowTopUIMainMenuPanel(true);
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }

    protected virtual void OnClickSelect(int index)
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        if (IsEnoughConditionUpgrade(index))
        {
            SetAniBtnUpgrade(true);
        }
        else
        {
            SetAniBtnUpgrade(false);
        }
    }

    protected virtual void OnClickEquip()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }

    protected virtual void OnClickUnlock()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }

    protected virtual void LockUpgrade(bool isLock)
    {
        objLockUpgrade.SetActive(isLock);

        // The diamond lock is optional, so it is only toggled when it is assigned.
        if (objLockUpgradeDiamond != null)
        {
            objLockUpgradeDiamond.SetActive(isLock);
        }
    }

    public virtual void SetUnlockShipSuccessed()
    {
        // Runs the equip hook first, then refreshes only the newly unlocked ship element.
        OnClickEquip();
        listShips[indexShipSelect].SetInfo(indexShipSelect);
        // Passing equal ids shows the ship as selected and hides the equip button.
        SetBtnUnequip(false, 1, 1);
        LockUpgrade(false);
    }

    public virtual void SetMaterial(int id, int numberCurrent, int numberCondition)
    {
        txtCurrentMaterial.text = string.Format("{0}/{1}", numberCurrent, numberCondition);
        // decimal.Divide prevents integer division. For example 3/4 fills 0.75, 6/4 gives 1.5 and
        // is capped at 1, and a zero requirement shows a full bar.
        float value = numberCondition == 0 ? 1 : (float)decimal.Divide(numberCurrent, numberCondition);
        value = value <= 1 ? value : 1;
        imgMaterial.fillAmount = value;
    }

    public virtual void OnClickBtnUpgrade()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }

    public virtual void OnClickBtnUpgradeDiamond()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }

    public virtual void SetUpgradeMax(bool isMax, int idShip)
    {
        objUpgradeMax.SetActive(isMax);
        btnUpgrade.gameObject.SetActive(!isMax);

        if (objLockUpgradeDiamond != null)
        {
            objUpgradeMaxDiamond.SetActive(isMax);
            btnUpgradeDiamonds.gameObject.SetActive(!isMax);
        }

        // At max level the counter shows the localised max label and the bar is emptied.
        if (isMax)
        {
            txtCurrentMaterial.text = Localization.Get("lb_max");
            imgMaterial.fillAmount = 0;
        }
    }

    public virtual void SetInfoAllShip()
    {
        // Hidden panels skip the refresh; Show calls this again when the panel opens.
        if (!isShow) return;
        for (int i = 0; i < listShips.Count; i++)
        {
            listShips[i].SetInfo(i);
        }
    }

    protected virtual void SetBtnUnequip(bool isLock, int idSelect, int idSelected)
    {
        // A locked ship shows only the unlock button; once it is unlocked, either the selected
        // marker or the equip button shows, depending on whether the two ids match.
        if (isLock)
        {
            btnUnlock.gameObject.SetActive(true);
            objSelected.SetActive(false);
            btnEquip.gameObject.SetActive(false);
        }
        else
        {
            btnUnlock.gameObject.SetActive(false);
            objSelected.SetActive(idSelect == idSelected ? true : false);
            btnEquip.gameObject.SetActive(idSelect == idSelected ? false : true);
        }
    }

    public int GetCurrentSelect()
    {
        return indexShipSelect;
    }

    public virtual bool IsEnoughConditionUpgrade(int index)
    {
        // Always true here, so the hint stays on unless a subclass overrides this check.
        return true;
    }

    protected void SetAniBtnUpgrade(bool isUpgrade)
    {
        // The animator flag and the notice marker are always set together.
        animatorBtnUpgrade.SetBool("isUpgrade", isUpgrade);
        objNoti.SetActive(isUpgrade);
    }

    public virtual void UpgradeSuccessed(int idShip, int currentLvl, bool isUpgradeCoin = true)
    {
        // Checks the ship passed in, whereas the event handler below checks the current selection.
        if (IsEnoughConditionUpgrade(idShip))
        {
            SetAniBtnUpgrade(true);
        }
        else
        {
            SetAniBtnUpgrade(false);
        }
    }

    private void CheckNotiUpgrade(EventNotiUpgrade data)
    {
        // The event payload is ignored; the hint is only re-evaluated while the panel is shown.
        if (!isShow) return;
        if (IsEnoughConditionUpgrade(indexShipSelect))
        {
            SetAniBtnUpgrade(true);
        }
        else
        {
            SetAniBtnUpgrade(false);
        }
    }
}
