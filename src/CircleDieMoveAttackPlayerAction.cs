/*
 * Drives the CircleDie miniboss's arm-strike attack as a chain of movement phases held in
 * typeMove. The body flies to the ship's position. If it still has arms, one arm turns toward the
 * ship, lunges at it, and returns to its root. Then the body retreats to a random point near the
 * top and the FSM goes back to Idle. The controller's MoveToTarget advances the current phase each
 * frame and calls OnMoveCompleted, which sets up the next phase through SetupBeforMove. Two 0.8
 * second coroutines add pauses between phases.
 */
using UnityEngine;
using Common.FSM;
using SkyForce;
using System.Collections;

public class CircleDieMoveAttackPlayerAction : FSMAction
{
    private MinibossCircleDie enemyController;
    private TypeMoveCircle typeMove;
    private int indexArm = 0;
    private Vector3 v3Target;
    /// <summary>
    /// Written in OnEnter and OnMoveCompleted but never read by this class.
    /// </summary>
    private bool isArmMoveFinished = false;
    private bool isArmRotateFollowPlayer = false;
    private bool isArmRotateBack = false;
    private float speedMove = 8f;
    public CircleDieMoveAttackPlayerAction(Common.FSM.FSMState owner) : base(owner)
    {
    }
    public void Init(MinibossCircleDie enemy)
    {
        enemyController = enemy;
    }
    public override void OnEnter()
    {
        base.OnEnter();
       
        this.typeMove = TypeMoveCircle.MoveToPlayer;
        // Aims the body at where the ship is right now; the body does not track the ship after
        // this point.
        this.enemyController.SetupBeforMove(enemyController.transform, Singleton<GameController>.Instance.shipController.transform.position,true);
        this.enemyController.SetOverrideRotationTransArm(true);
        isArmRotateBack = false;
        isArmRotateFollowPlayer = false;
        isArmMoveFinished = false;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
       
        // Each case moves a different transform: the body during MoveToPlayer and MoveBack, and
        // the selected arm during ArmMoveTo and ArmMoveBack.
        switch (this.typeMove)
        {

            case TypeMoveCircle.MoveToPlayer:
                this.enemyController.MoveToTarget(enemyController.transform, this.speedMove, new System.Action(this.OnMoveCompleted));
                if (this.isArmRotateFollowPlayer)
                {
                    // Stays active through the 0.8 second WaitMoveArm pause, so the arm turns
                    // toward the stored ship position before it lunges.
                    this.enemyController.RotationFollowTarget(this.enemyController.listTransArms[this.indexArm], v3Target);
                }
                break;
            case TypeMoveCircle.MoveBack:
                this.enemyController.MoveToTarget(enemyController.transform, this.speedMove, new System.Action(this.OnMoveCompleted));
                break;
            case TypeMoveCircle.ArmMoveTo:
                this.enemyController.MoveToTarget(enemyController.listTransArms[this.indexArm], this.speedMove, new System.Action(this.OnMoveCompleted));
                break;
            case TypeMoveCircle.ArmMoveBack:
                this.enemyController.MoveToTarget(enemyController.listTransArms[this.indexArm], this.speedMove, new System.Action(this.OnMoveCompleted));
                if(this.isArmRotateBack)
                {
                    // isArmRotateBack is set only by SetMoveEnemyBack, which keeps typeMove at
                    // ArmMoveBack for 0.8 seconds; this turns the arm toward the zero vector
                    // during that pause.
                    this.enemyController.RotationFollowTarget(enemyController.listTransArms[this.indexArm], Vector3.zero);
                }
                break;
        }

    }
    private void OnMoveCompleted()
    {
        switch (this.typeMove)
        {
            case TypeMoveCircle.MoveToPlayer:
                this.enemyController.animator.SetTrigger(this.enemyController.AniArmSpin);
                // With no arms left, the arm phases are skipped and the body retreats at once.
                if (this.enemyController.listArms.Count == 0)
                {
                    this.SetMoveEnemyBack();
                    this.isArmMoveFinished = true;
                    return;
                }
                this.SetupArmMove();
                break;
            case TypeMoveCircle.MoveBack:
                enemyController.fsmController.ChangeState(MinibossCircleDieState.Idle);
                break;

            case TypeMoveCircle.ArmMoveTo:
                this.SetupArmMoveBack();
                break;
            case TypeMoveCircle.ArmMoveBack:
                this.SetMoveEnemyBack();
                this.isArmMoveFinished = true;
                break;
        }
    }
    private void SetupArmMove()
    {
        // If gun 1 is destroyed, arm 1 is used; otherwise, if gun 2 is destroyed, arm 0 is used;
        // otherwise the arm is random. The integer Random.Range excludes its upper bound, so the
        // index is always below listTransArms.Count.
        if(this.enemyController.listGuns[1].hp <= 0f)
        {
            this.indexArm = 1;
        }
        else if(this.enemyController.listGuns[2].hp <= 0f)
        {
            this.indexArm = 0;
        }
        else
        {
            this.indexArm = Random.Range(0, this.enemyController.listTransArms.Count);
        }
        // The ship position is captured once, so the lunge goes to where the ship was at this
        // moment.
        this.v3Target = Singleton<GameController>.Instance.shipController.transform.position;
        this.isArmRotateFollowPlayer = true;
        this.enemyController.StartCoroutine(this.WaitMoveArm());
    }
    private IEnumerator WaitMoveArm()
    {
        yield return new WaitForSeconds(0.8f);
        this.typeMove = TypeMoveCircle.ArmMoveTo;
        enemyController.SetupBeforMove(this.enemyController.listTransArms[this.indexArm], v3Target, false);
    }
    private void SetupArmMoveBack()
    {
        this.typeMove = TypeMoveCircle.ArmMoveBack;
        enemyController.SetupBeforMove(this.enemyController.listTransArms[this.indexArm], enemyController.listRootArms[this.indexArm].position, false);
    }
    private void SetMoveEnemyBack()
    {
        // v3Target is reused. It now becomes the retreat point: 1.8 units inside the side markers
        // and 2.5 to 4 units below the top marker.
        v3Target.x = Random.Range(Singleton<GameManager>.Instance.tranSideLeft.position.x + 1.8f, Singleton<GameManager>.Instance.tranSideRight.position.x - 1.8f);
        v3Target.y = Singleton<GameManager>.Instance.tranSideTop.position.y - Random.Range(2.5f,4f);
        if (this.enemyController.listArms.Count == 0)
        {
            this.typeMove = TypeMoveCircle.MoveBack;
            enemyController.SetupBeforMove(enemyController.transform, v3Target,true);
        }
        else
        {
            this.isArmRotateBack = true;
            // The body waits 0.8 seconds before it retreats, while OnUpdate keeps running the
            // ArmMoveBack case.
            this.enemyController.StartCoroutine(this.WaitEnemyMoveBack());
        }
    }
    private IEnumerator WaitEnemyMoveBack()
    {
        yield return new WaitForSeconds(0.8f);
        this.typeMove = TypeMoveCircle.MoveBack;
        enemyController.SetupBeforMove(enemyController.transform, v3Target,true);
    }
}
