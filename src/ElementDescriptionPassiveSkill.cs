/*
 * Base row for describing a passive ship skill. SetInfo caches the player's current level for this
 * skill on the given ship and the skill info table for that ship type.
 */
using SkyForce;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ElementDescriptionPassiveSkill : MonoBehaviour
{
    [SerializeField]
    protected Text txtIndexCurrent;
    [SerializeField]
    protected Text txtIndexBonus;
    protected int curLvl;
    public TypeSkillPassive type;
    protected Dictionary<TypeSkillPassive, InfoPassiveSkill> listInfoPassiveSkill;

    public virtual void SetInfo(int idShip, bool isUpgradeMax)
    {
        curLvl = Singleton<PlayerDataManager>.Instance.GetCurrentLevelSkillPassiveShip(idShip, (byte)type);

        listInfoPassiveSkill = Singleton<GameManager>.Instance.dataLevelPlayer.dictSkillPassiveShip[(TypeAircraft)idShip];
    }
}
