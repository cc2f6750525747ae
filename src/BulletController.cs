/*
 * Passes init and fire calls to one UbhBaseShot. The indexed Shoot does nothing.
 */
using UnityEngine;

public class BulletController : BaseBulletController {
    public UbhBaseShot bullet;

    public override void InitBullet(Object character, bool isLobby = false)
    {
        bullet.Init(character, isLobby);    
    }

    public override void Shoot()
    {
        bullet.Shot();
    }

    public override void Shoot(int index)
    {
    }
}
