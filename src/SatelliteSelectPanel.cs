/*
 * Drives a selection-and-upgrade panel for satellites on top of BaseUpgrade, which supplies
 * listShips, indexShipSelect, currentLevel and the shared text fields. Show first builds the
 * per-satellite passive skill lists once, then restores the equipped satellite and calls SetInfo.
 * SetInfo reloads that satellite's level and fills in per-level attack and HP, gas and coin
 * prices, the unlock icon and button visibility. SetSkillSatellite hides the skill elements of one
 * satellite and activates those of another, and OnDisableCanvas switches the display back to the
 * equipped satellite. An upgrade costs coin plus gas, or diamonds alone.
 */
using System.Collections.Generic;
using Sirenix.Utilities;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

public class SatelliteSelectPanel : BaseUpgrade
{

    /// <summary>
    /// Anchor for positions: posCenterShowShip returns its position, and posSatelliteUpgarde
    /// returns a point above it.
    /// </summary>
    [SerializeField] private Transform transCircle;

    [SerializeField] private GameObject objBtnFree;
    [SerializeField] private Text txtDescriptionFree;

    /// <summary>
    /// Shows a coin or diamond sprite, depending on how the browsed satellite is unlocked; see
    /// SetIconUnlock.
    /// </summary>
    [SerializeField] private Image imgPriceUnlock;
    /// <summary>
    /// Each button opens the skill upgrade panel with its own position in this array.
    /// </summary>
    [SerializeField] private Button[] btnSkillSatellite;
    [SerializeField] private Button btnUnequip;
    /// <summary>
    /// Built lazily from listSkillPassiveSatellite and keyed by list position; it stays null until
    /// Show first runs, and while it is null SetSkillSatellite changes no skills.
    /// </summary>
    private Dictionary<int, List<ElementSkillSatellite>> dictSkillSatellite;
    [SerializeField] private List<List<ElementSkillSatellite>> listSkillPassiveSatellite;

    [SerializeField] private Button btnPVPShop;

    /// <summary>
    /// Shown only for satellite 0 while it is locked; opens the in-app purchase panel.
    /// </summary>
    [SerializeField] private Button btnPurchaseShop;

    [SerializeField] private Button btnInfoSkill, btnInfoSkill2;
    [SerializeField] private Animator aniInfoSkill;
    /// <summary>
    /// Both info buttons share this flag, so either button closes what the other opened.
    /// </summary>
    private bool isOpenInfoSkill;

    [SerializeField] private GameObject objNotiSkillPassive;

    /// <summary>
    /// World-space units that posSatelliteUpgarde adds to the circle's y position.
    /// </summary>
    private float offsetY = 1.4f;

    public override void Start()
    {
        base.Start();

        for (int i = 0; i < btnSkillSatellite.Length; i++)
        {
            // Copied on each iteration because the lambda would otherwise capture the single loop
            // variable, and every button would see its final value.
            int index = i;
            btnSkillSatellite[i].onClick.AddListener(() => OnClickSkillSatellite(index));
        }

        btnUnequip.onClick.AddListener(OnClickUnequip);

        btnPVPShop.onClick.AddListener(OnClickPvPShop);

        btnPurchaseShop.onClick.AddListener(OnClickBtnPurchaseShop);

        btnInfoSkill.onClick.AddListener(OnClickBtnInfo);

        btnInfoSkill2.onClick.AddListener(OnClickBtnInfo);
    }

    public override void OnDisableCanvas()
    {
        base.OnDisableCanvas();
        // Switches the skill display from the browsed satellite back to the equipped one (0 when
        // none is equipped), so the browsed satellite's skills do not stay active after leaving
        // the panel.
        SetSkillSatellite(indexShipSelect, GameManager.Instance.profileUser.GetCurrentSatelliteSelect());
    }

    public override void OnEnableCanvas()
    {
        base.OnEnableCanvas();
    }

