/*
 * Shows one satellite skill slot. The skill level is account-wide, while the satellite level is
 * read per ship. A notification shows when the player can afford the next upgrade and the
 * satellite level is above the skill level.
 */
using UnityEngine;
using UnityEngine.UI;
using SkyForce;

public class ElementSkillSatellite : MonoBehaviour
{
    [SerializeField] private Text txtLevel;

    [SerializeField] private Image imgSkill;
    [SerializeField] private GameObject objNoti;

    public TypeSkillSatellite type;
    private bool isUnlock;
    private int currentLvl;
    private int currentLvlSatellite;

    public void ActiveSkill(bool isActive)
    {
        this.gameObject.SetActive(isActive);
    }

    public void SetInfo(int idShip)
    {
        currentLvl = PlayerDataManager.Instance.GetCurrentLevelSkillSatellite((byte)type);
        currentLvlSatellite = PlayerDataManager.Instance.GetCurrentLevelSatellite(idShip);
        txtLevel.text = string.Format("{0}", currentLvl);
        isUnlock = currentLvl > 0 ? true : false;
        SetStageSkill(isUnlock);
        if (CheckConditionUpgradeSkill(currentLvlSatellite, currentLvl)) ActiveNoti(true);
        else ActiveNoti(false);
    }

    public bool IsUnlock()
    {
        return isUnlock;
    }

    public void SetStageSkill(bool isUnlock)
    {
        imgSkill.sprite = isUnlock ? UIMainMenuController.Instance.dataLobby.dataUISatelliteLobbyConfig.imgEnableSkillSatellite[(int)(byte)type] : UIMainMenuController.Instance.dataLobby.dataUISatelliteLobbyConfig.imgDisableSkillSatellite[(int)(byte)type];
    }

    private void ActiveNoti(bool isActive)
    {
        objNoti.SetActive(isActive);
    }

    private bool CheckConditionUpgradeSkill(int lvlShip, int lvlSkill)
    {
        // Example: skill level 3 shows the notice once the satellite reaches level 4 and diamonds
        // cover diamondsUpgrade[3].
        if (GameManager.Instance.profileUser.GetDiamond() >= GameManager.Instance.satelliteData.upgradeData.diamondsUpgrade[lvlSkill] && lvlShip > lvlSkill) return true;

        return false;
    }

    public bool IsNoti()
    {
        // Recomputes from the stored levels with the current diamond count, so the result reflects
        // diamonds spent since SetInfo, unlike the passive slot's cached flag.
        return CheckConditionUpgradeSkill(currentLvlSatellite, currentLvl);
    }
}
