/*
 * Fills the satellite skill panel with the cooldown, the current level's attack value and the gain
 * from the next upgrade, all as plain numbers.
 */
using UnityEngine;

public class FireRing : ElementDesSkillSatellite
{
    public override void SetInfo(bool isUpgradeMax)
    {
        base.SetInfo(isUpgradeMax);
        // Level 0 is treated as level 1, so index curLvl - 1 is never negative. The bonus, such as
        // 8 - 5 = 3 going from level 2 to 3, is cut to an int.
        curLvl = curLvl > 0 ? curLvl : 1;
        txtCountDown.text = string.Format("{0}s.", Singleton<GameManager>.Instance.satelliteData.listDataSatellite[(byte)type].timeCountdown);
        txtIndexCurrent.text = string.Format("{0}", Singleton<GameManager>.Instance.satelliteData.listDataSatellite[(byte)type].atkSkill[curLvl - 1]);
        int bonus = isUpgradeMax ? 0 : (int)(Singleton<GameManager>.Instance.satelliteData.listDataSatellite[(byte)type].atkSkill[curLvl] - Singleton<GameManager>.Instance.satelliteData.listDataSatellite[(byte)type].atkSkill[curLvl - 1]);
        txtIndexBonus.text = string.Format("{0}", bonus);
    }
}
