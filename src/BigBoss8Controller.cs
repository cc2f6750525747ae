/*
 * Drives the eighth big boss and supplies the shared helpers its attack actions call. Awake builds
 * the FSM. Init, run from both Start and InitInfor, restarts it in MoveStart and resets lasers,
 * rockets, hit boxes and flags. Each UpdateEnemy ticks the FSM, updates any live rockets and
 * advances the shield timer. Attacks are drawn at random without repeats from a list of ids 1–6,
 * which is refilled when empty. Movement helpers share one arrival flag, so SetupMove must be
 * called before each new move.
 */
using Common.FSM;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// The integer values, MoveStart = 0 through Gun_Rocket = 6, are used as FSM state ids and as the
/// shuffle list's contents, so reordering the enum changes both.
/// </summary>
public enum TypeAttackBigBoss8
{
    MoveStart,
    Slash,
    Spin,
    Body_Gun,
    Gun_Laze,
    Hand_Gun,
    Gun_Rocket
}

public class BigBoss8Controller : EnemyController
{
    public BB8FsmController fsmController;
    public Animator animatorController;
    public float speedMove = .8f;
    private bool isMoveFinished;
    private Vector3 velocity;
    private Vector3 v3Distance;
    private float distance;

    public MultiBulletController bulletController;
    [SerializeField] List<LazeQ1> listLaze;
    public GameObject objParentLaze;
    public float speedRotateLaze;

    [Header("Rocket BigBoss")]
    [SerializeField]
    private RocketBigboss8 rocketPrefab;
    List<RocketBigboss8> listRocketBigBoss8;
    public float speedRocket;
    public float ratioDmgRocket;

    private List<int> listIdAttackBigBoss8;
    [SerializeField]
    private List<Transform> listTransHand;
    private float rotationZ;
    public float speedRotate;
    [HideInInspector]
    public Vector3 v3IdleHand = new Vector3(0, 0, -16.26f);

    [SerializeField]
    private DataExplosion explosion;

    [SerializeField]
    private Collider2D boxCollider;

    [SerializeField]
    private ShieldBigBoss8 shieldBigBoss;
    [SerializeField]
    private float timeActiveShield = 5;
    private float time;
    private Vector3 v3RotationLeft = new Vector3(0, 0, -1);
    public bool isActiveShield { get; set; }
    public bool isStartAttack { get; set; }

    public List<GameObject> listObjWarningLaze;

    public List<EnemyBullet> boxhandSlash;

    private void Awake()
    {
        fsmController = new BB8FsmController();
        fsmController.InitFSM(this);
    }

