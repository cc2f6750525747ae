/*
 * Abdomen gun that takes no damage while the boss is raising its shield; when it dies, it
 * overrides its two bones and parks both at y = -10 so they disappear from the body.
 */
using DG.Tweening;
using SkyForce;
using UnityEngine;

public class GunAbdomen : PartEnemy{
    private BigBoss3Controller boss;
    public Spine.Unity.SkeletonUtilityBone boneAbdomen, bone;
    protected override void Die() {
        base.Die();
        boneAbdomen.mode = Spine.Unity.SkeletonUtilityBone.Mode.Override;
        bone.mode = Spine.Unity.SkeletonUtilityBone.Mode.Override;
        bone.transform.position = Vector3.up * - 10;
        boneAbdomen.transform.position = Vector3.up * - 10;
    }
    public override void FXExploision() {
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
        EventManager.Instance.Raise(new EventShakingCamera());
    }

    public override void InitPartEnemy(EnemyController enemy) {
        base.InitPartEnemy(enemy);
        boss = (BigBoss3Controller)enemy;
    }
    /// <summary>
    /// isActiveShield is true only between GunRightHand starting the shield animation and the
    /// shield actually appearing 0.7 seconds later.
    /// </summary>
    public override void HP(float atk, bool _isDamagePerSecond = false, object obj = null) {
        if(boss.isActiveShield) {
            return;
        }
        base.HP(atk, _isDamagePerSecond, obj);
    }
}
