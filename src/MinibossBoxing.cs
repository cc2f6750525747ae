/*
 * Runs a stationary boss whose behaviour comes from an FSMMinibossBoxing built and started in
 * InitInfor. InitInfor also spawns two support enemies at posSP1 and posSP2. Each UpdateEnemy call
 * ticks the FSM, every support still alive and the shield's per-second damage. While
 * isActiveShield is true, HP ignores all changes, including heals from the support. On death the
 * FSM is cleared, any surviving supports take damage equal to their hpMax, and a timed explosion
 * removes the boss.
 */
using System.Collections;
using System.Collections.Generic;
using Spine;
using UnityEngine;
using Event = Spine.Event;

public class MinibossBoxing : EnemyMoveStraight
{
    public FSMMinibossBoxing fsm { get; set; }
    
    public bool isActiveShield;
    public ShieldMinibossBoxing shield;
    public BulletBallMinibossBoxing lase1;
    public BulletBallMinibossBoxing lase2;
    public BulletBallMinibossBoxing ball;
    public Transform posSP1;
    public Transform posSP2;
    public SupportShieldMinibossBoxing sp1 { get; set; }
    public SupportHpMinibossBoxing sp2 { get; set; }
    public MinibossBoxingAnimation animationController;
    public Collider2D boxNormal;
    public Transform posPunch;
    public ParticleSystem particalPunch;
    public BulletController bulletControllerSword;
    public MultiBulletController bulletController;
    [SerializeField] private SupportShieldMinibossBoxing prefabSupportMinibossBoxing1;
    [SerializeField] private SupportHpMinibossBoxing prefabSupportMinibossBoxing2;

    [Header("====== EFFECT FX ======")]
    public GameObject recoveryhp_Fx;
    public GameObject bigExplosion_Fx;
    public GameObject holyExplosion_Fx;
    private EventShakingCamera shakingCamera = new EventShakingCamera();


    private void Awake()
    {
        // The shield starts off, so the boss is damageable until something sets isActiveShield.
        isActiveShield = false;
    }

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        bulletController.InitBullet(this,false);
        bulletControllerSword.InitBullet(this,false);
        // Init Support
        sp1 = Instantiate(prefabSupportMinibossBoxing1, posSP1.position, Quaternion.identity);
        // Both supports get ratio 0.3 and this boss. The second one heals the boss through HP.
        sp1.Init(0.3f, this, posSP1);
        sp2 = Instantiate(prefabSupportMinibossBoxing2, posSP2.position, Quaternion.identity);
        sp2.Init(0.3f, this, posSP2);
        bigExplosion_Fx.SetActive(false);
        holyExplosion_Fx.SetActive(false);
        holyExplosion_Fx.transform.parent = transform;
        holyExplosion_Fx.transform.localPosition = new Vector3(2.18f, -3.27f, 0f);
        // Init State
        fsm = new FSMMinibossBoxing();
        fsm.InitFSM(this);
        // The FSM is created and started only after the supports and effects are set up.
        fsm.GameFSM.Start(0);
    }

    public override void UpdateEnemy(Vector3 dir)
    {
        if (isDie)
        {
            return;
        }
        base.UpdateEnemy(dir);
        fsm.GameFSM.Update();
        // The supports are updated here with a zero direction rather than on their own.
        if (!sp1.isDie)
        {
            sp1.UpdateEnemy(Vector3.zero);
        }
        if (!sp2.isDie)
        {
            sp2.UpdateEnemy(Vector3.zero);
        }
        // This is called every frame whether or not the shield is active.
        shield.DamagePerSecond();
    }
    
    /// <summary>
    /// Overridden with no body, so the inherited straight movement never moves this boss.
    /// </summary>
    protected override void Move(Vector3 dir)
    {
    }

    /// <summary>
    /// Toggles both colliders together, skipping any that is not assigned.
    /// </summary>
    public void ActiveBox(bool isActive)
    {
        if (boxNormal != null)
        {
            boxNormal.enabled = isActive;
        }

        if (col != null)
        {
            col.enabled = isActive;
        }
    }

    public override void HP(float atk, bool _isDamagePerSecond = false, object obj = null)
    {
        // Any call is dropped while the shield is active, including the negative amounts
        // SupportHpMinibossBoxing uses to heal.
        if(isActiveShield)
        {
            return;
        }
        base.HP(atk,_isDamagePerSecond,obj);
    }

    protected override void Die()
    {
        isDie = true;
        // Leaving the attack state disposes its timers, so a dead boss stops attacking.
        fsm.GameFSM.ChangeToState(null);

        GameController.Instance.RemoveEnemy(this);
        GameController.Instance.uiController.topUIPanel.ShowScore(score);
        GameController.Instance.AddCoin(coin);
        animationController.StopAnim();
        if (!sp1.isDie)
        {
            // Surviving supports are sent damage equal to their full hpMax.
            sp1.HP(sp1.hpMax);
        }
        if (!sp2.isDie)
        {
            sp2.HP(sp2.hpMax);
        }
        PlaySoundDestroy();
        if (!isSpawnByEnemy)
        {
            GameController.Instance.data.numEnemyDie++;
            GameController.Instance.uiController.uiMissionIngame.ShowMission(TypeUIMission.Kill_All_Enemy, GameController.Instance.data.numEnemyDie);
        }
        StartCoroutine(FXExploisionSpawn());
    }
    
    public override void FXExploision()
    {
    }
    
    public IEnumerator FXExploisionSpawn()
    {
        bigExplosion_Fx.SetActive(true);
        yield return new WaitForSeconds(0.95f);
        holyExplosion_Fx.transform.parent = null;
        holyExplosion_Fx.SetActive(true);
        // Total delay is about 2.25 s from death to removal. The holy explosion is detached first
        // so it stays in the world.
        yield return new WaitForSeconds(1.3f);
        EventManager.Instance.Raise(shakingCamera);
        GameController.Instance.RemoveEnemy(this, true);
        StopAllCoroutines();
    }
}
