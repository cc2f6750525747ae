/*
 * Single-volley attack for the F1 enemy. It fires wave 2 once on entry, then returns to Move after
 * more than one second of updates.
 */
using Common.FSM;
using SkyForce;
using UnityEngine;

public class F1Attack2Action : FSMAction
{
    EnemyF1AI enemyF1AI;
	
	float tmpTime;
	int indexBullet = 2;
	float timeShot = 1f;

    public F1Attack2Action(FSMState owner) : base(owner)
    {
    }
    public void Init(EnemyF1AI _enemyF1AI)
    {
        this.enemyF1AI = _enemyF1AI;
    }

    public override void OnEnter()
	{
		base.OnEnter();
		tmpTime = 0f;
		Shoot();
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		tmpTime += Time.deltaTime;
		// The check is a strict greater-than, so the switch happens on the first frame past
		// timeShot.
		if (tmpTime > timeShot)
		{
			tmpTime = 0;
			enemyF1AI.fsmController.ChangeState(FSMEnemyF1State.Move);
		}
	}

    void Shoot()
    {
        enemyF1AI.bulletController.listWave[indexBullet].Shot();
    }

 
}
