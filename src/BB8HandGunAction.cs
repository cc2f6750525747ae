/*
 * Runs the hand-gun attack. The boss moves to x = 0, three units below the top marker. After 2
 * seconds isRotate turns on: every frame the hands aim at the player's ship, and bullet waves 6
 * and 7 fire every 0.3 seconds. At 8 seconds isFinishGun stops the firing and turns the hands back
 * toward their idle point. At 10 seconds the controller picks the next attack.
 */
using Common.FSM;
using System.Collections;
using UnityEngine;

public class BB8HandGunAction : FSMAction
{
    private BigBoss8Controller _controller;
    Vector3 posGun = Vector3.zero;
    float timeGun = .3f;
    private bool isRotate;
    private float time;
    private bool isFinishGun;

    public BB8HandGunAction(FSMState owner) : base(owner)
    {
    }

    public void Init(BigBoss8Controller controller)
    {
        _controller = controller;
    }
    
    public override void OnEnter()
    {
        base.OnEnter();
        isRotate = false;
        isFinishGun = false;
        time = 0;
        // posGun keeps x and z at zero from its initializer, so only the height is recomputed on
        // each entry.
        posGun.y = Singleton<GameManager>.Instance.tranSideTop.position.y - 3;
        _controller.animatorController.SetBool("isHandGun", true);
        _controller.animatorController.SetBool("isMove", true);
        _controller.SetupMove();
        _controller.StartCoroutine(SetRotatePlayer());
        _controller.StartCoroutine(ChangeState());
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        // MoveToTarget runs every frame but does nothing once the shared arrival flag is set.
        // OnCompletedMove therefore clears the move animation only once, and aiming and firing go
        // on while the boss is still moving.
        _controller.MoveToTarget(_controller.transform, posGun, _controller.speedMove, OnCompletedMove);
        if (isRotate)
        {
            if (isFinishGun)
            {
                _controller.RotateHandIdle();
                return;
            }
            _controller.RotateHandGun();
            time += Time.deltaTime;
            // The counter is reset, not reduced, so at most one pair of volleys fires per frame,
            // even when a frame lasts longer than 0.3 seconds.
            if (time > timeGun)
            {
                time = 0;
                for (int i = 6; i < 8 ; i ++)
                {
                    _controller.bulletController.listWave[i].Shot();
                }
            }
        }
    }

    private void OnCompletedMove()
    {
        _controller.animatorController.SetBool("isMove", false);
    }

    private IEnumerator SetRotatePlayer()
    {
        yield return new WaitForSeconds(2);
        isRotate = true;
    }

    private IEnumerator ChangeState()
    {
        yield return new WaitForSeconds(8);
        isFinishGun = true;
        _controller.animatorController.SetBool("isHandGun", false);
        yield return new WaitForSeconds(2);
        _controller.ChangeState();
    }
}
