/*
 * Runs a boss whose behaviour is driven by a state machine created in Awake and restarted on every
 * InitInfor; the state machine uses the animation, collider and effect helpers exposed here. Each
 * destroyed gun part reports through UpdateListGun, which subtracts that gun's share of hp. At
 * fixed remaining-gun counts it sends the machine to the go-up state, or leaves the boss on 1 hp
 * with its collider on. The central gun writes the gun-mid flags and GunRandomBoss2 reads the
 * laser one to hold fire. Shoot fires only while isStartShot is true.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using Common.FSM;
using UnityEngine.UI;

public class BigBoss2 : BattleShip
{
    public FSMBigBoss2Controller fsm;
    public Animator animBoss;
    public ParticleSystem parT1;

    public GameObject shadow1;
    public GameObject shadow2;
    public GameObject parT2;

    public bool isStartShot;
    public bool isGunMidShooting;
    public bool isGunMidShootingLaser;

    public DataExplosion dataExplosion;

    private const string strAnimGo_Down = "IsGoDown";
    private const string strAnimGo_Up = "IsGoUp";
    private const string strAnimTransform = "IsTransform";
    private const string strAnimShotGunMid1 = "IsShotGunMid1";
    private const string strAnimShotGunMid2 = "IsShotGunMid2";
    private const string strAnimShotGunMid3 = "IsShotGunMid3";
    private const string strAnimShotFX = "IsShotFX";

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        isStartShot = false;
        // Gun colliders start disabled on each init, before the machine enters its opening
        // transform state.
        ActiveBoxAllGun(false);

        isGunMidShooting = false;
        isGunMidShootingLaser = false;

        // Restarting here resets a reused boss; fsm must already exist, which Awake ensures.
        fsm.GameFSM.Start((int)FSMState.FSMStateBigBoss2.StateTransform);

        dataExplosion.Init();
    }
    public override void UpdateEnemy(Vector3 dir)
    {
        base.UpdateEnemy(dir);
        // Base update runs first, then the state machine advances one step per call.
        fsm.GameFSM.Update();
    }
    /// <summary>
    /// Empty: the boss takes no movement from the direction vector.
    /// </summary>
    protected override void Move(Vector3 dir)
    {

    }
    protected override void PlaySoundDestroy()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("soundBossExplosion");
    }
    /// <summary>
    /// Does not call base.Die; it does its own teardown: explosion, removal, collider off, sound,
    /// clearing every live bullet, then kill count, score and coin.
    /// </summary>
    protected override void Die()
    {
        isDie = true;
        dataExplosion.ActiveExplosion();

        // Only in endless mode does it clear the map flag that stops the background for the boss.
        if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == SkyForce.GameMode.Endless)
        {
            Singleton<GameController>.Instance.mapController.isStopRunBGByBoss = false;
        }

        Singleton<GameController>.Instance.RemoveEnemy(this, false);
        ActiveCollider(false);
        PlaySoundDestroy();
        UbhBulletManager.instance.RemoveAllBulletAppear();
        Singleton<GameController>.Instance.data.numEnemyDie++;
        Singleton<GameController>.Instance.uiController.topUIPanel.ShowScore(score);
        Singleton<GameController>.Instance.AddCoin(coin);
    }
    protected override void Shoot()
    {
        if (isStartShot)
        {
            base.Shoot();
        }
    }
    /// <summary>
    /// Called once per destroyed gun part. Example: a gun whose GetSubHp returns 200 takes boss hp
    /// from 1000 to 800.
    /// </summary>
    public override void UpdateListGun(PartEnemy gun)
    {
        tmpListGuns.Remove(gun);
        countGuns--;

        hp -= gun.GetSubHp();

        DropItem();

        // Exact equality checks, so each branch runs once as the count passes 5 and then 2.
        if (countGuns == 5)
        {
            isStartShot = false;
            fsm.GameFSM.Start((int)FSMState.FSMStateBigBoss2.StateGoUp);
        }
        if (countGuns == 2)
        {
            // Zeroing the count and setting hp to 1 with the body collider on leaves the boss body
            // as the last target.
            countGuns = 0;

            hp = 1f;

            ActiveCollider(true);
        }
    }
    /// <summary>
    /// Builds the FSM before any InitInfor call uses it.
    /// </summary>
    private void Awake()
    {
        fsm = new FSMBigBoss2Controller();
        fsm.InitFSM(this);
    }

    // Animation
    public void ActiveBoxAllGun(bool isActive)
    {
        for (int i = 0; i < listGuns.Count; i++)
        {
            listGuns[i].ActiveBoxCollider(isActive);
        }
    }
    public void ActiveBoxGunState1(bool isActive)
    {
        // Indices 0 to 7, so listGuns needs at least eight entries.
        for (int i = 0; i < 8; i++)
        {
            listGuns[i].ActiveBoxCollider(isActive);
        }
    }
    public void ActiveBoxGunState2(bool isActive)
    {
        // Only the ninth gun, index 8.
        listGuns[8].ActiveBoxCollider(isActive);
    }
    public void SetAnimGoUp()
    {
        animBoss.SetTrigger(strAnimGo_Up);
    }
    public void SetAnimGoDown()
    {
        animBoss.SetTrigger(strAnimGo_Down);
    }

    public void SetAnimTransform()
    {
        animBoss.SetTrigger(strAnimTransform);
    }
    public void SetAnimShotGunMid1()
    {
        animBoss.SetTrigger(strAnimShotGunMid1);
    }
    public void SetAnimShotGunMid2()
    {
        animBoss.SetTrigger(strAnimShotGunMid2);
    }
    public void SetAnimShotGunMid3()
    {
        animBoss.SetTrigger(strAnimShotGunMid3);
    }

    /// <summary>
    /// A bool, unlike the triggers above, stays set until it is set back to false.
    /// </summary>
    public void SetAnimFXShot(bool isFXShot)
    {
        animBoss.SetBool(strAnimShotFX, isFXShot);
    }
    public void ActiveFXT1()
    {
        parT1.gameObject.SetActive(true);
    }
    public void ActiveFXT2()
    {
        StartCoroutine(IEActiveFXT2());
    }
    /// <summary>
    /// After 2.5 s, stops the first effect and its children, shows the second effect, and swaps
    /// shadow1 for shadow2.
    /// </summary>
    IEnumerator IEActiveFXT2()
    {
        yield return new WaitForSeconds(2.5f);

        parT1.Stop(true);
        parT2.SetActive(true);
        shadow2.SetActive(true);
        shadow1.SetActive(false);
    }
}
