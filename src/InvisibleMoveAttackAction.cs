/*
 * Moves the invisible miniboss to a random spot on screen while it is hidden and has no collider,
 * firing whenever the controller's shoot flag is raised. On arrival it reveals the miniboss and
 * hands off to the next state. OnEnter picks the target and hides the HP bar, OnUpdate
 * smooth-damps toward the target each frame, and OnExit restores the collider and any HP bar it
 * hid. After arrival, a coroutine on the controller waits 0.6 seconds and then switches to
 * SqawnEnemy or Idle depending on the bullet type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common.FSM;
using DG.Tweening;
using SkyForce;

public class InvisibleMoveAttackAction : FSMAction
{
    private MinibossInvisible enemyController;
    private Vector3 target = Vector3.zero;
    private Vector3 velocity;
    private Vector3 v3distance;
    private float distance;

    private float posXMin;
    private float posXMax;
    private float posYMin;
    private float posYMax;

    private bool isMoveFinished;
    /// <summary>
    /// Records whether OnEnter hid the HP bar, so OnExit only shows it again if it was visible
    /// before.
    /// </summary>
    private bool isActiveHp;

    public InvisibleMoveAttackAction(FSMState owner) : base(owner)
    {

    }

    public void Init(MinibossInvisible enemy)
    {
        enemyController = enemy;
    }

    void Setup()
    {
        isMoveFinished = false;
        // The bounds keep the target one unit from the sides and three from the top and bottom.
        // For example, edges at -8 and 8 give an X range of -7 to 7.
        posXMin = GameManager.Instance.tranSideLeft.position.x + 1;
        posXMax = GameManager.Instance.tranSideRight.position.x - 1;

        posYMin = GameManager.Instance.tranSideBottom.position.y + 3;
        posYMax = GameManager.Instance.tranSideTop.position.y - 3;
        GetTarget();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // While the controller reports it is moving out, the action does nothing, setup included.
        if (enemyController.IsMoveOut())
            return;

        Setup();
        if (enemyController.g_Hp.activeSelf)
        {
            isActiveHp = true;
            enemyController.g_Hp.SetActive(false);
        }
        else
            isActiveHp = false;

        enemyController.animator.SetTrigger(enemyController.ANI_INVISIBLE_ON);
        enemyController.ActiveBoxCollider(false);
        enemyController.ActiveEffInvisible(true, false);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (enemyController.IsMoveOut())
            return;

        Move();

        // The controller raises isShoot. ResetValue runs before the shot, and CheckShoot is polled
        // every frame afterwards.
        if (enemyController.isShoot)
        {
            enemyController.ResetValue();
            Shoot();
        }

        enemyController.CheckShoot();
    }

    public override void OnExit()
    {
        base.OnExit();
        enemyController.ActiveBoxCollider(true);
        if (isActiveHp)
        {
            isActiveHp = false;
            enemyController.g_Hp.SetActive(true);
        }
    }

    void Shoot()
    {
        enemyController.MinibossShoot();
    }


    void Move()
    {
        if (isMoveFinished)
            return;

        enemyController.transform.position = Vector3.SmoothDamp(enemyController.transform.position, target, ref velocity, enemyController.timeMove);
        v3distance = target - enemyController.transform.position;
        distance = v3distance.sqrMagnitude;

        // This compares squared distance, so 0.2 means within about 0.45 units. isMoveFinished
        // stops further movement and keeps a second coroutine from starting.
        if (distance < 0.2f)
        {
            isMoveFinished = true;
            enemyController.StartCoroutine(ChangeState());

            enemyController.ActiveEffInvisible(true, true);
            enemyController.animator.SetTrigger(enemyController.ANI_INVISIBLE_OFF);
        }
    }

    void GetTarget()
    {
        target.x = Random.Range(posXMin, posXMax);
        // If the first roll lands within 2 units of the current X, an offset between 2 and posXMax
        // is subtracted instead, or added if the result's absolute value exceeds posXMax. For
        // example, with posXMax 7, the enemy at -2 and an offset of 6, the first result is -8, so
        // the target becomes 4.
        if (Mathf.Abs(target.x - enemyController.transform.position.x) < 2)
        {
            float tmp = Random.Range(2, posXMax);
            target.x = enemyController.transform.position.x - tmp;
            if (Mathf.Abs(target.x) > posXMax)
            {
                target.x = enemyController.transform.position.x + tmp;
            }
        }
        target.y = Random.Range(posYMin, posYMax);
    }

    IEnumerator ChangeState()
    {
        yield return new WaitForSeconds(0.6f);
        if(enemyController.typeBullet == TypeBullet.SqawnEnemy)
        {
            enemyController.fsmController.ChangeState(MinibossInvisibleState.SqawnEnemy);
        }
        else
            enemyController.fsmController.ChangeState(MinibossInvisibleState.Idle);
    }
}
