/*
 * A mini boss made of two EnemyHelicopter parts driven by FSMMiniBossHelicopter. InitInfor builds
 * the state machine, gives both helicopters the boss's stats and starts state 0. Each UpdateEnemy
 * then steps the machine, runs the rocket timer and applies damage over time to both helicopters.
 * Move does nothing, and the boss dies once CheckDie has been called once per helicopter.
 */
using UnityEngine;
using DG.Tweening;
public class MiniBossHelicopter : EnemyMoveStraight
{
    public FSMMiniBossHelicopter fsmController { get; set; }

    public Transform[] listPos;
    public EnemyHelicopter enemy1;
    public EnemyHelicopter enemy2;

    public bool isStart;

    public int indexTarget1, indexTarget2;

    private float tmpTimeShotRocket;

    private float timeShotRocket = 3;

    private int countEnemyPart = 2;
    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        this.isStart = false;
        this.fsmController = new FSMMiniBossHelicopter();
        this.fsmController.InitFSM(this);
        this.enemy1.InitData(this);
        this.enemy2.InitData(this);
        this.fsmController.GameFSM.Start(0);
        tmpTimeShotRocket = 0;
    }

    /// <summary>
    /// Score and mission progress are counted once for the whole boss; the kill counter is skipped
    /// when another enemy spawned the boss.
    /// </summary>
    protected override void Die()
    {
        isDie = true;
        EventManager.Instance.Raise(new EventShakingCamera());
        GameController.Instance.uiController.topUIPanel.ShowScore(score);
        if (!isSpawnByEnemy)
        {
            GameController.Instance.data.numEnemyDie++;
            GameController.Instance.uiController.uiMissionIngame.ShowMission(TypeUIMission.Kill_All_Enemy, GameController.Instance.data.numEnemyDie);
        }
        GameController.Instance.RemoveEnemy(this, true);
    }

    public void CheckDie()
    {
        countEnemyPart--;
        if (countEnemyPart <= 0)
        {
            Die();
        }
    }

    public override void UpdateEnemy(Vector3 dir)
    {
        base.UpdateEnemy(dir);
        this.fsmController.GameFSM.Update();
        // Once isStart is set, each living helicopter rolls infoWave.shootPercent for rockets
        // every 3 s. Until then the timer is not reset, so the first volley comes on the first
        // frame after isStart is set.
        tmpTimeShotRocket += Time.deltaTime;
        if (tmpTimeShotRocket > timeShotRocket && isStart)
        {
            if (!enemy1.isDie) enemy1.GunRocket(infoWave.shootPercent);
            if (!enemy2.isDie) enemy2.GunRocket(infoWave.shootPercent);
            tmpTimeShotRocket = 0;
        }
        enemy1.DamagePerSecond();
        enemy2.DamagePerSecond();
    }

    /// <summary>
    /// Picks the next pair of indices from the current pair. For index1 0 and index2 1, index3_ is
    /// 2 and index4_ is 3. The coin flips then give (2,3) half the time, (1,2) a quarter of the
    /// time, and (3,2) or (3,0) an eighth each. Results stay within 0 to 3 when the inputs do.
    /// </summary>
    public void GetIndexTarget(int index1, int index2)
    {
        int index3_ = 0, index4_ = 0;
        if (index1 % 2 == 0)
        {
            index3_ = index1 == 0 ? 2 : 0;
            index4_ = index2 == 1 ? 3 : 1;
        }
        else
        {
            index3_ = index1 == 1 ? 3 : 1;
            index4_ = index2 == 0 ? 2 : 0;
        }
        if (Random.Range(0, 2) == 0)
        {
            if (Random.Range(0, 2) == 0)
            {
                indexTarget1 = index4_;
                if (Random.Range(0, 2) == 0)
                {
                    indexTarget2 = index3_;
                }
                else
                {
                    indexTarget2 = index1;
                }
            }
            else
            {
                indexTarget1 = index2;
                indexTarget2 = index3_;
            }
        }
        else
        {
            indexTarget1 = index3_;
            indexTarget2 = index4_;
        }
    }

    protected override void Move(Vector3 dir)
    {
    }
}
