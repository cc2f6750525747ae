/*
 * Spawning phase of the C1 mini boss. On entry it raises the animator's spawn flag, and leaving
 * the state lowers it again. The first update picks a random path from the boss's list, copies the
 * wave's HP bonus and path speed into it, registers it and instantiates it at the boss. After
 * that, one enemy from the path's list spawns every offset seconds. When the list runs out, the
 * boss goes to MoveFinish if it has outlived maxTimeLive and back to Move otherwise.
 */
using System;
using Common.FSM;
using SkyForce;
using UnityEngine;

public class SpawnAction : FSMAction
{
	int numEnemy;
	int idEnemySpawn;
	float tmpTimeSpawnEnemyPath;
	int idPath;
	InfoWave dataPath;
	Spline path;

	private EnemyC1Controller enemyC1Controller;
	private bool isInitData;
	private bool isSpawningEnemy;

	public SpawnAction(FSMState owner)
		: base(owner)
	{

	}

	public void Init(EnemyC1Controller _enemyC1Controller)
	{
		enemyC1Controller = _enemyC1Controller;
	}

	public override void OnEnter()
	{
		base.OnEnter();
		isSpawningEnemy = true;
		enemyC1Controller.animatorController.SetBool(Helper.SpawnEnemy, true);
		// Starting at -0.4 delays the first spawn: with an offset of 0.5, the first enemy appears
		// about 0.9 seconds after entry.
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
		enemyC1Controller.animatorController.SetBool(Helper.SpawnEnemy, false);
	}


	private void SpawnEnemy()
	{
		if (!isSpawningEnemy)
		{
			return;
		}


		// isInitData is cleared once the list runs out, so every visit to this state picks a fresh
		// path.
		if (!isInitData)
		{
			isInitData = true;
			idPath = UnityEngine.Random.Range(0, enemyC1Controller.listPaths.Count);
			dataPath = enemyC1Controller.listPaths[idPath];
			dataPath.HPBonus = enemyC1Controller.infoWave.HPBonus;
			dataPath.pathSpeed = enemyC1Controller.infoWave.pathSpeed;
			Singleton<GameController>.Instance.AddPathSqawnEnemy(dataPath);
			numEnemy = dataPath.listEnemy.Count;
			idEnemySpawn = 0;
			path = enemyC1Controller
				.InstantiatePath(dataPath).GetComponent<Spline>();
			path.transform.position = enemyC1Controller.transform.position;
			Singleton<GameController>.Instance.mapController.AddPathMiniboss(path);
		}

		tmpTimeSpawnEnemyPath += UnityEngine.Time.deltaTime;

		// A path with no enemies ends the phase on the first update.
		if (numEnemy == 0)
		{
			isInitData = false;
			isSpawningEnemy = false;
			if (UnityEngine.Time.time - enemyC1Controller.startTime >= enemyC1Controller.maxTimeLive)
			{
				enemyC1Controller.fsmController.ChangeState(MiniBossState.MoveFinish);
			}
			else
			{
				enemyC1Controller.fsmController.ChangeState(MiniBossState.Move);
			}

		}
		else if (tmpTimeSpawnEnemyPath > dataPath.offset)
		{
			tmpTimeSpawnEnemyPath = 0;
			EnemyMoveFollowPath path =
				Singleton<GameController>.Instance.poolController
					.SpawnEnemy(dataPath.listEnemy[idEnemySpawn], this.path.splineNodes[0].Position)
					.GetComponent<EnemyMoveFollowPath>();
			path.InitInfor(dataPath);
			path.InitPath(this.path, WrapMode.Once);
			path.isSpawnByEnemy = true;
			Singleton<GameController>.Instance.listEnemy.Add(path);
			// The counter and the index move together, so numEnemy reaches zero exactly when every
			// list entry has spawned.
			numEnemy--;
			idEnemySpawn++;
		}
	}
}
