/*
 * Runs a support enemy that periodically heals its MinibossBoxing. Every frame it advances a
 * timer. After timeActiveSkill seconds it turns on recoveryhp_Fx, then for timeHoldBonusHp seconds
 * adds ratioHpBonus of the boss's hpMax once per timeBonusHp, capped at hpMax. Heals are sent as
 * negative damage through boss.HP, so they are blocked while the boss shield is active.
 */
using UnityEngine;

public class SupportHpMinibossBoxing : SupportMinibossBoxing
{
    private bool isActiveSkill;
    /// <summary>
    /// With the defaults, each tick heals 1% of hpMax: 20 hp for a 2000 hp boss, about five times
    /// per 5 s phase.
    /// </summary>
    private float ratioHpBonus = 0.01f;
    private float tmpTimeSkill;
    private float timeActiveSkill = 10;
    private float tmpTimeBonusHp;
    private float timeBonusHp = 1f;
    private float timeHoldBonusHp = 5;
    public override void Init(float ratioHp, MinibossBoxing _boss, Transform _target)
    {
        base.Init(ratioHp, _boss, _target);
        isActiveSkill = false;
        timeActiveSkill = 10;
        timeHoldBonusHp = 5;
        timeBonusHp = 1f;
    }

    private void ActiveSkill()
    {
        // One timer counts both the idle and the healing phase, and it is reset at each switch.
        tmpTimeSkill += Time.deltaTime;
        if (isActiveSkill)
        {
            tmpTimeBonusHp += Time.deltaTime;
            if (tmpTimeBonusHp >= timeBonusHp)
            {
                if (!boss.isDie)
                {
                    var newHp = boss.hp + boss.hpMax * ratioHpBonus;
                    // Near full health the heal is trimmed. At 1990 of 2000, newHp would be 2010,
                    // so only 10 is restored.
                    if (newHp > boss.hpMax)
                    {
                        boss.HP(-(boss.hpMax - boss.hp), false, null);
                    }
                    else
                    {
                        boss.HP(-boss.hpMax * ratioHpBonus, false, null);
                    }
                }

                tmpTimeBonusHp = 0;
            }

            if (tmpTimeSkill > timeHoldBonusHp)
            {
                isActiveSkill = false;
                boss.recoveryhp_Fx.SetActive(false);
                tmpTimeSkill = 0;
            }
        }
        else
        {
            if (tmpTimeSkill > timeActiveSkill)
            {
                isActiveSkill = true;
                boss.recoveryhp_Fx.SetActive(true);
                tmpTimeSkill = 0;
            }
        }
    }
    public override void OnUpdate()
    {
        base.OnUpdate();
        // The skill timer advances only after the base update has run.
        ActiveSkill();
    }
}
