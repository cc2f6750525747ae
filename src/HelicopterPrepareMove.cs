/*
 * Runs the helicopter pair's opening phase. On entry it calls Prepare on both helicopters, waits
 * more than 5 seconds, raises a camera shake event and starts the FSM at state 1, the move state.
 */
using UnityEngine;
using Common.FSM;

using SkyForce;

public class HelicopterPrepareMove : FSMAction
{
    #region MEMBER METHOD
    public HelicopterPrepareMove(Common.FSM.FSMState owner) : base(owner)
    {
    }

    public void Init(MiniBossHelicopter _miniBossHelicopter)
    {
        this.miniBossHelicopter = _miniBossHelicopter;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // anim
        this.miniBossHelicopter.enemy1.Prepare();
        // Unlike the other phases, it does not check isDie before it calls Prepare.
        this.miniBossHelicopter.enemy2.Prepare();
        this.tmpTimePrepare = 0f;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        this.tmpTimePrepare += Time.deltaTime;
        if (this.tmpTimePrepare > this.timePrepare)
        {
            tmpTimePrepare = 0f;
            EventManager.Instance.Raise(new EventShakingCamera());
            // State id 1 is the move state registered in FSMMiniBossHelicopter.
            miniBossHelicopter.fsmController.GameFSM.Start(1);
        }
    }

    #endregion

    #region PRIVATE

    private MiniBossHelicopter miniBossHelicopter;
    private float timePrepare = 5f;
    private float tmpTimePrepare;

    #endregion
}
