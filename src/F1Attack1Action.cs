/*
 * Two-shot attack for the F1 enemy. On entry, the first two waves aim at the player ship and the
 * first one fires. After 0.2 seconds of updates the second wave fires and the state returns to
 * Move.
 */
using Common.FSM;
using SkyForce;
using UnityEngine;

public class F1Attack1Action : FSMAction
{
    EnemyF1AI enemyF1AI;
    public float tmpTime;
	
	WaveBulletEnemyF1AI2 bullet1;
	WaveBulletEnemyF1AI2 bullet2;

	

    public float timeChangeState = 1;
	private float timeDelayShoot = 0.2f;

    public F1Attack1Action(FSMState owner) : base(owner)
    {
    }
    public void Init(EnemyF1AI _enemyF1AI)
    {
        this.enemyF1AI = _enemyF1AI;
		
		// Waves 0 and 1 must be WaveBulletEnemyF1AI2, or these casts throw InvalidCastException
		// when Init runs.
		bullet1 = (WaveBulletEnemyF1AI2)enemyF1AI.bulletController.listWave[0];
		bullet2 = (WaveBulletEnemyF1AI2) enemyF1AI.bulletController.listWave[1];
    }

    public override void OnEnter()
    {
        base.OnEnter();
        bullet1.m_targetTransform = GameController.Instance.shipController.transform;
        bullet2.m_targetTransform = GameController.Instance.shipController.transform;
        tmpTime = 0;
        bullet1.Shot();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        Shoot();
    }

    void Shoot()
    {
        tmpTime += UnityEngine.Time.deltaTime;
        if (tmpTime >= timeDelayShoot)
        {
			bullet2.Shot();
            enemyF1AI.fsmController.ChangeState(FSMEnemyF1State.Move);
            tmpTime = 0;
        }
    }
}
