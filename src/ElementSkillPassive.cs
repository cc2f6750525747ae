/*
 * Shows one passive skill slot for a ship. SetInfo loads the ship's skill level and sets the icon,
 * effect and level text. It also lights a notification when an upgrade is affordable and the ship
 * level allows it. IsNoti returns the result cached by the last SetInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using SkyForce;

public class ElementSkillPassive : MonoBehaviour
{
    [SerializeField] private Text txtLevel;

    [SerializeField] private Image imgSkill;
    [SerializeField] private GameObject objNoti;
    [SerializeField] private GameObject objEffSkill;
    public TypeSkillPassive type;
    private bool isUnlock;    
    private int currentLvl;
    private int currentLvlShip;
    private bool isNoti;

    public void ActiveSkill(bool isActive)
    {
        this.gameObject.SetActive(isActive);
    }

    public void SetInfo(int idShip)
    {
        currentLvl = PlayerDataManager.Instance.GetCurrentLevelSkillPassiveShip(idShip,(byte)type);

        // A ship with no per-ship level, other than ship 4, inherits the account-wide passive
        // level. A non-zero value is copied to the ship, so later calls read the per-ship value
        // directly.
        if (currentLvl == 0 && idShip != 4)
        {
            currentLvl = PlayerDataManager.Instance.GetCurrentLevelSkillPassive((byte)type);
            if (currentLvl > 0)
            {
                PlayerDataManager.Instance.SetCurrentLevelSkillPassiveShip(idShip, (byte)type, currentLvl);
            }
        }
        currentLvlShip = PlayerDataManager.Instance.GetCurrentLevelShipUpgrade(idShip);

        txtLevel.text = string.Format("{0}", currentLvl);
        isUnlock = currentLvl > 0 ? true : false;
        SetStageSkill(isUnlock);
        if (CheckConditionUpgradeSkill(currentLvlShip, currentLvl)) ActiveNoti(true);
        else ActiveNoti(false);
    }

    public bool IsUnlock()
    {
        return isUnlock;
    }

    public void SetStageSkill(bool isUnlock)
    {
        imgSkill.sprite = isUnlock ? UIMainMenuController.Instance.dataLobby.dataUIAircraftLobbyConfig.imgEnablePassiveSkill[(int)(byte)type] : UIMainMenuController.Instance.dataLobby.dataUIAircraftLobbyConfig.imgDisablePassiveSkill[(int)(byte)type];
        objEffSkill.SetActive(isUnlock);
    }

    private void ActiveNoti(bool isActive)
    {
        objNoti.SetActive(isActive);
        isNoti = isActive;
    }

    private bool CheckConditionUpgradeSkill(int lvlShip, int lvlSkill)
    {
        // Needs diamonds of at least coinUpgrade[lvlSkill] and a ship level of at least twice the
        // next skill level; for example, skill level 2 needs ship level 6. The cost array is
        // indexed by the current level, so it must have an entry for that level.
        if (GameManager.Instance.profileUser.GetDiamond() >= GameManager.Instance.dataLevelPlayer.coinUpgradePassiveSkill.coinUpgrade[lvlSkill] && lvlShip >= (lvlSkill + 1) * 2) return true;
        return false;
    }

    public bool IsNoti()
    {
        return isNoti;
    }
}
