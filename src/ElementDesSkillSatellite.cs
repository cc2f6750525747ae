/*
 * Base row for describing a satellite skill. SetInfo only caches the player's current level for
 * this skill type, and it is virtual so that derived rows can fill the text fields.
 */
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

public class ElementDesSkillSatellite : MonoBehaviour
{
    [SerializeField]
    protected Text txtIndexCurrent;
    [SerializeField]
    protected Text txtIndexBonus;
    [SerializeField]
    protected Text txtCountDown;
    [SerializeField]
    protected Text txtDescription;
    protected int curLvl;
    public TypeSkillSatellite type;

    public virtual void SetInfo(bool isUpgradeMax)
    {
        curLvl = Singleton<PlayerDataManager>.Instance.GetCurrentLevelSkillSatellite((byte)type);
    }
}
