/*
 * Runs an enemy whose behaviour comes from an invisibility state machine, built in Awake and
 * restarted at MOVING by each InitInfor. That machine uses the public helpers here to turn toward
 * a target, switch colliders, fire a numbered bullet pattern, and show or hide the cloak particles
 * and shadow. Enemies of type I1_V2 also listen for EventMinibossI3Die, which MinibossInvisible
 * raises when an I3_V2 miniboss dies, and they explode along with it. Each death lowers the
 * scene's count of invisible enemies, never below zero.
 */
using UnityEngine;
using SkyForce;

public class EnemyInvisibleAI : EnemyMoveStraight
{
    public Animator animator;
    public Collider2D colEnemy;
    public GameObject objWarning;
    public FsmEnemyInvisibleAI fsmController { get; set; }
    float rotationZ;
    float speedRotate = 6f;
    public float timeMove = 1f;
    public MultiBulletController bulletController;
    public TypeBulletEnemyInvisible typeBullet;
    [HideInInspector]
    public int ANI_SHOOT = Animator.StringToHash("shoot");
    [HideInInspector]
    public int ANI_INVISIBLE_ON = Animator.StringToHash("invisible_on");
    [HideInInspector]
    public int ANI_INVISIBLE_OFF = Animator.StringToHash("invisible_off");
    [SerializeField]
    private GameObject objEffInvisible;
    private ParticleSystem effInvisible;
    public GameObject objShadow;
    private void Awake()
    {
        fsmController = new FsmEnemyInvisibleAI();
        fsmController.InitFSM(this);
    }

    void OnEnable()
    {
        // Only I1_V2 subscribes. OnDisable removes the same listener, so a disabled enemy receives
        // no death events.
        if (typeEnemy == TypeEnemy.I1_V2)
        {
            EventManager.Instance.AddListener<EventMinibossI3Die>(OnFatherDie);
        }
    }

    void OnDisable()
    {
        if (typeEnemy == TypeEnemy.I1_V2)
        {
            EventManager.Instance.RemoveListener<EventMinibossI3Die>(OnFatherDie);
        }
    }

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        Init();
    }

    protected void Init()
    {
        objEffInvisible.SetActive(false);
        // effInvisible is fetched here, so ActiveEffInvisible must not run before InitInfor.
        effInvisible = objEffInvisible.GetComponent<ParticleSystem>();
        fsmController.GameFSM.Start(FsmEnemyInvisibleAI.State.MOVING);
        objWarning.SetActive(false);
        bulletController.InitBullet(this, false);
        // Rocket is the starting type until RandomBullet picks again.
        typeBullet = TypeBulletEnemyInvisible.Rocket;
    }

    public override void UpdateEnemy(Vector3 dir)
    {
        base.UpdateEnemy(dir);
        fsmController.GameFSM.Update();
    }

    protected override void Move(Vector3 dir)
    {
    }

    public void ActiveBoxCollider(bool isActive)
    {
        // The base collider and colEnemy are always switched together, so both are in the same
        // state.
        col.enabled = isActive;
        colEnemy.enabled = isActive;
    }

    public void RotationFollowTarget(Vector3 target)
    {
        if (target == Vector3.zero)
        {
            rotationZ = 0;
        }
        else
        {
            rotationZ = Mathf.Atan2(target.y - transform.position.y, target.x - transform.position.x) * Mathf.Rad2Deg + 90f;
        }
        rotationEnemy.rotation = Quaternion.Lerp(rotationEnemy.rotation, Quaternion.Euler(0, 0, rotationZ), speedRotate * Time.deltaTime);
    }

    public void Shoot(int typeShoot)
    {
        bulletController.Shoot(typeShoot);
    }

    public void RandomBullet()
    {
        // Random.Range(0, 2) yields 0 or 1, so only the first two enum values can be chosen.
        typeBullet = (TypeBulletEnemyInvisible)(byte)Random.Range(0, 2);
    }

    override protected void Die()
    {
        EventManager.Instance.Raise(new EventShakingCamera());
        Singleton<GameController>.Instance.numberEnemyInvisibleInScene -= 1;
        // The clamp keeps the shared counter from going below zero.
        if (Singleton<GameController>.Instance.numberEnemyInvisibleInScene < 0)
        {
            Singleton<GameController>.Instance.numberEnemyInvisibleInScene = 0;
        }
        base.Die();
    }

    public void ActiveEffInvisible(bool isActive, bool isActiveShadow)
    {
        if (isActive)
        {
            // If the effect object is inactive, turning it on is the only step, and Play is used
            // only when it is already active. Stop leaves the object active, so the next show
            // takes the Play branch.
            if (!objEffInvisible.activeSelf)
            {
                objEffInvisible.SetActive(true);
            }
            else
            {
                effInvisible.Play();
            }
        }
        else
        {
            effInvisible.Stop();
        }
        objShadow.SetActive(isActiveShadow);
    }

    void OnFatherDie(EventMinibossI3Die data)
    {
        // The explosion is spawned here because this class's Die does not spawn one itself.
        FXExploision();
        Die();
    }
}
