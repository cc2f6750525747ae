/*
 * Lobby preview for a ship driven by a MultiBulletController whose first two waves are
 * WaveShipPH90. InitInfor binds both waves, sets five bullets for each and reads the second bullet
 * state's duration from the skill data. SetSpeed switches both waves between a fast, narrow
 * pattern with no delay and a slower, wider one with a small random delay.
 */
using UnityEngine;

public class PH90AircraftLobby : ShipLobby
{
    private MultiBulletController bulletController;
    public SkillPassivePH90 skillPassivePH90;

    private WaveShipPH90 wave1;
    private WaveShipPH90 wave2;

    private float timeCoutDown_State_Bullet2;
    private float duration_State_Bullet2;

    private float tmpTimeChangeStatusBullet;
    private bool isChangeStatusBullet;

    public override void InitInfor()
    {
        base.InitInfor();
        bulletController = (MultiBulletController)infoShip.baseBulletController;

        // Both casts require listWave 0 and 1 to be WaveShipPH90. They must run before SetAoe,
        // which writes to both waves.
        wave1 = (WaveShipPH90)bulletController.listWave[0];
        wave2 = (WaveShipPH90)bulletController.listWave[1];

        SetAoe(5);

        duration_State_Bullet2 = Singleton<GameManager>.Instance.dataSkillPH90.duration_State_Bullet2;
    }

    public override void SetAoe(int bulletNum)
    {
        wave1.m_bulletNum = bulletNum;
        wave2.m_bulletNum = bulletNum;
    }

    private void SetSpeed(bool isMax)
    {
        // Both waves always get the same values. With isMax, speed is 25 to 30, range is 10 and
        // there is no delay. Otherwise speed is 15 to 20, range is 20 and the delay ceiling is
        // 0.01.
        if (isMax)
        {
            wave1.m_randomSpeedMin = 25;
            wave1.m_randomSpeedMax = 30;
            wave1.m_randomDelayMax = 0;
            wave1.m_randomRangeSize = 10;


            wave2.m_randomSpeedMin = 25;
            wave2.m_randomSpeedMax = 30;
            wave2.m_randomDelayMax = 0;
            wave2.m_randomRangeSize = 10;
        }
        else
        {
            wave1.m_randomSpeedMin = 15;
            wave1.m_randomSpeedMax = 20;
            wave1.m_randomDelayMax = 0.01f;
            wave1.m_randomRangeSize = 20;


            wave2.m_randomSpeedMin = 15;
            wave2.m_randomSpeedMax = 20;
            wave2.m_randomDelayMax = 0.01f;
            wave2.m_randomRangeSize = 20;
        }
    }
}
