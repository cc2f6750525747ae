/*
 * Turns the boss toward the ship while a warning shows for timeWarningBomb seconds. It then fires
 * bullet wave 1 once, hides the warning and calls ChangeStage. The step that resets rotation runs
 * for one frame only, so it is a single lerp step toward 0.
 */
using Common.FSM;
using UnityEngine;

public class GunBombAction : FSMAction
{
    private BossSpiderController bossController;
    private float time;
    bool isGunBombFinshed;

    public GunBombAction(FSMState owner) : base(owner)
    {

    }

    public void Init(BossSpiderController _controller)
    {
        bossController = _controller;
    }

    public override void OnEnter()
    {
        base.OnEnter();

        time = 0;
        isGunBombFinshed = false;
        bossController.animator.SetTrigger("gunRocket");
        bossController.objWarningBomb.SetActive(true);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        if (isGunBombFinshed)
            return;

        time = time + Time.deltaTime;

        // Before the deadline the boss tracks the ship each frame. The first frame past it fires
        // once and ends the action.
        if(time > bossController.timeWarningBomb)
        {
            bossController.RotationFollowTarget(Vector3.zero);

            bossController.objWarningBomb.SetActive(false);

            isGunBombFinshed = true;

            bossController.bulletController.listWave[1].Shot();
            bossController.ChangeStage();
        }
        else
        {
            bossController.RotationFollowTarget(GameController.Instance.shipController.transform.position);
        }
    }
}
