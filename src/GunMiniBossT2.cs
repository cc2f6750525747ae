/*
 * Controls one gun part of the T2 miniboss. The gun has its own health and, while active, turns
 * toward the player ship and fires an attack from its pair's set every few seconds. InitPartEnemy
 * fills and shuffles the attack order. Update drives Shoot, which starts an attack and sets
 * isShooting. Each attack either ends at once or reschedules itself through
 * Helper.StartActionNotUseCorutines, and when it finishes it clears isShooting and calls
 * ChangeStateAttack. Spawn points, prefabs, damage, speeds and counts are read from the
 * MinibossT2Controller, which Die also notifies.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using Firebase.Analytics;

public class GunMiniBossT2 : PartAttackSequence
{
    /// <summary>
    /// The number picks the gun pair and so the attack set. The side picks which boss controller,
    /// spawn point list and animator trigger are used.
    /// </summary>
    public enum TypeGun{
        Gun_1_L,
        Gun_1_R,
        Gun_2_L,
        Gun_2_R,
        Gun_3_L,
        Gun_3_R
    }

    /// <summary>
    /// These values are only stored in allAtateAttack. All three enums reuse 1 to 3, so a value has
    /// meaning only together with typeGun.
    /// </summary>
    public enum StateAttackGun1{
        BulletSpreadBall = 1,
        BulletCircle = 2,
        BulletShazam = 3,
    }

    public enum StateAttackGun2{
        RocketStraight = 1,
        RocketChangeDirection = 2,
        BulletTorpedo = 3
    }

    public enum StateAttackGun3{
        FireEruptions = 1,
        FireBall = 2,
        SoundWave = 3
    }

    public TypeGun typeGun;
    MinibossT2Controller boss;
    public Collider2D collider;
    /// <summary>
    /// Set from the start of an attack until its end. While it is true, Shoot returns before
    /// advancing the timer, so one gun's attacks never overlap.
    /// </summary>
    bool isShooting;

    public void ResetInfo(){
        ActiveBox(false);
        isShooting = false;
    }

    /// <summary>
    /// After base clears the list and resets the index, three ids are added for this gun pair.
    /// Their order here does not matter because InitPartEnemy shuffles right after.
    /// </summary>
    protected override void SetUpStateAttack()
    {
        base.SetUpStateAttack();
        switch(typeGun)
        {
            case TypeGun.Gun_1_L:
            case TypeGun.Gun_1_R:
                allAtateAttack.Add((int)StateAttackGun1.BulletCircle);
                allAtateAttack.Add((int)StateAttackGun1.BulletSpreadBall);
                allAtateAttack.Add((int)StateAttackGun1.BulletShazam);
                break;
            case TypeGun.Gun_2_L:
            case TypeGun.Gun_2_R:
                allAtateAttack.Add((int)StateAttackGun2.BulletTorpedo);
                allAtateAttack.Add((int)StateAttackGun2.RocketChangeDirection);
                allAtateAttack.Add((int)StateAttackGun2.RocketStraight);
                break;
            case TypeGun.Gun_3_L:
            case TypeGun.Gun_3_R:
                allAtateAttack.Add((int)StateAttackGun3.FireBall);
                allAtateAttack.Add((int)StateAttackGun3.FireEruptions);
                allAtateAttack.Add((int)StateAttackGun3.SoundWave);
                break;
        }
    }

    /// <summary>
    /// Replaces the base setup. Health is a share of the boss's, e.g. boss hp 1000 with ratioHpGun
    /// 0.2 gives 200. The gun ends hidden with its collider off, so it must be activated elsewhere
    /// before Update does anything.
    /// </summary>
    public override void InitPartEnemy(EnemyController enemy)
    {
        SetBreakBattle(false);
        battleShipEnemy = enemy;
        hp = enemy.hp * ratioHpGun;
        hpMax = hp;
        if (!isUseTimeShotParent)
        {
            timeShoot = timeShotFixed;
        }
        // Shoot fires when this timer passes 3, so starting it at timeShoot 1 brings the first
        // attack after about 2 seconds.
        tmpTimeShot = timeShoot;
        isRotation = false;
        if(bulletController != null){
            bulletController.InitBullet(this);
        }
        ResetInfo();
        gameObject.SetActive(false);

        // The cast gives null if the enemy is not a MinibossT2Controller, and Shoot and every
        // attack method dereference boss.
        boss = enemy as MinibossT2Controller;
        SetUpStateAttack();
        DisruptiveStateAttack();
    }

    public override void HP(float atk, bool _isDamagePerSecond = false, object obj = null)
    {
        // Once hp has reached zero, later hits are ignored, so the death path runs only once.
        if (hp <= 0)
        {
            return;
        }

        // Each damage-over-time source is recorded in the first free slot. A source already
        // recorded returns before any damage, so it only hurts on its first call. When all slots
        // are full, the source deals no damage.
        if (_isDamagePerSecond)
        {
            if (obj == null)
            {
                Debug.LogError("Bug DPS roi");
                return;
            }

            for (int i = 0; i < listOjbDPS.Length; i++)
            {
                if (obj.Equals(listOjbDPS[i]))
                {
                    return;
                }
            }
            bool isTakeDamagePerSecond = false;
            for (int i = 0; i < listOjbDPS.Length; i++)
            {
                if (!isDamagePerSecond[i])
                {
                    listOjbDPS[i] = obj;
                    isDamagePerSecond[i] = true;
                    isTakeDamagePerSecond = true;
                    break;
                }
            }
            if (!isTakeDamagePerSecond)
            {
                return;
            }
        }
        // The health bar is shown on the first hit that gets through.
        hp -= atk;
        if (!g_Hp.activeSelf)
        {
            g_Hp.SetActive(true);
        }
        if (hp <= 0)
        {
            FXExploision();
            isDie = true;

            SetBreakBattle(true);

            scaleHp.x = 0;
            PlaySoundDestroy();
            Die();
        }
        else
        {
            // The bar's x scale is the remaining fraction, e.g. 30 of 120 gives 0.25.
            scaleHp.x = hp / hpMax;
        }
        progressHp.localScale = scaleHp;
    }

    public void ActiveBox(bool isActive){
        if(collider != null){
            collider.enabled = isActive;
        }
    }

    /// <summary>
    /// Aiming and firing happen only while the object is active and isCheckEnemyShoot allows it.
    /// </summary>
    public void Update() {
        if(isCheckEnemyShoot() && gameObject.activeInHierarchy){
            RotationToShip();
            Shoot();
        }
    }

    /// <summary>
    /// Waits until no attack is running, then counts time and starts the attack at the current
    /// index of the shuffled order.
    /// </summary>
    protected override void Shoot()
    {
        // Shoot theo gia tri theo chu ky
        if (isShooting){
            return;
        }
        // The timer is frozen while boss.isActingAnimBuildHand is true.
        if(boss.isActingAnimBuildHand){
            return;
        }
        tmpTimeShot += Time.deltaTime;
        if(tmpTimeShot > 3){
            isShooting = true;
            tmpTimeShot = 0;
            
            switch(typeGun){
                case TypeGun.Gun_1_L:
                case TypeGun.Gun_1_R:
                    // currentStateAttack moves only when an attack ends and calls
                    // ChangeStateAttack, so the id read here stays fixed for the whole attack.
                    if(allAtateAttack[currentStateAttack] == (int)StateAttackGun1.BulletCircle){
                        ShootBulletCircleFollow(boss.numTurnShootbulletCircle);
                    }else if (allAtateAttack[currentStateAttack] == (int)StateAttackGun1.BulletSpreadBall){
                        ShootBulletFireBallGun_1();
                    }else if(allAtateAttack[currentStateAttack] == (int)StateAttackGun1.BulletShazam){
                        ShootBulletBulletShazam(boss.numTurnShootbulletShazam);
                    }
                    break;
                case TypeGun.Gun_2_L:
                case TypeGun.Gun_2_R:
                    if(allAtateAttack[currentStateAttack] == (int)StateAttackGun2.BulletTorpedo){
                        ShootBulletTorpedo(boss.numBulletTorpedo);
                    }else if(allAtateAttack[currentStateAttack] == (int)StateAttackGun2.RocketChangeDirection){
                        ShootRocketChangeDirection(boss.numRocketChangeDirection);
                    }else if(allAtateAttack[currentStateAttack] == (int)StateAttackGun2.RocketStraight){
                        ShootRocketStraight(boss.numRocketShoot);
                    }
                    break;
                case TypeGun.Gun_3_L:
                case TypeGun.Gun_3_R:
                        if(allAtateAttack[currentStateAttack] == (int)StateAttackGun3.FireBall){
                            ShootFireBall(boss.numBulletFireBall);
                        }else if(allAtateAttack[currentStateAttack] == (int)StateAttackGun3.FireEruptions){
                            ShootFireEruptions();
                        }else if(allAtateAttack[currentStateAttack] == (int)StateAttackGun3.SoundWave){
                            // Sound waves count up from 0, unlike the other bursts, which count
                            // down from a boss-supplied total.
                            ShootSoundWave(0);
                        }
                    break;
            }
            
        }
    }

    // Gun type 1
    public void ShootBulletFireBallGun_1(){
        // This attack is a single shot: it clears isShooting and advances the order in the same
        // call, so the next attack waits only for the 3 s timer.
        var posShoot = (int)typeGun == (int)TypeGun.Gun_1_L ? boss.posShotGun1_L.position :
                                    boss.posShotGun1_R.position;
        // Integer Random.Range excludes the upper bound, so 4 or 5 is passed on.
        var randomBullet = Random.Range(4, 6);
        var bullet = Singleton<GameController>.Instance.poolController.GetPoolBulletSpreadBall(posShoot, 
                                    boss.bulletSpreadBall_Prefab);
        // The aim runs from the gun's own transform to the ship, while the ball spawns at the
        // boss's shot point.
        bullet.Init(posShoot, (Vector2)(Singleton<GameController>.Instance.shipController.transform.position - transform.position),
                randomBullet, boss.damageBulletSpreadBall, boss.damageBulletSpreadDirect,
                boss.speedBulletSpreadBall, boss.speedBulletSpreadDirect);
        isShooting = false;
        if((int)typeGun == (int)TypeGun.Gun_1_L){
            boss.animatorController.SetTrigger("GunLAttack");
        }else if(typeGun == TypeGun.Gun_1_R){
            boss.animatorController.SetTrigger("GunRAttack");
        }
        ChangeStateAttack();
    }

    /// <summary>
    /// Calls itself every 0.5 s, counting turn down. For example, turn 3 fires three times and the
    /// fourth call, with turn 0, ends the attack. Death also ends the chain on the next call and
    /// still advances the order.
    /// </summary>
    public void ShootBulletCircleFollow(int turn){
        if(turn <= 0 || isDie){
            isShooting = false;
            ChangeStateAttack();
            return;
        }

        if((int)typeGun == (int)TypeGun.Gun_1_L){
            boss.animatorController.SetTrigger("GunLAttack");
            // Index 0 serves the left gun and index 1 the right.
            boss.bulletCircleFollowControllers[0].Shoot();
        }else if(typeGun == TypeGun.Gun_1_R){
            boss.animatorController.SetTrigger("GunRAttack");
            boss.bulletCircleFollowControllers[1].Shoot();
        }
        turn--;
        Helper.StartActionNotUseCorutines(new UnityAction(()=>{ShootBulletCircleFollow(turn);}), 0.5f);
    }

    /// <summary>
    /// Same countdown and 0.5 s spacing as the circle attack, using the shazam controllers.
    /// </summary>
    public void ShootBulletBulletShazam(int turn){
        if(turn <= 0 || isDie){
            isShooting = false;
            ChangeStateAttack();
            return;
        }

        if((int)typeGun == (int)TypeGun.Gun_1_L){
            boss.animatorController.SetTrigger("GunLAttack");
             boss.bulletShazamFollowControllers[0].Shoot();
        }else if(typeGun == TypeGun.Gun_1_R){
            boss.animatorController.SetTrigger("GunRAttack");
             boss.bulletShazamFollowControllers[1].Shoot();
        }
        turn--;
        Helper.StartActionNotUseCorutines(new UnityAction(() => { ShootBulletBulletShazam(turn); }), 0.5f);
    }

    // Gun type 2
    public void ShootRocketStraight(int turn){
        if(turn <= 0 || isDie){
            isShooting = false;
            ChangeStateAttack();
            return;
        }
        
        if(typeGun == TypeGun.Gun_2_L){
            boss.animatorController.SetTrigger("GunLAttack");
        }else if(typeGun == TypeGun.Gun_2_R){
            boss.animatorController.SetTrigger("GunRAttack");
        }
        
        // boss.numRocketShoot - turn walks the spawn points from 0 upward; with numRocketShoot 3
        // the calls use 0, 1 and 2. This holds only when the first call passes
        // boss.numRocketShoot, as Shoot does, and each side needs that many points.
        var posSpawn = typeGun == TypeGun.Gun_2_L ? boss.posShootGun_2_L[boss.numRocketShoot - turn].position :
                            boss.posShootGun_2_R[boss.numRocketShoot - turn].position;
        var dir = (Singleton<GameController>.Instance.shipController.gameObject.transform.position - posSpawn).normalized;;
        var bullet = Singleton<GameController>.Instance.poolController.GetPoolBulletRocketFolow(
                        posSpawn,"RocketStraightGunT2");
        bullet.Init(dir, null, true);
        // Turns the bullet's first child to face its flight direction.
        Helper.LookAtToDirection(dir, bullet.transform.GetChild(0).gameObject, 500f);
        bullet.SetUpInforBullet(boss.damageRocketStraight,0, boss.speedRocketStraight);
        bullet.isDestroyByArena = true;

        turn--;
        Helper.StartActionNotUseCorutines(new UnityAction(()=>{ShootRocketStraight(turn);}), 0.5f);
    }

    public void ShootBulletTorpedo(int turn){
        if(turn <= 0 || isDie){
            isShooting = false;
            ChangeStateAttack();
            return;
        }
        
        if (typeGun == TypeGun.Gun_2_L)
        {
            boss.animatorController.SetTrigger("GunLAttack");
        }
        else if (typeGun == TypeGun.Gun_2_R)
        {
            boss.animatorController.SetTrigger("GunRAttack");
        }

        // Walks the spawn points the same way, using numBulletTorpedo.
        var posSpawn = typeGun == TypeGun.Gun_2_L ? boss.posShootGun_2_L[boss.numBulletTorpedo - turn].position :
                            boss.posShootGun_2_R[boss.numBulletTorpedo - turn].position;

        // posFolow lies 1.5 units out from the spawn on the gun's own side, left or right. It is
        // handed to the torpedo's Init together with the ship.
        var dirShip = typeGun == TypeGun.Gun_2_L ? Vector2.left : Vector2.right;
        var posFolow = Helper.GetPointDistanceFromObject(1.5f, dirShip, posSpawn);

        var bullet = Singleton<GameController>.Instance.poolController.GetPoolBulletTorpedo(posSpawn, "BulletTorpedo");
        bullet.Init(posFolow, Singleton<GameController>.Instance.shipController.gameObject, false);
        bullet.SetUpInforBullet(boss.damageBulletTorpedo, boss.timeFollowPlayerBulletTorpedo,
                boss.speedBulletTorpedo);

        turn--;
        Helper.StartActionNotUseCorutines(new UnityAction(()=>{ShootBulletTorpedo(turn);}), 0.5f);
    }

    public void ShootRocketChangeDirection(int turn){
        if(turn <= 0 || isDie){
            isShooting = false;
            ChangeStateAttack();
            return;
        }
        // dirSide is -1 for the left gun and +1 for the right.
        int dirSide = 1;
        if(typeGun == TypeGun.Gun_2_L){
            boss.animatorController.SetTrigger("GunLAttack");
            dirSide = -1;
        }else if(typeGun == TypeGun.Gun_2_R){
            boss.animatorController.SetTrigger("GunRAttack");
            dirSide = 1;
        }

        var posSpawn = typeGun == TypeGun.Gun_2_L ? boss.posShootGun_2_L[boss.numRocketChangeDirection - turn].position :
                            boss.posShootGun_2_R[boss.numRocketChangeDirection - turn].position;
        
        var bullet = Singleton<GameController>.Instance.poolController.GetPoolRocketChangeDirection(posSpawn,
                             boss.rocketChangeDirectionPrefab);
        // The third argument is 7 minus the turns left, e.g. 4 when turn is 3.
        bullet.Init(dirSide,posSpawn, 7 - turn, boss.damageRocketChangeDirection, 
        boss.speedRocketChangeDirection);

        turn--;
        Helper.StartActionNotUseCorutines(new UnityAction(()=>{ShootRocketChangeDirection(turn);}), 0.5f);
    }

    // Gun Type 3
    public void ShootFireBall(int turn){
        // Same countdown as the other bursts, but with 1 s between shots.
        if(turn <= 0 ||isDie){
            isShooting = false;
            ChangeStateAttack();
            return;
        }
        if(typeGun == TypeGun.Gun_3_L){
            boss.animatorController.SetTrigger("GunLAttack");
            boss.bulletFireBallControllers[0].Shoot();
        }else if(typeGun == TypeGun.Gun_3_R){
            boss.animatorController.SetTrigger("GunRAttack");
            boss.bulletFireBallControllers[1].Shoot();
        }
        turn--;
        Helper.StartActionNotUseCorutines(new UnityAction(()=>{ShootFireBall(turn);}), 1.0f);
    }

    public void ShootSoundWave(int turn){
        // On death this returns without clearing isShooting or advancing the order, unlike the
        // countdown attacks.
        if(isDie){
            return;
        }
        // Fires for turns 0 to 3, which is four waves spaced by boss.timeDelayTurnSoundWave, and
        // ends on the fifth call.
        if(turn > 3){
            isShooting = false;
            ChangeStateAttack();
            return;
        }
        if(typeGun == TypeGun.Gun_3_L){
            boss.animatorController.SetTrigger("GunLAttack");
            boss.bulletControllerSoundWave[0].Shoot();
        }else if(typeGun == TypeGun.Gun_3_R){
            boss.animatorController.SetTrigger("GunRAttack");
            boss.bulletControllerSoundWave[1].Shoot();
        }
        turn++;
        Helper.StartActionNotUseCorutines(new UnityAction(()=>{ShootSoundWave(turn);}), 
                                        boss.timeDelayTurnSoundWave);
    }

    public void ShootFireEruptions()
    {
        // Index 0 is used for Gun_3_L and index 1 for any other gun.
        boss.bulletControllerFire[(int)typeGun == (int)TypeGun.Gun_3_L ? 0 : 1].gameObject.SetActive(true);
        boss.bulletControllerFire[(int)typeGun == (int)TypeGun.Gun_3_L ? 0 : 1].Shoot();
        // The attack counts as running for boss.durationShootFire seconds. After that, isShooting
        // clears and the order advances.
        Helper.StartActionNotUseCorutines(new UnityAction(()=>{
                isShooting = false;
                ChangeStateAttack();}), boss.durationShootFire);
    }

    /// <summary>
    /// Reached from the death path in HP. It sets the side's die flag on the boss animator, turns
    /// off the box and health bar, and reports typeGun to boss.GunDie. Deactivating the object also
    /// stops Update.
    /// </summary>
    protected override void Die()
    {
        base.Die();
        switch (typeGun)
        {
            case TypeGun.Gun_1_L:
            case TypeGun.Gun_2_L:
            case TypeGun.Gun_3_L:
                boss.animatorController.SetBool("GunLDie", true);
                break;
            case TypeGun.Gun_1_R:
            case TypeGun.Gun_2_R:
            case TypeGun.Gun_3_R:
                boss.animatorController.SetBool("GunRDie", true);
                break;
        }
        ActiveBox(false);
        g_Hp.SetActive(false);
        boss.GunDie(typeGun);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The explosion spawns at the gun's own position.
    /// </summary>
    public override void FXExploision()
    {
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, 
                            SkyForce.TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
    }
}
