/*
 * Runs the boss's spider-spawning attack as an FSM action, and Init must give it the boss before
 * OnEnter runs. Entering resets the timers and triggers the spawn animation. Each update then
 * spawns a small spider at the rocket gun every timeSpawnSpider seconds and sends it to a random
 * point on the left or right side. After totalTimeSpawnSpider it asks the boss to change stage.
 */
using UnityEngine;

public class SpawnSpiderAction : Common.FSM.FSMAction
{
    private BossSpiderController bossController;

    private float time;
    private int index;

    private bool isSpawnFinished;

    public SpawnSpiderAction(Common.FSM.FSMState owner) : base(owner) { }

    public void Init(BossSpiderController _controller)
    {
        bossController = _controller;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        time = 0;
        index = 1;
        isSpawnFinished = false;
        bossController.animator.SetTrigger("spawnSpider");
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (isSpawnFinished)
        {
            return;
        }

        time += Time.deltaTime;
        // Because index starts at 1, spawns fall due at one, two, three times timeSpawnSpider, and
        // so on, at most one per frame. For example, 0.5 with a total of 2 gives spiders near 0.5,
        // 1.0, 1.5 and 2.0.
        if (time > bossController.timeSpawnSpider * index)
        {
            //Spawn Spider
            index++;
            SpawnSpider(GetDestination());
        }

        if (time > bossController.totalTimeSpawnSpider)
        {
            //Spawn Spider complete
            isSpawnFinished = true;
            // Setting isSpawnFinished stops further spawns and repeated ChangeStage calls until
            // the next OnEnter.
            bossController.ChangeStage();
        }
    }

    private void SpawnSpider(Vector3 destination)
    {
        EnemyController enemyController = Singleton<GameController>.Instance.poolController.SpawnEnemy(SkyForce.TypeEnemy.SpiderSmall, bossController.transPosGunRocket.position);
        SmallSpiderController smallSpiderController = (SmallSpiderController)enemyController;
        smallSpiderController.InitInfor(bossController.infoWaveBoss);
        smallSpiderController.Setup(bossController.timeFollow,bossController.speedSpiderSmall);
        smallSpiderController.Init(destination);
        Singleton<GameController>.Instance.listEnemy.Add(smallSpiderController);
    }

    private Vector3 GetDestination()
    {
        Vector3 des = Vector3.zero;
        // x is chosen at least 2 units from the centre and 2 from the chosen side edge; y lies
        // between 1.5 and 2 units below the top edge.
        int indexSide = Random.Range(0, 2);
        if(indexSide == 0)
        {
            //spider in left side
            des.x = Random.Range(Singleton<GameManager>.Instance.tranSideLeft.position.x + 2, -2);
        }
        else
        {
            //spider in right side
            des.x = Random.Range(2, Singleton<GameManager>.Instance.tranSideRight.position.x - 2);
        }
        des.y = Random.Range(1.5f, Singleton<GameManager>.Instance.tranSideTop.position.y - 2);
        return des;
    }
}
