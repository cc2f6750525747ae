/*
 * Ship type whose setup applies three passive upgrades read from the player's levels: extra
 * attack, extra max HP, and a black-hole skill run by SkillBlackHole. Shoot fires a volley from
 * the MultiBulletController on a timer and, while the black-hole passive is unlocked, advances the
 * skill's cycle on each call. ProcessShot picks which waves to fire from the power state or aoe,
 * and changes wave speed and fire rate when power starts or ends. The trial-mode override replaces
 * the attack and black-hole values with those for half the max level.
 */
using System.Collections.Generic;
using SkyForce;
using UnityEngine;

public class DarkBatAircraft : ShipController
{
    public List<SkillBlackHole> listSkill;
    
    [SerializeField] private SkillBlackHole skillBlackHole;

    private MultiBulletController bulletController;

    private int levelPassiveSkillBlackHole;

    private bool isPow;

    /// <summary>
    /// Kept so that SetMaxSkillPassiveModeTrial can remove exactly the bonus that was added.
    /// </summary>
    private float atkBonus;

    public override void InitInfor()
    {
        base.InitInfor();
        timeShot = 0.1f;
        
        // listSkill needs an entry for every idSkin value.
        skillBlackHole = listSkill[idSkin];
        skillBlackHole.gameObject.SetActive(true);
        skillBlackHole.Init();

        SetSkillPassiveATK();
        SetSkillPassiveHP();
        SetSkillPassiveBlackHold();

        bulletController = (MultiBulletController)shipData.bulletController;
    }

    private void SetSkillPassiveHP()
    {
        int levelPassive = Singleton<PlayerDataManager>.Instance.GetCurrentLevelSkillPassiveShip(id, (byte)TypeSkillPassive.HP);

        float dameBonus = 0;

        if (levelPassive > 0)
        {
            Dictionary<TypeSkillPassive, InfoPassiveSkill> dict = Singleton<GameManager>.Instance.dataLevelPlayer.dictSkillPassiveShip[(TypeAircraft)id];
            // The bonus grows linearly from level 1; e.g. indexStart 50, indexBonus 10 and level 3
            // give 70, and currentHp is refilled to the new max.
            dameBonus = dict[TypeSkillPassive.HP].indexStart + (levelPassive - 1) * dict[TypeSkillPassive.HP].indexBonus;
        }
        maxHp += dameBonus;
        currentHp = maxHp;
    }

    private void SetSkillPassiveATK()
    {
        int levelPassive = Singleton<PlayerDataManager>.Instance.GetCurrentLevelSkillPassiveShip(id, (byte)TypeSkillPassive.ATK);
        if (levelPassive > 0)
        {
            Dictionary<TypeSkillPassive, InfoPassiveSkill> dict = Singleton<GameManager>.Instance.dataLevelPlayer.dictSkillPassiveShip[(TypeAircraft)id];
            atkBonus = dict[TypeSkillPassive.ATK].indexStart + (levelPassive - 1) * dict[TypeSkillPassive.ATK].indexBonus;
        }
        // Without an ATK level, atkBonus is left as it was, which is 0 on a fresh ship.
        Damage += atkBonus;
        DamageBonus += atkBonus;
    }

    private void SetSkillPassiveBlackHold()
    {
        levelPassiveSkillBlackHole = Singleton<PlayerDataManager>.Instance.GetCurrentLevelSkillPassiveShip(id, (byte)TypeSkillPassive.BLACK_HOLD_FX);
        if (levelPassiveSkillBlackHole > 0)
        {
            Dictionary<TypeSkillPassive, InfoPassiveSkill> dict = Singleton<GameManager>.Instance.dataLevelPlayer.dictSkillPassiveShip[(TypeAircraft)id];
            dameSkillPassive = dict[TypeSkillPassive.BLACK_HOLD_FX].indexStart + (levelPassiveSkillBlackHole - 1) * dict[TypeSkillPassive.BLACK_HOLD_FX].indexBonus;

            // Both skill timers are set only when the skill is unlocked; at level 0, Shoot never
            // calls UseSkill.
            skillBlackHole.timeActiveSkill = 10f;
            skillBlackHole.timeDurationSkill = 10f;
        }
    }

