/*
 * Lobby ship with movement, shoot effects and shoot sound left empty; each Shoot call adds the
 * frame time and fires the bullet controller once the countdown passes.
 */
using UnityEngine;

public class AELobby : BaseShip
{
    public BaseBulletController baseBulletController;
    protected float tmpTimeShot;
    [SerializeField] protected float timeShotCountdown = 1f;

    public override void InitInfor()
    {
        base.InitInfor();
        baseBulletController.InitBullet(this, true);
    }

    public override void ActiveFxShoot(bool isActive)
    { }
    public override void SoundShoot()
    { }
    public override void Move(Vector3 direction) { }
    public override void Shoot()
    {
        tmpTimeShot += Time.deltaTime;
        // The check is strictly greater, so a timer of exactly timeShotCountdown waits one more
        // frame, and any time past the countdown is dropped by the reset to zero.
        if (tmpTimeShot > timeShotCountdown)
        {
            baseBulletController.Shoot();
            tmpTimeShot = 0f;
        }
    }
}
