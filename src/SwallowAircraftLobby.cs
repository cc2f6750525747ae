/*
 * Lobby preview for ship id 2, driven by two independent timers: wave 0 fires every timeShot and
 * wave 1 every second. SetAoe writes the bullet count into each wave of the controller and keeps
 * it in _aoe. The skin object is picked from listDataShip by the saved skin. UpdateInfoShip swaps
 * the skin, rebinds the controller and reapplies the count when the saved skin changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class SwallowAircraftLobby : ShipLobby
{
    public AnimationShipLobby[] listDataShip;
    private int skinCurent;
    private int id;
    public List<Transform> listPosShot;
    private float rangeAoeBonus;
    private MultiBulletController multiBulletController;

    private float tmpTimeShotSpecial;
    private float timeShotSpecial = 1f;

    private int _aoe;

    public override void InitInfor()
    {
        id = 2;

        skinCurent = Singleton<PlayerDataManager>.Instance.GetSkinShip(id);
        infoShip = listDataShip[skinCurent];
        infoShip.gameObject.SetActive(true);

        base.InitInfor();
        
        multiBulletController = (MultiBulletController)infoShip.baseBulletController;

        SetAoe(1);
    }

    public override void SetAoe(int bulletNum)
    {
        _aoe = bulletNum;
        // The loop reads multiBulletController, so that controller has to be bound first;
        // InitInfor binds it before its first SetAoe call.
        for (int i = 0; i < multiBulletController.listWave.Count; i++)
        {
            multiBulletController.listWave[i].m_bulletNum = bulletNum;
        }
    }

    public override void Shoot()
    {

        // Each shot type uses its own accumulator, so neither rate affects the other. With the
        // default 0.2-second timeShot, wave 0 fires about five times for each wave 1 shot.
        ShootBase();
        ShootSpecial();
    }

    private void ShootBase()
    {
        tmpTimeShot += Time.deltaTime;
        if (tmpTimeShot > timeShot)
        {
            multiBulletController.listWave[0].Shot();
            tmpTimeShot = 0;
        }
    }

    private void ShootSpecial()
    {
        tmpTimeShotSpecial += Time.deltaTime;
        if (tmpTimeShotSpecial > timeShotSpecial)
        {
            multiBulletController.listWave[1].Shot();
            tmpTimeShotSpecial = 0;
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
        // Writes the stored count into every wave of the newly bound controller.
        SetAoe(_aoe);


    }
}
