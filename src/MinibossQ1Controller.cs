/*
 * Controls the Q1 miniboss. InitInfor starts the state machine at Move_Start, resets the lasers
 * and builds the attack queue. Each attack action then calls ChangeState, which rotates through
 * the queued attack ids and drops those whose guns are gone. Once none of the three hand parts
 * remains in tmpListGuns, UpdateEnemy cycles the lasers between firing for timeLive seconds and
 * resting for timeGunLaze seconds. MoveToTarget is shared by the actions and the wander movement,
 * so SetupBeforMove must be called for each new target.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UniRx;
using System;

public class MinibossQ1Controller : BattleShip {
    public FsmMinibossQ1Controller fsmController;

    [SerializeField] List<LazeQ1> listLazeQ1;

    public bool isStartMove { get; set; }

    public Animator animatorController;

    //move
    private bool isMoveFinished;
    private float distance;
    private Vector3 velocity;
    private Vector3 v3Distance;
    public float timeMove;
    private Vector3 targetMove;

    private Queue<int> queueIdAttack;

    public MultiBulletController bulletController;

    public List<Transform> listTransPosShootHand3;

    public float dmgHand3;

    [SerializeField] private float ratioDmgLaze;
    private bool isGunLaze;
    private bool isStartShootLaze;
    private float timeLaze;

    [Header("Gun Laze")]
    [SerializeField] private float timeLive = 10f;
    [SerializeField] private float timeGunLaze = 5f;

    public DataExplosion explosionDie;

    /// <summary>
    /// InitInfor calls GameFSM.Start, which needs the machine built here first.
    /// </summary>
    private void Awake() {
        fsmController = new FsmMinibossQ1Controller();
        fsmController.InitFSM(this);
    }

    public override void InitInfor(InfoWave infoWave) {
        base.InitInfor(infoWave);
        fsmController.GameFSM.Start((int)StateAttackQ1.Move_Start);
        bulletController.InitBullet(this);

        DisableLaze();
        AddIdTypeAttack();
        isGunLaze = false;
        ActiveBoxGun(false);
        InitLaze();
        explosionDie.Init();
    }


    /// <summary>
    /// Ids 1 to 4 are later cast to StateAttackQ1. IsIdDie ties ids 1, 2 and 3 to listGuns slots 0,
    /// 1 and 2, and id 4 to slots 3 onward.
    /// </summary>
    private void AddIdTypeAttack() {
        queueIdAttack = new Queue<int>();
        queueIdAttack.Enqueue(1);
        queueIdAttack.Enqueue(2);
        queueIdAttack.Enqueue(3);
        queueIdAttack.Enqueue(4);
    }

    public override void UpdateEnemy(Vector3 dir) {
        base.UpdateEnemy(dir);
        fsmController.GameFSM.Update();
        CheckLazeShoot();
    }

    public void SetupBeforMove() {
        isMoveFinished = false;
        distance = 0;
    }

    public void SetTargetMove() {
        targetMove = GetTargetMove();
        SetupBeforMove();
    }


    /// <summary>
    /// One velocity and one isMoveFinished flag serve every caller. Once the squared distance on x
    /// and y drops below 0.15, which is about 0.39 units, the callback runs once, and later calls
    /// do nothing until SetupBeforMove runs.
    /// </summary>
    public void MoveToTarget(Transform transObjMove, Vector3 target, float smoothTime, Action OnMoveCompleted = null) {
        if (isMoveFinished)
            return;
        transObjMove.position = Vector3.SmoothDamp(transObjMove.position, target, ref velocity, smoothTime);
        v3Distance = target - transObjMove.position;
        v3Distance.z = 0;
        distance = v3Distance.sqrMagnitude;
        if (distance < 0.15f) {
            isMoveFinished = true;
            if (OnMoveCompleted != null) {
                OnMoveCompleted();
            }
        }
    }


    protected override void Move(Vector3 dir) {
        if (!isStartMove)
            return;
        MoveToTarget(transform, targetMove, timeMove, OnMoveFinished);
    }

    private void OnMoveFinished() {
        SetTargetMove();

    }

    private Vector3 GetTargetMove() {
        Vector3 v3Target = Vector3.zero;
        // x stays 2 units inside each side edge, and y ranges from 0 to 2 units below the top
        // edge.
        v3Target.x = UnityEngine.Random.Range(Singleton<GameManager>.Instance.tranSideLeft.position.x + 2, Singleton<GameManager>.Instance.tranSideRight.position.x - 2);
        v3Target.y = UnityEngine.Random.Range(0, Singleton<GameManager>.Instance.tranSideTop.position.y - 2);
        return v3Target;
    }

    public void BodyShootBullet8Dir() {
        if (!Singleton<GameController>.Instance.isActionIngame)
            return;
        bulletController.listWave[0].Shot();
    }

    public void BodyShootWave2() {
        if (!Singleton<GameController>.Instance.isActionIngame)
            return;
        // Wave 0 is fired by BodyShootBullet8Dir, so this fires every remaining wave from index 1.
        for (int i = 1; i < bulletController.listWave.Count; i++) {
            bulletController.listWave[i].Shot();
        }
    }

    public void LazeShoot() {
        if (!Singleton<GameController>.Instance.isActionIngame)
            return;
        for (int i = 0; i < listLazeQ1.Count; i++) {
            listLazeQ1[i].Shoot();
        }
    }

    public void LazeEnd() {
        for (int i = 0; i < listLazeQ1.Count; i++) {
            listLazeQ1[i].LazeEnd();
        }
    }

    private void DisableLaze() {
        for (int i = 0; i < listLazeQ1.Count; i++) {
            listLazeQ1[i].gameObject.SetActive(false);
        }
    }
    private void InitLaze() {
        for (int i = 0; i < listLazeQ1.Count; i++) {
            listLazeQ1[i].Init(ratioDmgLaze);
        }
    }

    public void ChangeState() {
        if (queueIdAttack.Count <= 0) {
            Debug.Log("Loi roi");
            return;
        }
        int id = GetIdStateAttack();
        fsmController.ChangeState((StateAttackQ1)id);
    }

    /// <summary>
    /// Trace with the queue 1,2,3,4 and slot 1 inactive. The first call returns 1 and requeues it.
    /// The next call dequeues 2, drops it, recurses and returns 3. If every id is dropped, the
    /// empty queue gets 5, which IsIdDie never rejects, so 5 then stays as the only id.
    /// </summary>
    private int GetIdStateAttack() {
        if (queueIdAttack.Count == 0) {
            queueIdAttack.Enqueue(5);
        }
        int id = queueIdAttack.Dequeue();
        if (IsIdDie(id)) {
            id = GetIdStateAttack();
        } else {
            queueIdAttack.Enqueue(id);
        }
        return id;
    }

    private bool IsIdDie(int id) {
        if (id == 1) {
            if (!listGuns[0].gameObject.activeSelf)
                return true;
        } else if (id == 2) {
            if (!listGuns[1].gameObject.activeSelf)
                return true;
        } else if (id == 3) {
            if (!listGuns[2].gameObject.activeSelf)
                return true;
        } else if (id == 4) {
            if (IsCheckGunSmallDie())
                return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true when listGuns has no active part from slot 3 on, which includes the case where
    /// it has three or fewer entries.
    /// </summary>
    private bool IsCheckGunSmallDie() {
        for (int i = 3; i < listGuns.Count; i++) {
            if (listGuns[i].gameObject.activeSelf) {
                return false;
            }
        }
        return true;
    }

    private bool IsAllCheckHandDie() {
        if (tmpListGuns.Contains(listGuns[0]) || tmpListGuns.Contains(listGuns[1]) || tmpListGuns.Contains(listGuns[2])) {
            return false;
        }
        return true;
    }

    public override void UpdateListGun(PartEnemy gun) {
        base.UpdateListGun(gun);
        // isGunLaze makes the laser cycle start once, and later UpdateListGun calls do not restart
        // it.
        if (!isGunLaze && IsAllCheckHandDie()) {
            isGunLaze = true;
            isStartShootLaze = true;
            LazeShoot();
        }
    }

    /// <summary>
    /// With the default values, the lasers fire for just over 10 seconds and then rest for just
    /// over 5 before firing again. timeLaze resets to 0 at each switch.
    /// </summary>
    private void CheckLazeShoot() {
        if (!isGunLaze) return;
        timeLaze += Time.deltaTime;
        if (isStartShootLaze) {
            if (timeLaze > timeLive) {
                LazeEnd();
                isStartShootLaze = false;
                timeLaze = 0f;
            }
        } else {
            if (timeLaze > timeGunLaze) {
                LazeShoot();
                isStartShootLaze = true;
                timeLaze = 0f;
            }
        }
    }

    public void ActiveBoxGun(bool isActive) {
        for (int i = 0; i < listGuns.Count; i++) {
            listGuns[i].ActiveBoxCollider(isActive);
        }
    }

    public override void FXExploision() {
        explosionDie.ActiveExplosion();
    }

    /// <summary>
    /// isDie is set at once, which makes BodyBossAttackAction skip its attack. The lasers end now,
    /// while base.Die runs only after a 2.5 second UniRx timer.
    /// </summary>
    protected override void Die() {
        isDie = true;
        Singleton<GameController>.Instance.RemoveEnemy(this, false);

        LazeEnd();
        Observable.Timer(TimeSpan.FromSeconds(2.5D))
          .Subscribe(i => {
              base.Die();
          });
    }
}
