/*
 * Runs a player aircraft with a single bullet stream whose passive ATK bonus is added at start and
 * can be swapped for a trial-mode value. In pow, Shoot doubles bullet speed and halves the fire
 * interval once, and undoes both when pow ends. Skinned variants show their own particle effects
 * through ActiveWing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SkyForce;

public class LarkAircraft : ShipController
{
    public ParticleSystem[] listFxPow;
    bool isActiveFxPow = false;
    /// <summary>
    /// Kept so SetMaxSkillPassiveModeTrial can remove exactly what InitInfor added.
    /// </summary>
    float atkBonus = 0;
    private BulletController bulletController;
    bool isPow = false;
    public override void InitInfor()
    {
        base.InitInfor();
        int level = Singleton<PlayerDataManager>.Instance.GetCurrentLevelSkillPassiveShip(id, 1);
        if (level > 0)
        {
            Dictionary<TypeSkillPassive, InfoPassiveSkill> dic = Singleton<GameManager>.Instance.dataLevelPlayer.dictSkillPassiveShip[(TypeAircraft)id];
            atkBonus = dic[TypeSkillPassive.UpgradeATK].indexStart + (level - 1) * dic[TypeSkillPassive.UpgradeATK].indexBonus;
        }
        // Runs even when the level is zero, in which case atkBonus is 0 and nothing changes.
        Damage += atkBonus;
        DamageBonus += atkBonus;
        bulletController = (BulletController)shipData.bulletController;
        SetAoe(aoe);
    }
    public override void SetAoe(int bulletNum)
    {
        bulletController.bullet.m_bulletNum = bulletNum;
    }
    public override void SoundShoot()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("shoot1");
    }
    public override void Shoot()
    {
        base.Shoot();
        if(parameterShip.isPow)
        {
            if(!isPow)
            {
                isPow = true;
                // Both changes are undone on leaving pow, so a bullet speed of 20 becomes 40 and
                // then returns to 20.
                bulletController.bullet.m_bulletSpeed *= 2;
                timeShot = timeShot / 2f;
            }
        }
        else
        {
            if(isPow)
            {
                isPow = false;
                bulletController.bullet.m_bulletSpeed = bulletController.bullet.m_bulletSpeed / 2f;
                timeShot = timeShot * 2f;
            }
        }
    }
    public override void SetMaxSkillPassiveModeTrial() // copy max skill passive  ( chi ap dung voi item )
    {
        base.SetMaxSkillPassiveModeTrial();
        // Removes the earlier bonus before adding the new one so the two do not stack. If maxLevel
        // / 2 is zero, atkBonus keeps its previous value and is added back, leaving the damage
        // unchanged.
        Damage -= atkBonus;
        DamageBonus -= atkBonus;
        Dictionary<TypeSkillPassive, InfoPassiveSkill> dic = Singleton<GameManager>.Instance.dataLevelPlayer.dictSkillPassiveShip[(TypeAircraft)id];
        
        int level = Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[id].maxLevel / 2;
        if (level > 0)
        {
            atkBonus = dic[TypeSkillPassive.UpgradeATK].indexStart + (level - 1) * dic[TypeSkillPassive.UpgradeATK].indexBonus;
        }
        Damage += atkBonus;
        DamageBonus += atkBonus;
    }
    public override void ActiveWing(bool isActive)//điều khiển lửa trong trạng thái buff
    {
        // Skins above zero handle their own particle effects and animation; the default skin uses
        // the base behavior.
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
    /// <summary>
    /// The first activation only enables the particle objects; later ones call Play, because Stop
    /// leaves the objects active. Deactivation stops the particles without disabling them.
    /// </summary>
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
