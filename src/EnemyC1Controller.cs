/*
 * A mini-boss run by an FsmMiniBossController that starts at Move1 and is updated every frame
 * after the base update. Init records a start time plus a 2 s move time and a 25 s lifetime. HP
 * ignores all hits.
 */
using System.Collections.Generic;
using UnityEngine;
using SkyForce;

public class EnemyC1Controller : EnemyController
{
    public FsmMiniBossController fsmController { get; set; }
    public List<InfoWave> listPaths;

    public float startTime
    {
        get;set;
    }

    public float maxTimeMove
    {
        get;set;
    }

    public float maxTimeLive
    {
        get;set;
    }

	public Animator animatorController;

    private void Awake()
    {
        fsmController = new FsmMiniBossController();
        fsmController.InitFSM(this);
    }

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        fsmController.GameFSM.Start((int)MiniBossC1State.Move1);
        Init();
    }

    private void Init()
    {
        // Time.time is taken at setup; the time limits are measured from this point.
        startTime = Time.time;
        maxTimeMove = 2f;
        maxTimeLive = 25f;
    }

    /// <summary>
    /// An empty body means hits never lower this enemy's hp.
    /// </summary>
    public override void HP(float atk, bool _isDamagePerSecond = false, object obj = null)
    {
    }

    public override void UpdateEnemy(Vector3 dir)
    {
        base.UpdateEnemy(dir);
        fsmController.GameFSM.Update();
    }

    public InfoWave InstantiatePath(InfoWave path)
    {
        return Instantiate(path);
    }
}
