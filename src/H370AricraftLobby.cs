/*
 * Lobby preview ship that pushes the AOE bullet count into its BulletController. InitInfor must
 * run first to fetch the controller.
 */
using UnityEngine;

public class H370AricraftLobby : ShipLobby
{
    private BulletController bulletController;

    public override void InitInfor()
    {
        base.InitInfor();
        // The as-cast yields null when the base controller is some other type.
        bulletController = infoShip.baseBulletController as BulletController;
    }

    public override void SetAoe(int bulletNum)
    {
        base.SetAoe(bulletNum);
        bulletController.bullet.m_bulletNum = bulletNum;
    }

    public override void Shoot()
    {
        base.Shoot();
    }

    public override void RemoveBullet()
    {
        base.RemoveBullet();
    }
}
