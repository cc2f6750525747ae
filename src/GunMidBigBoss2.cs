/*
 * Runs the boss's central gun. On a timer and a percent roll it starts one of three attack
 * coroutines, and it blocks new attacks until that one ends. isShoting is mirrored into the boss's
 * isGunMidShooting. The laser attack also raises isGunMidShootingLaser, which GunRandomBoss2 reads
 * to hold fire. The attack choice depends on the boss's hp share, and death turns the lasers off
 * and clears both boss flags.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GunMidBigBoss2 : PartEnemy
{
    private MultiBulletController bullet;
    private BigBoss2 boss;

    private bool isShoting;
    private bool isFisrtState2;

    public List<GameObject> listLaserBoss;

    public float timeDelay;
    public override void InitPartEnemy(EnemyController enemy)
    {
        base.InitPartEnemy(enemy);
        // bulletController must be a MultiBulletController and the owner a BigBoss2 for these
        // casts.
        bullet = (MultiBulletController)bulletController;
        boss = (BigBoss2)enemy;

        isShoting = false;
        isFisrtState2 = true;
    }
    protected override void Shoot()
    {
        if (isShoting)
        {
            return;
        }

        // Time accumulates only between attacks. A failed roll still resets the timer, so
        // shootPercent 40 starts an attack on about 40% of timeShoot intervals.
        tmpTimeShot += Time.deltaTime;
        if (tmpTimeShot > timeShoot)
        {
            tmpTimeShot = 0f;
            if (UnityEngine.Random.Range(0, 100) < shootPercent)
            {
                RandomShoot();
                isShoting = true;
                boss.isGunMidShooting = isShoting;
            }
        }
    }
    public override void UpdateEnemy(Vector3 dir)
    {
        // No movement here; the gun only shoots, and only when isCheckEnemyShoot allows.
        if (isCheckEnemyShoot())
        {
            Shoot();
        }
    }
    protected override void Die()
    {
        // listLaserBoss needs at least four entries.
        for (int i = 0; i < 4; i++)
        {
            listLaserBoss[i].SetActive(false);
        }
        isShoting = false;
        boss.isGunMidShooting = isShoting;
        boss.isGunMidShootingLaser = false;
        base.Die();
    }

    private void RandomShoot()
    {
        int rd = UnityEngine.Random.Range(0, 100);
        // Example: hpMax 1000 puts the threshold at 720. Above it the split is 55% Shot1 and 45%
        // Shot2.
        if (boss.hp > boss.hpMax * 0.72f)
        {
            if (rd < 55)
            {
                StartCoroutine(Shot1());
            }
            else
            {
                StartCoroutine(Shot2());
            }
        }
        else
        {
            // The first pick below the threshold is the laser; after that the split is 35% laser,
            // 40% Shot1 and 25% Shot2.
            if (isFisrtState2)
            {
                isFisrtState2 = false;
                StartCoroutine(Shot3());
            }
            else
            {
                if (rd < 35)
                {
                    StartCoroutine(Shot3());
                }
                else if (rd < 75)
                {
                    StartCoroutine(Shot1());
                }
                else
                {
                    StartCoroutine(Shot2());
                }
            }
        }
    }

    // Shot rocket
    public IEnumerator Shot1()
    {
        // Lasts 3.2 s plus timeDelay before the gun can pick again.
        bullet.listWave[0].Shot();

        yield return new WaitForSeconds(0.2f);
        boss.SetAnimShotGunMid1();

        yield return new WaitForSeconds(timeDelay);
        bullet.listWave[1].Shot();

        yield return new WaitForSeconds(3f);
        isShoting = false;
        boss.isGunMidShooting = isShoting;
    }

    // Shot Central Gun
    public IEnumerator Shot2()
    {
        bullet.listWave[2].Shot();
        bullet.listWave[3].Shot();
        bullet.listWave[4].Shot();
        bullet.listWave[5].Shot();

        yield return new WaitForSeconds(1.5f);
        boss.SetAnimShotGunMid2();

        // Eleven volleys of waves 2 to 5 in all, 1.5 s apart, about 16.5 s.
        for (int i = 0; i < 10; i++)
        {
            bullet.listWave[2].Shot();
            bullet.listWave[3].Shot();
            bullet.listWave[4].Shot();
            bullet.listWave[5].Shot();
            yield return new WaitForSeconds(1.5f);
        }
        isShoting = false;
        boss.isGunMidShooting = isShoting;
    }

    // Shot Laser
    public IEnumerator Shot3()
    {
        // Set before the lasers show, so GunRandomBoss2 stops firing at once; it stays set for 16
        // s.
        boss.isGunMidShootingLaser = true;
        for (int i = 0; i < 4; i++)
        {
            listLaserBoss[i].SetActive(true);
        }

        yield return new WaitForSeconds(3f);
        boss.SetAnimShotGunMid3();

        yield return new WaitForSeconds(13f);
        for (int i = 0; i < 4; i++)
        {
            listLaserBoss[i].SetActive(false);
        }
        isShoting = false;
        boss.isGunMidShooting = isShoting;
        boss.isGunMidShootingLaser = false;
    }
}
