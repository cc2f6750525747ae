/*
 * Entry move of the C1 mini boss. Each frame it eases toward the fixed point (0, 2, 0) with
 * SmoothDamp, using the controller's moveSpeed as the smoothing time. Once within 0.3 units it
 * switches to SpawnEnemy.
 */
using Common.FSM;
using SkyForce;
using UnityEngine;

public class StartMoveAction : FSMAction
{
	private EnemyC1Controller enemyC1Controller;
	private Vector3 destination;
	private Vector3 velocity;
	private bool isMoveFinish;

	public StartMoveAction(Common.FSM.FSMState owner)
		: base(owner)
	{
	}

	public void Init(EnemyC1Controller _enemyC1Controller)
	{
		enemyC1Controller = _enemyC1Controller;
		destination = new Vector3(0, 2, 0);
	}

	public override void OnEnter()
	{
		base.OnEnter();
		Setup();
	}

	void Setup()
	{
		isMoveFinish = false;
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		// The flag keeps the finished state from moving again or asking for the change a second
		// time.
		if(isMoveFinish)
		{
			return;
		}
		enemyC1Controller.transform.position = Vector3.SmoothDamp(enemyC1Controller.transform.position, destination, ref velocity, enemyC1Controller.moveSpeed);
		if(Vector3.Distance(enemyC1Controller.transform.position, destination) < 0.3f)
		{
			isMoveFinish = true;
			enemyC1Controller.fsmController.ChangeState(MiniBossState.SpawnEnemy);
		}
	}
}
