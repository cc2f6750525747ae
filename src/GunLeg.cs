/*
 * Leg kick attack: each time timeShoot elapses, the leg bone is aimed at the player ship and
 * overridden, then slid along that direction for timeAttack seconds, after which it is tweened
 * back to its start and returned to the skeleton.
 */
using DG.Tweening;
using SkyForce;
using UnityEngine;

public class GunLeg : PartEnemy{
    public Spine.Unity.SkeletonUtilityBone boneLeg;
    private bool iSShotting = false;
    private float Angle;
    private Vector3 posStart = Vector3.zero, dirLeg = Vector3.zero;
    private float timeAttack = 1;
    private BigBoss3Controller boss;
    /// <summary>
    /// The rest pose is captured once here, before any kick moves the bone, and every return tween
    /// targets it.
    /// </summary>
    private void Awake() {
        posStart = boneLeg.transform.localPosition;
    }
    public override void InitPartEnemy(EnemyController enemy) {
        base.InitPartEnemy(enemy);
        tmpTimeShot = 0f;
        boss = (BigBoss3Controller)enemy;
    }
    public override void UpdateEnemy(Vector3 dir) {
        base.UpdateEnemy(dir);
        if(iSShotting) {
            if(isCheckEnemyShoot()) {
                // tmpTimeShot is reset when the kick starts and keeps growing in Shoot, so here it
                // measures kick time; with timeAttack 1, the bone travels about 6 units toward the
                // aimed point.
                if(tmpTimeShot < timeAttack) {
                    boneLeg.transform.position += dirLeg * Time.deltaTime * 6f;
                } else {
                    // Rotation resets after a 0.5 s delay over 0.33 s while the position returns
                    // over 1 s; Follow is restored only if the part is alive, because Die parks
                    // the bone off screen.
                    boneLeg.transform.DORotate(Vector3.zero, timeAttack/3).SetDelay(timeAttack/2);
                    boneLeg.transform.DOLocalMove(posStart, timeAttack).OnComplete(()=> {
                        if(!isDie) {
                            boneLeg.mode = Spine.Unity.SkeletonUtilityBone.Mode.Follow;
                        }
                    });
                    iSShotting = false;
                }
            } else {
                // If the shoot check fails mid-kick, the leg is pulled back straight away in the
                // same way.
                boneLeg.transform.DORotate(Vector3.zero, timeAttack/3).SetDelay(timeAttack/2);
                boneLeg.transform.DOLocalMove(posStart, timeAttack).OnComplete(()=> {
                    if(!isDie) {
                        boneLeg.mode = Spine.Unity.SkeletonUtilityBone.Mode.Follow;
                    }
                });
                iSShotting = false;
            }
        }
    }
    protected override void Shoot() {
        tmpTimeShot += Time.deltaTime;
        // !iSShotting stops a new aim during a kick, so the kick and the retraction never overlap
        // with a fresh one.
        if(!iSShotting && !isDie && tmpTimeShot >= timeShoot) {
            tmpTimeShot = 0f;
            dirLeg.x = Singleton<GameController>.Instance.shipController.shipData.transformShip.position.x - boneLeg.transform.position.x;
            dirLeg.y = Singleton<GameController>.Instance.shipController.shipData.transformShip.position.y - boneLeg.transform.position.y;
            dirLeg = dirLeg.normalized;
            // The +90 offset means a zero rotation points down: with the player straight below,
            // dirLeg is (0, -1), Atan2 gives -90, and Angle is 0.
            Angle = (Mathf.Atan2(dirLeg.y, dirLeg.x) * Mathf.Rad2Deg ) + 90;
            boneLeg.transform.SetLocalEulerAnglesZ(Angle);
            boneLeg.mode = Spine.Unity.SkeletonUtilityBone.Mode.Override;
            
            iSShotting = true;
        }
    }
    protected override void Die() {
        base.Die();
        // Killing tweens stops a pending return from pulling the hidden bone back or switching it
        // to Follow.
        DG.Tweening.DOTween.Kill(boneLeg.transform);
        boneLeg.mode = Spine.Unity.SkeletonUtilityBone.Mode.Override;
        boneLeg.transform.position = Vector3.up * - 10;
    }

    public override void FXExploision() {
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
        EventManager.Instance.Raise(new EventShakingCamera());
    }
    public override void HP(float atk, bool _isDamagePerSecond = false, object obj = null) {
        if(boss.isActiveShield) {
            return;
        }
        base.HP(atk, _isDamagePerSecond, obj);
    }
}
