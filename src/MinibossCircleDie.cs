/*
 * Runs a miniboss built from parts. listGuns[0] is the center and listGuns[1] and [2] are the
 * arms, so listGuns needs at least three entries before InitInfor. A state machine built in Awake
 * and restarted at START on each InitInfor drives the fight through the public helpers here, which
 * move, spin or aim a given transform and draw attack types from a shuffled bag. Each UpdateEnemy
 * runs the base update, one machine step and the damage-over-time ticks of living parts.
 * UpdateListGun drops destroyed parts from the arm and center lists: losing both arms stops Shoot,
 * and losing the center shrinks the attack bag.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;
using SkyForce;


public class MinibossCircleDie : BattleShip 
{
    public fsmCircleDieController fsmController;
    public TypeAttack typeAttack;
    public Animator animator;
    public Transform tranSpin;
    float rotationZ;
    public float rotationTarget;
    float tmpTime;
    int rdIndex;
    bool targetIsDown;
    float speedRotate = 20f;
    float speedRotationFollow = 6f;
    float distance;
    public List<PartEnemy> partCenter;
    public List<PartEnemy> listArms;
    List<int> listIdAttack;
    int idAttack;
    //============== Ani ==================
    [HideInInspector]
    public List<int> listAniSpawn;
    [HideInInspector]
    public int AniSpawn1 = Animator.StringToHash("spawn1");
    [HideInInspector]
    public int AniSpawn2 = Animator.StringToHash("spawn2");
    [HideInInspector]
    public int AniSpawn3 = Animator.StringToHash("spawn3");
    [HideInInspector]
    public int AniSpawn4 = Animator.StringToHash("spawn4");
    [HideInInspector]
    public int AniSpawn5 = Animator.StringToHash("spawn5");
    [HideInInspector]
    public int AniSpawn6 = Animator.StringToHash("spawn6");
    [HideInInspector]
    public int AniArmSpin = Animator.StringToHash("armSpin");
    [HideInInspector]
    public int AniArmIdle = Animator.StringToHash("armIdle");
    [HideInInspector]
    public int AniArmOpen = Animator.StringToHash("armOpen");
    [HideInInspector]
    public int AniArmClose = Animator.StringToHash("armClose");
    [HideInInspector]
    public int AniBodyShoot = Animator.StringToHash("bodyShoot");

    public List<SkeletonUtilityBone> skeletonTransArm;
    public List< Transform> listTransArms;
    public List<Transform> listRootArms;

    //move
    Vector3 target;
    Vector3 startPos;
    float startTime;
    float journeyLength;
    float distCovered;
    float fracJourney;
    Vector3 dirMove = Vector3.zero;
    Vector3 v3Distance = Vector3.zero;
    float offsetY = 2f;
    bool isMoveCompleted = false;

    void Awake()
    {
        fsmController = new fsmCircleDieController();
        fsmController.InitFSM(this);
    }

    public InfoWave infoWaveMiniboss { get; set; }
    override public void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        infoWaveMiniboss = infoWave;
        Init();
    }

    void Init()
    {
        // Collects the six spawn hashes in order, with spawn1 at index 0 and spawn6 at index 5.
        listAniSpawn = new List<int>();
        listAniSpawn.Add(AniSpawn1);
        listAniSpawn.Add(AniSpawn2);
        listAniSpawn.Add(AniSpawn3);
        listAniSpawn.Add(AniSpawn4);
        listAniSpawn.Add(AniSpawn5);
        listAniSpawn.Add(AniSpawn6);
        fsmController.GameFSM.Start(fsmCircleDieController.State.START);
        tmpTime = 0;

        partCenter = new List<PartEnemy>();
        partCenter.Add(listGuns[0]);

        listArms = new List<PartEnemy>();
        listArms.Add(listGuns[1]);
        listArms.Add(listGuns[2]);

        distance = 0;
        // Every part starts with its colliders off.
        ActiveBoxCollider(false);

        //==============> Attack
        listIdAttack = new List<int>();
        // The attack bag starts with ids 0 to 3.
        ResetListIdAttack(4);
    }

    public override void UpdateEnemy(Vector3 dir)
    {
        base.UpdateEnemy(dir);
        fsmController.GameFSM.Update();
        Dampersecond();
    }

    void Dampersecond()
    {
        for (int i = 0; i < listGuns.Count; i++)
        {
            // Damage-per-second ticks only on parts that are still alive.
            if (!listGuns[i].isDie)
            {
                listGuns[i].DamagePerSecond();
            }
        }
    }

    override protected void Shoot()
    {
        if (listArms.Count <= 0)
            return;
        tmpTime += Time.deltaTime;
        if (tmpTime > timeShoot)
        {
            tmpTime = 0;
            // With integer bounds the upper bound is excluded, so with two arms rdIndex is 0 or 1.
            // Calling the arm's UpdateEnemy is what makes it fire; PartArmMiniboss shoots from
            // UpdateEnemy.
            rdIndex = Random.Range(0, listArms.Count);
            listArms[rdIndex].UpdateEnemy(Vector3.zero);
        }
    }

    public override void UpdateListGun(PartEnemy gun)
    {
        // A destroyed part leaves these lists. An empty listArms makes Shoot return at once, and
        // an empty partCenter switches RandomTypeAttack to the three-id bag.
        if (listArms.Contains(gun))
        {
            listArms.Remove(gun);
        }
        if (partCenter.Contains(gun))
        {
            partCenter.Remove(gun);
        }
        base.UpdateListGun(gun);
    }

    protected override void Move(Vector3 dir)
    {
    }

    public TypeAttack RandomTypeAttack()
    {
        // Draws without replacement, so each id comes out once before the bag refills. For
        // example, bag [0,1,2,3] with rd 2 returns 2 and leaves [0,1,3]. While the center lives,
        // refills hold 0 to 3; once it is gone, AttackV3 is removed and refills hold 0 to 2.
        if (partCenter.Count > 0)
        {
            if (listIdAttack.Count <= 0)
            {
                ResetListIdAttack(4);
            }
        }
        else
        {
            if (listIdAttack.Contains((int)TypeAttack.AttackV3))
            {
                listIdAttack.Remove((int)TypeAttack.AttackV3);
            }
            if (listIdAttack.Count <= 0)
            {
                ResetListIdAttack(3);
            }
        }

        int rd = Random.Range(0, listIdAttack.Count);
        idAttack = listIdAttack[rd];
        listIdAttack.RemoveAt(rd);

        return (TypeAttack)idAttack;
    }

    void ResetListIdAttack(int count)
    {
        // This adds to the list without clearing it, so it is only called on a new or empty list.
        for (int i = 0; i < count; i++)
        {
            listIdAttack.Add(i);
        }
    }

    public void RotationFollowTarget(Transform tranRotate, Vector3 target)
    {
        if (target == Vector3.zero)
        {
            rotationZ = 0;
        }
        else
        {
            // Uses the same rule as the enemies' aiming: the Atan2 angle plus 90 degrees, and a
            // zero target resets the angle to 0.
            rotationZ = Mathf.Atan2(target.y - tranRotate.position.y, target.x - tranRotate.position.x) * Mathf.Rad2Deg + 90f;
        }
        // rotationZ is shared with Spin, so aiming and spinning overwrite each other's angle.
        tranRotate.rotation = Quaternion.Lerp(tranRotate.rotation, Quaternion.Euler(0, 0, rotationZ), speedRotationFollow * Time.deltaTime);
    }

    public void SetupBeforMove(Transform transObjMove, Vector3 _target, bool isCheckPos)
    {
        target = _target;
        // z is forced to 0 so the move stays in the 2D plane.
        target.z = 0;
        if (isCheckPos)
        {
            // Keeps the target offsetY (2 units) inside the screen sides. For example, sides at x
            // -5 and 5 allow x from -3 to 3.
            target.x = Mathf.Clamp(target.x, Singleton<GameManager>.Instance.tranSideLeft.position.x + offsetY, Singleton<GameManager>.Instance.tranSideRight.position.x - offsetY);
            target.y = Mathf.Clamp(target.y, Singleton<GameManager>.Instance.tranSideBottom.position.y + offsetY, Singleton<GameManager>.Instance.tranSideTop.position.y - offsetY);
        }
        dirMove = target - transObjMove.position;
        // If the target equals the current position, this is a zero vector. MoveToTarget then gets
        // a dot product of 0 and completes at once.
        dirMove = dirMove.normalized;
        isMoveCompleted = false;
    }

    public void MoveToTarget(Transform transObjMove, float speed, System.Action OnMoveCompleted = null)
    {
        // SetupBeforMove must run first. target, dirMove and isMoveCompleted are shared, so only
        // one move can be in progress at a time.
        if (isMoveCompleted) return;
        transObjMove.position += dirMove * Time.deltaTime * speed;
        v3Distance = target - transObjMove.position;
        v3Distance.z = 0;
        // The squared distance is compared with 0.15, which is about 0.39 units. A step that
        // passes the target also completes the move.
        distance = v3Distance.sqrMagnitude;
        if (distance < 0.15f || Vector3.Dot(v3Distance, dirMove) <= 0f)
        {
            isMoveCompleted = true;
            // Snapping to the target removes any overshoot. The isMoveCompleted guard makes the
            // callback fire only once per move.
            transObjMove.position = target;
            if (OnMoveCompleted != null)
                OnMoveCompleted.Invoke();
        }
    }

    public void Spin(Transform transSpin, bool isStop, float speedRotation)
    {
        if (isStop)
        {
            rotationZ = 0;
            // When stopping, the transform turns back to 0 at up to 15 * 20 = 300 degrees per
            // second.
            transSpin.rotation = Quaternion.RotateTowards(transSpin.rotation, Quaternion.Euler(0, 0, rotationZ), 15 * speedRotate * Time.deltaTime);
        }
        else
        {
            // Spinning adds speedRotation degrees per second to rotationZ and lerps toward it with
            // factor 20 * deltaTime. At 60 fps that closes about a third of the gap per frame.
            rotationZ += speedRotation * Time.deltaTime;
            transSpin.rotation = Quaternion.Lerp(transSpin.rotation, Quaternion.Euler(0, 0, rotationZ), speedRotate * Time.deltaTime);
        }
    }

    public override void FXExploision()
    {
        EventManager.Instance.Raise(new EventShakingCamera());
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
    }

    public void SetOverrideRotationTransArm(bool isActive)
    {
        for (int i = 0; i < skeletonTransArm.Count; i++)
        {
            // Toggles the rotation flag on each listed Spine SkeletonUtilityBone. That flag
            // switches whether rotation is synced between the bone and its transform.
            skeletonTransArm[i].rotation = isActive;
        }
    }

    public void ActiveBoxCollider(bool isActive)
    {
        for (int i = 0; i < listGuns.Count; i++)
        {
            // This applies to every part, whether dead or alive.
            listGuns[i].ActiveBoxCollider(isActive);
        }
    }
}
