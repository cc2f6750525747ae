/*
 * Drives a selection-and-upgrade panel for SE entries, built on BaseUpgrade, which supplies
 * listShips, indexShipSelect, currentLevel and the shared text fields. Show reads the equipped
 * entry from the player profile, highlights it and calls SetInfo. SetInfo reloads that entry's
 * level and fills in prices, attack, lock state and button visibility. Select, equip, unequip,
 * unlock and upgrade clicks all act on indexShipSelect, so it must point at the entry SetInfo last
 * loaded. An upgrade costs coin plus nut, or diamonds alone, and both are scaled by the level and
 * the entry's coefficient.
 */
using Sirenix.Utilities;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

public class SESelectPanel : BaseUpgrade
{
     
    /// <summary>
    /// Container of the free button, which SetInfo shows only for entries 0 and 3 while they are
    /// locked.
    /// </summary>
    [SerializeField] private GameObject objBtnFree;
    [SerializeField] private Text txtDescriptionFree;
    [SerializeField] private Button btnunequip;

        /// <summary>
        /// SetInfo shows this only while entry 4 is locked; it opens the PvP shop.
        /// </summary>
        [SerializeField] private Button btnPVPShop;
    
    public override void Start()
    {
        base.Start();

        btnunequip.onClick.AddListener(OnClickUnequip);
        
        btnPVPShop.onClick.AddListener(OnClickPvPShop);
    }
     

    public override void Show(bool _isShown, bool isShowAnimation = false)
    {
        base.Show(_isShown, isShowAnimation);

        // isShow comes from base.Show, so this block runs only when the panel is being opened.
        if (isShow)
        {
            indexShipSelect = GameManager.Instance.profileUser.GetCurrentSESelect();
            // A saved value of -1 means nothing is equipped; entry 0 is then highlighted for
            // browsing but not marked as equipped.
            if (indexShipSelect == -1)
            {
                indexShipSelect = 0;
                listShips[indexShipSelect].SetOnSelect(true);
                SetInfo(indexShipSelect);
            }
            else
            {
                listShips[indexShipSelect].SetOnSelect(true);
                listShips[indexShipSelect].SetOnEquip(true);
                
                SetInfo(indexShipSelect);
            }
            
            // The same -1 to 0 fallback applies here, and the index is passed as both the new and
            // the previous entry, the two roles OnClickSelect fills separately.
            var ship = GameManager.Instance.profileUser.GetCurrentSESelect() >= 0
                ? GameManager.Instance.profileUser.GetCurrentSESelect() : 0;
            UIMainMenuController.Instance.SetChangeSEOnUpgrade(ship, ship);
        }
    }

    public override void OnDisableCanvas()
    {
        base.OnDisableCanvas();
        // Clears the highlight on the browsed entry; the next Show sets it again on the equipped
        // entry.
        listShips[indexShipSelect].SetOnSelect(false);
    }
     
    public override void OnClickBack()
    {
        UIMainMenuController.Instance.ShowSESelectPanel(false);
        // Uses indexShipSelect, so the model that is disabled belongs to the browsed entry, which
        // may not be the equipped one.
        UIMainMenuController.Instance.DisableSEOnUpgrade(indexShipSelect);
        base.OnClickBack();
    }
    
    protected override void OnClickEquip()
    {
        base.OnClickEquip();
        
        // The profile is read before the save below overwrites it, so this is the previously
        // equipped entry (entry 0 when none is saved); its mark is cleared before the browsed
        // entry is marked.
        var index = GameManager.Instance.profileUser.GetCurrentSESelect() >= 0 ? GameManager.Instance.profileUser.GetCurrentSESelect() : 0;
        listShips[index].SetOnEquip(false);
        listShips[indexShipSelect].SetOnEquip(true);

        GameManager.Instance.profileUser.SaveCurrentSESelect(indexShipSelect);

        SetBtnUnequip(false, 1, 1);
    }

    private void OnClickUnequip()
    {
        SoundManager.Instance.PlayFxSound("button-click 1");
        // Stores -1, the value Show treats as nothing equipped.
        GameManager.Instance.profileUser.SaveCurrentSESelect(-1);
        listShips[indexShipSelect].SetOnEquip(false);
        SetBtnUnequip(false, 1, 2);
        
        
    }
    
    protected override void OnClickSelect(int index)
    {
        // Only indices 0 to 4 are handled; a larger index returns before any state changes.
        if (index > 4)
        {
            return;
        }
        
        base.OnClickSelect(index);
        SetInfo(index);
        // Called before indexShipSelect is updated, so the second argument is still the previously
        // browsed entry.
        UIMainMenuController.Instance.SetChangeSEOnUpgrade(index, indexShipSelect);
        listShips[indexShipSelect].SetOnSelect(false);
        listShips[index].SetOnSelect(true);

        // Stored last because the highlight swap above still needs the old index.
        indexShipSelect = index;
    }
    
