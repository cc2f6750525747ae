/*
 * Runs a player aircraft that picks which of three bullet waves fire from the shot count and, once
 * the AOE passive is unlocked, alternates each normal shot with one from a fourth, special wave.
 * Shoot replaces the base firing entirely: it advances tmpTimeShot itself, sets every wave's speed
 * on pow transitions, and dispatches to ShootBase or ShootSpecial according to isBulletSpecial,
 * which those two methods flip between them. SetAoe stores the count in _aoe for ShootBase and
 * also on the special wave.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SkyForce;

public class LinnetAircraft : ShipController
{
    public ParticleSystem[] listFxPow;
    bool isPow = false;
    float aoeBonus = 0;
    int levelPassiveSkill = 0;
    MultiBulletController multiBulletController;
    /// <summary>
    /// True when the next timed shot should come from the special wave.
    /// </summary>
    bool isBulletSpecial = false;
    WaveShip2_Special waveSpecial;
    /// <summary>
    /// Shot count stored by SetAoe; ShootBase maps it to a set of waves.
    /// </summary>
    int _aoe;
    bool isActiveFxPow = false;
    public override void InitInfor()
    {
        base.InitInfor();
        isBulletSpecial = false;
        levelPassiveSkill = Singleton<PlayerDataManager>.Instance.GetCurrentLevelSkillPassiveShip(id, 0);
        if(levelPassiveSkill > 0)
        {
            Dictionary<TypeSkillPassive, InfoPassiveSkill> dic = Singleton<GameManager>.Instance.dataLevelPlayer.dictSkillPassiveShip[(TypeAircraft)id];
            aoeBonus = dic[TypeSkillPassive.UpgradeAOE].indexStart + (levelPassiveSkill - 1) * dic[TypeSkillPassive.UpgradeAOE].indexBonus;
        }
        multiBulletController = (MultiBulletController)shipData.bulletController;
        // Requires at least four waves, with index 3 holding the special one.
        waveSpecial = (WaveShip2_Special)multiBulletController.listWave[3];
        // The spread widens with the passive bonus: an aoeBonus of 10 gives 2 + 10 / 5 = 4.
        waveSpecial.m_betweenAngle = 2f + aoeBonus/ 5f;

        SetAoe(aoe);
    }
    public override void Move(Vector3 direction)
    {
        base.Move(direction);
    }
    public override void SetAoe(int bulletNum)
    {
        _aoe = bulletNum;
        waveSpecial.m_bulletNum = bulletNum;
    }
    public override void Shoot()
    {
        // There is no base.Shoot call, so the shot timer is advanced here instead.
        tmpTimeShot += Time.deltaTime;

        if(parameterShip.isPow)
        {
            if(!isPow)
            {
                isPow = true;
                for(int i=0;i<multiBulletController.listWave.Count;i++)
                {
                    // Every wave, the special one included, goes to speed 20 in pow and back to 15
                    // afterwards.
                    multiBulletController.listWave[i].m_bulletSpeed = 20;
                }
            }
        }
        else
        {
            if(isPow)
            {
                isPow = false;
                for(int i=0;i<multiBulletController.listWave.Count;i++)
                {
                    multiBulletController.listWave[i].m_bulletSpeed = 15;
                }
            }
        }

        if(isBulletSpecial)
        {
            ShootSpecial();
        }
        else
        {
            ShootBase();
        }
    }
    void ShootBase()
    {
        // The comparison is strict and the timer resets to zero rather than having the interval
        // subtracted, so time past the interval is dropped.
        if(tmpTimeShot > timeShot)
        {
            Singleton<SoundManager>.Instance.PlayFxSound("shoot");
            tmpTimeShot = 0;
            // A count of 1 fires wave 0, 2 fires wave 1, 3 fires waves 0 and 1, and 4 fires waves
            // 1 and 2. Any other value, including 0 or more than 4, fires all three.
            switch(_aoe)
            {
                case 1:
                    multiBulletController.listWave[0].Shot();
                    break;
                case 2:
                    multiBulletController.listWave[1].Shot();
                    break;
                case 3:
                    multiBulletController.listWave[0].Shot();
                    multiBulletController.listWave[1].Shot();
                    break;
                case 4:
                    multiBulletController.listWave[1].Shot();
                    multiBulletController.listWave[2].Shot();
                    break;
                default:
                    multiBulletController.listWave[0].Shot();
                    multiBulletController.listWave[1].Shot();
                    multiBulletController.listWave[2].Shot();
                    break;
            }
            // With the passive, the next timed shot goes to ShootSpecial, so normal and special
            // shots come in turn.
            if(levelPassiveSkill > 0)
            {
                isBulletSpecial = true;
            }
        }
    }
    void ShootSpecial()
    {
        if(tmpTimeShot > timeShot)
        {
            Singleton<SoundManager>.Instance.PlayFxSound("shoot");
            tmpTimeShot = 0;
            multiBulletController.listWave[3].Shot();
            isBulletSpecial = false;

        }
    }
    public override void SetMaxSkillPassiveModeTrial() // copy max skill passive  ( chi ap dung voi item )
    {
        base.SetMaxSkillPassiveModeTrial();
        Dictionary<TypeSkillPassive, InfoPassiveSkill> dic = Singleton<GameManager>.Instance.dataLevelPlayer.dictSkillPassiveShip[(TypeAircraft)id];
        // Reuses the level read in InitInfor rather than a maximum, and starts the spread from 5
        // instead of 2.
        aoeBonus = dic[TypeSkillPassive.UpgradeAOE].indexStart + (levelPassiveSkill - 1) * dic[TypeSkillPassive.UpgradeAOE].indexBonus;
        waveSpecial = (WaveShip2_Special)multiBulletController.listWave[3];
        waveSpecial.m_betweenAngle = 5f + aoeBonus / 5f;

        SetAoe(aoe);
    }
    public override void ActiveWing(bool isActive)
    {
        if (idSkin > 0)
        {
            ActiveFxPow(isActive);
            if (isActive)
            {
                shipData.animationShipController.PowOn();
            }
            else
            {
                shipData.animationShipController.PowOff();
            }
        }
        else
        {
            base.ActiveWing(isActive);
        }
    }
    void ActiveFxPow(bool isActive)
    {
        if (isActive)
        {
            if (isActiveFxPow)
            {
                for (int i = 0; i < listFxPow.Length; i++)
                {
                    listFxPow[i].Play();
                }

            }
            else
            {
                isActiveFxPow = true;
                for (int i = 0; i < listFxPow.Length; i++)
                {
                    listFxPow[i].gameObject.SetActive(true);
                }
            }
        }
        else
        {
            for (int i = 0; i < listFxPow.Length; i++)
            {
                listFxPow[i].Stop();
            }
        }
    }
}