    public override void Show(bool _isShown, bool isShowAnimation = false)
    {
        base.Show(_isShown, isShowAnimation);

        if (isShow)
        {
            // Must run before SetInfoStart so the dictionary already exists when SetInfo activates
            // skills.
            SetSkillSatellite();
            SetInfoStart();
            // The player's current ship stays shown while the panel is open and is disabled in the
            // else branch when the panel hides.
            UIMainMenuController.Instance.SetChangeShipOnUpgrade(GameManager.Instance.profileUser.GetCurrentPlayerSelect(), GameManager.Instance.profileUser.GetCurrentPlayerSelect(), false);

            var lv = GameManager.Instance.profileUser.GetCurrentSatelliteSelect() >= 0 ? GameManager.Instance.profileUser.GetCurrentSatelliteSelect() : 0;
            UIMainMenuController.Instance.SetChangeSatelliteOnUpgrade(lv, lv);

        }
        else
        {
            UIMainMenuController.Instance.DisableShipOnUpgrade(GameManager.Instance.profileUser.GetCurrentPlayerSelect());
        }
    }

    private void SetInfoStart()
    {
        indexShipSelect = GameManager.Instance.profileUser.GetCurrentSatelliteSelect();
        // -1 means nothing is equipped; satellite 0 is then highlighted but not marked as
        // equipped.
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
    }