    protected override void OnClickUnlock()
    {
        base.OnClickUnlock();
        UIMainMenuController.Instance.ShowUnlockSEPanel(true);
        UIMainMenuController.Instance.unlockSEPanel.SetInforUnlockShip(indexShipSelect);
    }

    /// <summary>
    /// Coin cost for the level whose 0-based table index is _currentLevel: the table value times
    /// the server ratio4 times the entry's coefficient, with the cast dropping any fraction. For
    /// example, 100 × 1.5 × 2 gives 300.
    /// </summary>
    private int GetPriceUpgrade( int _currentLevel, int idSE)
    {
        return (int)(GameManager.Instance.listSEData.infoUpgrade.coinUpgrade[_currentLevel] * ServerConfigManager.Instance.Config.genaralConfig.ratio4 * GameManager.Instance.listSEData.listSEData[idSE].coefficientCoinUpgrade);
    }
    
    /// <summary>
    /// Integer division by 200, so 300 coins gives 1 diamond and any coin price under 200 gives 0.
    /// </summary>
    private int GetPriceDiamondUprade( int _currentLevel, int idSE)
    {
        return GetPriceUpgrade(_currentLevel, idSE) / 200;
    }

    /// <summary>
    /// Nut cost applies the same ratio4 and the same coin coefficient to the nut table.
    /// </summary>
    private int GetMaterialUpgrade(int _currentLevel, int idSE)
    {
        return (int)(GameManager.Instance.listSEData.infoUpgrade.materialNutUpgrade[_currentLevel] * ServerConfigManager.Instance.Config.genaralConfig.ratio4 * GameManager.Instance.listSEData.listSEData[idSE].coefficientCoinUpgrade);
    }
    
