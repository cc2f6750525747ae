/*
 * Runs a player aircraft whose main fire comes from the first wave of a multi-wave controller and
 * whose side waves, waveL and waveR, fire rockets on a timer. InitInfor reads the rocket passive
 * to set the side waves' rocket count and the passive damage, then applies the HP bonus. Shoot
 * halves or restores the fire interval on entering or leaving pow, then advances the side-wave
 * timer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SkyForce;

public class HawkT2Aircraft : ShipController
{
    [SerializeField]
    private WaveSkillShip4 waveL;
    [SerializeField]
    private WaveSkillShip4 waveR;
    private MultiBulletController bulletController;
    private int numRocket = 1;
    private int levelPassiveSkill;
    /// <summary>
    /// Seconds between side-wave volleys.
    /// </summary>
    private float timeCoundownActiveSkill = 5;
    private float tmpTimeActiveSkill = 0;
    private float timeAutoShootRocket = 0;
    private int percentAtkBonus = 0;
    /// <summary>
    /// Tracks the last seen pow state so the interval changes once per transition, not on every
    /// call.
    /// </summary>
    bool isPow = false;
    public override void InitInfor()
    {
        base.InitInfor();
        bulletController = (MultiBulletController)shipData.bulletController;
        SetAoe(aoe);
        timeShot = 0.3f;
        waveL.Init(this, false);
        waveR.Init(this, false);
        levelPassiveSkill = Singleton<PlayerDataManager>.Instance.GetCurrentLevelSkillPassiveShip(id, 3);

        if (levelPassiveSkill > 0) 
        {
            Dictionary<TypeSkillPassive, InfoPassiveSkill> dic = Singleton<GameManager>.Instance.dataLevelPlayer.dictSkillPassiveShip[(TypeAircraft)id];
            // The bonus is truncated to int. Levels 1 to 4 give one rocket per side wave, 5 to 9
            // give two, and 10 or more give three.
            percentAtkBonus = (int)(dic[TypeSkillPassive.RocketPlayer].indexStart + (levelPassiveSkill - 1) * dic[TypeSkillPassive.RocketPlayer].indexBonus);
                if (levelPassiveSkill < 5)
                {
                    numRocket = 1;
                }
                else if (levelPassiveSkill < 10)
                {
                    numRocket = 2;
                }
                else
                {
                    numRocket = 3;
                }
                waveL.m_bulletNum = numRocket;
                waveR.m_bulletNum = numRocket;

            dameSkillPassive = percentAtkBonus;
        }
        SetSkillPassiveHP();
    }
    void SetSkillPassiveHP()
    {
        int level = Singleton<PlayerDataManager>.Instance.GetCurrentLevelSkillPassiveShip(id, 2);
        float tmpHp = 0;
        if (level > 0)
        {
            Dictionary<TypeSkillPassive, InfoPassiveSkill> dic = Singleton<GameManager>.Instance.dataLevelPlayer.dictSkillPassiveShip[(TypeAircraft)id];
            // The cast drops any fraction, so a bonus of 12.5 becomes 12.
            tmpHp = (int)(dic[TypeSkillPassive.UpgradeHP].indexStart + (level - 1) * dic[TypeSkillPassive.UpgradeHP].indexBonus);
        }
        maxHp += tmpHp;
        
        currentHp = maxHp;
        
    }
    public override void Shoot()
    {
        base.Shoot();
        if(parameterShip.isPow)
        {
            if(!isPow)
            {
                isPow = true;
                // With the 0.3 s interval set in InitInfor, pow gives 0.15 s and leaving pow
                // doubles it back to 0.3 s.
                timeShot = timeShot/2f;
            }
        }
        else
        {
            if(isPow)
            {
                isPow = false;
                timeShot = timeShot*2f;
            }
        }
        ActiveSkill();
    }
    /// <summary>
    /// Counts up while the passive is unlocked or pow is on, and fires both side waves once the
    /// total exceeds 5 s, then restarts. When neither condition holds, the count is kept rather
    /// than reset.
    /// </summary>
    void ActiveSkill()
    {
        if (levelPassiveSkill > 0 || parameterShip.isPow)
        {
            tmpTimeActiveSkill += Time.deltaTime;
            if (tmpTimeActiveSkill > timeCoundownActiveSkill)
            {
                tmpTimeActiveSkill = 0;
                waveL.Shot();
                waveR.Shot();
            }
        }
    }
    public override void SetAoe(int bulletNum)
    {
        // Sets only the first wave's count and does not call the base version.
        bulletController.listWave[0].m_bulletNum = bulletNum;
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
    public override void SetMaxSkillPassiveModeTrial() // copy max skill passive  ( chi ap dung voi item )
    {
        base.SetMaxSkillPassiveModeTrial();
        // Integer division: a maxLevel of 9 gives level 4. Unlike InitInfor, the rocket count is
        // fixed at three here whatever the level.
        levelPassiveSkill = Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[id].maxLevel / 2;
        if (levelPassiveSkill > 0)
        {
            Dictionary<TypeSkillPassive, InfoPassiveSkill> dic = Singleton<GameManager>.Instance.dataLevelPlayer.dictSkillPassiveShip[(TypeAircraft)id];
            percentAtkBonus = (int)(dic[TypeSkillPassive.RocketPlayer].indexStart + (levelPassiveSkill - 1) * dic[TypeSkillPassive.RocketPlayer].indexBonus);
            numRocket = 3; // = 3 viên rocket
            waveL.m_bulletNum = numRocket;
            waveR.m_bulletNum = numRocket;
            dameSkillPassive = percentAtkBonus;
        }
    }
}
