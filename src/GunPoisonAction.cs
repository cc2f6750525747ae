/*
 * Fires bullet wave 3 on enter and every timeShootPoison seconds until maxTimeShootPoison seconds
 * have passed, then calls ChangeStage. With 0.5 and 5 there are 11 shots: one on enter and one
 * each time the timer passes 0.5, 1.0 and so on up to 5.0.
 */
using Common.FSM;
using UnityEngine;

public class GunPoisonAction : FSMAction
{
    private BossSpiderController bossController;
    private float time;
    private int index;
    private bool isFinished;

    public GunPoisonAction(FSMState owner) : base(owner)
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
        isFinished = false;
        index = 1;
        Shoot();
        bossController.animator.SetTrigger("poison");
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        if (isFinished)
            return;

        time = time + Time.deltaTime;
        if (time > bossController.timeShootPoison * index)
        {
            index++;

            Shoot();
        }

        if (time > bossController.maxTimeShootPoison)
        {
            isFinished = true;

            bossController.ChangeStage();
        }
    }

    void Shoot()
    {
        bossController.bulletController.listWave[3].Shot();
    }
}
