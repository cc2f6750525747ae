/*
 * Drives a lobby preview ship whose skin object is picked from listDataShip by the player's saved
 * skin for ship id 6, firing through a MultiBulletController. SetAoe records the bullet level, and
 * ProcessShot maps that level to the wave indexes to fire each time 0.15 seconds have built up.
 * UpdateInfoShip swaps the shown skin when the saved skin changes, rebinds the controller and runs
 * SetAoe again with the stored level.
 */
using UnityEngine;

public class DarkBatAricraftLobby : ShipLobby
{
    public AnimationShipLobby[] listDataShip;
    private MultiBulletController bulletController;
    private int aoe;
   
    private int id;
    private int skinCurent;

    public override void InitInfor()
    {
        id = 6;

        skinCurent = Singleton<PlayerDataManager>.Instance.GetSkinShip(id);

        // The saved skin index must be a valid index into listDataShip, and infoShip has to be set
        // here because base.InitInfor initialises infoShip's bullet controller.
        infoShip = listDataShip[skinCurent];
        infoShip.gameObject.SetActive(true);

        base.InitInfor();
        bulletController = (MultiBulletController)infoShip.baseBulletController;
        SetAoe(1);

        timeShot = 0.15f;
    }

    public override void Shoot()
    {
        tmpTimeShot += Time.deltaTime;
        if (tmpTimeShot > timeShot)
        {
            ProcessShot();
            tmpTimeShot = 0;
        }
    }

    public override void SetAoe(int bulletNum)
    {
        base.SetAoe(bulletNum);
        aoe = bulletNum;
    }

    private void ProcessShot()
    {
        // Only levels 2 to 5 fire anything; level 1 and every other value fall to default and fire
        // nothing. For example, level 3 fires waves 0 and 2, and level 5 fires waves 3, 4 and 5.
        switch (aoe)
        {
            case 2:
                bulletController.Shoot(0);
                break;

            case 3:
                bulletController.Shoot(0);
                bulletController.Shoot(2);
                break;

            case 4:
                bulletController.Shoot(0);
                bulletController.Shoot(1);
                break;

            case 5:
                bulletController.Shoot(3);
                bulletController.Shoot(4);
                bulletController.Shoot(5);
                break;

            default:
                break;
        }
    }

    public override void UpdateInfoShip()
    {
        base.UpdateInfoShip();

        int skin = Singleton<PlayerDataManager>.Instance.GetSkinShip(id);

        // An unchanged skin returns early, so the current object, controller and level stay as
        // they are.
        if (skin == skinCurent)
        {
            return;
        }

        skinCurent = skin;
        infoShip = listDataShip[skinCurent];
        // All skin objects are hidden first so that only the newly chosen one is active
        // afterwards.
        for (int i = 0; i < listDataShip.Length; i++)
        {
            listDataShip[i].gameObject.SetActive(false);
        }
        infoShip.gameObject.SetActive(true);
        infoShip.baseBulletController.InitBullet(this, true);
        infoShip.UpdateAnim();

        bulletController = (MultiBulletController)infoShip.baseBulletController;
        SetAoe(aoe);
    }
}
