/*
 * Lobby preview ship that fires every 0.5 seconds through the inherited Shoot. SetAoe sets the
 * bullet count of wave 0 only.
 */
using UnityEngine;

public class HawkLobby : ShipLobby
{
    private MultiBulletController bulletController;

    public override void InitInfor()
    {
        base.InitInfor();
        bulletController = (MultiBulletController)infoShip.baseBulletController;
        SetAoe(1);

        timeShot = 0.5f;
    }

    public override void SetAoe(int bulletNum)
    {
        bulletController.listWave[0].m_bulletNum = bulletNum;
    }

}
