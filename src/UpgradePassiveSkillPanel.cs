/*
 * Shows a popup for one passive skill of one ship and lets the player buy its next level with
 * diamonds. SetInfo reads the skill level and the ship level from PlayerDataManager, derives the
 * lock state, price and max-level flag, and fills the labels, images and description element. A
 * successful upgrade deducts diamonds, saves the raised level, then calls SetInfo again so the
 * panel redraws, and it refreshes the ship's attributes in the menu. OnDisableCanvas hides the
 * description element for idPassiveSkill, so that field must still hold the id from the last
 * SetInfo call.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SkyForce;

public class UpgradePassiveSkillPanel : UIPopup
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
    [SerializeField] private GameObject     objEffSkill;

    [SerializeField] private List<ElementDescriptionPassiveSkill> listElementDesPassiveSkill;

    /// <summary>
    /// Passive skill config for the current ship, keyed by skill type. SetInfo fills it and reads
    /// the skill's levelMax from it.
    /// </summary>
    private Dictionary<TypeSkillPassive, InfoPassiveSkill> listInfoPassiveSkill;

    /// <summary>
    /// True when the ship level is high enough for the next skill level, as decided by
    /// IsSatisfyCondition.
    /// </summary>
    private bool isSatisfyCondition;
    private bool isUnlock;
    private int  currentLvl;
    private int  idPassiveSkill;
    private int  idShip;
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

    #region Override
    public override void OnDisableCanvas()
    {
        base.OnDisableCanvas();
        // Hides the description element that SetInfo activated, using the idPassiveSkill stored
        // there.
        listElementDesPassiveSkill[idPassiveSkill].gameObject.SetActive(false);
    }
    #endregion

    #region Method
    public void SetInfo(int _idShip, int idSkill)
    {
        idPassiveSkill      = idSkill;
        idShip              = _idShip;
        currentLvl          = Singleton<PlayerDataManager>.Instance.GetCurrentLevelSkillPassiveShip(idShip, idSkill);
        currentLvlShip      = Singleton<PlayerDataManager>.Instance.GetCurrentLevelShipUpgrade(idShip);
        isSatisfyCondition  = IsSatisfyCondition(currentLvlShip, currentLvl);
        // Level 0 means the skill is still locked. Any positive level counts as unlocked and
        // switches the labels from unlock to upgrade.
        isUnlock            = currentLvl > 0 ? true : false;
        imgTitle.text       = Localization.Get("tit_name_Skill_passive_Ship_" + idSkill);

        imgSkill.sprite     = isUnlock ?
                                      Singleton<UIMainMenuController>.Instance.dataLobby.dataUIAircraftLobbyConfig.imgEnablePassiveSkill[idSkill]:
                                      Singleton<UIMainMenuController>.Instance.dataLobby.dataUIAircraftLobbyConfig.imgDisablePassiveSkill[idSkill];
        objEffSkill.SetActive(isUnlock);
        txtLvl.text         = string.Format("{0}", isUnlock ? currentLvl : 0);
        objBtnlock.SetActive(!isSatisfyCondition);
        txtUpgrade.text     = isUnlock ? Localization.Get("btn_upgrade") : Localization.Get("btn_unlock");
        txtUpgradeLock.text = txtUpgrade.text;
        // The required ship level shown is twice the next skill level, matching
        // IsSatisfyCondition. For example, skill level 2 shows ship level 6.
        txtDesLock.text     = string.Format(Localization.Get("tit_condition_upgrade_passiveskill"), (currentLvl + 1) * 2, txtUpgrade.text.ToLower());
        txtDesUnlock.text   = txtDesLock.text; 
        // The price is for moving from currentLvl to the next level. Because the table is indexed
        // by the current level, index 0 holds the unlock price.
        txtDiamond.text     = string.Format("{0}", GetPriceUpgrade(currentLvl));
        txtDiamondLock.text = txtDiamond.text;

        objDesUnlock.SetActive(isSatisfyCondition);
        objDesLock.SetActive(!isSatisfyCondition);

        listElementDesPassiveSkill[idSkill].gameObject.SetActive(true);
        // idShip and idSkill are cast through byte to the enum keys, so the dictionary must
        // contain both this ship and this skill type.
        listInfoPassiveSkill          = Singleton<GameManager>.Instance.dataLevelPlayer.dictSkillPassiveShip[(TypeAircraft)(byte)idShip];
        isUpgradeMax                  = currentLvl == listInfoPassiveSkill[((TypeSkillPassive)(byte)idSkill)].levelMax ? true : false;
        // Runs after the lock and unlock toggles above so that, at max level, it overrides them
        // and shows the finished text instead.
        SetUpgradeMax(isUpgradeMax);
        listElementDesPassiveSkill[idSkill].SetInfo(idShip, isUpgradeMax);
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
        Singleton<UIMainMenuController>.Instance.ShowUpgradePassiveSkillPanel(false);
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }

    private void OnClickUpgrade()
    {
        // Compares the diamond balance against the same price that txtDiamond displays.
        if(Singleton<GameManager>.Instance.profileUser.GetDiamond() >= GetPriceUpgrade(currentLvl))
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
        // The ship level must be at least twice the next skill level. Skill level 0 needs ship
        // level 2, and skill level 3 needs ship level 8.
        if (lvlShip >= (lvlSkill + 1) * 2)
        {
            return true;
        }
        return false;
    }

    private int GetPriceUpgrade(int _currentLevel)
    {
        // Takes the base cost from the level table, scales it by ratio2 from the server config and
        // truncates it to int. For example, a base of 50 with a ratio of 1.5 gives 75.
        return (int)((Singleton<GameManager>.Instance.dataLevelPlayer.coinUpgradePassiveSkill.coinUpgrade[_currentLevel]) * ServerConfigManager.Instance.Config.genaralConfig.ratio2);
    }

    private void UpgradeSuccessed()
    {
        // The price is computed from currentLvl before the increment, so the charge equals the
        // price that was displayed.
        Singleton<GameManager>.Instance.profileUser.AddDiamond(-GetPriceUpgrade(currentLvl), Analytics.UP_SKILL_AIRCRAFT, false);
        // Both branches give currentLvl + 1: 0 becomes 1 and 3 becomes 4.
        currentLvl = currentLvl == 0 ? 1 : currentLvl + 1;
        Singleton<PlayerDataManager>.Instance.SetCurrentLevelSkillPassiveShip(idShip, idPassiveSkill, currentLvl);
        // Rerunning SetInfo reloads the saved level and refreshes the price, labels and max-level
        // state for the new level.
        SetInfo(idShip, idPassiveSkill);
        Singleton<UIMainMenuController>.Instance.aircraftSelectPanel.SetAttributeForShip(idShip);
        // Logs the level reached after the increment.
        Analytics.LogUpSkillAircraft(idPassiveSkill, currentLvl);
        Singleton<UIMainMenuController>.Instance.listShipsMainMenu[idShip].UpSkillShip();
    }
    #endregion
}
