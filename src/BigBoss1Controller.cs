/*
 * A boss built on BattleShip. A state machine made in Awake drives its moves, and UpdateEnemy runs
 * timers for groups of guns. listGuns is split by index: 0–5 are wave 1, 6–7 are wave 2, 8 is the
 * laser and 9 is the circle gun. After SetStartShoot(true), wave 1 fires every 0.5 s and wave 2
 * every 4 s. The laser fires every 7 s while its gun lives. Once the laser gun is gone, enemy
 * spawns start after 5 s and the circle gun appears 1 s later, then fires every 2 s.
 * listTmpPointTarget holds the five move targets not yet used.
 */
using DG.Tweening;
using SkyForce;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BigBoss1Controller : BattleShip
{
    public FSMBigBoss1Controller fsmBigBoss1Controller
    {
        get;
        set;
    }

    public List<InfoWave> listPaths;

    public Transform transEnemyLanding;

    [SerializeField]
    private EnemyLanding enemyLanding;

    public Animator animatorBoss;

    [SerializeField]
    private GameObject objLazeGun;

    [SerializeField]
    private GameObject objBreak;

    public Animator animatorLaze;

    public DataExplosion dataExplosion;

    public Vector3 pointTarget1
    {
        get;set;
    }

    public Vector3 pointTarget2
    {
        get;set;
    }

    public Vector3 pointTarget3
    {
        get;set;
    }

    public Vector3 pointTarget4
    {
        get;set;
    }

    public Vector3 pointTarget5
    {
        get;set;
    }

    public List<Vector3> listTmpPointTarget
    {
        get; set;
    }

    public float timeMinToMove
    {
        get;
        set;
    }

    private List<Vector3> listPointTarget;

    // Time launch event Wave 1
    private float timeWave1;

    // Time launch event Wave 2
    private float timeWave2;

    private float timeShootWave1;

    private float timeShootWave2;

    public bool isStartSpawn = true;

    private float timeToSpawnEnemy;

    private float timeSpawnEnemy;

    private float timeToShootLaze;

    private float timeShootLaze;

    private float timeMinToShootCircle;

    private float timeShootCircle;

    private List<PartEnemy> gunWave1;

    private List<PartEnemy> gunWave2;

    private List<PartEnemy> gunLaze;

    private List<PartEnemy> gunCircle;

    private bool isStartShoot;

    private bool isGunWave1 = true;

    private bool isStartGunCircle;

    private void Awake()
    {
        // The state machine is made in Awake so it exists before InitInfor starts it.
        fsmBigBoss1Controller = new FSMBigBoss1Controller();
        fsmBigBoss1Controller.InitFSM(this);
    }

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        dataExplosion.Init();
        fsmBigBoss1Controller.GameFSM.Start((int)BigBoss1State.Move1);
        gunWave1 = new List<PartEnemy>();
        gunWave2 = new List<PartEnemy>();
        gunLaze = new List<PartEnemy>();
        gunCircle = new List<PartEnemy>();
        // The fixed index ranges need at least 10 entries in listGuns, or the lookups throw.
        for (int i = 0; i < 6; i++)
        {
            gunWave1.Add(listGuns[i]);
        }

        for (int i = 6; i < 8; i++)
        {
            gunWave2.Add(listGuns[i]);
        }
        gunLaze.Add(listGuns[8]);
        gunCircle.Add(listGuns[9]);
        Init();
    }

    private void Init()
    {
        // This runs after base.InitInfor, so it replaces the move speed taken from the wave.
        moveSpeed = 1.5f;
        pointTarget1 = new Vector3(0, 1.6f, 0);
        pointTarget2 = new Vector3(0.65f, 1.6f, 0);
        pointTarget3 = new Vector3(-0.95f, 1.6f, 0);
        pointTarget4 = new Vector3(0.65f, 2.51f, 0);
        pointTarget5 = new Vector3(-0.95f, 2.51f, 0);
        listPointTarget = new List<Vector3>();
        listPointTarget.Add(pointTarget1);
        listPointTarget.Add(pointTarget2);
        listPointTarget.Add(pointTarget3);
        listPointTarget.Add(pointTarget4);
        listPointTarget.Add(pointTarget5);
        listTmpPointTarget = new List<Vector3>();
        // The list was just created empty, so this fills it with all five targets.
        RestPointTarget();
        // Starting at 0.5, equal to the wave 1 interval, makes wave 1 fire on the first frame
        // shooting is allowed.
        timeWave1 = 0.5f;
        timeShootWave1 = 0.5f;
        timeShootWave2 = 4f;
        timeToSpawnEnemy = 5f;
        timeToShootLaze = 7f;
        timeMinToShootCircle = 2f;
        timeMinToMove = 1.5f;
        //Gun circle
        gunCircle[0].gameObject.SetActive(false);
        // Turns off the box colliders of every live gun; base.InitInfor has already set countGuns
        // and tmpListGuns.
        ActiveBoxGun(false);
        isGunWave1 = true;
        isStartShoot = false;
        isStartGunCircle = false;
        isStartSpawn = true;
    }

    public void RestPointTarget()
    {
        // Refills only once every target is used: after 3 removals a call does nothing, after all
        // 5 it restores the full set.
        if (listTmpPointTarget.Count > 0)
            return;
        for (int i = 0; i < listPointTarget.Count; i++)
        {
            listTmpPointTarget.Add(listPointTarget[i]);
        }
    }

    public void RemovePointTarget(Vector3 point)
    {
        // Vector3 equality is per component, so only a point equal to one of the five targets is
        // removed.
        if (listTmpPointTarget.Contains(point))
        {
            listTmpPointTarget.Remove(point);
        }
    }

    public override void UpdateEnemy(Vector3 dir)
    {
        // The state machine runs first, then the guns turn toward the ship, then each timer and
        // damage-over-time.
        fsmBigBoss1Controller.GameFSM.Update();
        RotationGun();
        CheckShootWave1();
        CheckShootWave2();
        CheckShootLaze();
        CheckSpawnEnemy();
        CheckShootGunCircle();
        DamagePerSecond();
    }

    public InfoWave InstantiatePath(InfoWave path)
    {
        return Instantiate(path);
    }

    public void ActiveEnemyLanding(bool isActive)
    {
        enemyLanding.gameObject.SetActive(isActive);
    }

    public void SetStartShoot(bool _isStartShoot)
    {
        isStartShoot = _isStartShoot;
    }

    private void CheckShootWave1()
    {
        if (!isStartShoot)
            return;
        timeWave1 += Time.deltaTime;
        if (timeWave1 >= timeShootWave1)
        {
            Wave1Shoot();
            timeWave1 = 0;
            isGunWave1 = false;
        }
    }

    private void Wave1Shoot()
    {
        for (int i = 0; i < gunWave1.Count; i++)
        {
            gunWave1[i].UpdateEnemy(Vector3.zero);
        }
    }

    private void CheckShootWave2()
    {
        if (!isStartShoot)
            return;
        timeWave2 += Time.deltaTime;
        if (timeWave2 >= timeShootWave2)
        {
            Wave2Shoot();
            timeWave2 = 0;
            isGunWave1 = true;
        }
    }

    private void Wave2Shoot()
    {
        for (int i = 0; i < gunWave2.Count; i++)
        {
            gunWave2[i].UpdateEnemy(Vector3.zero);
        }
    }

    private void CheckShootLaze()
    {
        // The laser timer stops for good once the laser gun is destroyed.
        if (!isStartShoot || gunLaze.Count <= 0)
            return;
        timeShootLaze += Time.deltaTime;
        if (timeShootLaze >= timeToShootLaze)
        {
            timeShootLaze = 0;
            ShootLaze();
        }
    }

    private void ShootLaze()
    {
        animatorBoss.SetBool(Helper.lazeShoot, true);
        objLazeGun.SetActive(true);
        StartCoroutine(DisableLaze());
    }

    /// <summary>
    /// The laser stays on 5 s, gets the destroy trigger, and hides 0.25 s later. Example: it fires
    /// at 7 s, hides at 12.25 s and fires again at 14 s.
    /// </summary>
    IEnumerator DisableLaze()
    {
        yield return new WaitForSeconds(5);
        animatorLaze.SetTrigger(Helper.destroyLazeBoss);
        yield return new WaitForSeconds(0.25f);
        objLazeGun.SetActive(false);
        animatorBoss.SetBool(Helper.lazeShoot, false);
    }

    private void CheckSpawnEnemy()
    {
        // Spawning waits for the laser gun's loss. It clears isStartSpawn after each spawn, so the
        // next spawn needs that flag set true again.
        if (!isStartShoot || gunLaze.Count > 0 || !isStartSpawn || isDie)
            return;
        timeSpawnEnemy += Time.deltaTime;
        if (timeSpawnEnemy >= timeToSpawnEnemy)
        {
            fsmBigBoss1Controller.ChangeState(BigBoss1State.SpawnEnemy);
            timeSpawnEnemy = 0;
            // Resetting the timer and the flag here keeps the SpawnEnemy state from being entered
            // every frame.
            isStartSpawn = false;
        }
    }

    private void CheckShootGunCircle()
    {
        // The circle gun fires only after SetStartGunCircle has enabled it.
        if (!isStartGunCircle || !isStartShoot ||gunLaze.Count > 0 || gunCircle.Count <= 0)
            return;
        timeShootCircle += Time.deltaTime;
        if (timeShootCircle >= timeMinToShootCircle)
        {
            gunCircle[0].UpdateEnemy(Vector3.zero);
            timeShootCircle = 0;
        }
    }

    private void RotationGun()
    {
        for (int i = 0; i < listGuns.Count; i++)
        {
            listGuns[i].RotationToShip();
        }
    }

    public override void UpdateListGun(PartEnemy gun)
    {
        // Removing the gun from each group list stops its timer from firing it again.
        tmpListGuns.Remove(gun);

        if (gunWave1.Contains(gun))
        {
            gunWave1.Remove(gun);
        }
        if (gunWave2.Contains(gun))
        {
            gunWave2.Remove(gun);
        }
        if (gunLaze.Contains(gun))
        {
            // Losing the laser gun hides the laser, plays the gun rotation and schedules the
            // circle gun.
            objLazeGun.SetActive(false);
            gunLaze.Remove(gun);
            animatorBoss.SetTrigger(Helper.gunRotate);
            StartCoroutine(SetStartGunCircle());
        }
        if (gunCircle.Contains(gun))
        {
            gunCircle.Remove(gun);
        }
        countGuns--;
        hp -= gun.GetSubHp();
        DropItem();
        if (countGuns <= 0)
        {
            // Hp is set to exactly 1, whatever was left, once the last gun goes.
            hp = 1;
            ActiveCollider(true);
        }
    }

    public void ActiveBoxGun(bool isActive)
    {
        // Only guns still in the live list are affected.
        for (int i = 0; i < countGuns; i++)
        {
            tmpListGuns[i].ActiveBoxCollider(isActive);
        }
    }

    IEnumerator SetStartGunCircle()
    {
        yield return new WaitForSeconds(1f);
        isStartGunCircle = true;
        // The circle gun is shown one second after the laser gun's loss.
        gunCircle[0].gameObject.SetActive(true);
    }

    protected override void Die()
    {
        isDie = true;
        dataExplosion.ActiveExplosion();
        Singleton<GameController>.Instance.RemoveEnemy(this, false);
        // Besides the break object, death hides the hp bar, turns off the colliders and clears all
        // bullets on screen.
        objBreak.SetActive(true);
        g_Hp.SetActive(false);
        ActiveCollider(false);
        PlaySoundDestroy();
        UbhSingletonMonoBehavior<UbhBulletManager>.instance.RemoveAllBulletAppear();
        // Unlike BattleShipPath, the kill is always counted.
        Singleton<GameController>.Instance.data.numEnemyDie += 1;
        Singleton<GameController>.Instance.uiController.topUIPanel.ShowScore(score);
        Singleton<GameController>.Instance.AddCoin(coin);
    }

    protected override void PlaySoundDestroy()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("soundBossExplosion");
    }
}
