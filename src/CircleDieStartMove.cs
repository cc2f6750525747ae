/*
 * Runs the CircleDie miniboss's entry move. It keeps its current x and glides with SmoothDamp to a
 * height 2.5 to 4 units below the top marker. There it turns on its box collider and switches to
 * Idle.
 */
using UnityEngine;
using Common.FSM;
using SkyForce;

public class CircleDieStartMove : FSMAction
{
    #region MEMBER METHOD
    public CircleDieStartMove(Common.FSM.FSMState owner) : base(owner)
    {
    }
    public void Init(MinibossCircleDie enemy)
    {
        this.enemyController = enemy;
    }
    public override void OnEnter()
    {
        base.OnEnter();
        Setup();
    }
    private void Setup()
    {
        this.isMoveFinished = false;
        // Resetting target first makes z 0, whatever value the last entry left.
        target = Vector3.zero;
        target.x = enemyController.transform.position.x;
        target.y = Singleton<GameManager>.Instance.tranSideTop.position.y - Random.Range(2.5f, 4f);
    }
    public override void OnUpdate()
    {
        base.OnUpdate();
        this.Move();
    }
    #endregion

    #region PRIVATE
    private void Move()
    {
        if (isMoveFinished)
        {
            return;
        }
        // The smooth time is 1.5, and velocity is not reset between entries.
        this.enemyController.transform.position = Vector3.SmoothDamp(enemyController.transform.position, target, ref velocity, this.timeMove);
        v3distance = target - enemyController.transform.position;
        distance = v3distance.sqrMagnitude;
        // The check uses squared distance, so 0.2 means the enemy is within about 0.447 units of
        // the target.
        if (distance < 0.2f)
        {
            this.isMoveFinished = true;
            // The collider is turned on only after arrival, at the same moment as the switch to
            // Idle.
            this.enemyController.ActiveBoxCollider(true);
            enemyController.fsmController.ChangeState(MinibossCircleDieState.Idle);
        }
    }
    private MinibossCircleDie enemyController;
    private Vector3 target;
    private Vector3 velocity;
    private Vector3 v3distance;
    private float distance;
    private bool isMoveFinished;
    private float timeMove = 1.5f;
    #endregion
}
