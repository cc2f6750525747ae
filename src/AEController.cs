/*
 * Drives a side attachment for a ship. InitAE binds it to the ship's left or right anchor and sets
 * its level and damage, Update glides it toward that anchor, and Shoot fires its bullet controller
 * on a countdown.
 */
using SkyForce;
using UnityEngine;

public class AEController : BaseShip
{
    public bool isAELeft { get; set; }

    public BaseBulletController bulletController;
    [SerializeField] private TypeWaveBullet bulletType;
    private Transform transTarget;

    private ShipController shipController;

    [SerializeField] protected float timeShotCountdown = 1f;
    private float tmpTimeShot;

    public void InitAE(ShipController _shipController, bool isLeft)
    {
        InitInfor();
        shipController = _shipController;
        transTarget = isLeft ? shipController.shipData.transPosAELeft : shipController.shipData.transPosAERight;

        int id = isLeft ? Singleton<GameManager>.Instance.profileUser.GetCurrentAELeftSelect() : Singleton<GameManager>.Instance.profileUser.GetCurrentAERightSelect();
        // A stored level of zero or less counts as level 1; e.g. atkStart 10, atkUP 2 and level 3
        // give 10 + 2 * 2 = 14.
        CurrentLevel = Singleton<PlayerDataManager>.Instance.GetCurrentLevelAE(id) > 0 ? Singleton<PlayerDataManager>.Instance.GetCurrentLevelAE(id) : 1;

        Damage = Singleton<GameManager>.Instance.listAEData.aeData[id].atkStart + (CurrentLevel - 1) * Singleton<GameManager>.Instance.listAEData.aeData[id].atkUP;

        this.isAELeft = isLeft;
        bulletController.InitBullet(this);
    }

    public override void InitInfor()
    {
        base.InitInfor();
    }

    public override void ActiveFxShoot(bool isActive)
    {
    }

    public override void SoundShoot()
    {
    }

    private void Update()
    {
        // transTarget is set only in InitAE, so InitAE must run before the first Update.
        Move(transTarget.position);
    }

    public override void Move(Vector3 direction)
    {
        // Each frame closes a fixed fraction of the remaining gap, and the argument is a target
        // position rather than a direction.
        transform.position = Vector3.Lerp(transform.position, direction, Singleton<GameManager>.Instance.dataPlayer.speedFllowAir);
    }

    public override void Shoot()
    {
        tmpTimeShot += Time.deltaTime;
        // Resetting the timer to zero drops any overshoot, so shots come slightly less often than
        // once per countdown.
        if (tmpTimeShot > timeShotCountdown)
        {
            bulletController.Shoot();
            tmpTimeShot = 0f;
        }
    }
}
