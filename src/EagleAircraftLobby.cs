/*
 * Sets up the lobby preview for ship id 3, which has one BulletController and two side rocket
 * waves. SetAoe writes the bullet count into the main bullet. When the passive Skill_3 has a
 * level, SetAoe also sets how many rockets each side wave fires. ActiveSkill fires both waves
 * whenever its timer passes three seconds.
 */
using UnityEngine;
using SkyForce;

public class EagleAircraftLobby : ShipLobby
{
    private BulletController bulletController;
    private int levelPassiveSkill;
    private int numRocket = 2;
    private int id;
    public WaveSkillShip4 waveL;
    public WaveSkillShip4 waveR;
    private float tmpTimeActiveSkill;
    private float timeCoundownActiveSkill = 3f;

    public override void InitInfor()
    {
        base.InitInfor();
        id = 3;

        bulletController = (BulletController)infoShip.baseBulletController;

        waveL.Init(this,true);
        waveR.Init(this, true);

        SetAoe(1);
    }

    public override void SetAoe(int bulletNum)
    {
        bulletController.bullet.m_bulletNum = bulletNum;

        levelPassiveSkill = Singleton<PlayerDataManager>.Instance.GetCurrentLevelSkillPassiveShip(id,(int)TypeSkillPassive.Skill_3);

        // Levels 1 to 4 give one rocket, 5 to 9 give two, and 10 or more give three, so level 7
        // gives two. At level 0 the waves keep the count they already have.
        if (levelPassiveSkill > 0)
        {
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
        }
    }

   


    private void ActiveSkill()
    {
        tmpTimeActiveSkill += Time.deltaTime;
        if (tmpTimeActiveSkill > timeCoundownActiveSkill)
        {
            // The timer is reset to zero rather than reduced by the period, so any overshoot is
            // dropped and shots come slightly more than three seconds apart.
            tmpTimeActiveSkill = 0;
            waveL.Shot();
            waveR.Shot();
        }
    }
}
