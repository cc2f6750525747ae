/*
 * Runs a player aircraft with two random-spread bullet waves that switch between a normal and a
 * boosted pattern, plus a timed flying-sword passive. Outside pow, Shoot cycles on its own timer:
 * normal fire for a level-dependent countdown, then six-bullet fast fire for a fixed duration. Pow
 * forces the boosted pattern until it ends and pauses that cycle. ActiveSkill separately toggles
 * skillPassivePH90 on and off on a second timer. SetAoe and SetSpeed both need wave1 and wave2,
 * which InitInfor binds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SkyForce;

public class PH90Aircraft : ShipController
{
    bool isPow = false;
    MultiBulletController bulletController;
    /// <summary>
    /// Bullet count used in pow and in the boosted phase.
    /// </summary>
    private int MaxAoe = 6;

    //skill passive
    public SkillPassivePH90 skillPassivePH90;

    /// <summary>
    /// Seconds of normal fire before a boosted phase, chosen by CurrentLevel in InitInfor.
    /// </summary>
    private float timeCoutDown_State_Bullet2;
    /// <summary>
    /// Seconds that a boosted phase lasts.
    /// </summary>
    private float duration_State_Bullet2;
    private float tmpTimeChangeStatusBullet = 0;
    /// <summary>
    /// True while in the boosted phase outside pow.
    /// </summary>
    bool isChangeStatusBullet = false;

    private float timeActiveSkill = 0;
    private float durationSkill = 0;
    private int levelPassiveSkillFlyingSword = 0;
    private int levelPassiveSkillHP =0;
    private int levelPassiveSkillATK = 0;
    private float hpBonus = 0;
    private float atkBonus = 0;
    private Dictionary<TypeSkillPassive, InfoPassiveSkill> listInfoSkillPassive;
    /// <summary>
    /// True while the flying-sword skill is on; tmpTimeSkillPassive times the current on or off
    /// period.
    /// </summary>
    private bool isUsingSkillPassive = false;
    private float tmpTimeSkillPassive = 0;


    WaveShipPH90 wave1, wave2;
    public override void InitInfor()
    {

        base.InitInfor();
        isChangeStatusBullet = false;
        isUsingSkillPassive = false;
        tmpTimeSkillPassive = 0;
        tmpTimeChangeStatusBullet = 0;
       
        // Clamps the level to the table length and then reads index - 1, so level 1 reads the
        // first entry and any level past the end reads the last. CurrentLevel must be at least 1.
        int index = CurrentLevel <= Singleton<GameManager>.Instance.dataSkillPH90.timeCoutDown_State_Bullet2.Length ? CurrentLevel : Singleton<GameManager>.Instance.dataSkillPH90.timeCoutDown_State_Bullet2.Length;
        
        timeCoutDown_State_Bullet2 = Singleton<GameManager>.Instance.dataSkillPH90.timeCoutDown_State_Bullet2[index-1];
        
        
        duration_State_Bullet2 = Singleton<GameManager>.Instance.dataSkillPH90.duration_State_Bullet2;

        levelPassiveSkillFlyingSword = Singleton<PlayerDataManager>.Instance.GetCurrentLevelSkillPassiveShip(id, 4);
        if (levelPassiveSkillFlyingSword > 0)
        {
            timeActiveSkill = Singleton<GameManager>.Instance.dataSkillPH90.timeActiveSkill;
            durationSkill = Singleton<GameManager>.Instance.dataSkillPH90.durationSkill;


            Dictionary<TypeSkillPassive, InfoPassiveSkill> dic = Singleton<GameManager>.Instance.dataLevelPlayer.dictSkillPassiveShip[(TypeAircraft)id];
            dameSkillPassive = dic[TypeSkillPassive.FlyingSwordPlayer].indexStart + (levelPassiveSkillFlyingSword - 1) * dic[TypeSkillPassive.FlyingSwordPlayer].indexBonus;
            // The damage is copied to the skill object as well as kept in the inherited
            // dameSkillPassive.
            skillPassivePH90.dame = dameSkillPassive;
        }

        SetSkillPassiveATK();
        SetSkillPassiveHP();

        // wave1 and wave2 are bound before SetAoe and SetSpeed, since SetSpeed writes to both of
        // them.
        bulletController = (MultiBulletController)shipData.bulletController;
        wave1 = (WaveShipPH90)bulletController.listWave[0];
        wave2 = (WaveShipPH90)bulletController.listWave[1];
        SetAoe(aoe);
        SetSpeed(false);
    }
    void SetSkillPassiveHP()
    {
        levelPassiveSkillHP = Singleton<PlayerDataManager>.Instance.GetCurrentLevelSkillPassiveShip(id, 2);
        
        if (levelPassiveSkillHP > 0)
        {
            
            listInfoSkillPassive = Singleton<GameManager>.Instance.dataLevelPlayer.dictSkillPassiveShip[(TypeAircraft)id];
            // Same linear formula as the ATK bonus, stored in hpBonus; health is then refilled to
            // the new maximum.
            hpBonus = listInfoSkillPassive[TypeSkillPassive.UpgradeHP].indexStart + (levelPassiveSkillHP - 1) * listInfoSkillPassive[TypeSkillPassive.UpgradeHP].indexBonus;
        }
        maxHp += hpBonus;
        currentHp = maxHp;
    }
    void SetSkillPassiveATK()
    {
        // atkBonus is kept so trial mode can remove it before adding its own value.
        levelPassiveSkillATK = Singleton<PlayerDataManager>.Instance.GetCurrentLevelSkillPassiveShip(id, 1);
        
        if (levelPassiveSkillATK > 0)
        {
            
            listInfoSkillPassive = Singleton<GameManager>.Instance.dataLevelPlayer.dictSkillPassiveShip[(TypeAircraft)id];
            atkBonus = listInfoSkillPassive[TypeSkillPassive.UpgradeATK].indexStart + (levelPassiveSkillATK - 1) * listInfoSkillPassive[TypeSkillPassive.UpgradeATK].indexBonus;
        }
        Damage += atkBonus;
        DamageBonus += atkBonus;
    }
    public override void SetAoe(int bulletNum)
    {
        bulletController.listWave[0].m_bulletNum = bulletNum;
        bulletController.listWave[1].m_bulletNum = bulletNum;
    }
    void SetSpeed(bool isMax) // set tốc độ đạn max
    {
        if (isMax)
        {
            // Boosted pattern: a faster random speed range, no random delay and a narrower range
            // size. The normal branch uses 15 to 20, small delays that differ between the two
            // waves, and a range size of 20.
            wave1.m_randomSpeedMin = 25f;
            wave1.m_randomSpeedMax = 30f;
            wave1.m_randomDelayMax = 0f;
            wave1.m_randomRangeSize = 10f;

            wave2.m_randomSpeedMin = 25f;
            wave2.m_randomSpeedMax = 30f;
            wave2.m_randomDelayMax = 0f;
            wave2.m_randomRangeSize = 10;
        }
        else
        {
            wave1.m_randomSpeedMin = 15f;
            wave1.m_randomSpeedMax = 20f;
            wave1.m_randomDelayMax = 0.01f;
            wave1.m_randomRangeSize = 20;

            wave2.m_randomSpeedMin = 15f;
            wave2.m_randomSpeedMax = 20f;
            wave2.m_randomDelayMax = 0.04f;
            wave2.m_randomRangeSize = 20;
        }
    }
    public override void Shoot()
    {
        base.Shoot();
        if (parameterShip.isPow)
        {
            if (!isPow)
            {
                isPow = true;
                SetAoe(MaxAoe);
                SetSpeed(true);
            }
        }
        else
        {
            // Leaving pow restores the normal count and speed; the cycle timer below did not
            // advance while pow was on.
            if (isPow)
            {
                isPow = false;
                SetAoe(aoe);
                SetSpeed(false);
            }

            // Example with a countdown of 8 and a duration of 3: normal fire for 8 s, boosted fire
            // for 3 s, then back to normal, with the timer reset at each switch.
            tmpTimeChangeStatusBullet += Time.deltaTime;
            if (isChangeStatusBullet) // trạng thái max bullet
            {
                if (tmpTimeChangeStatusBullet >= duration_State_Bullet2)
                {
                    isChangeStatusBullet = false;
                    tmpTimeChangeStatusBullet = 0;
                    SetAoe(aoe);
                    SetSpeed(false);
                }
            }
            else // trạng thái bình thường
            {
                if (tmpTimeChangeStatusBullet >= timeCoutDown_State_Bullet2)
                {
                    isChangeStatusBullet = true;
                    tmpTimeChangeStatusBullet = 0;
                    SetAoe(MaxAoe);
                    SetSpeed(true);
                }

            }
        }
        ActiveSkill();
    }
    /// <summary>
    /// Runs during pow too. The skill stays off for timeActiveSkill seconds, then on for
    /// durationSkill seconds, and repeats; both comparisons are strict.
    /// </summary>
    void ActiveSkill()
    {
        if (levelPassiveSkillFlyingSword > 0)
        {
            tmpTimeSkillPassive += Time.deltaTime;
            if (isUsingSkillPassive)
            {
                if (tmpTimeSkillPassive > durationSkill)
                {
                    skillPassivePH90.ActiveSkill(false);
                    isUsingSkillPassive = false;
                    tmpTimeSkillPassive = 0;
                }
            }
            else
            {
                if (tmpTimeSkillPassive > timeActiveSkill)
                {
                    skillPassivePH90.ActiveSkill(true);
                    isUsingSkillPassive = true; ;
                    tmpTimeSkillPassive = 0;
                }
            }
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
    /// <summary>
    /// Reports the flying-sword damage set from the passive.
    /// </summary>
    public override float GetDamageSupport()
    {
        return dameSkillPassive;
    }
    public override void SetMaxSkillPassiveModeTrial()
    {
        base.SetMaxSkillPassiveModeTrial();
        Damage -= atkBonus;
        DamageBonus -= atkBonus;
        Dictionary<TypeSkillPassive, InfoPassiveSkill> dic = Singleton<GameManager>.Instance.dataLevelPlayer.dictSkillPassiveShip[(TypeAircraft)id];
        // Integer division of the ship's max level; the same level drives both the ATK bonus and
        // the flying-sword level. tmpTimeSkillPassive is left as it was, so the sword cycle
        // continues from its current count.
        int level = Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[id].maxLevel / 2;
        if (level > 0)
        {
            atkBonus = dic[TypeSkillPassive.UpgradeATK].indexStart + (level - 1) * dic[TypeSkillPassive.UpgradeATK].indexBonus;
        }
        Damage += atkBonus;
        DamageBonus += atkBonus;

        levelPassiveSkillFlyingSword = level;
        if (levelPassiveSkillFlyingSword > 0)
        {
            timeActiveSkill = Singleton<GameManager>.Instance.dataSkillPH90.timeActiveSkill;
            durationSkill = Singleton<GameManager>.Instance.dataSkillPH90.durationSkill;

            dameSkillPassive = dic[TypeSkillPassive.FlyingSwordPlayer].indexStart + (levelPassiveSkillFlyingSword - 1) * dic[TypeSkillPassive.FlyingSwordPlayer].indexBonus;
            skillPassivePH90.dame = dameSkillPassive;
        }
    }
}
