/*
 * A spinning tower. Its band opens at 95% of screen height and closes only below the screen.
 * Inside the band, Shoot turns the body every frame, and every timePerShoting seconds it aims the
 * straight wave from its first muzzle and fires. ShootHandle repeats fire every timePerShot up to
 * avl shots, then triggers StopShoot.
 */
using UnityEngine;
using Spine.Unity;
using DG.Tweening;

public class EnemyUsung : EnemyBigBoss7Door2r5
{
    WaveBulletStraightEnemy2 waveBulletStraightEnemy2;
    [SerializeField] MultiBulletController mutiBullet;
    float angleRotation;
    public float speedRotation = 100f;

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        waveBulletStraightEnemy2 = mutiBullet.listWave[0] as WaveBulletStraightEnemy2;
        angleRotation = 0f;
        waveBulletStraightEnemy2.m_bulletSpeed = speedBullet;
    }

    protected override void SetUpPosAreaShoot()
    {
        posCanShoot = Camera.main.ScreenToWorldPoint(new Vector2(0f, 0.95f * Screen.height));
        // A y of −1 pixel is below the bottom edge, so the band stays open until the enemy has
        // left the screen.
        posEndShoot = Camera.main.ScreenToWorldPoint(new Vector2(0f, -1f));
    }

    protected override void Shoot()
    {
        if (!isInAreaShoot)
            return;
        if (!IsDoorAttack())
            return;
        if (isDie)
            return;
        // The spin runs every frame in the band, apart from the fire timer.
        transformEnemy.transform.Rotate(new Vector3(0f, 0f, 1f) * speedRotation * Time.deltaTime);
        tmpTimePerShot += Time.deltaTime;
        if (tmpTimePerShot >= timePerShoting)
        {
            tmpTimePerShot = 0f;
            angleRotation += 20f;
            animator.SetTrigger("Shoot");

            // The aim is built from a 100-unit distance, the direction from the enemy's centre
            // through the muzzle, and the muzzle position. As the body spins, each shot therefore
            // points outward from the centre.
            waveBulletStraightEnemy2.posShoot = Helper.GetPointDistanceFromObject(100f, (waveBulletStraightEnemy2.pos[0].position - transform.position).normalized, waveBulletStraightEnemy2.pos[0].position);
            bulletController.Shoot();
        }
    }

    protected override void ShootHandle(int turn)
    {
        if (isDie)
            return;
        if (turn >= avl || !isCheckEnemyShoot())
        {
            isShotting = false;
            animator.SetTrigger("StopShoot");
            return;
        }
        // turn rises before each shot, so a run fires avl shots. With avl 3, turns 0, 1 and 2 fire
        // and turn 3 stops.
        turn++;
        bulletController.Shoot();
        
        Helper.StartActionNotUseCorutines(() =>
        {
            ShootHandle(turn);
        }, timePerShot);
    }
}
