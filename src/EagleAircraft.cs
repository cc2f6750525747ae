/*
 * Ship type with a main bullet wave whose count comes from aoe, plus two rocket waves that fire
 * every 5 seconds while the rocket passive is unlocked or power is on. InitInfor reads the passive
 * level to set the rockets' damage and count, and Shoot shortens the fire interval during power.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

public class EagleAircraft : ShipController
{
    public WaveSkillShip4 waveL;
    public WaveSkillShip4 waveR;

    private float timeAutoShootRocket;

    private int percentAtkBonus;
    
    private BulletController bulletController;
    
    private int levelPassiveSkill;

    private float tmpTimeActiveSkill;
    private float timeCoundownActiveSkill = 5f;

    private bool isPow;

    private int numRocket = 1;

    public override void InitInfor()
    {
        base.InitInfor();
        bulletController = (BulletController)shipData.bulletController;

        SetAoe(aoe);
        shipData = GetComponent<ShipData>();
        
        waveL.Init(this);
        waveR.Init(this);

        levelPassiveSkill = Singleton<PlayerDataManager>.Instance.GetCurrentLevelSkillPassiveShip(id, (byte)SkyForce.TypeSkillPassive.DAME_ROCKET_BOMB);

        if (levelPassiveSkill > 0)
        {
            Dictionary<SkyForce.TypeSkillPassive, InfoPassiveSkill> dict = Singleton<GameManager>.Instance.dataLevelPlayer.dictSkillPassiveShip[(SkyForce.TypeAircraft)id];
            // Truncated to an int; e.g. indexStart 10.5, indexBonus 2 and level 6 give 20.5, which
            // is stored as 20.
            percentAtkBonus = (int)(dict[SkyForce.TypeSkillPassive.DAME_ROCKET_BOMB].indexStart + (levelPassiveSkill - 1) * dict[SkyForce.TypeSkillPassive.DAME_ROCKET_BOMB].indexBonus);
            // Levels 1 to 4 give one rocket per wave, levels 5 to 9 give two, and level 10 and
            // above give three.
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
    }

    public override void SetAoe(int bulletNum)
    {
        // Only the main wave's count changes; the rocket waves keep their own counts.
        bulletController.bullet.m_bulletNum = bulletNum;
    }

    public override void Shoot()
    {
        // The isPow field makes the change apply once per transition: entering power divides
        // timeShot by 3 (e.g. 0.3 to 0.1) and leaving multiplies it back. This runs before the
        // timer check, so it affects the current frame.
        if (parameterShip.isPow)
        {
            if (!isPow)
            {
                isPow = true;
                timeShot = timeShot / 3;
            }
        }
        else
        {
            if (isPow)
            {
                isPow = false;
                timeShot = timeShot * 3;
            }
        }
        
        tmpTimeShot += Time.deltaTime;
        if (tmpTimeShot > timeShot)
        {
            SoundShoot();
            shipData.bulletController.Shoot();
            tmpTimeShot = 0f;
        }

        ActiveSkill();
    }

    private void ActiveSkill()
    {
        // The timer advances only while either condition holds and keeps its value otherwise, so a
        // paused countdown resumes instead of restarting.
        if (levelPassiveSkill > 0 || parameterShip.isPow)
        {
            tmpTimeActiveSkill += Time.deltaTime;
            
            if (tmpTimeActiveSkill > timeCoundownActiveSkill)
            {
                tmpTimeActiveSkill = 0f;
                waveL.Shot();
                waveR.Shot();
            }
        }
    }

    public override void SetMaxSkillPassiveModeTrial()
    {
        base.SetMaxSkillPassiveModeTrial();
        levelPassiveSkill = Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[id].maxLevel / 2;

        if (levelPassiveSkill > 0)
        {
            Dictionary<SkyForce.TypeSkillPassive, InfoPassiveSkill> dict = Singleton<GameManager>.Instance.dataLevelPlayer.dictSkillPassiveShip[(SkyForce.TypeAircraft)id];
            percentAtkBonus = (int)(dict[SkyForce.TypeSkillPassive.DAME_ROCKET_BOMB].indexStart + (levelPassiveSkill - 1) * dict[SkyForce.TypeSkillPassive.DAME_ROCKET_BOMB].indexBonus);
            // Trial mode always uses three rockets, whatever the halved level.
            numRocket = 3;
            waveL.m_bulletNum = numRocket;
            waveR.m_bulletNum = numRocket;
            dameSkillPassive = percentAtkBonus;
        }
    }
}
