/*
 * Fills the satellite skill panel with the cooldown, the hit count at the current level and the
 * extra hits that the next upgrade adds.
 */
using UnityEngine;

public class DoranDefence : ElementDesSkillSatellite
{
    public override void SetInfo(bool isUpgradeMax)
    {
        base.SetInfo(isUpgradeMax);
        curLvl = curLvl > 0 ? curLvl : 1;
        txtCountDown.text = string.Format("{0}s.", Singleton<GameManager>.Instance.satelliteData.listDataSatellite[(byte)type].timeCountdown);
        txtIndexCurrent.text = string.Format("{0} hits", Singleton<GameManager>.Instance.satelliteData.listDataSatellite[(byte)type].atkSkill[curLvl - 1]);
        // Bonus is the next level's value minus the current one: atkSkill {3, 5, 8} at level 2
        // shows 5 hits and 3 more. At max level it stays 0, and atkSkill[curLvl] is not read.
        int bonus = isUpgradeMax ? 0 : (int)(Singleton<GameManager>.Instance.satelliteData.listDataSatellite[(byte)type].atkSkill[curLvl] - Singleton<GameManager>.Instance.satelliteData.listDataSatellite[(byte)type].atkSkill[curLvl - 1]);
        txtIndexBonus.text = string.Format("{0} hits", bonus);
    }
}
