/*
 * Drives one of the two helicopters that make up a MiniBossHelicopter. InitData copies attack,
 * health and speed from the boss and binds the bullet controller. Prepare caches the wave emitters
 * and flies the helicopter into place, and it must run before any gun method. Each gun pattern
 * sets an animator trigger, then aims and fires one or more cached waves. At zero health the
 * helicopter reports to the boss through CheckDie.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using System.Collections;
using UnityEngine;

public class EnemyHelicopter : EnemyController
{
    public Animator animatorController;//component animator controller

    public MultiBulletController bulletController;// spawn bullet

    public Transform tranBullet4;//ref tranBullet4

    public Transform shadow;

    public Collider2D box;

    private const string strAnimGunStart = "IsStart"; //trigger start

    private const string strAnimGun1Shot = "IsGun1Shot";//trigger gun1

    private const string strAnimGun23Shot = "IsGun2Shot";//trigger gun2,gun3

    private const string strAnimGun4Shot = "IsGun4Shot";//trigger gun4

    private const string strAnimIdle = "IsIdle";//trigger idle

    public bool isShot;// true if active shot bullet

    private UbhWavingNwayShot bulelt1; //ref waveData bullet1

    private WaveBulletEnemyBase1 bulelt2;//ref waveData bullet2

    private WaveBulletEnemyBase1 bulelt3;//ref waveData bullet3

    private UbhSinWaveBulletNwayShot bulelt4;//ref waveData bullet4

    private UbhSinWaveBulletNwayShot bulelt5;//ref waveData bullet5

    private MiniBossHelicopter miniboss;

    /// <summary>
    /// Resets the helicopter for a new fight: it clears the death flag, refills and hides the
    /// health bar, and takes atk, hpMax and moveSpeed from the boss, so each helicopter starts with
    /// the boss's full health as its own.
    /// </summary>
    public void InitData(MiniBossHelicopter enemy)
    {
        //load default data start
        isDie = false;
        scaleHp = Vector3.one;
        if (progressHp != null && g_Hp != null)
        {
            progressHp.localScale = scaleHp;
            if (g_Hp.activeSelf) g_Hp.SetActive(false);
        }
        miniboss = enemy;
        bulletController.InitBullet(this, false);
        this.atk = enemy.atk;
        this.hp = enemy.hpMax;
        this.hpMax = hp;
        this.moveSpeed = enemy.moveSpeed;
        isDropItem = false;
    }

    #region Bullet
    /// <summary>
    /// The casts tie listWave slots 0 to 4 to specific emitter types, so a reordered list fails at
    /// runtime. Both colliders stay off during the entrance: the tween reaches local y 2 after 3
    /// seconds, the start trigger plays, and ActiveBox enables hits 4 seconds later, about 7
    /// seconds after the call.
    /// </summary>
    public void Prepare()
    {
        box.enabled = false;
        col.enabled = false;
        bulelt1 = (UbhWavingNwayShot)bulletController.listWave[4];
        bulelt2 = (WaveBulletEnemyBase1)bulletController.listWave[0];
        bulelt3 = (WaveBulletEnemyBase1)bulletController.listWave[1];
        bulelt4 = (UbhSinWaveBulletNwayShot)bulletController.listWave[2];
        bulelt5 = (UbhSinWaveBulletNwayShot)bulletController.listWave[3];
        transform.DOLocalMoveY(2, 3).OnComplete(() =>
        {
            animatorController.SetTrigger(strAnimGunStart);
            StartCoroutine(ActiveBox());
        }).SetEase(Ease.InOutQuad);
    }

    /// <summary>
    /// Random.Range with int bounds excludes 3, so each pattern has one chance in three.
    /// </summary>
    public void RandomBullet(float angle)
    {
        switch (Random.Range(0, 3))
        {
            case 0:
                Gun23Shot(angle);
                break;
            case 1:
                Gun1Shot(angle);
                break;
            case 2:
                Gun4Shot(angle);
                break;
        }
    }


    private void Gun1Shot(float angle)
    {
        this.animatorController.SetTrigger(strAnimGun1Shot);
        this.bulelt1.m_waveCenterAngle = angle;
        this.bulelt1.Shot();
    }
    private void Gun23Shot(float angle)
    {
        this.animatorController.SetTrigger(strAnimGun23Shot);
        this.bulelt2.m_angle = angle;
        this.bulelt3.m_angle = angle;
        this.bulelt2.Shot();
        this.bulelt3.Shot();
    }

    /// <summary>
    /// Mirrors two sine waves about 180 degrees. With angle 150, a4 is 30, bulelt5 centres on 150,
    /// bulelt4 on 150 + 60 = 210, and tranBullet4 turns to -30 on z.
    /// </summary>
    private void Gun4Shot(float angle)
    {
        float a4 = 180 - angle;
        this.animatorController.SetTrigger(strAnimGun4Shot);
        this.bulelt5.m_centerAngle = angle;
        this.bulelt4.m_centerAngle = angle + a4 * 2;
        tranBullet4.SetEulerAnglesZ(-a4);
        this.bulelt4.Shot();
        this.bulelt5.Shot();
    }

    /// <summary>
    /// A roll of 0 to 99 must fall below percent: 30 gives a 30% chance, 0 never fires and 100
    /// always fires.
    /// </summary>
    public void GunRocket(int percent)
    {
        if (Random.Range(0, 100) < percent)
        {
            bulletController.listWave[5].Shot();
            bulletController.listWave[6].Shot();
        }
    }

    public void AnimIdle()
    {
        animatorController.SetTrigger(strAnimIdle);
    }
    #endregion

    public void UpdateGun(GunHelicopter gun)
    {
    }

    private IEnumerator ActiveBox()
    {
        yield return new WaitForSeconds(4);
        box.enabled = true;
        col.enabled = true;
    }

    public override void FXExploision()
    {
        GameController.Instance.poolController.SpawnFXExloision(transform.position, SkyForce.TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
    }

    public override void UpdateEnemy(Vector3 dir)
    {
        base.UpdateEnemy(dir);
    }

    /// <summary>
    /// Skips the base death path. It only marks the helicopter dead, plays the sound, counts down
    /// the boss and hides the object; score and removal wait for the boss.
    /// </summary>
    protected override void Die()
    {
        isDie = true;
        this.PlaySoundDestroy();
        miniboss.CheckDie();
        this.gameObject.SetActive(false);
    }
}
