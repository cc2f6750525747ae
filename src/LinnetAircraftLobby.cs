/*
 * Lobby preview for ship id 0 that switches between normal volleys and a special wave once the
 * Skill_0 passive has a level. Shoot adds frame time and hands it to ShootBase or ShootSpecial,
 * depending on isBulletSpecial. After each base volley the flag turns on if the passive level is
 * above zero, and each special shot turns it off. With the passive, shots therefore go base,
 * special, base. SetAoe stores the bullet level and sets the special wave's (listWave[3]) count
 * and angle spread from the passive bonus. UpdateInfoShip rebinds the controller and special wave
 * when the skin changes.
 */
using System.Collections.Generic;
using UnityEngine;
using SkyForce;

public class LinnetAircraftLobby : ShipLobby
{
    public AnimationShipLobby[] listDataShip;
    private bool isBulletSpecial;
    private WaveShip2_Special waveSpecial;
    private int levelPassiveSkill;
    private float aoeBonus;
    private MultiBulletController multiBulletController;
    private int id;
    private int _aoe;
    private Dictionary<TypeSkillPassive, InfoPassiveSkill> listInfoPassiveSkill;

    private int skinCurent;

    public override void InitInfor()
    {
        id = 0;

        skinCurent = Singleton<PlayerDataManager>.Instance.GetSkinShip(id);

        infoShip = listDataShip[skinCurent];
        infoShip.gameObject.SetActive(true);

        base.InitInfor();
        isBulletSpecial = false;

        // listWave[3] must be a WaveShip2_Special, and it has to be bound before SetAoe, which
        // writes to it.
        multiBulletController = (MultiBulletController)(infoShip.baseBulletController);
        waveSpecial = (WaveShip2_Special)multiBulletController.listWave[3];

        SetAoe(1);
    }

    public override void SetAoe(int bulletNum)
    {
        _aoe = bulletNum;
        levelPassiveSkill = Singleton<PlayerDataManager>.Instance.GetCurrentLevelSkillPassiveShip(id, (int)TypeSkillPassive.Skill_0);
        // aoeBonus is the start value plus (level − 1) times the per-level bonus. For example,
        // start 10, bonus 2 and level 3 give 14, and the angle becomes 14 / 5 = 2.8. At level 0,
        // aoeBonus keeps its earlier value, which is zero before any level has been seen.
        if (levelPassiveSkill > 0)
        {
            listInfoPassiveSkill = Singleton<GameManager>.Instance.dataLevelPlayer.dictSkillPassiveShip[(TypeAircraft)id];
            aoeBonus = listInfoPassiveSkill[TypeSkillPassive.Skill_0].indexStart + (levelPassiveSkill - 1) * listInfoPassiveSkill[TypeSkillPassive.Skill_0].indexBonus;
        }

        waveSpecial.m_betweenAngle = aoeBonus / 5;
        waveSpecial.m_bulletNum = bulletNum;
    }

    public override void Shoot()
    {
        tmpTimeShot += Time.deltaTime;
        // Time is added before the branch, so both shot kinds share one accumulator and the same
        // timeShot interval.
        if (isBulletSpecial) 
        {
            ShootSpecial();
        }
        else
        {
            ShootBase();
        }
        
    }

    private void ShootBase()
    {
        if (tmpTimeShot > timeShot)
        {
            Singleton<SoundManager>.Instance.PlayFxSound("shoot");
            tmpTimeShot = 0;
            // Level 1 fires wave 0, level 2 wave 1, level 3 waves 0 and 1, and level 4 waves 1 and
            // 2. Any other value, including 0 and anything from 5 up, fires waves 0, 1 and 2.
            switch (_aoe)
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
            // This uses the passive level read by the most recent SetAoe, so special shots start
            // only after SetAoe has seen a level above zero.
            if (levelPassiveSkill > 0)
            {
                isBulletSpecial = true;
            }
        }
    }

    private void ShootSpecial()
    {
        if (tmpTimeShot > timeShot)
        {
            Singleton<SoundManager>.Instance.PlayFxSound("shoot");
            tmpTimeShot = 0;
            multiBulletController.listWave[3].Shot();
            isBulletSpecial = false;
        }
    }

    public override void UpdateInfoShip()
    {
        base.UpdateInfoShip();

        int skin = Singleton<PlayerDataManager>.Instance.GetSkinShip(id);

        if (skin == skinCurent)
        {
            return;
        }

        skinCurent = skin;
        infoShip = listDataShip[skinCurent];
        for (int i = 0; i < listDataShip.Length; i++)
        {
            listDataShip[i].gameObject.SetActive(false);
        }
        infoShip.gameObject.SetActive(true);
        infoShip.baseBulletController.InitBullet(this, true);
        infoShip.UpdateAnim();

        multiBulletController = (MultiBulletController)infoShip.baseBulletController;
        // The special wave is bound again because the new skin has its own controller, and SetAoe
        // writes to this wave.
        waveSpecial = (WaveShip2_Special)multiBulletController.listWave[3];
        SetAoe(_aoe);
    }
}
