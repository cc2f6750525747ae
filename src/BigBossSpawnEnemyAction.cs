/*
 * Enemy-spawning action for BigBoss1. On its first update, it picks a random wave from the boss's
 * path list, places an instance of that wave's spline at the boss, and then releases the wave's
 * enemies along it, one per offset interval. The progress is kept in fields, so the wave spreads
 * over many frames. Once every enemy is out, it sets isStartSpawn and switches back to the MoveAI
 * state.
 */
using UnityEngine;
using DG.Tweening;
using Common.FSM;

public class BigBossSpawnEnemyAction : FSMAction
{
    private BigBoss1Controller bigBoss1Controller;
    private int numEnemy;
    private int idEnemySpawn;
    private float tmpTimeSpawnEnemyPath = 0;
    private int idPath;
    private InfoWave dataPath;
    private Spline path;
    private bool isInitData = false;

    bool isSpawningEnemy;
    public BigBossSpawnEnemyAction(FSMState owner) : base(owner)
    {
    }
    public void Init(BigBoss1Controller bigBoss1)
    {
        bigBoss1Controller = bigBoss1;
        isInitData = false;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        isSpawningEnemy = true;
        // Starting at -0.4 adds 0.4 seconds before the first enemy. For example, with offset 0.5
        // the first spawn comes after about 0.9 seconds and later ones every 0.5.
        tmpTimeSpawnEnemyPath = -0.4f;
        bigBoss1Controller.animatorBoss.SetTrigger(Helper.spawnEnemy);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        SpawnEnemy();
    }

    //tien hanh spawn enemy
    private void SpawnEnemy()
    {
        // Nothing spawns once the wave has finished or the boss is dead.
        if (!isSpawningEnemy || bigBoss1Controller.isDie)
            return;

        if (!isInitData)
        {
            isInitData = true;
            idPath = Random.Range(0, bigBoss1Controller.listPaths.Count);
            dataPath = bigBoss1Controller.listPaths[idPath];
            GameController.Instance.AddPathSqawnEnemy(dataPath);
            numEnemy = dataPath.listEnemy.Count;
            idEnemySpawn = 0;
            path = bigBoss1Controller.InstantiatePath(dataPath).GetComponent<Spline>();
            path.transform.position = bigBoss1Controller.transform.position;
            GameController.Instance.mapController.AddPathMiniboss(path);
        }

        tmpTimeSpawnEnemyPath += Time.deltaTime;

        // A wave with an empty enemy list ends on the first update, without spawning anything.
        if (numEnemy == 0)
        {
            isInitData = false;
            isSpawningEnemy = false;
            bigBoss1Controller.isStartSpawn = true;
            bigBoss1Controller.fsmBigBoss1Controller.ChangeState(SkyForce.BigBoss1State.MoveAI);
        }
        else if (tmpTimeSpawnEnemyPath > dataPath.offset)
        {
            tmpTimeSpawnEnemyPath = 0;
            // Each enemy appears at the first spline node, takes the wave info and follows the
            // path once. idEnemySpawn walks listEnemy in order.
            EnemyMoveFollowPath enemyMoveFollowPath =
                GameController.Instance.poolController.SpawnEnemy(dataPath.listEnemy[idEnemySpawn],
                    path.splineNodes[0].Position).GetComponent<EnemyMoveFollowPath>();
            enemyMoveFollowPath.InitInfor(dataPath);
            enemyMoveFollowPath.InitPath(path, UnityEngine.WrapMode.Once);
            GameController.Instance.listEnemy.Add(enemyMoveFollowPath);
            numEnemy--;
            idEnemySpawn++;
        }
    }
}
