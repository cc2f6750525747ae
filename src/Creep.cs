/*
 * Enemy that takes its stats from the shared enemy data table when initialised. It moves into
 * formation only through DOTween jump or straight-line tweens, because its per-frame Move does
 * nothing. SetLeader and posSpawn must be set before the creep dies. Die reports to the leader,
 * returns the creep to posSpawn, kills the running tween, then runs the base death handling.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class Creep : EnemyController
{
    public bool wasSetInfo;
    [HideInInspector]
    public Transform posSpawn;
    protected EnemyLeaderSquard bossLeader;
    DG.Tweening.Tween tween;

    public bool isLeaderDestroy;

    [SerializeField]
    bool gettHpFromLeader;

    #region Move Squard Config
    [Header("========= Move Squard Config ===========")]
    public float jumPowerMoveCurve = 2;
    /// <summary>
    /// tốc độ move đến vị trí đội hình
    /// </summary>
    public float speedMoveToSquard = 3;
    #endregion

    /// <summary>
    /// Resets the death flag and HP bar, then copies stats from the data entry indexed by
    /// typeEnemy. When gettHpFromLeader is set, hp and hpMax keep whatever values they already
    /// hold.
    /// </summary>
    public override void InitInfor(InfoWave infoWave)
    {
        isDie = false;
        this.infoWave = infoWave;

        scaleHp = Vector3.one;
        if (progressHp != null && g_Hp != null)
        {
            progressHp.localScale = scaleHp;
            if (g_Hp.activeSelf)
            {
                g_Hp.SetActive(false);
            }
        }

        var data = Singleton<GameManager>.Instance.listDataEnemys.enemyData[(byte)typeEnemy];

        if (!gettHpFromLeader)
        {
            hp = data.hp;
            hpMax = hp;
        }
        // Attack scales with the player ship's max HP, so data.atk 10 against maxHp 500 deals 50.
        atk = data.atk * Singleton<GameController>.Instance.shipController.maxHp / 100f;
        moveSpeed = data.moveSpeed;
        timeShoot = data.timeShoot;
        bulletSpeed = data.bulletSpeed;
        score = data.score;
        coin = data.coin;

        isDropItem = false;
        indexItemDrop = 0;

        if (infoWave != null)
        {
            shootPercent = infoWave.shootPercent;
        }

        if (col != null)
        {
            col.enabled = true;
            // The four damage-per-second slots are rebuilt only when a collider exists.
            listOjbDPS = new object[4];
            isDamagePerSecond = new bool[4];
        }
        isSpawnByEnemy = true;
    }

    /// <summary>
    /// Left empty so that position changes come only from the formation tweens.
    /// </summary>
    protected override void Move(Vector3 dir)
    {

    }

    public virtual void MoveToSquardCurve(Vector3 desMove, float timeMove, UnityEngine.Events.UnityAction actionMoveDone = null)
    {
        // The tween is stored so that Die can kill it.
        tween = transform.DOJump(desMove, jumPowerMoveCurve, 0, timeMove, false).OnComplete(()=>
        { 
            if(actionMoveDone != null)
            {
                actionMoveDone();
            }
        });
    }

    public virtual void MoveToSquardLine(Vector3 desMove, float timeMove, UnityEngine.Events.UnityAction actionMoveDone = null)
    {
        tween = transform.DOMove(desMove, timeMove, false).OnComplete(() =>
        {
            if (actionMoveDone != null)
            {
                actionMoveDone();
            }
        });
    }


    public void SetLeader(EnemyLeaderSquard bossLeader)
    {
        this.bossLeader = bossLeader;
        isLeaderDestroy = false;
    }

    protected override void Die()
    {
        // Needs both bossLeader and posSpawn to be assigned.
        bossLeader.CreepDie();
        transform.position = posSpawn.transform.position;
        tween.Kill();
        base.Die();
    }
}
