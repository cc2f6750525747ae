/*
 * Sets up an enemy that turns a child transform toward a point. Its state machine restarts in the
 * move state on every InitInfor, after fixed timing and offset values are written. Damage is
 * ignored until isLoseHp is set. It dies with an explosion and a camera shake, whether killed or
 * through AttackExploision.
 */
using DG.Tweening;
using UnityEngine;
using Common.FSM;
using SkyForce;

public class EnemyL1_1 : EnemyMoveStraight
{
  public BulletController bullet;
  public BoxCollider2D boxBullet;
  public BoxCollider2D boxCollider;
  public Transform transformRotate;
  public Animator animator;
  public float timeMoveStart { get; set; }
  public float timeIdle { get; set; }
  public float offsetYtop { get; set; }
  public float offsetYBottom { get; set; }
  public float offsetX { get; set; }
  public bool isLoseHp { get; set; }

  public SkyForce.L1_Stage currentStageL1;

  private float rotationZ;
  private float speedRotate = 8.0f;
  public L1_1FsmController fsmController { get; set; }

  private void Awake()
  {
    fsmController = new L1_1FsmController();
    fsmController.InitFSM(this);
  }
  public override void InitInfor(InfoWave infoWave)
  {
    base.InitInfor(infoWave);
    Init();
  }
  private void Init()
  {
    timeMoveStart = 1f;
    timeIdle = 1f;
    offsetYtop = 1.5f;
    offsetYBottom = 4f;
    offsetX = 2f;

    // The FSM restart and collider reset make a reused instance begin in the move state with only
    // the body box active.
    fsmController.GameFSM.Start((int)FSMState.FSML1_1.MoveState);
    boxBullet.gameObject.SetActive(false);
    boxCollider.gameObject.SetActive(true);

    bullet.InitBullet(this);
  }
  public override void UpdateEnemy(Vector3 dir)
  {
    base.UpdateEnemy(dir);
    fsmController.GameFSM.Update();
  }
  public void RotationFollowTarget(Vector3 target)
  {
    if (target == Vector3.zero)
    {
      rotationZ = 0f;
    }
    else
    {
      // Angle to the target plus 90 degrees. Example: a target straight above gives atan2(1, 0) =
      // 90, so 180.
      rotationZ = Mathf.Atan2(target.y - transform.position.y, target.x - transform.position.x) * Mathf.Rad2Deg + 90;
    }
    // Covers a fraction speedRotate * deltaTime of the remaining turn each frame, about 0.13 at 60
    // fps, so the turn eases in.
    transformRotate.rotation = Quaternion.Lerp(transformRotate.rotation, Quaternion.Euler(0, 0, rotationZ), speedRotate * Time.deltaTime);
  }
  public void DisableBox()
  {
    boxBullet.gameObject.SetActive(false);
    boxCollider.gameObject.SetActive(false);
  }
  public override void HP(float atk, bool _isDamagePerSecond = false, object obj = null)
  {
    // isLoseHp defaults to false and nothing in this class sets it, so all damage is dropped until
    // other code enables it.
    if (isLoseHp == false)
    {
      return;
    }

    base.HP(atk, _isDamagePerSecond, obj);
  }
  public int RandomStageL1()
  {
    // Integer Range excludes the max, so this returns 0, 1 or 2.
    return UnityEngine.Random.Range(0, 3);
  }
  public void MathAtkAttack()
  {
    // Damage scales with the player's max hp. Example: ratio 0.2 × 100 hp = 20, which becomes 30
    // with a 0.5 path bonus.
    atk = Singleton<GameManager>.Instance.enemyConfig.ratioDamEnemyL * Singleton<GameController>.Instance.shipController.maxHp;

    if (infoWave != null)
    {
      atk = atk + atk * infoWave.pathDamageBonus;
    }
  }
  protected override void Die()
  {
    // The effect and shake run before base.Die.
    FXExploision();
    EventManager.Instance.Raise(new EventShakingCamera());
    DebugCustom.LogEditor("Die L1_1");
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
