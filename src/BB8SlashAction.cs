/*
 * Runs the slash attack as a two-step move tracked by moveState. The boss first moves to (0, 1.5,
 * 0). There it turns on the hand hit boxes, swings one random hand, and swings the other hand 1.5
 * seconds later. Each swing fires wave 8 three times, 0.4 seconds apart. Three seconds after
 * arriving it moves back to its idle height, three and a half units below the top marker. It then
 * turns off the hand hit boxes and goes straight to the Body_Gun attack.
 */
using System.Collections;
using UnityEngine;
using Common.FSM;

public class BB8SlashAction : FSMAction
{
    private enum MoveState
    {
        Move_Attack,
        Move_Back,
    }
    private BigBoss8Controller _controller;
    private Vector3 target;
    private Vector3 posIdle;
    private MoveState moveState;

    public BB8SlashAction(FSMState owner) : base(owner)
    {
    }

    public void Init(BigBoss8Controller controller)
    {
        _controller = controller;        
    }

    public override void OnEnter()
    {
        base.OnEnter();
        moveState = MoveState.Move_Attack;
        _controller.SetupMove();
        target = new Vector3(0, 1.5f, 0);
        posIdle = new Vector3(0, Singleton<GameManager>.Instance.tranSideTop.position.y - 3.5f, 0);
        _controller.animatorController.SetBool("isMove", true);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        switch (moveState)
        {
            case MoveState.Move_Attack:
                _controller.MoveToTarget(_controller.transform, target, _controller.speedMove, OnCompletedMove);
                break;
            case MoveState.Move_Back:
                _controller.MoveToTarget(_controller.transform, posIdle, _controller.speedMove, OnCompletedMove);
                break;
        }
    }

    private void OnCompletedMove()
    {
        switch (moveState)
        {
            case MoveState.Move_Attack:
                _controller.animatorController.SetBool("isMove", false);
                AttackHand();
                // moveState becomes Move_Back at once, but the arrival flag set by MoveToTarget
                // stays set until SetupMoveBack calls SetupMove three seconds later. That holds
                // the boss in place while it slashes.
                moveState = MoveState.Move_Back;
                _controller.StartCoroutine(SetupMoveBack());
                break;
            case MoveState.Move_Back:
                _controller.animatorController.SetBool("isMove", false);
                _controller.ActiveBoxHand(false);
                // This skips the controller's random ChangeState, so Body_Gun is not taken out of
                // the shuffle list and can still be picked again in the same cycle.
                _controller.fsmController.ChangeState(TypeAttackBigBoss8.Body_Gun);
                break;
            default:
                break;
        }
    }

    private void AttackHand()
    {
        _controller.ActiveBoxHand(true);
        int rd = Random.Range(0, 2);
        // The coroutine is told which hand swings second. rd == 0 swings the left hand now and
        // passes false, so the right hand follows. rd == 1 does the reverse.
        if (rd == 0)
        {
            _controller.animatorController.SetTrigger("slashL");
            _controller.StartCoroutine(AttackHandOther(false));
        }
        else
        {
            _controller.animatorController.SetTrigger("slashR");
            _controller.StartCoroutine(AttackHandOther(true));
        }
        _controller.StartCoroutine(Shoot());
    }

    private IEnumerator AttackHandOther(bool isHandL)
    {
        yield return new WaitForSeconds(1.5f);
        if (isHandL)
        {
            _controller.animatorController.SetTrigger("slashL");
        }
        else
        {
            _controller.animatorController.SetTrigger("slashR");
        }
        _controller.StartCoroutine(Shoot());

    }

    private IEnumerator SetupMoveBack()
    {
        yield return new WaitForSeconds(3);
        _controller.SetupMove();
        _controller.animatorController.SetBool("isMove", true);
    }

    private IEnumerator Shoot()
    {
        for (int i = 0; i < 3; i++)
        {
            _controller.bulletController.listWave[8].Shot();
            yield return new WaitForSeconds(.4f);
        }       
    }
}
