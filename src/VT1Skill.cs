/*
 * Fills the satellite skill panel with the cooldown, the current level's value as a percentage and
 * the percentage gained by the next upgrade.
 */
using UnityEngine;

public class VT1Skill : ElementDesSkillSatellite
{
    public override void SetInfo(bool isUpgradeMax)
    {
        base.SetInfo(isUpgradeMax);
        curLvl = curLvl > 0 ? curLvl : 1;
        txtCountDown.text = string.Format("{0}s.", Singleton<GameManager>.Instance.satelliteData.listDataSatellite[(byte)type].timeCountdown);
        txtIndexCurrent.text = string.Format("{0}%", Singleton<GameManager>.Instance.satelliteData.listDataSatellite[(byte)type].atkSkill[curLvl - 1]);
        // Unlike the whole-number panels, the bonus stays a float, so {10, 12.5} at level 1 shows
        // 2.5%. At max level it is 0% and the next entry is not read.
        float bonus = isUpgradeMax ? 0f : (float)(Singleton<GameManager>.Instance.satelliteData.listDataSatellite[(byte)type].atkSkill[curLvl] - Singleton<GameManager>.Instance.satelliteData.listDataSatellite[(byte)type].atkSkill[curLvl - 1]);
        txtIndexBonus.text = string.Format("{0}%", bonus);
    }
}
