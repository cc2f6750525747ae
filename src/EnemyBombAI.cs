/*
 * Runs an enemy that stays put and is driven by a bomb state machine, which is built once in Awake
 * and restarted at APPEAR on every InitInfor. Each UpdateEnemy runs the base update and then one
 * step of that machine. The machine's states can turn the ship toward a target with
 * RotationFollowTarget and set isStartShoot, which gates the timed, chance-based volley in Shoot.
 * Dying spawns an explosion and shakes the camera before the base death runs.
 */
using UnityEngine;
using SkyForce;

public class EnemyBombAI : EnemyMoveStraight
{
    public Animator animator;
    public FsmBombAIController fsmController { get; set; }
    public BulletController bulletController;
    public MultiBulletController muiltBulletController;
    float speedRotate = 6f;
    public bool isStartShoot { get; set; }
    float rotationZ;
    float tmpTimeShot;
    int index;
    [HideInInspector]
    public int ANI_APPEAR = Animator.StringToHash("appear");
    [HideInInspector]
    public int ANI_ATTACK = Animator.StringToHash("attack");
    private void Awake()
    {
        fsmController = new FsmBombAIController();
        fsmController.InitFSM(this);
    }

    override public void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        Setup();
    }

    void Setup()
    {
        // Each InitInfor starts the machine again from APPEAR, so a reused enemy does not carry
        // over the state it was in before.
        fsmController.GameFSM.Start(FsmBombAIController.STATE_BOMBAI.APPEAR);
        rotationEnemy.eulerAngles = Vector3.zero;
        bulletController.InitBullet(this, false);
        muiltBulletController.InitBullet(this, false);
        tmpTimeShot = 0;
        // Shooting stays off until the state machine sets isStartShoot.
        isStartShoot = false;
    }

    public override void UpdateEnemy(Vector3 dir)
    {
        base.UpdateEnemy(dir);
        fsmController.GameFSM.Update();
    }

    /// <summary>
    /// Empty, so Move gives this enemy no motion of its own.
    /// </summary>
    protected override void Move(Vector3 dir)
    {
    }

    public void RotationFollowTarget(Vector3 target)
    {
        if (target == Vector3.zero)
        {
            rotationZ = 0;
        }
        else
        {
            // Atan2 gives the angle to the target in degrees, and 90 is added to it. For example,
            // a target straight below gives -90 + 90 = 0.
            rotationZ = Mathf.Atan2(target.y - transform.position.y, target.x - transform.position.x) * Mathf.Rad2Deg + 90f;
        }
        // The lerp factor is speedRotate * deltaTime. At 60 fps that is 6 / 60 = 0.1, so the
        // rotation closes a tenth of the remaining gap each frame.
        rotationEnemy.rotation = Quaternion.Lerp(rotationEnemy.rotation, Quaternion.Euler(0, 0, rotationZ), speedRotate * Time.deltaTime);
    }

    protected override void Shoot()
    {
        if (!isStartShoot) return;
        if (isDie) return;
        tmpTimeShot += Time.deltaTime;
        if (tmpTimeShot > timeShoot)
        {
            tmpTimeShot = 0;
            // With shootPercent 30, about 30 of every 100 timer ticks fire. The index then chooses
            // evenly between the single controller and all multi waves.
            if (Random.Range(0, 100) < shootPercent)
            {
                index = Random.Range(0, 2);
                if (index == 0)
                {
                    bulletController.Shoot();
                }
                else
                {
                    for (int i = 0; i < muiltBulletController.listWave.Count; i++)
                    {
                        muiltBulletController.listWave[i].Shot();
                    }
                }
            }
        }
    }

    override protected void Die()
    {
        FXExploision();
        EventManager.Instance.Raise(new EventShakingCamera());
        base.Die();
    }

    public void ExplodeEnemy()
    {
        Die();
    }

    public override void FXExploision()
    {
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
    }
}
