/*
 * Runs a rotating enemy that sets its own timings and starts its state machine in the attack state
 * from Start rather than from InitInfor, so this setup happens once per object. The machine is
 * stepped both from Unity's Update and from UpdateEnemy. Aiming and the death effect match
 * EnemyL1_1, but there is no damage gate and no camera shake.
 */
using DG.Tweening;
using UnityEngine;
using Common.FSM;
using SkyForce;

public class EnemyL1_3 : EnemyController
{
  public L1_3FsmController fsmController { get; set; }

  public float timeMoveStart { get; set; }
  public float timeIdle { get; set; }
  public float timeAttack { get; set; }
  public float offsetYtop { get; set; }
  public float offsetYBottom { get; set; }
  public float offsetX { get; set; }
  public float radiusCollision { get; set; }

  private float rotationZ;
  public Transform transformRotate;
  public Animator animator;
  private float speedRotate = 8.0f;
  private void Start()
  {
    Init();
  }
  private void Update()
  {
    fsmController.GameFSM.Update();
  }
  /// <summary>
  /// Awake runs before Start, so the FSM exists when Init starts it.
  /// </summary>
  private void Awake()
  {
    fsmController = new L1_3FsmController();
    fsmController.InitFSM(this);
  }
  public override void InitInfor(InfoWave infoWave)
  {
    base.InitInfor(infoWave);
  }
  private void Init()
  {
    timeMoveStart = 1f;
    timeIdle = 1f;
    timeAttack = 1f;
    offsetYtop = 1.5f;
    offsetYBottom = 4f;
    offsetX = 2f;
    radiusCollision = 2f;
    // The first state is the attack state, unlike the move state used by EnemyL1_1.
    fsmController.GameFSM.Start((int)FSMState.FSML1_3.AttackState);
  }
  public override void UpdateEnemy(Vector3 dir)
  {
    base.UpdateEnemy(dir);
    fsmController.GameFSM.Update();
  }
  public void RotationFollowTarget(Vector3 target)
  {
    if(target == Vector3.zero)
    {
      rotationZ = 0;
    }
    else
    {
      // A zero target resets the angle to 0; otherwise it is the angle to the target plus 90,
      // eased by the same lerp.
      rotationZ = Mathf.Atan2(target.y - transform.position.y, target.x - transform.position.x) * Mathf.Rad2Deg + 90;
    }
    transformRotate.rotation = Quaternion.Lerp(transformRotate.rotation, Quaternion.Euler(0, 0, rotationZ), speedRotate * Time.deltaTime);
  }
  protected override void Die()
  {
    FXExploision();
    base.Die();
  }
  public void AttackExploision()
  {
    Die();
  }
  public override void FXExploision()
  {
    //open effect
    Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, SkyForce.TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
  }
}
