/*
 * A ship with two bullet waves and a power mode. InitInfor adds a passive hp bonus, caches the
 * MultiBulletController, sets aoe as the bullet count of every wave and sets a 0.2-second fire
 * interval. Shoot fires wave 0 on that interval and wave 1 once per second. While
 * parameterShip.isPow is on, bullet speed is doubled and the interval is halved, and isPow ensures
 * each change is applied and undone once. On skins above 0, ActiveWing drives particles and
 * animator pow states instead of the wing object.
 */
using UnityEngine;
using System.Collections.Generic;
using SkyForce;
public class SwallowAircraft : ShipController
{
    
    
    public ParticleSystem[] listFxPow;
    private bool isActiveFxPow;
    public List<Transform> listPosShot;
    private float hpBonus;
    private MultiBulletController multiBulletController;
    private float tmpTimeShotSpecial;
    private bool isPow;

    private float timeShotSpecial = 1f;
    public override void InitInfor()
    {
        base.InitInfor();
        int levelPassiveSkill = PlayerDataManager.Instance.GetCurrentLevelSkillPassiveShip(id, 2);
        if (levelPassiveSkill > 0)
        {
            Dictionary<TypeSkillPassive, InfoPassiveSkill> dict = GameManager.Instance.dataLevelPlayer.dictSkillPassiveShip[(TypeAircraft)id];
            // Linear scaling: with indexStart 50, indexBonus 10 and level 3, the bonus is 50 + 2 ×
            // 10 = 70.
            hpBonus = dict[TypeSkillPassive.Plus_AVTIVE_HP].indexStart + (levelPassiveSkill - 1) * dict[TypeSkillPassive.Plus_AVTIVE_HP].indexBonus;
        }
        maxHp += hpBonus;
        currentHp = maxHp;
        // The cast requires a MultiBulletController, and the two fire paths use waves 0 and 1.
        multiBulletController = (MultiBulletController)shipData.bulletController;
        SetAoe(aoe);
        // Set after base.InitInfor, replacing the inherited interval; power mode halves it to 0.1.
        timeShot = 0.2f;

    }
    public override void SetAoe(int bulletNum)
    {
        
        for (int i = 0; i < multiBulletController.listWave.Count; i++)
        {
            multiBulletController.listWave[i].m_bulletNum = bulletNum;
        }

    }

    public override void Shoot()
    {
       if(parameterShip.isPow)
        {
            if(!isPow)
            {
                isPow = true;
                for (int i = 0; i < multiBulletController.listWave.Count; i++)
                {
                    multiBulletController.listWave[i].m_bulletSpeed *= 2;
                }
                timeShot = timeShot / 2;
            }
        }
       else
        {
            if (isPow)
            {
                isPow = false;
                for (int i = 0; i < multiBulletController.listWave.Count; i++)
                {
                    multiBulletController.listWave[i].m_bulletSpeed /= 2;
                }
                timeShot = timeShot * 2;
            }
        }
    
        // Each wave keeps its own timer, so the two fire independently.
        ShootBase();
        ShootSpecial();
    }
    private void ShootBase()
    {
        tmpTimeShot += Time.deltaTime;
        if (tmpTimeShot > timeShot)
        {
            SoundManager.Instance.PlayFxSound("shoot");
            multiBulletController.listWave[0].Shot();
            tmpTimeShot = 0;
        }
    }

    private void ShootSpecial()
    {
        tmpTimeShotSpecial += Time.deltaTime;
        if (tmpTimeShotSpecial > timeShotSpecial)
        {
            SoundManager.Instance.PlayFxSound("shoot");
            multiBulletController.listWave[1].Shot();
            tmpTimeShotSpecial = 0;
        }
    }

    public override void ActiveWing(bool isActive)
    {
        if(idSkin > 0)
        {
            ActiveFxPow(isActive);
            if(isActive)
            {
                shipData.animationShipController.PowOn();
            }
            else
            {
                shipData.animationShipController.PowOff();
            }
        }
        else
            base.ActiveWing(isActive);
    }
    
    private void ActiveFxPow(bool isActive)
    {
        
        if (isActive)
        {
            // The first activation enables the effect objects, later ones restart them with Play,
            // and deactivation only stops them.
            if(isActiveFxPow)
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
