/*
 * Shows a popup for one satellite skill and lets the player buy its next level with diamonds. A
 * single id selects the satellite whose level gates the skill, the skill's own saved level, its
 * images, its description element and its max level. SetInfo derives the lock state, price and max
 * flag and fills the UI. An upgrade deducts diamonds, saves the new level, reruns SetInfo and
 * refreshes the satellite select panel. OnDisableCanvas relies on idPassiveSkill from the last
 * SetInfo call.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SkyForce;

public class UpgradeSkillSatellitePanel : UIPopup
{
    #region Property
    [SerializeField] private Button btnClose;
    [SerializeField] private Button btnUpgrade;

    [SerializeField] private Text           imgTitle;
    [SerializeField] private Image          imgSkill;
    [SerializeField] private GameObject     objDesLock;
    [SerializeField] private GameObject     objDesUnlock;
    [SerializeField] private GameObject     objBtnlock;
    [SerializeField] private GameObject     objBtUpgradeMax;
    [SerializeField] private Text           txtUpgrade;
    [SerializeField] private Text           txtUpgradeLock;
    [SerializeField] private Text           txtDiamond;
    [SerializeField] private Text           txtDiamondLock;
    [SerializeField] private Text           txtLvl;
    [SerializeField] private Text           txtDesLock;
    [SerializeField] private Text           txtDesUnlock;

    [SerializeField] private List<ElementDesSkillSatellite> listElementSkillSatellite;

    private bool isSatisfyCondition;
    private bool isUnlock;
    private int  currentLvl;
    private int  idPassiveSkill;
    private int  currentLvlShip;
    private bool isUpgradeMax;
    #endregion

    #region Unity
    void Start()
    {
        btnClose.onClick.AddListener(OnClickClose);
        btnUpgrade.onClick.AddListener(OnClickUpgrade);
    }
    #endregion

    #region Method
    private int GetPriceUpgrade(int _currentLevel)
    {
        // Takes base diamonds from the satellite upgrade table, indexed by the current level,
        // scales them by ratio5 and truncates to int. For example, 40 times 1.25 gives 50.
        return (int)((Singleton<GameManager>.Instance.satelliteData.upgradeData.diamondsUpgrade[_currentLevel]) * ServerConfigManager.Instance.Config.genaralConfig.ratio5);
    }
    #endregion

    #region Override
    public override void OnDisableCanvas()
    {
        base.OnDisableCanvas();
        // Hides the element that the last SetInfo call activated.
        listElementSkillSatellite[idPassiveSkill].gameObject.SetActive(false);
    }
    #endregion

    #region Method
    public void SetInfo(int idSkill)
    {
        idPassiveSkill      = idSkill;
        currentLvl          = Singleton<PlayerDataManager>.Instance.GetCurrentLevelSkillSatellite(idSkill);
        // Holds the satellite's own level, fetched with the same id as the skill, and is used as
        // the gate in IsSatisfyCondition.
        currentLvlShip      = Singleton<PlayerDataManager>.Instance.GetCurrentLevelSatellite(idSkill);
        isSatisfyCondition  = IsSatisfyCondition(currentLvlShip, currentLvl);
        // Any level above 0 counts as unlocked and switches the labels from unlock to upgrade.
        isUnlock            = currentLvl > 0 ? true : false;
        imgTitle.text       = Localization.Get("tit_name_Skill_passive_Sate_" + idSkill);
        imgSkill.sprite     = isUnlock ? 
                                        Singleton<UIMainMenuController>.Instance.dataLobby.dataUISatelliteLobbyConfig.imgEnableSkillSatellite[idSkill]:
                                        Singleton<UIMainMenuController>.Instance.dataLobby.dataUISatelliteLobbyConfig.imgDisableSkillSatellite[idSkill];
        txtLvl.text         = string.Format("{0}", isUnlock ? currentLvl : 0);
        objBtnlock.SetActive(!isSatisfyCondition);
        txtUpgrade.text     = isUnlock ? Localization.Get("btn_upgrade") : Localization.Get("btn_unlock");
        txtUpgradeLock.text = txtUpgrade.text;
        // The required satellite level shown is simply the next skill level. For example, skill
        // level 2 shows 3.
        txtDesLock.text     = string.Format(Localization.Get("tit_condition_upgrade_passiveskill_satellite"), (currentLvl + 1), txtUpgrade.text.ToLower());
        txtDesUnlock.text   = txtDesLock.text;
        // The price for the next level is read at the current level's index, so index 0 is the
        // unlock price.
        txtDiamond.text     = string.Format("{0}", GetPriceUpgrade(currentLvl));
        txtDiamondLock.text = txtDiamond.text;

        objDesUnlock.SetActive(isSatisfyCondition);
        objDesLock.SetActive(!isSatisfyCondition);

        listElementSkillSatellite[idSkill].gameObject.SetActive(true);
        // The max level comes from the listDataSatellite entry for the same id.
        isUpgradeMax                = currentLvl == Singleton<GameManager>.Instance.satelliteData.listDataSatellite[idSkill].maxLevel ? true : false;

        // Called after the lock toggles so that the max state overrides them and shows the
        // finished text.
        SetUpgradeMax(isUpgradeMax);
        listElementSkillSatellite[idSkill].SetInfo(isUpgradeMax);
    }

    private void SetUpgradeMax(bool isMax)
    {
        objBtUpgradeMax.SetActive(isMax);
        if(isMax)
        {
            objDesLock.SetActive(false);
            objDesUnlock.SetActive(true);
            txtDesUnlock.text = "Upgrade Finished";
        }
    }

    private void OnClickClose()
    {
        Singleton<UIMainMenuController>.Instance.ShowUpgradeSkillSatellitePanel(false);
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }

    private void OnClickUpgrade()
    {
        // Compares the diamond balance against the same price that txtDiamond displays.
        if (Singleton<GameManager>.Instance.profileUser.GetDiamond() >= GetPriceUpgrade(currentLvl))
        {
            UpgradeSuccessed();
        }
        else
        {
            Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Diamond);
        }
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }

    private bool IsSatisfyCondition(int lvlShip, int lvlSkill)
    {
        // The satellite level must exceed the skill level. Satellite level 3 lets skill level 2
        // rise to 3, while equal levels block the upgrade.
        if (lvlShip > lvlSkill)
        {
            return true;
        }
        return false;
    }

    private void UpgradeSuccessed()
    {
        // Charges the price computed before currentLvl is incremented, matching the displayed
        // price.
        Singleton<GameManager>.Instance.profileUser.AddDiamond(-GetPriceUpgrade(currentLvl), Analytics.UP_SKILL_SATELLITE, false);
        // Both branches give currentLvl + 1.
        currentLvl = currentLvl == 0 ? 1 : currentLvl + 1;
        // Saves before SetInfo so that SetInfo reads the new level back.
        Singleton<PlayerDataManager>.Instance.SaveCurrentLevelSkillSatellite(idPassiveSkill, currentLvl);
        SetInfo(idPassiveSkill);
        // Both arguments receive the same id.
        Singleton<UIMainMenuController>.Instance.satelliteSelectPanel.SetSkillSatellite(idPassiveSkill, idPassiveSkill);
        Analytics.LogUpSkillSatellite(idPassiveSkill, currentLvl);
    }
    #endregion
}
