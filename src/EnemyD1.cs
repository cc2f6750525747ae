/*
 * Path-following enemy that fires one of two bullet waves at random intervals. InitInfor picks the
 * interval and the wave once per spawn. PoolBullet pre-creates pools for both waves, and Shoot
 * fires the chosen wave when the timer and chance roll allow.
 */
using System;
using UnityEngine;
using SkyForce;

public class EnemyD1 : EnemyMoveFollowPath
{
    public TypeWaveBullet waveBulletType;
    public MultiBulletController bulletController;

    private float tmpTimePerShot = 0;
    private float timePerShot;
    private int typeBullet;

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        bulletController.InitBullet(this, false);
        timePerShot = UnityEngine.Random.Range(1.5f, 2.5f);
        tmpTimePerShot = 0;
        // 0 or 1, selecting listWave[0] or listWave[1] for this spawn.
        typeBullet = UnityEngine.Random.Range(0, 2);
    }

    public override void PoolBullet()
    {
        UbhObjectPool.instance.CreatePool(bulletController.listWave[0].m_bulletPrefab, 1);
        UbhObjectPool.instance.CreatePool(bulletController.listWave[1].m_bulletPrefab, 1);
    }

    public override void FXExploision()
    {
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
    }


    /// <summary>
    /// Each time the timer passes timePerShot, it restarts and the wave fires with shootPercent
    /// chance. With 40, a roll of 0 to 39 out of 0 to 99 fires.
    /// </summary>
    protected override void Shoot()
    {
        base.Shoot();
        tmpTimePerShot += Time.deltaTime;
        if (tmpTimePerShot > timePerShot)
        {
            tmpTimePerShot = 0;
            if (UnityEngine.Random.Range(0, 100) < shootPercent)
            {
                bulletController.listWave[typeBullet].Shot();
            }
        }
    }
}
