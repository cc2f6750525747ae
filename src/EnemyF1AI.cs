/*
 * Drives a straight-moving enemy through its own state machine, which is started in the
 * straight-move state on every InitInfor and stepped after each base update.
 */
using UnityEngine;
using Common.FSM;

public class EnemyF1AI : EnemyMoveStraight
{
  public FSMEnemyF1 fsmController { get; set; }
  public MultiBulletController bulletController;
  public Animator anim;
  public Collider2D boxDPS;
  
  private void Awake()
  {
    fsmController = new FSMEnemyF1();
    fsmController.InitFSM(this);

    bulletController.InitBullet(this);

    // Disabling the component stops Unity's per-frame callbacks on it, so the FSM advances only
    // through UpdateEnemy.
    enabled = false;
  }
  public override void InitInfor(InfoWave infoWave)
  {
    base.InitInfor(infoWave);
    fsmController.GameFSM.Start((int)FSMState.FSMEnemyF1.StateMoveStraight);

    ActiveBox(true);
  }
  public override void UpdateEnemy(Vector3 dir)
  {
    base.UpdateEnemy(dir);
    fsmController.GameFSM.Update();
  }

  public override void FXExploision()
  {
    EventManager.Instance.Raise(new EventShakingCamera());
    Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, SkyForce.TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
  }

  protected override void Move(Vector3 dir)
  {
    base.Move(dir);
  }

  /// <summary>
  /// The DPS box and the base collider are always switched together.
  /// </summary>
  public void ActiveBox(bool isActive)
  {
    boxDPS.enabled = isActive;
    col.enabled = isActive;
  }
}
