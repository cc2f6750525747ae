/*
 * Spawns one wave of path-following enemies per visit. On the first update it picks a random entry
 * of listPaths, instantiates that entry's spline at the boss's position and registers both with
 * GameController. It then releases one pooled enemy each time more than dataPath.offset seconds
 * pass, and when the count reaches zero it resets and returns to Move unless the boss is dead.
 */
using Common.FSM;
using SkyForce;
using UnityEngine;


public class MiniBossSpawnEnemyAction : FSMAction
{
    private MiniBossC1Controller miniBossC1Controller;

    private int numEnemy;
    private int idEnemySpawn;
    private float tmpTimeSpawnEnemyPath;
    private int idPath;
    private InfoWave dataPath;
    private Spline path;
    /// <summary>
    /// Cleared only when a wave finishes, so leaving mid-wave and coming back resumes the same path
    /// and enemy index.
    /// </summary>
    private bool isInitData;

    private bool isSpawningEnemy;

    public MiniBossSpawnEnemyAction(FSMState owner) : base(owner)
    {

    }

    public void Init(MiniBossC1Controller _miniBossC1Controller)
    {
        miniBossC1Controller = _miniBossC1Controller;
    }
    public override void OnEnter()
    {
        base.OnEnter();
        isSpawningEnemy = true;
        miniBossC1Controller.animatorController.SetBool(Helper.SpawnEnemy, true);
        // Starting below zero adds a 0.4 second lead. With an offset of 0.3, the first enemy
        // appears about 0.7 seconds after entry and then one every 0.3 seconds.
        tmpTimeSpawnEnemyPath = -0.4f;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        SpawnEnemy();
    }

    public override void OnExit()
    {
        base.OnExit();
        miniBossC1Controller.animatorController.SetBool(Helper.SpawnEnemy, false);
    }

    private void SpawnEnemy()
    {
        // While the boss is dead, nothing spawns and the state is left as it is.
        if (isSpawningEnemy == false || miniBossC1Controller.isDie == true)
        {
            return;
        }

        if (isInitData == false)
        {
            isInitData = true;
            idPath = Random.Range(0, miniBossC1Controller.listPaths.Count);
            dataPath = miniBossC1Controller.listPaths[idPath];
            GameController.Instance.AddPathSqawnEnemy(dataPath);
            numEnemy = dataPath.listEnemy.Count;
            idEnemySpawn = 0;
            path = miniBossC1Controller.InstantiatePath(dataPath).GetComponent<Spline>();
            path.transform.position = miniBossC1Controller.transform.position;
            GameController.Instance.mapController.AddPathMiniboss(path);
        }

        tmpTimeSpawnEnemyPath += Time.deltaTime;

        // A path whose listEnemy is empty ends the wave on the same frame it was chosen.
        if (numEnemy == 0)
        {
            isInitData = false;
            isSpawningEnemy = false;
            if (miniBossC1Controller.isDie == false)
            {
                miniBossC1Controller.fsmController.ChangeState(MiniBossC1State.Move);
            }
        }
        else if (tmpTimeSpawnEnemyPath > dataPath.offset)
        {
            tmpTimeSpawnEnemyPath = 0f;
            // Each enemy starts at the spline's first node and follows it once.
            EnemyMoveFollowPath enemyController = GameController.Instance.poolController.SpawnEnemy(dataPath.listEnemy[idEnemySpawn], path.splineNodes[0].Position).GetComponent<EnemyMoveFollowPath>();
            enemyController.InitInfor(dataPath);
            enemyController.InitPath(path, UnityEngine.WrapMode.Once);
            GameController.Instance.listEnemy.Add(enemyController);
            numEnemy--;
            idEnemySpawn++;
        }
    }


}
