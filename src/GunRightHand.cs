/*
 * The right hand raises the boss's shield. While no shield is up, after timeShoot it drops its own
 * collider, sets boss.isActiveShield so the hand, leg and abdomen parts ignore damage, and plays
 * the shield animation. After 0.7 s the shield is activated and the flag cleared. When this part
 * dies, boss.isShield is cleared.
 */
using System.Collections;
using System.Collections.Generic;
using SkyForce;
using UnityEngine;

public class GunRightHand : PartEnemy{
    public ShieldBigBoss3 shield;
    private BigBoss3Controller boss;
    /// <summary>
    /// Cached once and reused for every shield cycle.
    /// </summary>
    private WaitForSeconds timeActiveShield = new WaitForSeconds(.7f);

    public override void InitPartEnemy(EnemyController enemy) {
        base.InitPartEnemy(enemy);
        boss = (BigBoss3Controller)enemy;
        tmpTimeShot = 0;
    }

    protected override void Shoot() {
        if(!shield.isActive) {
            tmpTimeShot += Time.deltaTime;
            if(tmpTimeShot > timeShoot) {
                tmpTimeShot = 0f;
                ActiveBoxCollider(false);
                boss.isActiveShield = true;
                boss.SetAnimShield();
                StartCoroutine(Shot());
            }
        }
    }
    public override void HP(float atk, bool _isDamagePerSecond = false, object obj = null) {
        if(boss.isActiveShield) {
            return;
        }
        base.HP(atk, _isDamagePerSecond, obj);
    }
    /// <summary>
    /// The shield runs its damage-over-time step whenever this hand does.
    /// </summary>
    public override void DamagePerSecond() {
        base.DamagePerSecond();
        shield.DamagePerSecond();
    }
    private IEnumerator Shot() {
        yield return timeActiveShield;
        shield.ActiveShield(battleShipEnemy);
        ActiveBoxCollider(true);
        boss.isActiveShield = false;
    }
    protected override void Die() {
        base.Die();
        boss.isShield = false;
    }
    public override void FXExploision() {
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
        EventManager.Instance.Raise(new EventShakingCamera());
    }
}