    public void SetInfo(int id)
    {
        // The level is 1-based with a floor of 1, and per-level tables are indexed by currentLevel
        // - 1.
        currentLevel = PlayerDataManager.Instance.GetCurrentLevelSatellite(id) > 0 ? PlayerDataManager.Instance.GetCurrentLevelSatellite(id) : 1;
        txtNameAircraft.text = Localization.Get("tit_name_Satellite_" + id);
        txtCurrentLevel.text = string.Format("{0}/{1}", currentLevel, GameManager.Instance.satelliteData.listDataSatellite[id].maxLevel);
        txtCoinUpgrade.text = string.Format("{0}", GetPriceUpgrade(currentLevel - 1, id));
        txtCoinUpgradeLock.text = txtCoinUpgrade.text;

        // Attack and HP come straight from per-level tables rather than from a formula.
        txtAtk.text = string.Format("{0}", GameManager.Instance.satelliteData.listDataSatellite[id].atksUpForShip[currentLevel - 1]);
        txtHP.text = string.Format("{0}", GameManager.Instance.satelliteData.listDataSatellite[id].hpsUpForShip[currentLevel - 1]);
        txtCoinUnlock.text = string.Format("{0}", GameManager.Instance.satelliteData.listDataSatellite[id].priceUnlock);
        txtDiamondUpgrade.text = string.Format("{0}", GetDiamond(currentLevel - 1, id));
        txtDiamondUpgradeLock.text = txtDiamondUpgrade.text;

        SetMaterial(id, GameManager.Instance.profileUser.GetGas(), GetMaterial(currentLevel - 1, id));

        var _isMax = currentLevel == GameManager.Instance.satelliteData.listDataSatellite[id].maxLevel ? true : false;

        SetUpgradeMax(_isMax, id);

        if (_isMax)
        {
            objUpATK.SetActive(false);
            objUpHP.SetActive(false);
            txtAtkUp.text = string.Empty;
            txtHPUp.text = string.Empty;
        }
        else
        {
            // The gain is the next level's table entry minus the current one; for example, attack
            // table [10, 15, 22] at level 2 gives 22 - 15 = 7. It is read only below max level, so
            // the tables must have an entry at index currentLevel.
            var _upShipAtk = GameManager.Instance.satelliteData.listDataSatellite[id].atksUpForShip[currentLevel] - GameManager.Instance.satelliteData.listDataSatellite[id].atksUpForShip[currentLevel - 1];
            var _upShipHP = GameManager.Instance.satelliteData.listDataSatellite[id].hpsUpForShip[currentLevel] - GameManager.Instance.satelliteData.listDataSatellite[id].hpsUpForShip[currentLevel - 1];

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

            if (_upShipHP > 0)
            {
                objUpHP.SetActive(true);
                txtHPUp.text = string.Format("{0}", _upShipHP);
            }
            else
            {
                objUpHP.SetActive(false);
                txtHPUp.text = string.Empty;
            }
        }

        // Satellite 3 gets a free button while locked, satellite 0 gets the purchase-shop button
        // while locked, and the others get neither; 0 and 3 always pass false to SetBtnUnequip.
        if (id == 3)
        {
            EnableBtnFree(!listShips[id].IsUnlocked());
            txtDescriptionFree.text = Localization.Get("btn_Free_Satellite_" + id);
            SetBtnUnequip(false, id, GameManager.Instance.profileUser.GetCurrentSatelliteSelect());
            btnPurchaseShop.gameObject.SetActive(false);
        }
        else if (id == 0)
        {
            btnPurchaseShop.gameObject.SetActive(!listShips[id].IsUnlocked());
            EnableBtnFree(false);
            SetBtnUnequip(false, id, GameManager.Instance.profileUser.GetCurrentSatelliteSelect());
        }
        else
        {
            SetBtnUnequip(!listShips[id].IsUnlocked(), id, GameManager.Instance.profileUser.GetCurrentSatelliteSelect());
            EnableBtnFree(false);
            btnPurchaseShop.gameObject.SetActive(false);
        }

        LockUpgrade(!listShips[id].IsUnlocked());

        SetIconUnlock(id);

        // Activates the skills of id without hiding any others; OnClickSelect follows this with
        // SetSkillSatellite(previous, index) to hide the old set.
        SetSkillSatellite(id, id);

        // For satellite 4, the PvP shop button is shown while locked, and the unlock and free
        // buttons are hidden, overriding the state set above.
        if (id == 4)
        {
            btnPVPShop.gameObject.SetActive(!listShips[id].IsUnlocked());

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
            if (btnPVPShop.gameObject.activeSelf)
            {
                btnPVPShop.gameObject.SetActive(false);
            }

        }


        // Evaluated after currentLevel has been refreshed for id.
        if (IsEnoughConditionUpgrade(id))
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

    private void SetIconUnlock(int id)
    {
        if (GameManager.Instance.satelliteData.listDataSatellite[id].isUnlockByCoin)
        {
            imgPriceUnlock.sprite = GameManager.Instance.dataUI.coin;
        }
        else
        {
            imgPriceUnlock.sprite = GameManager.Instance.dataUI.diamond;
        }

        // Resizes the image to the new sprite's own pixel size, since the coin and diamond sprites
        // may differ.
        imgPriceUnlock.SetNativeSize();
    }

    public override void OnClickBack()
    {
        UIMainMenuController.Instance.ShowSatelliteSelectPanel(false);
        // Disables the model of the browsed satellite, which may not be the equipped one.
        UIMainMenuController.Instance.DisableSatelliteOnUpgrade(indexShipSelect);
        listShips[indexShipSelect].SetOnSelect(false);

        base.OnClickBack();
    }

    protected override void OnClickEquip()
    {
        base.OnClickEquip();

        // Read before the save below, so this is the previously equipped satellite (0 when none is
        // saved).
        var index = GameManager.Instance.profileUser.GetCurrentSatelliteSelect() >= 0 ? GameManager.Instance.profileUser.GetCurrentSatelliteSelect() : 0;
        listShips[index].SetOnEquip(false);
        listShips[indexShipSelect].SetOnEquip(true);

        GameManager.Instance.profileUser.SaveCurrentSatelliteSelect(indexShipSelect);

        // Passing the same index twice shows the equipped satellite's skills without hiding
        // another set.
        SetSkillSatellite(indexShipSelect, indexShipSelect);

        SetBtnUnequip(false, 1, 1);
    }

    private void OnClickUnequip()
    {
        SoundManager.Instance.PlayFxSound("button-click 1");
        listShips[indexShipSelect].SetOnEquip(false);
        // -1 is the value SetInfoStart treats as nothing equipped; the skills on display are not
        // changed here.
        GameManager.Instance.profileUser.SaveCurrentSatelliteSelect(-1);

        SetBtnUnequip(false, 1, 2);
    }

    protected override void OnClickSelect(int index)
    {
        // The base handler runs for every index, while only indices 0 to 4 go on to update the
        // info, model, highlight and skills.
        base.OnClickSelect(index);
        if (index > 4)
        {
            return;
        }
        SetInfo(index);
        // indexShipSelect has not been updated yet, so this call and the two below receive the
        // previously browsed satellite.
        UIMainMenuController.Instance.SetChangeSatelliteOnUpgrade(index, indexShipSelect);

        listShips[indexShipSelect].SetOnSelect(false);
        listShips[index].SetOnSelect(true);
        SetSkillSatellite(indexShipSelect, index);

        indexShipSelect = index;
    }

    protected override void OnClickUnlock()
    {
        SoundManager.Instance.PlayFxSound("button-click 1");
        UIMainMenuController.Instance.ShowUnlockSatellitePanel(true);
        // The unlock-currency flag is passed to the unlock panel before the satellite's info.
        UIMainMenuController.Instance.unlockSatellitePanel.SetUnlockByCoin(GameManager.Instance.satelliteData.listDataSatellite[indexShipSelect].isUnlockByCoin);
        UIMainMenuController.Instance.unlockSatellitePanel.SetInforUnlockShip(indexShipSelect);
    }

    public override void OnClickBtnUpgrade()
    {
        SoundManager.Instance.PlayFxSound("button-click 1");
        bool enoughMaterial = GameManager.Instance.profileUser.GetGas() >= GetMaterial(currentLevel - 1, indexShipSelect);
        bool enoughCoin = GameManager.Instance.profileUser.GetCoin() >= GetPriceUpgrade(currentLevel - 1, indexShipSelect);

        // A gas shortage takes precedence and is reported whether or not coins are also short; the
        // coin panel appears only when gas is sufficient.
        if (!enoughMaterial && !enoughCoin)
        {
            UIMainMenuController.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Gas);
        }
        else if (!enoughMaterial)
        {
            UIMainMenuController.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Gas);
        }
        else if (!enoughCoin)
        {
            UIMainMenuController.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Coin);
        }
        else
        {
            UpgradeSuccessed(indexShipSelect, currentLevel, true);
           
        }
    }

    /// <summary>
    /// Saves the raised level first, then charges the old level's price, because currentLevel keeps
    /// its pre-upgrade value until SetInfo reloads it; the charges must stay before SetInfo. The
    /// base call then receives the raised level.
    /// </summary>
    public override void UpgradeSuccessed(int id, int currentLvl, bool isUpgradeCoin = true)
    {
        PlayerDataManager.Instance.SaveCurrentLevelSatellite(id, currentLevel + 1);

        Analytics.LogUpSatellite(id, currentLvl + 1);

        if (isUpgradeCoin)
        {
            GameManager.Instance.profileUser.AddCoin(-GetPriceUpgrade(currentLevel - 1, id), Analytics.UP_SATELLITE, false);
            GameManager.Instance.profileUser.AddGas(-GetMaterial(currentLevel - 1, id));
        }
        else
        {
            GameManager.Instance.profileUser.AddDiamond(-GetDiamond(currentLevel - 1, id), Analytics.UP_SATELLITE, false);
        }

        SetInfo(id);


        base.UpgradeSuccessed(id, currentLevel, isUpgradeCoin);
    }

    private void SetSkillSatellite()
    {
        // The dictionary is built only on the first call, after which the equipped satellite's
        // skills are shown; later calls do nothing.
        if (dictSkillSatellite == null)
        {
            dictSkillSatellite = new Dictionary<int, List<ElementSkillSatellite>>();
            for (int i = 0; i < listSkillPassiveSatellite.Count; i++)
            {
                dictSkillSatellite.Add(i, listSkillPassiveSatellite[i]);
            }
            SetSkillSatellite(GameManager.Instance.profileUser.GetCurrentSatelliteSelect(), GameManager.Instance.profileUser.GetCurrentSatelliteSelect());
        }
    }

    public void SetSkillSatellite(int idShipCur, int idShipSelect)
    {
        objNotiSkillPassive.SetActive(false);
        // Negative ids, such as -1 for nothing equipped, fall back to satellite 0.
        idShipCur = idShipCur < 0 ? 0 : idShipCur;
        idShipSelect = idShipSelect < 0 ? 0 : idShipSelect;

        // Runs after the notice has been hidden, so before the dictionary exists this call only
        // clears the notice.
        if (dictSkillSatellite == null)
        {
            return;
        }

        // For example, (2, 1) deactivates satellite 2's skills and activates satellite 1's, while
        // (1, 1) only refreshes satellite 1's.
        if (idShipCur != idShipSelect)
        {
            for (int i = 0; i < dictSkillSatellite[idShipCur].Count; i++)
            {
                dictSkillSatellite[idShipCur][i].ActiveSkill(false);
            }
        }

        for (int i = 0; i < dictSkillSatellite[idShipSelect].Count; i++)
        {
            dictSkillSatellite[idShipSelect][i].SetInfo(idShipSelect);
            dictSkillSatellite[idShipSelect][i].ActiveSkill(true);
            // The notice is shown if any skill element of the selected satellite reports one.
            if (dictSkillSatellite[idShipSelect][i].IsNoti())
            {
                objNotiSkillPassive.SetActive(true);
            }
        }
    }

    private void OnClickSkillSatellite(int id)
    {
        SoundManager.Instance.PlayFxSound("button-click 1");
        UIMainMenuController.Instance.ShowUpgradeSkillSatellitePanel(true);
        // id is the button's position in btnSkillSatellite, not a satellite index.
        UIMainMenuController.Instance.upgradeSkillSatellitePanel.SetInfo(id);
    }

    public override void SetUnlockShipSuccessed()
    {
        base.SetUnlockShipSuccessed();

        Analytics.LogUnlockSatellite(indexShipSelect);

    }

    public Vector3 posCenterShowShip()
    {
        return transCircle.position;
    }

    public Vector3 posSatelliteUpgarde()
    {
        // Because pos starts at zero, z stays 0; a circle at (2, 3, 5) gives (2, 4.4, 0).
        Vector3 pos = Vector3.zero;
        pos.x = transCircle.position.x;
        pos.y = transCircle.position.y + offsetY;
        return pos;
    }

    private void OnClickPvPShop()
    {
        UIMainMenuController.Instance.OpenPanelShopPvP();
    }

    private int GetPriceUpgrade(int level, int id)
    {
        // Integer product of the level's table value and the satellite's coefficient, with no
        // server ratio; for example, 200 at coefficient 3 gives 600.
        return GameManager.Instance.satelliteData.upgradeData.coinsUpgarde[level] * GameManager.Instance.satelliteData.listDataSatellite[id].coefficientCoinUpgrade;
    }

    private int GetMaterial(int level, int id)
    {
        // The gas cost reuses the coin coefficient.
        return GameManager.Instance.satelliteData.upgradeData.gasMaterial[level] * GameManager.Instance.satelliteData.listDataSatellite[id].coefficientCoinUpgrade;
    }

    private int GetDiamond(int lvl, int id)
    {
        // Integer division by 200, so 600 coins gives 3 diamonds and any coin price under 200
        // gives 0.
        return GetPriceUpgrade(lvl, id) / 200;
    }

    public override bool IsEnoughConditionUpgrade(int index)
    {
        // Uses currentLevel, so the result is valid only for the satellite SetInfo last loaded. It
        // returns true only when the satellite is unlocked, below max level, and both gas and coin
        // suffice.
        var _isMax = currentLevel == GameManager.Instance.satelliteData.listDataSatellite[index].maxLevel ? true : false;

        if (!listShips[index].IsUnlocked() || _isMax)
        {
            return false;
        }


        bool enoughMaterial = GameManager.Instance.profileUser.GetGas() >= GetMaterial(currentLevel - 1, index);
        bool enoughCoin = GameManager.Instance.profileUser.GetCoin() >= GetPriceUpgrade(currentLevel - 1, index);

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

    private void OnClickBtnPurchaseShop()
    {
        UIMainMenuController.Instance.OpenPanelIAP();
    }

    private void OnClickBtnInfo()
    {
        // The trigger "down" is sent when opening and "up" when closing; the flag records which
        // one was sent last.
        if (!isOpenInfoSkill)
        {
            isOpenInfoSkill = true;
            aniInfoSkill.SetTrigger("down");
        }
        else
        {
            isOpenInfoSkill = false;
            aniInfoSkill.SetTrigger("up");
        }
    }

    public override void OnClickBtnUpgradeDiamond()
    {
        base.OnClickBtnUpgradeDiamond();

        // The diamond price is the coin price divided by 200 at the current level.
        if (GameManager.Instance.profileUser.GetDiamond() < GetDiamond(currentLevel - 1, indexShipSelect))
        {
            UIMainMenuController.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Diamond);
        }
        else
        {
            UpgradeSuccessed(indexShipSelect, currentLevel, false);
           
        }
    }
}
