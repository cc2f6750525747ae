/*
 * Brings the invisible miniboss in on entry. It moves straight down, hidden and without a
 * collider, to a point 4 to 6 units below the top edge. It reveals itself on arrival, and one
 * second later switches to the enemy-spawning state. OnExit turns the collider back on and
 * switches the invisibility effect off.
 */
using UnityEngine;
using Common.FSM;
using System.Collections;
using SkyForce;

public class InvisibleStartAction : FSMAction
{
    private MinibossInvisible enemyController;
    private Vector3 target;
    private Vector3 velocity;
    private Vector3 v3distance;
    private float distance;
    private bool isMoveFinished;
    private float timeMove = 1.5f;

    public InvisibleStartAction(FSMState owner) : base(owner)
    {

    }

    public void Init(MinibossInvisible enemy)
    {
        enemyController = enemy;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        Setup();
        enemyController.ActiveBoxCollider(false);
        enemyController.ActiveEffInvisible(true, false);
        enemyController.animator.SetTrigger(enemyController.ANI_INVISIBLE_ON);
    }

    void Setup()
    {
        isMoveFinished = false;
        target = Vector3.zero;
        // X is kept, so the path is vertical. timeMove is the SmoothDamp smoothing time, not a
        // fixed duration.
        target.x = enemyController.transform.position.x;
        target.y = GameManager.Instance.tranSideTop.position.y - Random.Range(4f, 6f);
        
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        Move();
    }

    public override void OnExit()
    {
        base.OnExit();
        enemyController.ActiveBoxCollider(true);
        enemyController.ActiveEffInvisible(false, true);
    }

    void Move()
    {
        if (isMoveFinished)
            return;

        enemyController.transform.position = Vector3.SmoothDamp(enemyController.transform.position, target, ref velocity, timeMove);
        v3distance = target - enemyController.transform.position;
        distance = v3distance.sqrMagnitude;

        // A squared distance under 0.2 is about 0.45 units. The flag keeps the coroutine from
        // starting twice.
        if (distance < 0.2f)
        {
            isMoveFinished = true;
            enemyController.animator.SetTrigger(enemyController.ANI_INVISIBLE_OFF);
            enemyController.StartCoroutine(ChangeState());
        }
    }

    IEnumerator ChangeState()
    {
        yield return new WaitForSeconds(1.0f);
        enemyController.fsmController.ChangeState(MinibossInvisibleState.SqawnEnemy);
    }
}
