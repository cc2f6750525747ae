/*
 * Straight-moving turret enemy that alternates between aiming and firing. While aiming, Shoot
 * turns transformEnemy toward the player ship each frame and, every timeShoot seconds, rolls
 * shootPercent to fire. A successful shot snaps the turret to the aim angle and starts a firing
 * phase of timePerShoting seconds, after which aiming resumes. On death it swaps its gun for a
 * broken object, disables its colliders and stays in the scene.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using SkyForce;

public class EnemyE2 : EnemyMoveStraight
{
    public TypeWaveBullet waveBulletType;
    public BaseBulletController bulletController;
    public Transform transformEnemy;

    protected float tmpTimePerShot = 0;
    [SerializeField]
    protected float timePerShot;

    [SerializeField]
    protected float timePerShoting = 1;
    [SerializeField]
    private GameObject objGun;
    [SerializeField]
    private GameObject objBreak;

    public BoxCollider2D box;
    private float xTarget;
    private float yTarget;
    protected float angle;
    protected bool isShotting = false;


    private WaveBulletEnemyBase1 bullet;
    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        bulletController.InitBullet(this, false);

        tmpTimePerShot = 0;
        isShotting = false;

        objBreak.SetActive(false);
        objGun.SetActive(true);
        box.enabled = true;
        col.gameObject.SetActive(true);

        // Only E1_Tower has its bullet cast here, so that Shoot can set the wave angle.
        if (typeEnemy == TypeEnemy.E1_Tower)
        {
            BulletController temp = (BulletController)bulletController;
            bullet = (WaveBulletEnemyBase1)temp.bullet;
        }
    }

    public override void PoolBullet()
    {
        if (typeEnemy == TypeEnemy.E1_Tower)
        {
            BulletController temp = (BulletController)bulletController;
            UbhObjectPool.instance.CreatePool(temp.bullet.m_bulletPrefab, 1);
        }
    }

    protected override void Shoot()
    {
        if (isDie)
        {
            return;
        }
        tmpTimePerShot += Time.deltaTime;
        if (isShotting)
        {
            if (tmpTimePerShot > timePerShoting)
            {
                tmpTimePerShot = 0;
                isShotting = false;
            }
        }
        else
        {
            base.Shoot();
            RotationToShip();
            if (tmpTimePerShot > timeShoot)
            {
                tmpTimePerShot = 0;
                // A failed roll restarts the timer without leaving the aiming phase.
                if (UnityEngine.Random.Range(0, 100) < shootPercent)
                {
                    if (typeEnemy == TypeEnemy.E1_Tower)
                    {
                        // The bullet angle is the turret angle plus half a turn: with the ship
                        // straight below, angle 0 gives 180.
                        bullet.m_angle = 180 + angle;
                    }
                    bulletController.Shoot();
                    isShotting = true;
                    transformEnemy.SetEulerAnglesZ(angle);
                }

            }
        }
    }

    protected override void Move(Vector3 dir)
    {
        base.Move(dir);
    }


    /// <summary>
    /// The angle to the ship is Atan2 in degrees plus 90. With the ship directly below (x 0, y -5),
    /// that gives -90 + 90 = 0. Slerp by deltaTime times 5 eases the turret toward that angle
    /// instead of snapping.
    /// </summary>
    protected void RotationToShip()
    {
        xTarget = Singleton<GameController>.Instance.shipController.transform.position.x - transform.position.x;
        yTarget = Singleton<GameController>.Instance.shipController.transform.position.y - transform.position.y;
        angle = Mathf.Atan2(yTarget, xTarget) * Mathf.Rad2Deg + 90;

        Quaternion rotate = Quaternion.AngleAxis(angle, Vector3.forward);
        transformEnemy.localRotation = Quaternion.Slerp(transformEnemy.rotation, rotate, Time.deltaTime * 5f);

    }

    /// <summary>
    /// Keeps the base rewards and kill mission but does not call RemoveEnemy, so the wreck stays
    /// visible.
    /// </summary>
    protected override void Die()
    {
        objGun.SetActive(false);
        objBreak.SetActive(true);
        box.enabled = false;
        col.gameObject.SetActive(false);
        g_Hp.SetActive(false);
        isDie = true;

        PlaySoundDestroy();

        //add score
        Singleton<GameController>.Instance.uiController.topUIPanel.ShowScore(score);

        //add coin
        Singleton<GameController>.Instance.AddCoin(coin);

        if (!isSpawnByEnemy)
        {
            //xét điều kiện mission all enemy
            Singleton<GameController>.Instance.data.numEnemyDie++;
            Singleton<GameController>.Instance.uiController.uiMissionIngame.ShowMission(TypeUIMission.Kill_All_Enemy, Singleton<GameController>.Instance.data.numEnemyDie);
        }

    }

    public override void FXExploision()
    {
        //camera rung
        EventManager.Instance.Raise(new EventShakingCamera());

        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, TypeEffectExploision.EffectE_xploision_Enemy_Water3);
    }
}
