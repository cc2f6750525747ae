/*
 * A support unit that, besides the inherited following, raises the boss's shield once 15 seconds
 * pass while it is down.
 */
using UnityEngine;

public class SupportShieldMinibossBoxing : SupportMinibossBoxing {

    float tmpTimeSkill = 0;
    float timeActiveSkill = 15;

    public override void Init(float ratioHp, MinibossBoxing _boss, Transform _target) {
        base.Init(ratioHp, _boss, _target);
        timeActiveSkill = 15;
        tmpTimeSkill = 0;
    }

    void ActiveSkill() {
        // The timer advances only while the boss shield is off, and it is zeroed on activation.
        if (!boss.isActiveShield) {
            tmpTimeSkill += Time.deltaTime;
            if (tmpTimeSkill > timeActiveSkill) {
                boss.isActiveShield = true;
                tmpTimeSkill = 0;
                ActiveShield();
            }
        }
    }

    void ActiveShield() {
        boss.shield.ActiveShield(boss);
    }

    public override void OnUpdate() {
        base.OnUpdate();
        ActiveSkill();
    }
}
