/*
 * Base for lobby ships that fire their bullet controller on a fixed countdown, with movement,
 * shoot effects and sound left empty. Subclasses change the firing rhythm by overriding Shoot.
 */
using UnityEngine;

public class SELobby : BaseShip
{
    public BaseBulletController baseBulletController;
    protected float tmpTimeShot;
    [SerializeField] protected float timeShotCountdown = 1f;

    public override void ActiveFxShoot(bool isActive)
    {}
    public override void SoundShoot()
    {}

    public override void InitInfor()
    {
        base.InitInfor();
        // The null check lets a subclass without a bullet controller initialize; such a class must
        // override Shoot, which uses it unchecked.
        if(baseBulletController != null)
            baseBulletController.InitBullet(this, true);
    }
    public override void Move(Vector3 direction)
    {}

    public override void Shoot()
    {
        tmpTimeShot += Time.deltaTime;
        if(tmpTimeShot > timeShotCountdown)
        {
            baseBulletController.Shoot();
            tmpTimeShot = 0;
        }
    }

    /// <summary>
    /// Does nothing here; ButterflyLobby overrides it to hide its bullet object.
    /// </summary>
    public virtual void DisableBullet()
    { }
}
