/*
 * Exit phase of the C1 mini boss. It moves at a constant 3 units per second toward the fixed point
 * (6, 3, 0). Within 0.2 units it is removed from the game's enemy list and marked dead, and its
 * score and coin are awarded.
 */
using Common.FSM;
using UnityEngine;

public class MoveFinishAction : FSMAction
{
	private Vector3 destination = new Vector3(6,3,0);
	private float speed = 3;
	private EnemyC1Controller enemyC1Controller;
	bool isMoveFinish;

	public MoveFinishAction(FSMState owner)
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
		isMoveFinish = false;
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		// After arrival this flag keeps the rewards from being granted again while the state stays
		// active.
		if(isMoveFinish)
		{
			return;
		}
        enemyC1Controller.transform.position = Vector3.MoveTowards(enemyC1Controller.transform.position, destination, speed * Time.deltaTime);
        if (Vector3.Distance(enemyC1Controller.transform.position, destination) < 0.2f)
		{
			isMoveFinish = true;
			// xoa khoi list
			Singleton<GameController>.Instance.RemoveEnemy(enemyC1Controller, true);
            enemyC1Controller.isDie = true;
            Singleton<GameController>.Instance.uiController.topUIPanel.ShowScore(enemyC1Controller.score);
            Singleton<GameController>.Instance.AddCoin(enemyC1Controller.coin);
            // Only bosses that were not spawned by another enemy count toward the kill tally and
            // the kill-all mission display.
            if(!enemyC1Controller.isSpawnByEnemy)
            {
                Singleton<GameController>.Instance.data.numEnemyDie++;
                Singleton<GameController>.Instance.uiController.uiMissionIngame.ShowMission(TypeUIMission.Kill_All_Enemy,
                    Singleton<GameController>.Instance.data.numEnemyDie);
            }
		}
	}
}
