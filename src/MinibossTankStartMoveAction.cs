/*
 * Drives the tank miniboss's entry. OnEnter picks a point straight below its current X, between 6
 * and 5 units under the top edge. OnUpdate smooth-damps toward it with a 4-second smoothing time.
 * Near the target it starts the move-up animation and chain effect, then switches to attack stage
 * 1 and raises a camera shake event.
 */
using DG.Tweening;
using UnityEngine;
using Common.FSM;
using SkyForce;

public class MinibossTankStartMoveAction : FSMAction
{
    private MinibossTank controller;

    private Vector3 target = Vector3.zero;
    private Vector3 velocity;

    private bool isMoveFinished;
    private bool isChangeAni;

    private float distance;

    private float offsetYtop = 6;
    private float offsetYbottom = 5;
    private float timeMove = 4;

    public MinibossTankStartMoveAction(FSMState owner) : base(owner)
    {

    }

    public void Init(MinibossTank boss)
    {
        controller = boss;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        Reset();

        target.x = controller.transform.position.x;
        target.y = Random.Range(GameManager.Instance.tranSideTop.position.y - offsetYtop, GameManager.Instance.tranSideTop.position.y - offsetYbottom);
    }

    void Reset()
    {
        isMoveFinished = false;
        isChangeAni = false;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        Move();
    }

    void Move()
    {
        if (isMoveFinished)
            return;
        controller.transform.position = Vector3.SmoothDamp(controller.transform.position, target, ref velocity, timeMove);
        distance = Vector3.Distance(controller.transform.position, target);

        // The 1.3 threshold comes before the 1.0 finish, so the animation starts slightly before
        // the stage change. isChangeAni limits it to one trigger.
        if(!isChangeAni && distance < 1.3f)
        {
            isChangeAni = true;
            controller.animatorCtr.SetTrigger(Helper.moveUp);
            controller.objFXChainTank.SetActive(true);
        } 


        if (distance < 1.0f)
        {
            isMoveFinished = true;
            controller.fsmMinibossTank.ChangeState(MinibossTankStage.Attack_Stage_1);
            EventManager.Instance.Raise(new EventShakingCamera());
        }
    }
}
