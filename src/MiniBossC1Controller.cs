/*
 * A battleship mini-boss run by its own state machine, which is created in Awake and restarted at
 * Idle on every InitInfor. UpdateEnemy replaces the base per-frame update: it ticks the state
 * machine, fires the small gun every 2 seconds, and applies damage over time. Attack alternates
 * between the first gun and the other three. Die replaces the base death: it awards score and
 * coins, removes the enemy, shows the break object, and switches the state machine to MoveDie.
 */
using System.Collections.Generic;
using UnityEngine;

public class MiniBossC1Controller : BattleShip
{
    [SerializeField] private List<InitializePool> m_initializePoolList;
    [SerializeField] private PartEnemy gunSmall;
    [SerializeField] private GameObject objBreak;

    private float time = 0;
    public FMSMiniBossC1Controller fsmController
    {
        get;
        set;
    }

    public List<InfoWave> listPaths;

    public Animator animatorController;
    private float timeToShoot = 2f;

    public float maxTimeMove { get; set; }
    public float speedMoveDie { get; set; }
    int indexBullet = 0;
    private void Awake()
    {
        // Awake runs before InitInfor, so the state machine exists when InitInfor restarts it.
        fsmController = new FMSMiniBossC1Controller();
        fsmController.InitFSM(this);
    }

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);

        // base.InitInfor runs first, so the boss's scaled hp is ready when InitPartEnemy derives
        // the small gun's HP from it.
        gunSmall.InitInfor(infoWave);
        gunSmall.InitPartEnemy(this);
        Init();
        fsmController.GameFSM.Start((int)SkyForce.MiniBossC1State.Idle);
        // Gun colliders start disabled.
        ActiveBoxGun(false);

        objBreak.SetActive(false);
    }

    public override void PoolBullet()
    {
        base.PoolBullet();
        if (m_initializePoolList != null && m_initializePoolList.Count > 0)
        {
            for (int i = 0; i < m_initializePoolList.Count; i++)
            {
                UbhObjectPool.instance.CreatePool(m_initializePoolList[i].m_bulletPrefab, m_initializePoolList[i].m_initialPoolNum);
            }
        }
    }

    void Init()
    {
        maxTimeMove = 2f;
        speedMoveDie = 2f;
    }

    public override void UpdateEnemy(Vector3 dir)
    {
        fsmController.GameFSM.Update();
        GunSmallShoot();
        DamagePerSecond();
    }

    protected override void Shoot()
    {
        if (isDie)
            return;
        base.Shoot();
    }

    public void Attack()
    {
        if (isDie)
            return;
        // When indexBullet is 0, gun 0 fires and the index becomes 1. The next call fires guns 1
        // to 3 and returns to 0 only while gun 0 is alive, so after gun 0 dies every call fires
        // guns 1 to 3. listGuns needs at least four entries.
        if (indexBullet == 0)
        {
            indexBullet = 1;
            listGuns[0].UpdateEnemy(Vector3.zero);
        }
        else
        {
            if (!listGuns[0].isDie)
                indexBullet = 0;
            listGuns[1].UpdateEnemy(Vector3.zero);
            listGuns[2].UpdateEnemy(Vector3.zero);
            listGuns[3].UpdateEnemy(Vector3.zero);
        }
    }
    
    public InfoWave InstantiatePath(InfoWave path)
    {
        return Instantiate(path);
    }

    public bool IsShoot()
    {
        return (countGuns > 0 ? true : false);
    }

    private void GunSmallShoot()
    {
        if (isDie)
            return;
        // The timer only advances while the boss is alive, so the small gun stops after Die.
        time += Time.deltaTime;
        if (time > timeToShoot)
        {
            time = 0;
            animatorController.SetTrigger(Helper.gunSmallShoot);
            gunSmall.UpdateEnemy(Vector3.zero);
        }
    }
    
    public void ActiveBoxGun(bool isActive)
    {
        for (int i = 0; i < countGuns; i++)
        {
            listGuns[i].ActiveBoxCollider(isActive);
        }
    }

    protected override void Die()
    {
        // isDie is set first, so Shoot, Attack and GunSmallShoot return early from the next call
        // on.
        isDie = true;
        Singleton<GameController>.Instance.uiController.topUIPanel.ShowScore(score);
        Singleton<GameController>.Instance.AddCoin(coin);
        Singleton<GameController>.Instance.RemoveEnemy(this,false);
        objBreak.SetActive(true);
        ActiveCollider(false);
        fsmController.ChangeState(SkyForce.MiniBossC1State.MoveDie);
        g_Hp.SetActive(false);
        PlaySoundDestroy();
        UbhBulletManager.instance.RemoveAllBulletAppear();

        // Enemies spawned by another enemy do not count toward the kill mission.
        if (!isSpawnByEnemy)
        {
            Singleton<GameController>.Instance.data.numEnemyDie++;
            Singleton<GameController>.Instance.uiController.uiMissionIngame.ShowMission(TypeUIMission.Kill_All_Enemy, Singleton<GameController>.Instance.data.numEnemyDie);
        }
    }

    protected override void PlaySoundDestroy()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("soundBattleExplosion");
    }

    public override void FXExploision()
    {
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, SkyForce.TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
    }
}
