/*
 * Controls the miniboss: each frame UpdateEnemy shoots when allowed, applies damage over time,
 * ticks the state machine whose actions move and attack, and moves the live saws. The actions
 * share this controller's velocity and finished flag through SetupBeforMove and MoveToTarget, and
 * call ChangeStateAction when done. That call draws the next attack at random, without repeats,
 * from a pool that shrinks once only one gun is left. The controller also spawns saws at arm
 * points, hides destroyed arms, toggles colliders and delays its death for the explosion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using Spine.Unity;
using System;

public class Miniboss1Z8Controller : BattleShip
{
    public FsmMiniboss1Z8 fsmController;
    private bool isMoveFinished;
    private Vector3 velocity;
    private Vector3 v3Distance;
    private float distance;
    /// <summary>
    /// Attack IDs not yet used in the current round; the values are StateMinibossZ8 numbers.
    /// </summary>
    private List<int> listIdAttack;
    public Animator animator;
    private float rotationZ;
    [SerializeField]
    private float speedRotate;
    public Transform transSpinArm;
    public List<SkeletonUtilityBone> listBonsArm;

    /// <summary>
    /// Set after the first draw with a single gun, so the pool is rebuilt once for the reduced
    /// attack set.
    /// </summary>
    private bool isResetAttack;


    [Header("===Bullet Saw===")]
    public List<BulletSawMiniboss1Z8> listBulletSaw=new List<BulletSawMiniboss1Z8>();
    public float timeMoveSaw;
    public float timeLiveSaw;
    public float ratioDmgSaw;
    public int countSaw;
    public List<Transform> listTransInstanceSaw;
    /// <summary>
    /// Spawn points still usable for saws; destroyed arms are removed from it.
    /// </summary>
    private List<Transform> tmpListTransInstaceSaw;
    public DataExplosion dataExplosion;

    private void Awake()
    {
        Init();        
    }

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        Reset();
        ActiveAllBoxCollider(false);

        RestBoneArm();

        dataExplosion.Init();
    }

    private void Reset()
    {
        fsmController.GameFSM.Start(SkyForce.StateMinibossZ8.Move_Start);
        isMoveFinished = false;
        distance = 0f;
        listIdAttack = new List<int>();
        ResetListAttack();
        isResetAttack = false;
        listBulletSaw.RemoveRange(0, listBulletSaw.Count);

        tmpListTransInstaceSaw = new List<Transform>();
        // Needs at least two entries in listTransInstanceSaw, one per arm.
        tmpListTransInstaceSaw.Add(listTransInstanceSaw[0]);
        tmpListTransInstaceSaw.Add(listTransInstanceSaw[1]);
    }

    private void ResetListAttack()
    {
        listIdAttack.RemoveRange(0, listIdAttack.Count);
        // With more than one gun the pool is IDs 1 to 5, Gun_Snake through Attack_Hand; with one
        // gun it is Gun_Snake, Gun_Rocket and Gun_Sword.
        if (countGuns > 1)
        {
            for (int i = 1; i < 6; ++i)
            {
                listIdAttack.Add(i);
            }
        }
        else
        {
            listIdAttack.Add(1);
            listIdAttack.Add(3);
            listIdAttack.Add(6);
        }
       
    }

    private void Init()
    {
        fsmController = new FsmMiniboss1Z8();
        fsmController.InitFSM(this);
    }

    public override void UpdateEnemy(Vector3 dir)
    {
        if (isCheckEnemyShoot())
        {
            Shoot();
        }

        DamagePerSecond();

        fsmController.GameFSM.Update();

        UpdateMoveSaw();
    }

    public void SetupBeforMove()
    {
        isMoveFinished = false;
        distance = 0f;
    }

    public void MoveToTarget(Transform transObjMove, Vector3 target, float smoothTime, System.Action OnMoveCompleted = null)
    {
        if (isMoveFinished)
        {
            return;
        }
        transObjMove.position = Vector3.SmoothDamp(transObjMove.position,
        target, ref velocity, smoothTime);
        v3Distance = (target - transObjMove.position);
        v3Distance.z = 0f;
        distance = v3Distance.sqrMagnitude;

        // A squared x-y distance under 0.15, about 0.39 units, ends the leg and fires the callback
        // once.
        if (distance < 0.15f)
        {
            isMoveFinished = true;
            if (OnMoveCompleted != null)
            {
                OnMoveCompleted();
            }
        }
    }

    public void Spin(Transform transSpin, bool isStop, float speedRotation)
    {
        if (isStop)
        {
            // Stopping eases back to zero rotation at up to 15 times speedRotate degrees per
            // second.
            rotationZ = 0f;

            transSpin.rotation = Quaternion.RotateTowards(transSpin.rotation, Quaternion.Euler(0f, 0f, rotationZ),
                    15 * speedRotate * Time.deltaTime);
        }

        else
        {
            // The target angle grows by speedRotation degrees per second, and the arm follows it
            // by interpolation at rate speedRotate.
            rotationZ += speedRotation * Time.deltaTime;

            transSpin.rotation = Quaternion.Lerp(transSpin.rotation, Quaternion.Euler(0f, 0f, rotationZ), speedRotate * Time.deltaTime);
        }
    }

    public void ChangeStateAction()
    {
        switch (GetStateAction())
        {
            case SkyForce.StateMinibossZ8.Move_Start:
                fsmController.ChangeState(SkyForce.StateMinibossZ8.Move_Start);
                break;
            case SkyForce.StateMinibossZ8.Gun_Snake:
                fsmController.ChangeState(SkyForce.StateMinibossZ8.Gun_Snake);
                break;
            case SkyForce.StateMinibossZ8.Gun_Saw:
                fsmController.ChangeState(SkyForce.StateMinibossZ8.Gun_Saw);
                break;
            case SkyForce.StateMinibossZ8.Gun_Rocket:
                fsmController.ChangeState(SkyForce.StateMinibossZ8.Gun_Rocket);
                break;
            case SkyForce.StateMinibossZ8.Attack_Hand:
                fsmController.ChangeState(SkyForce.StateMinibossZ8.Attack_Hand);
                break;
            case SkyForce.StateMinibossZ8.Attak_Straight:
                fsmController.ChangeState(SkyForce.StateMinibossZ8.Attak_Straight);
                break;
            case SkyForce.StateMinibossZ8.Gun_Sword:
                fsmController.ChangeState(SkyForce.StateMinibossZ8.Gun_Sword);
                break;
        }
    }

    private SkyForce.StateMinibossZ8 GetStateAction()
    {
        SkyForce.StateMinibossZ8 stateRandom = SkyForce.StateMinibossZ8.Gun_Snake;

        // With one gun left, the first draw rebuilds the pool so leftover IDs from the larger set
        // are dropped; later draws refill only when it is empty.
        if (countGuns > 1)
        {
            if (listIdAttack.Count == 0)
            {
                ResetListAttack();
            }
        }
        else if (!isResetAttack)
        {
            isResetAttack = true;
            ResetListAttack();
        }
        else if(listIdAttack.Count == 0)
        {
            ResetListAttack();
        }

        // Runs once: picks a random remaining ID and removes it, so no attack repeats until the
        // pool is refilled. For example, pool {1,3,6} with index 1 gives Gun_Rocket and leaves
        // {1,6}.
        while (true)
        {
            int idRandom = UnityEngine.Random.Range(0, listIdAttack.Count);

            stateRandom = (SkyForce.StateMinibossZ8)listIdAttack[idRandom];

            listIdAttack.RemoveAt(idRandom);
            break;
        }

        return stateRandom;
    }

    public void ActiveAllBoxCollider(bool isActive)
    {
        for (int i = 0; i < tmpListGuns.Count; ++i)
        {
            tmpListGuns[i].ActiveBoxCollider(isActive);
        }

        ActiveCollider(isActive);

    }

    public void ActiveBoxArms(bool isActive)
    {
        // Starts at 1, leaving the first entry's collider as it is.
        for (int i = 1; i < tmpListGuns.Count; ++i)
        {
            tmpListGuns[i].ActiveBoxCollider(isActive);
        }
    }

    public void RestBoneArm()
    {
        for (int i = 0; i < 2; ++i)
        {
            listBonsArm[i].mode = SkeletonUtilityBone.Mode.Follow;
        }
    }

    public void DestroyArm(TypeArms type)
    {
        // TypeArms values index both the arm bones and the spawn points. The bone is overridden
        // and scaled to zero to hide the arm, and its spawn point is no longer chosen.
        listBonsArm[(int)type].mode = SkeletonUtilityBone.Mode.Override;
        listBonsArm[(int)type].transform.localScale = Vector3.zero;
        tmpListTransInstaceSaw.Remove(listTransInstanceSaw[(int)type]);
    }

    public override void UpdateListGun(PartEnemy gun)
    {
        base.UpdateListGun(gun);
        if (countGuns == 1)
        {
            tmpListGuns[0].ActiveBoxCollider(true);
        }
    }

    public void UpdateMoveSaw()
    {
        for(int i = 0; i < listBulletSaw.Count; ++i)
        {
            listBulletSaw[i].UpdateMove();
        }
    }

    public void RemoveSaw(BulletSawMiniboss1Z8 saw)
    {
        listBulletSaw.Remove(saw);
    }

    public IEnumerator InstanceSaw()
    {
        // Spawns countSaw saws half a second apart, each set up with this controller's saw
        // settings before Init.
        for(int i = 0; i < countSaw; ++i)
        {
            var saw = GameController.Instance.poolController.SpawnSawMiniboss1Z8(GetPosInstanceSaw());
            saw.SetupSaw(ratioDmgSaw, timeMoveSaw, timeLiveSaw, this);
            saw.Init(this);
            listBulletSaw.Add(saw);
            yield return new WaitForSeconds(0.5f);
        }
    }

    private Vector3 GetPosInstanceSaw()
    {
        int idRandom = UnityEngine.Random.Range(0, tmpListTransInstaceSaw.Count);
        return tmpListTransInstaceSaw[idRandom].position;
    }

    public override void FXExploision()
    {
        EventManager.Instance.Raise(new EventShakingCamera());
        dataExplosion.ActiveExplosion();
    }

    protected override void Die()
    {
        isDie = true;

        // isDie is set at once, the animator object is hidden after 2.5 s, and the base death runs
        // after 4 s.
        Observable.Timer(TimeSpan.FromSeconds(2.5f)).Subscribe(i =>
        {
            animator.gameObject.SetActive(false);
        });

        Observable.Timer(TimeSpan.FromSeconds(4f)).Subscribe(i =>
        {
            base.Die();
        });
    }
}