    public override void OnClickBtnUpgrade()
    {
        SoundManager.Instance.PlayFxSound("button-click 1");
        bool enoughMaterial = GameManager.Instance.profileUser.GetNut() >= GetMaterialUpgrade( currentLevel - 1, indexShipSelect);
        bool enoughCoin = GameManager.Instance.profileUser.GetCoin() >= GetPriceUpgrade( currentLevel - 1, indexShipSelect);

        // A nut shortage takes precedence and is reported whether or not coins are also short; the
        // coin panel appears only when nut is sufficient.
        if (!enoughMaterial && !enoughCoin)
        {
            UIMainMenuController.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Nut);
        }
        else if (!enoughMaterial)
        {
            UIMainMenuController.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Nut);
        }
        else if (!enoughCoin)
        {
            UIMainMenuController.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Coin);
        }
        else
        {
            UpgradeSuccessed(indexShipSelect, currentLevel);
           
        }
    }
    
    public override void OnClickBtnUpgradeDiamond()
    {
        base.OnClickBtnUpgradeDiamond();
        
        if (GameManager.Instance.profileUser.GetDiamond() < GetPriceDiamondUprade(currentLevel - 1, indexShipSelect))
        {
            UIMainMenuController.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Diamond);
        }
        else
        {
            UpgradeSuccessed(indexShipSelect, currentLevel, false);
           
        }
    }

    /// <summary>
    /// Saves the raised level first, then charges the price of the old level, because currentLevel
    /// keeps its pre-upgrade value until SetInfo reloads it; the charges must therefore come before
    /// SetInfo. Costs use indexShipSelect, which the callers pass as idSE. The base call then
    /// receives the raised level.
    /// </summary>
    public override void UpgradeSuccessed(int idSE, int currentLvl, bool isUpgradeCoin = true)
    {
        PlayerDataManager.Instance.SetCurrentLevelSE(idSE, currentLevel + 1);
        Analytics.LogUpSE(idSE, currentLvl+1);
        if (isUpgradeCoin)
        {
            GameManager.Instance.profileUser.AddCoin(-GetPriceUpgrade(currentLevel - 1,indexShipSelect), Analytics.UP_SE, false);
            GameManager.Instance.profileUser.AddNut(-GetMaterialUpgrade(currentLevel - 1,indexShipSelect));
        }
        else
        {
            GameManager.Instance.profileUser.AddDiamond(-GetPriceDiamondUprade(currentLevel - 1, indexShipSelect), Analytics.UP_SE, false);
        }

        SetInfo(idSE);
        
        base.UpgradeSuccessed(idSE, currentLevel, isUpgradeCoin);
    }

    
    public void SetInfo(int idSE)
    {
        // Any saved level below 1 is treated as 1, because prices and tables are indexed by
        // currentLevel - 1.
        currentLevel = PlayerDataManager.Instance.GetCurrentLevelSE(idSE) > 0 ? PlayerDataManager.Instance.GetCurrentLevelSE(idSE) : 1;
        txtNameAircraft.text = Localization.Get("tit_name_SE_" + idSE);
        txtCurrentLevel.text = string.Format("{0}/{1}", currentLevel, GameManager.Instance.listSEData.listSEData[idSE].maxLevel);
        txtCoinUpgrade.text = string.Format("{0}", GetPriceUpgrade(currentLevel - 1, idSE));
        txtCoinUpgradeLock.text = txtCoinUpgrade.text;
        txtDiamondUpgrade.text = string.Format("{0}", GetPriceDiamondUprade(currentLevel - 1, idSE));
        txtDiamondUpgradeLock.text = txtDiamondUpgrade.text;
        // Attack grows linearly; for example, atkStart 50 and atkUP 5 at level 3 give 50 + 2 × 5 =
        // 60.
        var Atk =  GameManager.Instance.listSEData.listSEData[idSE].atkStart + (currentLevel - 1) * GameManager.Instance.listSEData.listSEData[idSE].atkUP;
        txtAtk.text = string.Format("{0}", Atk);

        txtCoinUnlock.text = string.Format("{0}", GameManager.Instance.listSEData.listSEData[idSE].diamondUnlock);

        SetMaterial(idSE, GameManager.Instance.profileUser.GetNut(), GetMaterialUpgrade(currentLevel -1, idSE));
        var _isMax = currentLevel == GameManager.Instance.listSEData.listSEData[idSE].maxLevel ? true : false;
        SetUpgradeMax(_isMax, idSE);

        // At max level the per-level gain is hidden; below max, atkUP is shown only when it is
        // positive.
        if (_isMax)
        {
            objUpATK.SetActive(false);
            txtAtkUp.text = string.Empty;
        }
        else
        {
            var _upShipAtk = GameManager.Instance.listSEData.listSEData[idSE].atkUP;
            if (_upShipAtk > 0)
            {
                objUpATK.SetActive(true);
                txtAtkUp.text = string.Format("{0}", _upShipAtk);
            }
            else
            {
                objUpATK.SetActive(false);
                txtAtkUp.text = string.Empty;
            }
        }

        LockUpgrade(!listShips[idSE].IsUnlocked());

        // Entries 0 and 3 show the free button while locked and always pass false to
        // SetBtnUnequip; other entries pass their locked state and hide the free button.
        if (idSE == 0 || idSE == 3)
        {
            EnableBtnFree(!listShips[idSE].IsUnlocked());
            txtDescriptionFree.text = Localization.Get("btn_Free_SE_" + idSE);
            SetBtnUnequip(false, idSE, GameManager.Instance.profileUser.GetCurrentSESelect());
        }
        else
        {
            SetBtnUnequip(!listShips[idSE].IsUnlocked(), idSE, GameManager.Instance.profileUser.GetCurrentSESelect());
            EnableBtnFree(false);
        }

        // For entry 4, the PvP shop button is shown while locked, and the unlock and free buttons
        // are hidden, overriding the state set above.
        if (idSE == 4)
        {
            btnPVPShop.gameObject.SetActive(!listShips[idSE].IsUnlocked());

            if (btnUnlock.gameObject.activeSelf)
            {
                btnUnlock.gameObject.SetActive(false);
            }

            if (objBtnFree.gameObject.activeSelf)
            {
                objBtnFree.gameObject.SetActive(false);
            }
        }
        else
        {
            btnPVPShop.gameObject.SetActive(false);
        
        }
        // Runs after currentLevel has been refreshed for idSE, which IsEnoughConditionUpgrade
        // depends on.
        if (IsEnoughConditionUpgrade(idSE))
        {
            SetAniBtnUpgrade(true);
        }
        else
        {
            SetAniBtnUpgrade(false);
        }
    }
    
    private void EnableBtnFree(bool islock)
    {
        objBtnFree.SetActive(islock);
    }

    public override void SetUnlockShipSuccessed()
    {
        base.SetUnlockShipSuccessed();

        // Logs the entry that was being browsed when the unlock finished.
        Analytics.LogUnlockSE(indexShipSelect);
    }

    private void OnClickPvPShop()
    {
        UIMainMenuController.Instance.OpenPanelShopPvP();
    }

    /// <summary>
    /// Reads currentLevel rather than the entry's own saved level, so the result is meaningful only
    /// for the entry SetInfo last loaded. It returns true only when the entry is unlocked, below
    /// max level, and both nut and coin cover the costs.
    /// </summary>
    public override bool IsEnoughConditionUpgrade(int index)
    {
        var _isMax = currentLevel == GameManager.Instance.listSEData.listSEData[index].maxLevel ? true : false;
        if(!listShips[index].IsUnlocked() || _isMax)
        {
            return false;
        }

        bool enoughMaterial = GameManager.Instance.profileUser.GetNut() >= GetMaterialUpgrade(currentLevel - 1, index);
        bool enoughCoin = GameManager.Instance.profileUser.GetCoin() >= GetPriceUpgrade( currentLevel - 1, index);

        if (!enoughMaterial && !enoughCoin)
        {
            return false;
        }
        else if (!enoughMaterial)
        {
            return false;
        }
        else if (!enoughCoin)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
}
