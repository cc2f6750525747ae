/*
 * A boss-type enemy that owns a group of pool-spawned creeps and arranges them into formations
 * through SquadController. SetUpSquard spawns numCreepTotal creeps in one batch, links each one to
 * this leader, can scale their HP from the leader's hpMax, and leaves them inactive.
 * SpawnCreepToSquard then passes the creeps to SquadController in Spawn mode for the first
 * formation, and ChangeSquard does the same later in ChangeSquad mode. GetCreep and GetCreepActive
 * read the shared creeps list, while CreepDie and RemoveCreep keep the live and total counts. When
 * the leader dies, every creep is flagged isLeaderDestroy before the base death runs.
 */
using DarkTonic.MasterAudio;
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnemyLeaderSquard : BossAttackSequen
{
    [Header("====== Squard Config ======")]
    public int numCreepTotal;
    /// <summary>
    /// The creeps this leader owns. SetUpSquard fills the list, and it is never shrunk, so detached
    /// creeps stay in it with isLeaderDestroy set.
    /// </summary>
    protected List<Creep> creeps = new List<Creep>();

    public bool isCreepAttacking { get; set; }

    /// <summary>
    /// Becomes true 2 seconds after SpawnCreepToSquard, through a delayed action rather than a
    /// coroutine.
    /// </summary>
    protected bool CreepWasSquard = false;
    protected Vector3 posStartSquard;
    protected float spaceEachElement_X;
    protected float spaceEachElement_Y;
    protected SquadController.TypeSquad currentTypeSquad;
    [SerializeField] protected float ratioHpCreep;
    [SerializeField] protected float timeChangeTypeSquad = 5f; 
    protected bool isChangingSquad;
    [SerializeField] protected List<SquadController.TypeSquad> typeSquadHas;
    public int numCreepLife { get; set; }
    protected virtual void SetUpSquard<T>(SkyForce.TypeEnemy typeCreep) where T : Creep
    {
        // The batch is only built when the list is empty, so a second call reuses the existing
        // creeps instead of spawning more.
        if (creeps == null || creeps.Count <= 0)
        {
            creeps = new List<Creep>();
            for (int i = 0; i < numCreepTotal; i++)
            {
                T creep = Singleton<GameController>.Instance.poolController.SpawnEnemy(typeCreep, transform.position).GetComponent<T>();
                creep.InitInfor(infoWave);
                creep.SetLeader(this);
                // A ratio of 0 or below keeps the HP the creep got from InitInfor. For example, a
                // leader hpMax of 1000 and a ratio of 0.2 gives each creep 200 hp and 200 hpMax.
                if(ratioHpCreep > 0)
                {
                    creep.hp = hpMax * ratioHpCreep;
                    creep.hpMax = creep.hp;
                }

                SetPosSpawn(creep, transform);
                creeps.Add(creep);
                // Creeps start hidden, and GetCreep later hands out only inactive ones.
                creep.gameObject.SetActive(false);
            }
            // Runs once, after the whole batch exists. It is empty here so that subclasses can
            // override it.
            InitPositionSpawnCreep();
        }
    }

    protected virtual void InitPositionSpawnCreep()
    {
    }

    protected void SetPosSpawn(Creep creep, Transform posSpawn)
    {
        creep.posSpawn = posSpawn;
    }

    /// <summary>
    /// objectParam is read by position and unboxed, so each slot must hold exactly the listed type
    /// or the cast throws: Rectangle [int, int, Vector3, Vector2], Trapezoid [Vector3, int, int,
    /// Vector2], EquilateralTriangle [Vector3, int, Vector2], Circle [Vector3, int, float], Rhombus
    /// [Vector3, int, float]. Other formation types place nothing.
    /// </summary>
    protected virtual void SpawnCreepToSquard(SquadController.TypeSquad typeSquard, SquadController.TypeMove typeMoveSquard, params object[] objectParam)
    {
        switch (typeSquard)
        {
            case SquadController.TypeSquad.Rectangle:
                SquadController.CreateRectangleSquad<Creep>(SquadController.TypeCreateSquad.Spawn, (int)objectParam[0], (int)objectParam[1], (Vector3)objectParam[2], this, (Vector2)objectParam[3], typeMoveSquard);
                break;
            case SquadController.TypeSquad.Trapezoid:
                SquadController.CreateTrapezoidSquad<Creep>(SquadController.TypeCreateSquad.Spawn, (Vector3)objectParam[0], (int)objectParam[1], (int)objectParam[2], this, (Vector2)objectParam[3], typeMoveSquard);
                break;
            case SquadController.TypeSquad.EquilateralTriangle:
                SquadController.CreateEquilateralTriangleSquad<Creep>(SquadController.TypeCreateSquad.Spawn, (int)objectParam[1], (Vector3)objectParam[0], this, (Vector2)objectParam[2], typeMoveSquard);
                break;
            case SquadController.TypeSquad.Circle:
                SquadController.CreateCircleSquad<Creep>(SquadController.TypeCreateSquad.Spawn, (int)objectParam[1], (float)objectParam[2], (Vector3)objectParam[0], this, typeMoveSquard);
                break;
            case SquadController.TypeSquad.Rhombus:
                SquadController.CreateRhombusSquad<Creep>(SquadController.TypeCreateSquad.Spawn, (int)objectParam[1], (Vector3)objectParam[0], (float)objectParam[2], this, typeMoveSquard);
                break;
        }
        currentTypeSquad = typeSquard;
        // Resets the live count to the current total, which RemoveCreep may already have lowered.
        numCreepLife = numCreepTotal;
        Helper.StartActionNotUseCorutines(() => { CreepWasSquard = true; }, 2f);
    }

    /// <summary>
    /// Uses the same objectParam layout as SpawnCreepToSquard, but leaves numCreepLife and
    /// CreepWasSquard untouched.
    /// </summary>
    protected virtual void ChangeSquard(SquadController.TypeSquad typeSquard, SquadController.TypeMove typeMoveSquard, params object[] objectParam)
    {
        switch (typeSquard)
        {
            case SquadController.TypeSquad.Rectangle:
                SquadController.CreateRectangleSquad<Creep>(SquadController.TypeCreateSquad.ChangeSquad, (int)objectParam[0], (int)objectParam[1], (Vector3)objectParam[2], this, (Vector2)objectParam[3], typeMoveSquard);
                break;
            case SquadController.TypeSquad.Trapezoid:
                SquadController.CreateTrapezoidSquad<Creep>(SquadController.TypeCreateSquad.ChangeSquad, (Vector3)objectParam[0], (int)objectParam[1], (int)objectParam[2], this, (Vector2)objectParam[3], typeMoveSquard);
                break;
            case SquadController.TypeSquad.EquilateralTriangle:
                SquadController.CreateEquilateralTriangleSquad<Creep>(SquadController.TypeCreateSquad.ChangeSquad, (int)objectParam[1], (Vector3)objectParam[0], this, (Vector2)objectParam[2], typeMoveSquard);
                break;
            case SquadController.TypeSquad.Circle:
                SquadController.CreateCircleSquad<Creep>(SquadController.TypeCreateSquad.ChangeSquad, (int)objectParam[1], (float)objectParam[2], (Vector3)objectParam[0], this, typeMoveSquard);
                break;
            case SquadController.TypeSquad.Rhombus:
                SquadController.CreateRhombusSquad<Creep>(SquadController.TypeCreateSquad.ChangeSquad, (int)objectParam[1], (Vector3)objectParam[0], (float)objectParam[2], this, typeMoveSquard);
                break;
        }
        currentTypeSquad = typeSquard;
    }

    /// <summary>
    /// Returns the first creep that is both inactive and not flagged isLeaderDestroy, or null when
    /// there is none. The as cast also yields null when that creep is not a T.
    /// </summary>
    public T GetCreep<T>() where T : Creep
    {
        T creepBoss = null;

        for (int i = 0; i < creeps.Count; i++)
        {
            if (!creeps[i].isLeaderDestroy)
            {
                var creep = creeps[i].gameObject;
                if (!creep.activeSelf)
                {
                    creepBoss = creeps[i] as T;
                    break;
                }
            }
        }
        return creepBoss;
    }

    /// <summary>
    /// Collects every active creep, including flagged ones. A creep that is not a T is added as a
    /// null entry.
    /// </summary>
    public List<T> GetCreepActive<T>() where T : Creep
    {
        List<T> list = new List<T>();
        for (int i = 0; i < creeps.Count; i++)
        {
            var creep = creeps[i].gameObject;
            if(creep.activeSelf)
            {
                list.Add(creeps[i] as T);
            }
        }
        return list;
    }

    /// <summary>
    /// Only lowers the live count and has no lower bound.
    /// </summary>
    public void CreepDie()
    {
        numCreepLife--;
    }

    /// <summary>
    /// The creep stays in the list, but the flag makes GetCreep skip it. The lower total is copied
    /// into numCreepLife by the next SpawnCreepToSquard.
    /// </summary>
    public void RemoveCreep<T>(T creep) where T : Creep
    {
        creep.isLeaderDestroy = true;
        numCreepTotal--;
    }

    protected override void Die()
    {
        // Creeps are flagged before base.Die runs, so anything that reacts to the leader's death
        // already sees them detached.
        for (int i = 0; i < creeps.Count; i++)
        {
            creeps[i].isLeaderDestroy = true;
        }
        base.Die();
    }
}
