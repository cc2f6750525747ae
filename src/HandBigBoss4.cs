/*
 * A boss hand part that picks its bullet pattern from typeHand and fires on a timer once the boss
 * is no longer appearing. It takes damage only after Shoot has enabled its collider. At zero
 * health it explodes, shakes the camera and is parked off screen instead of being disabled.
 */
using UnityEngine;
using SkyForce;

public class HandBigBoss4 : PartEnemy
{
    public TypeHand typeHand;
    private BigBoss4Controller boss;
    public Transform parentBulletController;

    private WaveBulletEnemyBase6 bullet_Hand_1;
    private UbhSpiralMultiNwayShot bullet_Hand_2;
    private MultiBulletController bullet_Hand_3;
    private UbhNwayShot bullet_Hand_4;

    public Collider2D colEnemy;

    public enum TypeHand
    {
        Hand_1 = 0,
        Hand_2 = 1,
        Hand_3 = 2,
        Hand_4 = 3
    }

    private EventShakingCamera shakingCamera = new EventShakingCamera();

    /// <summary>
    /// With the collider off, HP ignores every hit until ActiveBox runs, and in Follow mode the
    /// bone tracks the Spine animation.
    /// </summary>
    public void ResetInfo()
    {
        colEnemy.enabled = false;
        GetComponent<Spine.Unity.SkeletonUtilityBone>().mode = Spine.Unity.SkeletonUtilityBone.Mode.Follow;
        isDie = false;
    }

    public override void InitPartEnemy(EnemyController enemy)
    {
        base.InitPartEnemy(enemy);
        ResetInfo();
        isRotation = false;
        // The owner must be a BigBoss4Controller, because boss is read below for damage values and
        // in Shoot for isAppearing.
        boss = enemy as BigBoss4Controller;
        timeShoot = timeShotFixed;
        isDisableWhenDie = false;

        if (typeHand.Equals(TypeHand.Hand_1))
        {
            bullet_Hand_1 = bulletController.gameObject.GetComponent<BulletController>().bullet as WaveBulletEnemyBase6;
            bullet_Hand_1.SetDamage(boss.damageBulletC1_Part);
        }
        else if (typeHand.Equals(TypeHand.Hand_2))
        {
            bullet_Hand_2 = bulletController.gameObject.GetComponent<BulletController>().bullet as UbhSpiralMultiNwayShot;
            bullet_Hand_2.SetDamage(boss.damageBulletBigBoss1_Part);
        }
        else if (typeHand.Equals(TypeHand.Hand_3))
        {
            // Hand_3 uses a MultiBulletController and sets the damage on each wave in its list
            // rather than on one bullet.
            bullet_Hand_3 = bulletController.gameObject.GetComponent<MultiBulletController>();
            for (int i = 0; i < bullet_Hand_3.listWave.Count; i++)
            {
                bullet_Hand_3.listWave[i].SetDamage(boss.damageBigBoss2_Part);
            }   
        }
        else if (typeHand.Equals(TypeHand.Hand_4))
        {
            bullet_Hand_4 = bulletController.gameObject.GetComponent<BulletController>().bullet as UbhNwayShot;
            bullet_Hand_4.SetDamage(boss.damageMiniBossC1_Part);
        }
    }

    //active all collider
    public void ActiveBox()
    {
        colEnemy.enabled = true;
        col.enabled = true;
    }

    public override void FXExploision()
    {
        GameController.Instance.poolController.SpawnFXExloision(this.transform.position, TypeEffectExploision.EffectE_xploision_Enemy_Water3);
    }

    protected override void Die()
    {
        base.Die();
        // The hand stays active after base.Die, so the next lines move it to (-1000, -1000) in
        // Override mode to keep it out of view.
        this.gameObject.SetActive(true);
        //shaking camera
        EventManager.Instance.Raise(shakingCamera);
        this.FXExploision();

        GetComponent<Spine.Unity.SkeletonUtilityBone>().mode = Spine.Unity.SkeletonUtilityBone.Mode.Override;
        transform.position = new Vector3(-1000, -1000, 0);
    }

    protected override void Shoot()
    {
        //neu boss dang Appear thi khong co Shot
        if (boss.isAppearing == true) return;

        tmpTimeShot += Time.deltaTime;
        // For example, with timeShoot 2 the colliders turn on and a shot is rolled on the first
        // frame after 2 seconds, and then the timer restarts at zero.
        if (tmpTimeShot > timeShoot)
        {
            ActiveBox();
            tmpTimeShot = 0.0f;

            // Integer Random.Range excludes its upper bound, so value runs from 1 to 99 and the
            // values 55 to 99 fire, 45 of 99 rolls or about 45%.
            int value = Random.Range(1, 100);
            if (value >= 55)
            {
                // Hand_3 sets no shot position here, while the other hands move their pattern's
                // origin to the hand before firing.
                if (typeHand.Equals(TypeHand.Hand_1))
                {
                    bullet_Hand_1.posShoot = this.transform.position;
                }
                else if (typeHand.Equals(TypeHand.Hand_2))
                {
                    bullet_Hand_2.posShoot = this.transform.position;
                }
                else if (typeHand.Equals(TypeHand.Hand_4))
                {
                    bullet_Hand_4.posShot = this.transform.position;
                }
                bulletController.Shoot();
            }
        }
    }

    public override void HP(float atk, bool _isDamagePerSecond = false, object obj = null)
    {
        // Hits count only once ActiveBox has enabled the collider, which Shoot does on each timed
        // roll.
        if (colEnemy.enabled == false) return;

        //neu da chet roi thi khong the ban tiep duoc
        if (hp <= 0.0f) return;

        hp -= atk;
        if (g_Hp.activeSelf == false) g_Hp.SetActive(true);

        // On death the part is marked dead, its break is set, and the battleship is told so it can
        // update its list of guns.
        if (hp <= 0.0f)
        {
            this.FXExploision();
            Die();
            isDie = true;
            this.SetBreakBattle(true);
            battleShipEnemy.UpdateListGun(this);
            scaleHp.x = 0.0f;
            PlaySoundDestroy();
        }
        else
        {
            // For example, hp 30 of hpMax 120 sets the bar's x scale to 0.25.
            scaleHp.x = hp / hpMax;
        }
        progressHp.localScale = scaleHp;
    }
}
