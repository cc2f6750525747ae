/*
 * Runs the grid attack as an FSM action. It fires a grid bullet on enter and every timeShootGird
 * seconds. After timeMaxShootGird seconds it hands control back to ChangeStage. Animator layer 1
 * is muted and the web trail shown during the attack, then both are restored.
 */
using Common.FSM;
using UnityEngine;

public class GirdElectricityAction : FSMAction
{
    private BossSpiderController bossController;
    private float time;
    private int index;
    bool isCheckFinished;


    public GirdElectricityAction(FSMState owner) : base(owner)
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
        index = 1;
        isCheckFinished = false;
        Shoot();

        bossController.animator.SetTrigger("web");

        bossController.animator.SetLayerWeight(1, 0);

        bossController.ActiveEffTrailWeb(true);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        if (isCheckFinished)
            return;

        time = time + Time.deltaTime;
        // index counts shots so far, so the next shot waits until time passes timeShootGird times
        // index.
        if(time > bossController.timeShootGird * index)
        {
            index++;

            Shoot();
        }

        if (time > bossController.timeMaxShootGird)
        {
            isCheckFinished = true;

            bossController.ChangeStage();

            bossController.ActiveEffTrailWeb(false);

            bossController.animator.SetLayerWeight(1, 1);
        }
    }

    void Shoot()
    {
        // Spawns at the position of wave 3's transform and registers with the boss, which then
        // drives the bullet's update.
        GirdElectricBullet env = GameController.Instance.poolController.GetPoolGirdElectricBullet(bossController.bulletController.listWave[3].transform.position, bossController.prefabElectricBullet);
        env.Setup(bossController);
        bossController.listGirdElectricBullet.Add(env);
    }

}
