/*
 * A destructible gun part of EnemyHelicopter with its own health bar. It is set up only through
 * InitPartEnemy, which gives it ratioHpGun of the helicopter's current hp. Its update, move and
 * death hooks do nothing. Destruction happens inside HP, which shows the break image, notifies the
 * helicopter and marks the gun dead while the object stays active.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

public class GunHelicopter : EnemyController
{
    public float ratioHpGun;
    [SerializeField]
    private GameObject imgBreak;

    private EnemyHelicopter enemyHelicopter;

    [SerializeField]
    private Collider2D boxDPS;

    public override void InitInfor(InfoWave infoWave)
    {

    }

    public virtual void InitPartEnemy(EnemyHelicopter enemy)
    {
        isSpawnByEnemy = false;
        isDie = false;
        scaleHp = Vector3.one;
        if (progressHp != null && g_Hp != null)
        {
            progressHp.localScale = scaleHp;
            if (g_Hp.activeSelf) g_Hp.SetActive(false);
        }
        gameObject.SetActive(true);
        SetBreakBattle(false);
        this.enemyHelicopter = enemy;
        this.hp = enemy.hp * ratioHpGun;
        this.hpMax = hp;
    }

    public override void FXExploision()
    {
        GameController.Instance.poolController.SpawnFXExloision(transform.position, SkyForce.TypeEffectExploision.EffectE_xploision_Enemy_Water2);
    }

    public override void HP(float atk, bool _isDamagePerSecond = false, object obj = null)
    {
        // Hits are ignored once hp is at or below zero, so the destruction branch runs only once.
        if (hp <= 0) return;
        hp -= atk;
        if (!g_Hp.activeSelf)
        {
            g_Hp.SetActive(true);
        }
        if (hp <= 0)
        {
            SetBreakBattle(true);
            enemyHelicopter.UpdateGun(this);
            scaleHp.x = 0;
            PlaySoundDestroy();
            FXExploision();
            g_Hp.SetActive(false);
            isDie = true;
        }
        else
        {
            // With hpMax 500, a 100-damage hit leaves a bar scale of 0.8.
            scaleHp.x = hp / hpMax;
        }
        progressHp.localScale = scaleHp;
    }

    public override void UpdateEnemy(Vector3 dir)
    {
    }

    protected override void Die()
    {
    }

    protected override void Move(Vector3 dir)
    {
    }

    private void SetBreakBattle(bool isBreak)
    {
        if (imgBreak != null) imgBreak.SetActive(isBreak);
    }

    /// <summary>
    /// Toggles the damage box and the main collider together, and skips whichever is unassigned.
    /// </summary>
    public void ActiveBoxCollider(bool isActive)
    {
        if (boxDPS) boxDPS.enabled = isActive;
        if (col) col.enabled = isActive;
    }

}
