/*
 * Runs a mini boss that descends until it passes halfCenter.y, then wanders between random points
 * while cycling through timed attacks. Shoot adds frame time to tmpTimeShot and, once it passes
 * timeShoot, sets isShooting and runs the attack at allAtateAttack[currentStateAttack]. Each
 * attack ends, often through delayed actions from Helper.StartActionNotUseCorutines, by clearing
 * isShooting and calling RandomStateAttack with hp <= healthLow, which picks the next attack and
 * reloads timeShoot through SetTimeShot. InitInfor must run first: it resets state, configures the
 * bullet controllers and computes healthLow. Die starts a timed two-stage explosion that finally
 * removes the enemy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static BulletController;

public class MiniBossBugsController : BossAttackSequen
{
    /// <summary>
    /// Each value is cast to int and used as an Animator layer index in SetLayerWeight, so the
    /// order must match the layer order in the Animator.
    /// </summary>
    public enum StateAnimation
    {
        Idle = 0,                 //Base Layer
        Idle_light = 1,           //Idle Light Layer
        Shoot_3_Gun_LR = 2,       //Shoot_3_Gun Layer
        Shoot_3_GunMidlle = 3,    //Shoot_3_Gun Layer
        Shoot_Light = 4,          //Shoot_Light Layer
        Shoot_Sin = 5,            //Shoot_Sin Layer
        Shoot_Bullet_Follow = 6   //Shoot_Bullet_Follow Layer
    }
    /// <summary>
    /// Movement starts in MoveAppear and switches once to MoveRandom. Move has no branch for None,
    /// so that value does nothing.
    /// </summary>
    private enum StateMove
    {
        MoveAppear,
        MoveRandom,
        None
    }
    /// <summary>
    /// Values are stored as ints in allAtateAttack, and SetTimeShot and Shoot compare against those
    /// ints. None has no delay and no attack branch.
    /// </summary>
    protected enum StateAttack
    {
        RocketWarning3Gun,
        RocketWarningEyes,
        BulletFollow,
        BulletSin,
        BulletLightSpear,
        None
    }
    private StateMove stateMove;
    private StateAttack stateAttack;

    public Animator animator;
    public Collider2D collider;
    /// <summary>
    /// Absolute hp threshold computed in InitInfor as hp * percentHealthLow / 100. For example,
    /// 1000 hp at 60 gives 600, and attacks compare hp &lt;= healthLow against it.
    /// </summary>
    private float healthLow;
    [Tooltip("Phần trăm máu dưới ngưỡng để Random thêm 2 trạng thái tấn công")]
    public float percentHealthLow = 60;

    /// <summary>
    /// Warning laser i fires from spawn points 3i, 3i+1 and 3i+2, so posSpawnRocket3Gun needs at
    /// least three entries per laser. Two lasers need six points.
    /// </summary>
    public Animator[] laserWarning3Gun;
    public Transform[] posSpawnRocket3Gun;

    [Header("====== BODY GUN CONFIG ======")]

    [Tooltip("Thời gian giữa 2 lần tấn công trạng thái RocketWarning3Gun")]
    public float timeDelayShootRocketWarning3Gun = 5;
    [Tooltip("Thời gian giữa 2 lần tấn công trạng thái RocketWarning3Gun từ mắt")]
    public float timeDelayShootRocketWarningEyes = 5;
    [Tooltip("Thời gian giữa 2 lần tấn công trạng thái Bullet Follow")]
    public float timeDelayShootBulletFollow = 5;
    [Tooltip("Thời gian giữa 2 lần tấn công trạng thái Bullet Sin")]
    public float timeDelayShootBulletSin = 5;
    [Tooltip("Thời gian giữa 2 lần tấn công trạng thái BulletLightSpears")]
    public float timeDelayShootBulletLightSpears = 5;

    [Header("======Rocket Warning Eyes ======")]
    public GameObject[] lasers;
    public MultiBulletController laserController;
    /// <summary>
    /// Number of seconds the eye lasers track the ship before laserController fires.
    /// </summary>
    [Tooltip("Thời gan nhắm mục tiêu")]
    public float timeLockTarget;

    [Header("====== State Rocket warning 3 Gun ======")]
    [Header("====== STATE CONFIG ======")]
    [Tooltip("thời gian cảnh báo")]
    public float durationWarningLaser3Gun = 2;

    //BulletFollow
    [Header("======Bullet Follow 3s ======")]
    [Tooltip("Số lượt bắn mỗi bên súng")]
    public int numTurnShootRockKetFollow = 10;
    /// <summary>
    /// Each turn of ShootBulletFollow fires every controller once, and turns are 0.5 s apart. The
    /// default of 10 turns lasts about 5 s before the next attack is chosen.
    /// </summary>
    public MultiBulletController[] bulletFollowControllers;

    //LightSpear
    public Transform posShootlight;
    [Header("======Light Spear ======")]
    public int numSpearLight = 5;
    [Range(0, 90)]
    public float angleBetweenSpear = 10;

    [Header("======Bullet Move Sin ======")]
    public BulletMoveSinController gunShootSin_L;
    public BulletMoveSinController gunShootSin_R;

    [Header("====== BULLET CONFIG ======")]
    [Tooltip("Damage tên lửa 3 súng")]
    public float damageRocket3Gun = 10;
    [Tooltip("Tốc độ tên lửa 3 súng")]
    public float speedRocket3Gun = 10;

    [Tooltip("Damage đạn đuổi")]
    public float damagebulletFollow = 5;
    [Tooltip("Tốc độ đạn đuổi")]
    public float speedBulletFollow = 5;
    [Tooltip("Thời gian đuổi của tên lửa")]
    public float timeFollowBullet = 3;
    [Tooltip("Damage Đạn giáo sáng")]
    public float damageSpearLight = 10;
    [Tooltip("Tốc độ đạn giáo sáng")]
    public float speedSpearLight = 5;

    [Tooltip("Damage Đạn Sin")]
    public float damageBulletSin = 5;
    /// <summary>
    /// InitInfor overwrites this field with its negative value when it is positive. It stays
    /// negative, so later InitInfor calls leave it as it is.
    /// </summary>
    [Tooltip("Tốc độ Đạn Sin")]
    public float speedBulletSin = 5;
    [Tooltip("Damage đạn mắt")]
    public float damageDamageBulletEyes = 10;

    [Header("====== EFFECT FX ======")]
    public GameObject bigExplosion_Fx;
    public GameObject holyExplosion_Fx;
    /// <summary>
    /// One event instance is reused and raised when the death explosion finishes.
    /// </summary>
    protected EventShakingCamera shakingCamera = new EventShakingCamera();


    /// <summary>
    /// Puts the boss back into its appearing state: moving down, not damageable, colliders off,
    /// shot timer at zero, and only the two idle layers weighted. The holy explosion is re-parented
    /// and placed at a fixed local offset because FXExploisionSpawn detaches it from the boss.
    /// </summary>
    public void ResetInfo()
    {
        stateMove = StateMove.MoveAppear;
        isStopMove = false;
        isStartTakeDamage = false;
        isShooting = false;

        this.collider.enabled = false;
        ActiveCollider(false);
        tmpTimeShot = 0;
        animator.SetLayerWeight((int)StateAnimation.Idle, 1f);
        animator.SetLayerWeight((int)StateAnimation.Idle_light, 1f);
        animator.SetLayerWeight((int)StateAnimation.Shoot_3_Gun_LR, 0f);
        animator.SetLayerWeight((int)StateAnimation.Shoot_3_GunMidlle, 0f);
        animator.SetLayerWeight((int)StateAnimation.Shoot_Light, 0f);
        animator.SetLayerWeight((int)StateAnimation.Shoot_Sin, 0f);
        animator.SetLayerWeight((int)StateAnimation.Shoot_Bullet_Follow, 0f);

        if(bigExplosion_Fx != null)
        {
            bigExplosion_Fx.SetActive(false);
        }
        if (holyExplosion_Fx != null)
        {
            holyExplosion_Fx.SetActive(false);
            holyExplosion_Fx.transform.parent = transform;
            holyExplosion_Fx.transform.localPosition = new Vector3(2.18f, -3.28f, 0f);
        }
    }

    public override void InitInfor(InfoWave infoWave)
    {
        // The base call and ResetInfo run before healthLow is computed from hp.
        base.InitInfor(infoWave);
        ResetInfo();
        if (laserController != null)
        {
            // The laser controller needs at least two waves, because waves 0 and 1 both get the
            // eye damage.
            laserController.InitBullet(this, false);
            //set damage
            laserController.listWave[0].SetDamage(damageDamageBulletEyes);
            laserController.listWave[1].SetDamage(damageDamageBulletEyes);
        }
        healthLow = hp * percentHealthLow / 100;

        for (int i = 0; i < bulletFollowControllers.Length; i++)
        {
            if (bulletFollowControllers[i] != null)
            {
                bulletFollowControllers[i].InitBullet(this, false);

                bulletFollowControllers[i].listWave[0].m_bulletSpeed = speedBulletFollow;
                bulletFollowControllers[i].listWave[0].SetDamage(damagebulletFollow);
                // timeFollow is set on the BulletBase3 component of the prefab, not on a spawned
                // bullet, so it carries to every bullet created from that prefab.
                bulletFollowControllers[i].listWave[0].m_bulletPrefab.GetComponent<BulletBase3>().timeFollow = timeFollowBullet;
            }
        }
        if (gunShootSin_L != null && gunShootSin_R != null)
        {
            if (speedBulletSin > 0)
            {
                // The sin guns receive a negative speed.
                speedBulletSin = -speedBulletSin;
            }
            gunShootSin_L.Init(speedBulletSin, damageBulletSin);
            gunShootSin_R.Init(speedBulletSin, damageBulletSin);
        }
    }

    /// <summary>
    /// Starts with three attacks. BulletSin and BulletLightSpear are added only by
    /// RandomStateAttack once hp is low.
    /// </summary>
    protected override void SetUpStateAttack()
    {
        base.SetUpStateAttack();
        allAtateAttack.Add((int)StateAttack.BulletFollow);
        allAtateAttack.Add((int)StateAttack.RocketWarningEyes);
        allAtateAttack.Add((int)StateAttack.RocketWarning3Gun);
    }

    protected override void Move(Vector3 dir)
    {
        if(isStopMove)
        {
            return;
        }

        switch (stateMove)
        {
            case StateMove.MoveAppear:
                // The boss moves down until its y drops below halfCenter.y. Then, at the same
                // moment, it becomes damageable, turns on its colliders, picks a wander target and
                // loads the delay for the first attack.
                if(halfCenter.y>transform.position.y)
                {
                    stateMove = StateMove.MoveRandom;
                    destinationMove = GetPositionRandom();
                    isStartTakeDamage = true;
                    collider.enabled = true;
                    col.enabled = true;

                    SetTimeShot();

                    // Setting the timer to the full delay makes Shoot fire on its next tick,
                    // because any positive deltaTime pushes tmpTimeShot past timeShoot.
                    tmpTimeShot = timeShoot;

                    ActiveCollider(true);
                }
                else
                {
                    transform.Translate(Vector3.down * moveSpeed * Time.deltaTime);
                }
                break;
            case StateMove.MoveRandom:
                // A new random target is picked once the boss is within 0.5 units of the current
                // one, so wandering never stops.
                if(Vector2.Distance(transform.position, destinationMove)<0.5f)
                {
                    destinationMove = GetPositionRandom();
                }
               
                transform.position = Vector3.MoveTowards(transform.position, destinationMove, moveSpeed * Time.deltaTime);
                break;

            default:
                break;
        }
    }

    protected virtual void RandomStateAttack(bool isLowHP)
    {
        if (!isLowHP)
        {
            ChangeStateAttack();
        }
        else
        {
            // The first call at low hp replaces the three-entry list with five entries and resets
            // the index to 0, so BulletSin comes next. After that the count is 5 and normal
            // rotation resumes.
            if(allAtateAttack.Count < 5)
            {
                allAtateAttack.Clear();
                allAtateAttack.Add((int)StateAttack.BulletSin);
                allAtateAttack.Add((int)StateAttack.BulletLightSpear);
                allAtateAttack.Add((int)StateAttack.BulletFollow);
                allAtateAttack.Add((int)StateAttack.RocketWarningEyes);
                allAtateAttack.Add((int)StateAttack.RocketWarning3Gun);

                currentStateAttack = 0;
            }
            else
            {
                ChangeStateAttack();
            }

        }

        // The delay is reloaded after the index changes, so it belongs to the newly chosen attack.
        SetTimeShot();
    }

    /// <summary>
    /// Reads the delay for the attack current at the time; it is read again each time the next
    /// attack is chosen.
    /// </summary>
    protected void SetTimeShot()
    {
        switch (allAtateAttack[currentStateAttack])
        {
            case (int)StateAttack.BulletFollow:
                timeShoot = timeDelayShootBulletFollow;
                break;
            case (int)StateAttack.BulletLightSpear:
                timeShoot = timeDelayShootBulletLightSpears;
                break;
            case (int)StateAttack.BulletSin:
                timeShoot = timeDelayShootBulletSin;
                break;
            case (int)StateAttack.RocketWarning3Gun:
                timeShoot = timeDelayShootRocketWarning3Gun;
                break;
            case (int)StateAttack.RocketWarningEyes:
                timeShoot = timeDelayShootRocketWarningEyes;
                break;
            // None leaves timeShoot at its previous value.
            default:
                break;
        }
    }

    protected override void Shoot()
    {
        if (!IsCanShoot())
        {
            return;
        }
        base.Shoot();
        tmpTimeShot += Time.deltaTime;
        // The comparison is strict, so the delay must be passed and not just reached.
        if (tmpTimeShot > timeShoot)
        {
            tmpTimeShot = 0;
            // isShooting stays true until the chosen attack's finishing path clears it. The
            // eye-laser tracking loop depends on this flag.
            isShooting = true;
            if (allAtateAttack[currentStateAttack] == (int)StateAttack.RocketWarning3Gun)
            {
                StartRocketWarning3Gun();
            }
            else if (allAtateAttack[currentStateAttack] == (int)StateAttack.RocketWarningEyes)
            {
                StartRocketWarningEyes();
            }
            else if (allAtateAttack[currentStateAttack] == (int)StateAttack.BulletFollow)
            {
                // Movement is stopped and the layer raised before the first volley.
                // ShootBulletFollow undoes both after its last turn.
                animator.SetLayerWeight((int)StateAnimation.Shoot_Bullet_Follow, 1f);
                isStopMove = true;
                ShootBulletFollow(numTurnShootRockKetFollow);
            }
            else if (allAtateAttack[currentStateAttack] == (int)StateAttack.BulletSin)
            {
                ShootSinBullet();
            }
            else if (allAtateAttack[currentStateAttack] == (int)StateAttack.BulletLightSpear)
            {
                ShootLightSpear();
            }
        }
    }

    private void StartRocketWarning3Gun()
    {
        for (int i = 0; i < laserWarning3Gun.Length; i++)
        {
            laserWarning3Gun[i].gameObject.SetActive(true);
        }

        // Warning lasers stay visible for durationWarningLaser3Gun seconds before the rockets are
        // scheduled.
        Helper.StartActionNotUseCorutines(()=> {
            EndAttackWarning3Gun();
        },durationWarningLaser3Gun);
    }

    private void SpawnRocket3Gun(Vector3 posSpawn)
    {
        // This runs from a delayed action, which can fire after the boss has died.
        if (isDie)
        {
            return;
        }
        BulletBigBoss4 tmpBullet = GameController.Instance.poolController.GetPoolBulletRocketFolow(posSpawn, "Rocket MiniBoss Bugs") as BulletBigBoss4;

        tmpBullet.Init(Vector2.down);
        tmpBullet.SetUpInforBullet(damageRocket3Gun, 0, speedRocket3Gun);
        // The bullet moves along Vector2.down, and its first child is turned 180 degrees around z.
        tmpBullet.transform.GetChild(0).transform.rotation = Quaternion.Euler(0, 0, 180);
    }

    private void EndAttackWarning3Gun()
    {
        isShooting = false;

        for (int i = 0; i < laserWarning3Gun.Length; i++)
        {
            // The copy gives each delayed action its own index. The loop variable is shared across
            // iterations and would hold Length by the time the actions run.
            var index = i;
            laserWarning3Gun[i].gameObject.SetActive(false);
            animator.SetLayerWeight((int)StateAnimation.Shoot_3_Gun_LR, 1);
            animator.SetLayerWeight((int)StateAnimation.Shoot_3_GunMidlle, 1);
            Helper.StartActionNotUseCorutines(() => {
                SpawnRocket3Gun(posSpawnRocket3Gun[index * 3].position);
                SpawnRocket3Gun(posSpawnRocket3Gun[index * 3 + 1].position);
                SpawnRocket3Gun(posSpawnRocket3Gun[index * 3 + 2].position);

                animator.SetLayerWeight((int)StateAnimation.Shoot_3_Gun_LR, 0);
                animator.SetLayerWeight((int)StateAnimation.Shoot_3_GunMidlle, 0);
            }, 0.5f);
        }

        // The next attack is chosen right away, 0.5 s before these rockets actually spawn.
        RandomStateAttack(hp <= healthLow);
    }

    public void StartRocketWarningEyes()
    {
        for (int i = 0; i < lasers.Length; i++)
        {
            lasers[i].transform.GetChild(0).gameObject.SetActive(true);
        }
        // The tracking thread re-aims at the ship on each step. Its second lambda returns
        // !isShooting, so tracking is tied to the flag that the delayed shot below clears.
        StartCoroutine(
                Helper.StartThread(() =>
                {
                    LaserLookAt(GameController.Instance.shipController.gameObject.transform.position);
                },
                () =>
                {
                    return !isShooting;
                }
        ));
        Helper.StartActionNotUseCorutines(() => {
            // If the boss has died, this returns early and leaves isShooting set.
            if (isDie)
            {
                return;
            }

            //Shoot
            laserController.Shoot();
            //Turn Off Laze Ray
            for (int i = 0; i < lasers.Length; i++)
            {
                lasers[i].transform.GetChild(0).gameObject.SetActive(false);
            }
            isShooting = false;
            RandomStateAttack(hp <= healthLow);
        }, timeLockTarget);
    }

    public void LaserLookAt(Vector3 target)
    {
        for (int i = 0; i < lasers.Length; i++)
        {
            float AngleRad = Mathf.Atan2(target.y - lasers[i].transform.position.y, target.x - lasers[i].transform.position.x);
            // Atan2 gives the angle to the target, and adding 90 degrees means an unrotated laser
            // points down. For a target straight below, atan2 gives -90 degrees, and -90 + 90 = 0.
            float AngleDeg = (180 / Mathf.PI) * AngleRad + 90;
            Quaternion rotation = Quaternion.AngleAxis(AngleDeg, Vector3.forward);
            // Unity clamps the Slerp factor to 1. At 60 fps, deltaTime * 500 is about 8, so the
            // laser snaps to the target in one step.
            lasers[i].transform.rotation = Quaternion.Slerp(lasers[i].transform.rotation, rotation, Time.deltaTime * 500);
        }
    }

    private void ShootBulletFollow(int turn)
    {
        // Ending turn: the animation layer and movement are restored, and the next attack is
        // chosen.
        if (turn <= 0)
        {
            animator.SetLayerWeight((int)StateAnimation.Shoot_Bullet_Follow, 0);
            isShooting = false;
            isStopMove = false;
            RandomStateAttack(hp <= healthLow);
            return;
        }

        for (int i = 0; i < bulletFollowControllers.Length; i++)
        {
            bulletFollowControllers[i].Shoot();
        }

        // Each call decrements its own copy, and the lambda captures the decremented value. A
        // start of 10 gives ten volleys, and the eleventh call ends the attack.
        turn--;
        Helper.StartActionNotUseCorutines(() => {
            ShootBulletFollow(turn);
        }
        ,0.5f
        );
    }

    public void ShootLightSpear()
    {
        animator.SetLayerWeight((int)StateAnimation.Idle_light, 0);
        animator.SetLayerWeight((int)StateAnimation.Shoot_Light, 1f);
        isStopMove = true;
        // Integer division picks the middle spear. Spears before it get positive angles, and
        // spears after it get 360 minus the offset, which mirrors them to the other side.
        int halfbullet = numSpearLight / 2;
        for (int i = 0; i < numSpearLight; i++)
        {
            BulletBigBoss4 tmpBullet = GameController.Instance.poolController.GetPoolBulletRocketFolow(posShootlight.position, "LightSpear") as BulletBigBoss4; ;
            Vector3 dir = Vector2.down;

            if (i == halfbullet)
            {
                tmpBullet.Init(Vector2.down);
            }
            else if (i < halfbullet)
            {
                float angle = (halfbullet - i) * angleBetweenSpear;

                Vector2 tmpDir = Helper.GetDirectionFromAngle(dir, angle, posShootlight.position);
                tmpBullet.Init(Vector2.down);
                // Every spear is first set to move down, then turned toward its fan direction.
                Helper.LookAtToDirection(tmpDir, tmpBullet.transform.transform.gameObject);
            }
            else if (i > halfbullet)
            {
                float angle = 360 - (i - halfbullet) * angleBetweenSpear;
                Vector2 tmpDir = Helper.GetDirectionFromAngle(dir, angle, posShootlight.position);
                tmpBullet.Init(Vector2.down);
                Helper.LookAtToDirection(tmpDir, tmpBullet.transform.transform.gameObject);
            }

            tmpBullet.SetUpInforBullet(damageSpearLight, 0, speedSpearLight);
            // This flag is set to false on every spear after SetUpInforBullet.
            tmpBullet.isDestroyByArena = false;
        }

        isShooting = false;
        // The next attack is chosen immediately. Only the animation and movement wait the 0.8 s
        // below.
        RandomStateAttack(hp <= healthLow);

        Helper.StartActionNotUseCorutines(()=> {
            animator.SetLayerWeight((int)StateAnimation.Idle_light, 1f);
            animator.SetLayerWeight((int)StateAnimation.Shoot_Light, 0);

            isStopMove = false;
        }, 0.8f);
    }

    public void ShootSinBullet()
    {
        gunShootSin_L.Shoot();
        gunShootSin_R.Shoot();
        // The next attack is chosen after a fixed 1 s, whatever the sin bullets are doing.
        Helper.StartActionNotUseCorutines(() => {
            isShooting = false;
            RandomStateAttack(hp <= healthLow);
        }, 1f);
    }

    protected override void Die()
    {
        isDie = true;

        GameController.Instance.RemoveEnemy(this);
        GameController.Instance.uiController.topUIPanel.ShowScore(score);
        GameController.Instance.AddCoin(coin);

        isStopMove = true;
        PlaySoundDestroy();

        // Bosses spawned by another enemy do not count toward the kill-all mission.
        if (!isSpawnByEnemy)
        {
            GameController.Instance.data.numEnemyDie++;
            GameController.Instance.uiController.uiMissionIngame.ShowMission(TypeUIMission.Kill_All_Enemy, GameController.Instance.data.numEnemyDie);
        }

        // Final removal happens at the end of this coroutine, not here.
        StartCoroutine(FXExploisionSpawn());
    }
    
    /// <summary>
    /// Death effects for this boss come from FXExploisionSpawn, which Die starts, so this override
    /// has an empty body.
    /// </summary>
    public override void FXExploision()
    {
    }
    
    public IEnumerator FXExploisionSpawn()
    {
        bigExplosion_Fx.SetActive(true);
        yield return new WaitForSeconds(0.95f);
        // The holy explosion is detached before it is shown, so it stays in the world after the
        // boss is removed. ResetInfo re-parents it.
        holyExplosion_Fx.transform.parent = null;
        holyExplosion_Fx.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        EventManager.Instance.Raise(shakingCamera);
        GameController.Instance.RemoveEnemy(this, true);
        // About 2.45 s after death, stopping all coroutines here also ends the eye-laser tracking
        // coroutine if it is still running.
        StopAllCoroutines();
    }
}
