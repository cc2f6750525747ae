/*
 * Wandering phase of the C1 mini boss between spawns. Each entry picks a random destination inside
 * bounds inset from the screen edges. Every frame the boss eases toward it with SmoothDamp, using
 * the controller's moveSpeed as the smoothing time. Once maxTimeMove seconds pass, control goes
 * back to SpawnEnemy.
 */
using System;
using Common.FSM;
using SkyForce;
using UnityEngine;

public class MoveAction : FSMAction
{
	private EnemyC1Controller enemyC1Controller;
	private float posX;
	private float posY;
	private float posXmin;
	private float posXMax;
	private float posYmax;
	private float posYmin;
	private Vector3 destination;
	private Vector3 velocity;
	float time;
	bool isTransitionSpawnEnemy;

	public MoveAction(FSMState owner)
		: base(owner)
	{
	}

	public void Init(EnemyC1Controller _enemyC1Controller)
	{
		enemyC1Controller = _enemyC1Controller;
		Setup();
	}


	public override void OnEnter()
	{
		base.OnEnter();
		isTransitionSpawnEnemy = false;
		destination = MathNewPosition();
		time = 0;
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		if (isTransitionSpawnEnemy)
		{
			isTransitionSpawnEnemy = false;
			enemyC1Controller.fsmController.ChangeState(MiniBossState.SpawnEnemy);
			return;
		}
		// When the timer fires, the flag is set, this frame still moves, and the state change
		// happens at the top of the next update.
		CheckContinueMove();
		Move();
	}

	void Move()
	{
		enemyC1Controller.transform.position = Vector3.SmoothDamp(enemyC1Controller.transform.position, destination, ref velocity, enemyC1Controller.moveSpeed);
	}

	void CheckContinueMove()
	{
		time += UnityEngine.Time.deltaTime;
		if (time >= enemyC1Controller.maxTimeMove)
		{
			time = 0;
			isTransitionSpawnEnemy = true;
		}
	}


	void Setup()
	{
		posXmin = GameManager.Instance.tranSideLeft.position.x + 1.5f;
		posXMax = GameManager.Instance.tranSideRight.position.x - 1.5f;
		// posYmin is 1.5 below the top and posYmax is 4 below it, so the chosen y falls between
		// those two depths.
		posYmin = GameManager.Instance.tranSideTop.position.y - 1.5f;
		posYmax = GameManager.Instance.tranSideTop.position.y - 4f;
	}

	Vector3 MathNewPosition()
	{
		Vector3 ret = Vector3.zero;
		posX = UnityEngine.Random.Range(posXmin, posXMax);
		// Rerolls until the new x is at least 1 unit from the current x, which ensures visible
		// sideways travel.
		while (Mathf.Abs(posX - enemyC1Controller.transform.position.x) < 1f)
		{
			posX = UnityEngine.Random.Range(posXmin, posXMax);
		}
		posY = UnityEngine.Random.Range(posYmin, posYmax);
		ret.x = posX;
		ret.y = posY;
		return ret;
	}
}
