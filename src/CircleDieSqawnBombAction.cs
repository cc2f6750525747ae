/*
 * Runs the CircleDie miniboss's bomb drop. On entry it plays one of its spawn animations at random
 * and takes a bomb enemy from the shared pool at the miniboss's position. It registers the bomb
 * with GameController and switches back to Idle after the 1.5 second wait that Init caches.
 */
using UnityEngine;
using Common.FSM;
using SkyForce;
using System.Collections;

public class CircleDieSqawnBombAction : FSMAction
{
    #region MEMBER METHOD
    public CircleDieSqawnBombAction(Common.FSM.FSMState owner) : base(owner)
    {
    }
    public void Init(MinibossCircleDie enemy)
    {
        this.enemyController = enemy;
        this.waitChange = new WaitForSeconds(1.5f);
    }
    public override void OnEnter()
    {
        base.OnEnter();
        // The integer Random.Range excludes its upper bound, so the trigger index stays in range;
        // listAniSpawn must not be empty.
        this.aniSpawn = Random.Range(0, this.enemyController.listAniSpawn.Count);
        this.enemyController.animator.SetTrigger(this.enemyController.listAniSpawn[this.aniSpawn]);
        enemyController.StartCoroutine(this.ChangState());
        this.SpawnBombAI();
    }
    private void SpawnBombAI()
    {
        // The "as" cast gives null unless the pooled object is an EnemyBombAI, and the lines after
        // it need a non-null bomb.
        EnemyBombAI enemyBomb = Singleton<GameController>.Instance.poolController.SpawnEnemy(TypeEnemy.O1, this.enemyController.transform.position) as EnemyBombAI;
        enemyBomb.gameObject.SetActive(true);
        enemyBomb.InitInfor(this.enemyController.infoWaveMiniboss);
        // Marks the bomb as coming from an enemy rather than from a wave, and adding it to
        // listEnemy puts it in the game's list of live enemies.
        enemyBomb.isSpawnByEnemy = true;
        Singleton<GameController>.Instance.listEnemy.Add(enemyBomb);
    }
    private IEnumerator ChangState()
    {
        yield return waitChange;
        enemyController.fsmController.ChangeState(MinibossCircleDieState.Idle);
    }
    #endregion

    #region PRIVATE
    private MinibossCircleDie enemyController;
    private int aniSpawn;
    private WaitForSeconds waitChange;
    #endregion
}
