/*
 * Shows a passive skill's per-level bonus, or 0 when fully upgraded, and its current value from
 * the inherited skill table and level.
 */
using UnityEngine;
using UnityEngine.UI;

public class ATKUp : ElementDescriptionPassiveSkill
{
    private float indexCur;

    public override void SetInfo(int idShip, bool isUpgradeMax)
    {
        base.SetInfo(idShip,isUpgradeMax);

        this.txtIndexBonus.text = string.Format("{0}", isUpgradeMax ? 0 : this.listInfoPassiveSkill[this.type].indexBonus);

        // Levels 1 and below add nothing; start 10, bonus 2, level 3 gives 14.
        this.indexCur = this.listInfoPassiveSkill[this.type].indexStart +
            this.listInfoPassiveSkill[this.type].indexBonus * ((this.curLvl - 1) > 0 ? this.curLvl - 1 : 0);

        this.txtIndexCurrent.text = string.Format("{0}", indexCur);
    }
}
