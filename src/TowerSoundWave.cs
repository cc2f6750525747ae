/*
 * Sound-wave tower whose band runs only from 30% down to 20% of screen height. Before each shot in
 * a burst, it moves the wave bullet's spawn point to the bullet controller's current position.
 */
using UnityEngine;

public class TowerSoundWave : EnemyBigBoss7Door2r5
{
    WaveBulletTowerS1 waveBullet;

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        // Both casts need the controller to be a BulletController holding a WaveBulletTowerS1;
        // otherwise waveBullet is null.
        BulletController b = bulletController as BulletController;
        waveBullet = b.bullet as WaveBulletTowerS1;
    }

    protected override void SetUpPosAreaShoot()
    {
        posCanShoot = Camera.main.ScreenToWorldPoint(new Vector2(0f, 0.3f * Screen.height));
        posEndShoot = Camera.main.ScreenToWorldPoint(new Vector2(0f, 0.2f * Screen.height));
    }

    protected override void ShootHandle(int turn)
    {
        if (!isInAreaShoot)
            return;
        if (isDie)
            return;
        if (turn >= avl || !isCheckEnemyShoot())
        {
            isShotting = false;
            return;
        }
        turn++;
        waveBullet.posSpawn = bulletController.transform.position;
        bulletController.Shoot();
        Helper.StartActionNotUseCorutines(()
            => { ShootHandle(turn); }
            , timePerShot);
    }
}
