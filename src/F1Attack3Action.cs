/*
 * Single-volley attack that fires wave 3 once on entry, holds for more than timeShot, which is two
 * seconds, and then switches back to Move.
 */
using Common.FSM;
using SkyForce;
using UnityEngine;

public class F1Attack3Action : FSMAction
{
    private EnemyF1AI enemyF1AI;

    float tmpTime;
    /// <summary>
    /// Index into bulletController.listWave, so the list needs at least four entries.
    /// </summary>
    int indexBullet = 3;
    float timeShot = 2f;

    public F1Attack3Action(FSMState owner) : base(owner)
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
