/*
 * A single class serves both hand guns, where isLeftHand picks which animation trigger plays.
 * Every time timeShoot is passed, it fires through a MultiBulletController, and boss.isShield
 * decides which firing call is used.
 */
using SkyForce;
using UnityEngine;

public class GunLeftHand : PartEnemy{
    [SerializeField]
    private bool isLeftHand;
    private MultiBulletController multiBulletController;
    private BigBoss3Controller boss;
    public override void InitPartEnemy(EnemyController enemy) {
        base.InitPartEnemy(enemy);
        boss = (BigBoss3Controller)enemy;
        // The part's bulletController has to be a MultiBulletController, or this cast throws.
        multiBulletController = (MultiBulletController)bulletController;
        tmpTimeShot = 0f;
        
    }

    protected override void Shoot() {
        tmpTimeShot += Time.deltaTime;
        if(tmpTimeShot > timeShoot) {
            if(isLeftHand) {
                boss.SetAnimLeftHand();
            } else {
                boss.SetAnimRightHand();
            }
            tmpTimeShot = 0f;
            // The argument-less Shoot is used only once GunRightHand has died and cleared
            // isShield; until then Shoot(0) is called.
            if(!boss.isShield) {
                multiBulletController.Shoot();
            } else {
                multiBulletController.Shoot(0);
            }
        }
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