    public override void ActiveWing(bool isActive)
    {
        if (isActive)
        {
            shipData.animationShipController.PowOn();
        }
        else
        {
            shipData.animationShipController.PowOff();
        }
    }

    public override void Shoot()
    {
        tmpTimeShot += Time.deltaTime;
        if (tmpTimeShot > timeShot)
        {
            SoundShoot();
            ProcessShot();
            tmpTimeShot = 0f;
        }

        if (levelPassiveSkillBlackHole > 0)
        {
            skillBlackHole.UseSkill();
        }
    }

    private void ProcessShot()
    {
        // Power mode fires waves 3 to 5 on each volley; the isPow field records whether the speed
        // change has already been applied.
        if (parameterShip.isPow)
        {
            shipData.bulletController.Shoot(3);
            shipData.bulletController.Shoot(4);
            shipData.bulletController.Shoot(5);
            // On the first powered volley, after these Shoot calls, every wave's speed doubles and
            // timeShot halves (e.g. 0.1 s to 0.05 s); the next unpowered volley reverses both.
            if (!isPow)
            {
                isPow = true;
                for (int i = 0; i < bulletController.listWave.Count; i++)
                {
                    bulletController.listWave[i].m_bulletSpeed *= 2;
                }
                timeShot = timeShot / 2;
            }
        }
        else
        {
            if (isPow)
            {
                isPow = false;
                for (int i = 0; i < bulletController.listWave.Count; i++)
                {
                    bulletController.listWave[i].m_bulletSpeed = bulletController.listWave[i].m_bulletSpeed / 2;
                }
                timeShot = timeShot * 2;
            }
            // aoe picks the waves: 2 fires wave 0, 3 fires waves 0 and 2, 4 fires waves 0 and 1,
            // and 5 fires waves 3 to 5; any other value fires nothing.
            switch (aoe)
            {
                case 2:   
                    shipData.bulletController.Shoot(0);
                    break;
                case 3:
                    shipData.bulletController.Shoot(0);
                    shipData.bulletController.Shoot(2);

                    break;
                case 4:
                    shipData.bulletController.Shoot(0);
                    shipData.bulletController.Shoot(1);
                    break;
                case 5:
                    shipData.bulletController.Shoot(3);
                    shipData.bulletController.Shoot(4);
                    shipData.bulletController.Shoot(5);
                    break;
            }
        }
    }

    public override void Die()
    {
        base.Die();
        skillBlackHole.Die();
    }

    public override void SetMaxSkillPassiveModeTrial()
    {
        base.SetMaxSkillPassiveModeTrial();
        Damage -= atkBonus;
        DamageBonus -= atkBonus;

        Dictionary<TypeSkillPassive, InfoPassiveSkill> dict = Singleton<GameManager>.Instance.dataLevelPlayer.dictSkillPassiveShip[(TypeAircraft)id];
        // Integer halving, so maxLevel 15 gives level 7.
        int levelPassive = Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[id].maxLevel / 2;
        // Below level 1 the old atkBonus is added back unchanged, which leaves Damage as it was.
        if (levelPassive > 0)
        {
            atkBonus = dict[TypeSkillPassive.ATK].indexStart + (levelPassive - 1) * dict[TypeSkillPassive.ATK].indexBonus;
        }
        Damage += atkBonus;
        DamageBonus += atkBonus;

        // The black-hole level is recomputed the same way; HP is not adjusted here.
        levelPassiveSkillBlackHole = Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[id].maxLevel / 2;
        if (levelPassiveSkillBlackHole > 0)
        {
            dameSkillPassive = dict[TypeSkillPassive.BLACK_HOLD_FX].indexStart + (levelPassiveSkillBlackHole - 1) * dict[TypeSkillPassive.BLACK_HOLD_FX].indexBonus;

            skillBlackHole.timeActiveSkill = 10f;
            skillBlackHole.timeDurationSkill = 10f;
        }
    }
}
