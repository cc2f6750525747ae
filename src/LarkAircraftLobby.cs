/*
 * Lobby preview for ship id 1. InitInfor picks the skin object from listDataShip by the saved skin
 * and binds its single BulletController. SetAoe keeps the bullet count in _aoe so that
 * UpdateInfoShip can write it into the new skin's bullet after a skin change.
 */
using UnityEngine;

public class LarkAircraftLobby : ShipLobby
{
    public AnimationShipLobby[] listDataShip;
    private BulletController bulletController;
    private int skinCurent;
    private int id;
    private int _aoe;

    public override void InitInfor()
    {
        id = 1;

        skinCurent = Singleton<PlayerDataManager>.Instance.GetSkinShip(id);
        // infoShip must be set before base.InitInfor, which initialises its bullet controller and
        // animation.
        infoShip = listDataShip[skinCurent];
        infoShip.gameObject.SetActive(true);

        base.InitInfor();

        bulletController = (BulletController)(infoShip.baseBulletController);
        SetAoe(1);
    }

    public override void SetAoe(int bulletNum)
    {
        _aoe = bulletNum;
        bulletController.bullet.m_bulletNum = bulletNum;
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

        bulletController = (BulletController)infoShip.baseBulletController;
        // Writes the remembered count into the bullet of the controller that was just rebound.
        SetAoe(_aoe);
    }
}
