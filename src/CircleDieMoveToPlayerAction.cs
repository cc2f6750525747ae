/*
 * Runs the CircleDie miniboss's body charge. On entry the arms open and the body flies to the
 * ship's position as it was at that moment. Then it returns to a random point near the top, closes
 * its arms, and switches to Idle after one second. MoveToTarget drives each leg and calls
 * OnMoveCompleted, which moves typeMove from MoveToPlayer to MoveBack and then ends the attack.
 * Spin runs every frame, and the isMoveFinished flag it receives flips to true only after the
 * return leg.
 */
using UnityEngine;
using Common.FSM;
using SkyForce;
using System.Collections;

public class CircleDieMoveToPlayerAction : FSMAction
{
    #region MEMBER METHOD
    public CircleDieMoveToPlayerAction(Common.FSM.FSMState owner) : base(owner)
    {
    }
    public void Init(MinibossCircleDie enemy)
    {
        this.enemyController = enemy;
    }
    public override void OnEnter()
    {
        base.OnEnter();
        this.typeMove = TypeMoveToPlayer.MoveToPlayer;
        this.enemyController.SetupBeforMove(enemyController.transform, Singleton<GameController>.Instance.shipController.transform.position,true);
        // Turns off the arm rotation override that the arm-strike attack turns on.
        this.enemyController.SetOverrideRotationTransArm(false);
        this.enemyController.animator.SetTrigger(this.enemyController.AniArmOpen);
        this.isMoveFinished = false;
    }
    public override void OnUpdate()
    {
        base.OnUpdate();
       
        switch (this.typeMove)
        {
            case TypeMoveToPlayer.MoveToPlayer:
                this.enemyController.MoveToTarget(enemyController.transform, speedMove, new System.Action(this.OnMoveCompleted));
                break;
            case TypeMoveToPlayer.MoveBack:
                this.enemyController.MoveToTarget(enemyController.transform, speedMove, new System.Action(this.OnMoveCompleted));
                break;

        }
       
        // Runs during both legs and for the one second after them; isMoveFinished tells Spin
        // whether the movement is over.
        this.enemyController.Spin(this.enemyController.tranSpin,this.isMoveFinished, this.enemyController.rotationTarget);
    }

    private void OnMoveCompleted()
    {

        switch (this.typeMove)
        {
            case TypeMoveToPlayer.MoveToPlayer:
                this.SetupMoveBack();
                break;
            case TypeMoveToPlayer.MoveBack:
                enemyController.StartCoroutine(this.ChangeState());
                // The FSM switch comes from the coroutine one second later, so until then OnUpdate
                // keeps running with typeMove still MoveBack.
                this.isMoveFinished = true;
                this.enemyController.animator.SetTrigger(this.enemyController.AniArmClose);
                break;

        }
    }
    private void SetupMoveBack()
    {
        this.typeMove = TypeMoveToPlayer.MoveBack;
        // The return point is drawn 1.8 units inside the side markers and 2.5 to 4 units below the
        // top marker.
        v3Target.x = Random.Range(Singleton<GameManager>.Instance.tranSideLeft.position.x + 1.8f, Singleton<GameManager>.Instance.tranSideRight.position.x - 1.8f);
        v3Target.y = Singleton<GameManager>.Instance.tranSideTop.position.y - Random.Range(2.5f, 4f);
        this.enemyController.SetupBeforMove(enemyController.transform, v3Target,true);
    }
    private IEnumerator ChangeState()
    {
        yield return new WaitForSeconds(1f);
        enemyController.fsmController.ChangeState(MinibossCircleDieState.Idle);
    }

    #endregion
    #region PRIVATE
    private MinibossCircleDie enemyController;
    private TypeMoveToPlayer typeMove;
    private Vector3 v3Target = Vector3.zero;
    private bool isMoveFinished = false;
    private float speedMove = 7f;
    #endregion
}
