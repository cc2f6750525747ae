/*
 * Base class for the lobby preview ships. InitInfor initialises infoShip's bullet controller with
 * this ship, then its animation. Shoot fires that controller whenever gathered frame time passes
 * timeShot, which is 0.2 seconds unless a subclass changes it. Movement, sound, shoot effects and
 * the virtual hooks do nothing here.
 */
using UnityEngine;

public class ShipLobby : BaseShip
{
    public AnimationShipLobby infoShip;
    protected float tmpTimeShot;
    protected float timeShot = 0.2f;

    public override void InitInfor()
    {
        base.InitInfor();
        // infoShip must already be set by the time this runs; subclasses with skins assign it
        // before calling base.InitInfor.
        infoShip.baseBulletController.InitBullet(this, true);
        infoShip.InitAnim();
    }

    public override void ActiveFxShoot(bool isActive)
    {
    }

    public virtual void SetAoe(int bulletNum)
    {
    }

    public override void Shoot()
    {
        tmpTimeShot += Time.deltaTime;
        if (tmpTimeShot > timeShot)
        {
            tmpTimeShot = 0;
            infoShip.baseBulletController.Shoot();
        }
    }

    public override void SoundShoot()
    {
    }

    public override void Move(Vector3 direction)
    {
    }

    public virtual void RemoveBullet()
    {
    }

    public virtual void UpdateInfoShip()
    {
    }
}
