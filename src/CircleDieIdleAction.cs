/*
 * Runs the idle phase of the CircleDie miniboss: each time the state is entered it picks a random
 * point near the top of the play area and glides there with SmoothDamp. Once it arrives, a
 * one-second coroutine picks a random attack type and switches the owning FSM to the matching
 * state. Init must run before OnEnter, because it caches the enemy, the wait object and the
 * movement bounds that GetTarget and Move read.
 */
using UnityEngine;
using Common.FSM;
using SkyForce;
using System.Collections;

public class CircleDieIdleAction : FSMAction
{
#region MEMBER METHOD
    public CircleDieIdleAction(Common.FSM.FSMState owner) : base(owner)
    {
        
    }
    /// <summary>
    /// Caches the shared one-second wait and the target bounds: x stays 1 unit inside the left and
    /// right side markers, and y lies between 3 and 5.
    /// </summary>
    public void Init(MinibossCircleDie enemy)
    {
        this.enemyController = enemy;
        waitChangeState = new WaitForSeconds(1f);
        this.posXMin = Singleton<GameManager>.Instance.tranSideLeft.position.x + 1f;
        this.posXMax = Singleton<GameManager>.Instance.tranSideRight.position.x - 1f;
        this.posYMin = 3f;
        this.posYMax = 5f;
    } 
    public override void OnEnter()
    {
        base.OnEnter();
        // This is the SmoothDamp smooth time, so a larger value makes the glide slower; it
        // replaces the field default of 1 on every entry.
        this.timeMove = 2f;
        Setup();
    }
    private void Setup()
    {
        GetTarget();
        this.isMoveFinished = false;
    }
    
    private IEnumerator ChangeStateAttack()
    {
        yield return waitChangeState;
        // The random type is stored on the enemy, and each listed TypeAttack maps to the FSM state
        // of the same name; a type outside these four leaves the FSM in Idle.
        enemyController.typeAttack = enemyController.RandomTypeAttack();

        switch (enemyController.typeAttack)
        {
            case TypeAttack.MoveAttack:
                enemyController.fsmController.ChangeState(MinibossCircleDieState.MoveAttack);
                break;
            case TypeAttack.MoveToPlayer:
                enemyController.fsmController.ChangeState(MinibossCircleDieState.MoveToPlayer);
                break;
            case TypeAttack.SpawnBomb:
                enemyController.fsmController.ChangeState(MinibossCircleDieState.SpawnBomb);
                break;
            case TypeAttack.Shoot:
                enemyController.fsmController.ChangeState(MinibossCircleDieState.Shoot);
                break;
        }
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
        // Stops calling SmoothDamp once the target is reached, so the coroutine below is started
        // only once per entry.
        if(isMoveFinished)
        {
            return;
        }
         // velocity is kept between entries, so a new glide begins with whatever speed SmoothDamp
         // left in it last time.
         this.enemyController.transform.position = Vector3.SmoothDamp(enemyController.transform.position, target, ref velocity, this.timeMove);
         if (Vector3.Distance(enemyController.transform.position, target) < 0.2f)
         {
            this.isMoveFinished = true;
             enemyController.StartCoroutine(this.ChangeStateAttack());
         }
     }
     /// <summary>
     /// target.z is never written, so it stays 0 from the field initializer. Example with posXMax 4
     /// and the enemy at x -1.5: a random x of -0.5 is closer than 2, so num is drawn from 2 to 4.
     /// With num 3, x becomes -4.5; its absolute value is above 4, so x flips to -1.5 + 3 = 1.5.
     /// </summary>
     private void GetTarget()
     {
        target.x = Random.Range(this.posXMin,posXMax);
        if(Mathf.Abs(target.x - enemyController.transform.position.x) < 2f)
        {
            float num = Random.Range(2f, posXMax);
            target.x = enemyController.transform.position.x - num;
            if(Mathf.Abs(target.x) > posXMax)
            {
                target.x = enemyController.transform.position.x + num; 
            } 
        }
        target.y = Random.Range(this.posYMin,  posYMax);

     }
    private MinibossCircleDie enemyController;
    private WaitForSeconds waitChangeState;
    private Vector3 velocity = Vector3.zero;
    private Vector3 target = Vector3.zero;
    private float posXMin;
    private float posXMax;
    private float posYMin;
    private float posYMax;
    private bool isMoveFinished = false;
    private float timeMove = 1f;
#endregion
}
