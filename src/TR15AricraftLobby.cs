/*
 * Lobby preview ship that combines bullets with two beam lasers according to the bullet level.
 * Level 1 fires bullets only and hides the lasers, and level 2 shows and updates the lasers only.
 * Any other level does both. RemoveBullet also hides both lasers.
 */
using UnityEngine;

public class TR15AricraftLobby : ShipLobby
{
    [SerializeField] private F3DBeam laser1;
    [SerializeField] private F3DBeam laser2;

    private int bulletnum;

    public override void InitInfor()
    {
        base.InitInfor();

        SetAoe(1);
    }

    public override void SetAoe(int bulletNum)
    {
        base.SetAoe(bulletNum);
        bulletnum = bulletNum;
    }

    public override void Shoot()
    {
        // The lasers are updated on every frame while they are shown, whereas base.Shoot fires
        // only when its timer passes timeShot.
        switch (bulletnum)
        {
            case 1:
                base.Shoot();
                laser1.SetActive(false);
                laser2.SetActive(false);
                break;

            case 2:
                UpdateLaser();
                break;

            default:
                base.Shoot();
                UpdateLaser();
                break;
        }

    }

    private void UpdateLaser()
    {
        laser1.SetActive(true);
        laser2.SetActive(true);
        laser1.UpdateLaser();
        laser2.UpdateLaser();
    }

    public override void RemoveBullet()
    {
        base.RemoveBullet();
        laser1.SetActive(false);
        laser2.SetActive(false);
    }
}