    void Start()
    {
        Init();
    }

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        Init();
        explosion.Init();
    }

    public override void UpdateEnemy(Vector3 dir)
    {
        base.UpdateEnemy(dir);
        fsmController.GameFSM.Update();
        UpdateRocket();
        CheckActiveShield();
    }

    private void Init()
    {
        // The FSM must already exist here, which Awake makes sure of, because Start and InitInfor
        // both call Init.
        fsmController.GameFSM.Start((int)TypeAttackBigBoss8.MoveStart);
        bulletController.InitBullet(this);

        objParentLaze.SetActive(false);

        for (int i = 0; i < listLaze.Count; i++)
        {
            listLaze[i].gameObject.SetActive(false);
        }

        listRocketBigBoss8 = new List<RocketBigboss8>();
        listIdAttackBigBoss8 = new List<int>();
        ResetIdAttack();

        ActiveBoxCollider(false);
        isActiveShield = false;
        isStartAttack = false;
        ActiveWarningLaze(false);

        for (int i = 0; i < boxhandSlash.Count; i++)
        {
            boxhandSlash[i].Init(this);
            boxhandSlash[i].gameObject.SetActive(false);
        }
    }

    private void ResetIdAttack()
    {
        listIdAttackBigBoss8.Clear();
        // Adds ids 1 to 6, every attack except MoveStart (0), so the entry move is never drawn as
        // an attack.
        for (int i = 1; i < 7; i++)
        {
            listIdAttackBigBoss8.Add(i);
        }
    }

    public void SetupMove()
    {
        isMoveFinished = false;
        distance = 0;
    }

    /// <summary>
    /// Moves at most speed × deltaTime per call. Arrival is tested on the squared distance with z
    /// ignored: below 0.15, that is within about 0.39 units, isMoveFinished is set and the callback
    /// runs once. Later calls return at once until SetupMove clears the flag.
    /// </summary>
    public void MoveToTarget(Transform transObjMove, Vector3 target, float speed, Action OnMoveCompleted = null)
    {
        if (isMoveFinished)
        {
            return;
        }
        transObjMove.position = Vector3.MoveTowards(transObjMove.position, target, speed * Time.deltaTime);
        v3Distance = target - transObjMove.position;
        v3Distance.z = 0;
        distance = v3Distance.sqrMagnitude;
        if (distance < .15f)
        {
            isMoveFinished = true;
            OnMoveCompleted?.Invoke();
        }
    }

    #region GUN LAZE


    /// <summary>
    /// Draws one id at random and removes it, so in each cycle of six draws every attack comes once
    /// before ResetIdAttack refills the list. If the list is empty when this is called, it is
    /// refilled first.
    /// </summary>
    public void ChangeState()
    {
        if (listIdAttackBigBoss8.Count == 0)
        {
            ResetIdAttack();
        }
        int rd = UnityEngine.Random.Range(0, listIdAttackBigBoss8.Count);
        int value = listIdAttackBigBoss8[rd];
        listIdAttackBigBoss8.Remove(value);
        fsmController.ChangeState((TypeAttackBigBoss8)value);
    }

    public void GunLaze()
    {
        if (!Singleton<GameController>.Instance.isActionIngame)
        {
            return;
        }
        // The laser parent's rotation is reset before the lasers are turned on, so each burst
        // starts pointing straight from its default angle.
        objParentLaze.transform.localEulerAngles = Vector3.zero;
        objParentLaze.SetActive(true);
        for (int i = 0; i < listLaze.Count; i++)
        {
            listLaze[i].Shoot();
        }
    }

    public void EndLaze()
    {
        for (int i = 0; i < listLaze.Count; i++)
        {
            listLaze[i].LazeEnd();
        }
    }

    public void RotateLazeGun(bool isLeft)
    {
        if (isLeft)
        {
            objParentLaze.transform.Rotate(v3RotationLeft * speedRotateLaze * Time.deltaTime);
            return;
        }
        objParentLaze.transform.Rotate(Vector3.forward * speedRotateLaze * Time.deltaTime);
        
    }

    #endregion

    #region GUN ROCKET

    public void SpawnRocket(Vector3 pos)
    {
        RocketBigboss8 rocketBoss8 = Singleton<GameController>.Instance.poolController.SpawnRocketBigboss8(pos, rocketPrefab);
        rocketBoss8.Init(this);
        listRocketBigBoss8.Add(rocketBoss8);
    }

    private void UpdateRocket()
    {
        for (int i = 0; i < listRocketBigBoss8.Count; i++)
        {
            listRocketBigBoss8[i].UpdateRocket();
        }
    }

    public void RemoveRocket(RocketBigboss8 rk)
    {
        listRocketBigBoss8.Remove(rk);
    }

    #endregion

    #region Hand Gun

    public void RotationFollowTarget(Vector3 target, Transform tranRotate, float speed, bool isClamp = true)
    {
        if (target == Vector3.zero)
        {
            rotationZ = 0;
        }
        else
        {
            // Adds 90 degrees so that a target straight below the boss gives 0: atan2(−1, 0) is
            // −90°, and −90 + 90 = 0. A target straight to the left gives 180 + 90 = 270, which
            // the clamp cuts to 40. Rotation eases toward this angle by speed × deltaTime each
            // frame.
            rotationZ = Mathf.Atan2(target.y - transform.position.y, target.x - transform.position.x) * Mathf.Rad2Deg + 90;
            if (isClamp)
            {
                rotationZ = Mathf.Clamp(rotationZ, -80, 40);
            }
        }
        // A zero target skips the angle math and eases the transform back to 0 degrees.
        tranRotate.rotation = Quaternion.Lerp(tranRotate.rotation, Quaternion.Euler(0, 0, rotationZ), speed * Time.deltaTime);;
    }

    public void RotateHandGun()
    {
        for (int i = 0; i < listTransHand.Count; i++)
        {
            RotationFollowTarget(Singleton<GameController>.Instance.shipController.transform.position, listTransHand[i], speedRotate);
        }
    }

    public void RotateHandIdle()
    {
        for (int i = 0; i < listTransHand.Count; i++)
        {
            RotationFollowTarget(v3IdleHand, listTransHand[i], speedRotate);
        }
    }
    #endregion

                    #region ANIMATION DIE
    public override void FXExploision()
    {
        explosion.ActiveExplosion();
    }

    protected override void Die()
    {
        isDie = true;
        Singleton<GameController>.Instance.RemoveEnemy(this, false);
        for (int i = 0; i < listLaze.Count; i++)
        {
            listLaze[i].gameObject.SetActive(false);
        }

        // The UniRx timer delays the base death handling by 2.5 seconds. Before that, the boss is
        // already flagged dead, taken out of the enemy list, and its lasers are hidden.
        Observable.Timer(TimeSpan.FromSeconds(2.5)).Subscribe(i =>
        {
            base.Die();
        });
    }
    #endregion


    public void ActiveBoxCollider(bool isActive)
    {
        boxCollider.enabled = isActive;
        col.enabled = isActive;
    }

    /// <summary>
    /// Runs only after the entry move. While the shield is inactive, time builds up, and each time
    /// it passes timeActiveShield, for example 5 seconds, it goes back to zero and the shield is
    /// asked to activate. Because isActiveShield is public, the shield can change it.
    /// </summary>
    public void CheckActiveShield()
    {
        if (!isStartAttack)
        {
            return;
        }
        if (!isActiveShield)
        {
            time += Time.deltaTime;
            if (time > timeActiveShield)
            {
                time = 0;
                shieldBigBoss.ActiveShield(this);
            }
        }
    }

    public override void HP(float atk, bool _isDamagePerSecond = false, object obj = null)
    {
        // While the shield flag is set, all damage is dropped before it reaches the base HP
        // handling.
        if (isActiveShield)
        {
            return;
        }
        base.HP(atk, _isDamagePerSecond, obj);
    }

    public void ActiveWarningLaze(bool isActive)
    {
        for (int i = 0; i < listObjWarningLaze.Count; i++)
        {
            listObjWarningLaze[i].SetActive(isActive);
        }
    }

    public void ActiveBoxHand(bool isActive)
    {
        for (int i = 0; i < boxhandSlash.Count; i++)
        {
            boxhandSlash[i].gameObject.SetActive(isActive);
        }
    }

}
