/*
 * Runs the repositioning phase for the helicopter pair. On entry it asks the miniboss for two new
 * slot indices from listPos and picks a point up to 0.9 units from each slot on both axes. It also
 * draws a phase length between 1.2 and 2 seconds. Each frame, every living helicopter eases toward
 * its point and turns back upright. When the time runs out, the miniboss is flagged as started and
 * the FSM jumps to state 2, the attack state.
 */
using UnityEngine;
using Common.FSM;

using SkyForce;

public class HelicopterMoveAction : FSMAction
{
    #region MEMBER METHOD
    public HelicopterMoveAction(Common.FSM.FSMState owner) : base(owner)
    {
    }

    public void Init(MiniBossHelicopter _miniBossHelicopter)
    {
        this.miniBossHelicopter = _miniBossHelicopter;
        // These are the starting slots. Each later entry passes the previous pair to
        // GetIndexTarget and reads the new pair from indexTarget1 and indexTarget2.
        this.index1 = 0;
        this.index2 = 1;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // This random value overrides the field default of 3 on every entry.
        this.timeMove = Random.Range(1.2f, 2f);
        miniBossHelicopter.GetIndexTarget(index1, index2);
        index1 = this.miniBossHelicopter.indexTarget1;
        index2 = this.miniBossHelicopter.indexTarget2;
        // Each axis is drawn on its own, so the point lies in a 1.8 by 1.8 square centered on the
        // slot.
        this.pos1.x = Random.Range(this.miniBossHelicopter.listPos[this.index1].position.x - 0.9f, this.miniBossHelicopter.listPos[this.index1].position.x + 0.9f);
        this.pos1.y = Random.Range(this.miniBossHelicopter.listPos[this.index1].position.y - 0.9f, this.miniBossHelicopter.listPos[this.index1].position.y + 0.9f);
        this.pos2.x = Random.Range(this.miniBossHelicopter.listPos[this.index2].position.x - 0.9f, this.miniBossHelicopter.listPos[this.index2].position.x + 0.9f);
        this.pos2.y = Random.Range(this.miniBossHelicopter.listPos[this.index2].position.y - 0.9f, this.miniBossHelicopter.listPos[this.index2].position.y + 0.9f);
        tmpTimeMove = 0f;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        this.Move();
        tmpTimeMove += Time.deltaTime;
        if (tmpTimeMove > timeMove)
        {
            // isStart is set the first time a move phase finishes and is never cleared here.
            if(!this.miniBossHelicopter.isStart)
            {
                this.miniBossHelicopter.isStart = true;
            }
            tmpTimeMove = 0f;
            miniBossHelicopter.fsmController.GameFSM.Start(2);
            // change state
        }
    }

    private void Move()
    {
        if (!this.miniBossHelicopter.enemy1.isDie)
        {
            // The smooth time is 0.5, and velocity1 and velocity2 carry over between phases
            // because OnEnter does not reset them.
            this.miniBossHelicopter.enemy1.transform.position = Vector3.SmoothDamp(this.miniBossHelicopter.enemy1.transform.position, this.pos1, ref this.velocity1, 0.5f);
            // xoay 
            this.miniBossHelicopter.enemy1.rotationEnemy.rotation = Quaternion.Slerp(this.miniBossHelicopter.enemy1.rotationEnemy.rotation, Quaternion.identity, Time.deltaTime * 3f);
            this.miniBossHelicopter.enemy1.shadow.rotation = Quaternion.Slerp(this.miniBossHelicopter.enemy1.shadow.rotation, Quaternion.identity, Time.deltaTime * 3f);
        }
        if (!this.miniBossHelicopter.enemy2.isDie)
        {
            // xoay 
            this.miniBossHelicopter.enemy2.rotationEnemy.rotation = Quaternion.Slerp(this.miniBossHelicopter.enemy2.rotationEnemy.rotation, Quaternion.identity, Time.deltaTime * 3f);
            this.miniBossHelicopter.enemy2.transform.position = Vector3.SmoothDamp(this.miniBossHelicopter.enemy2.transform.position, this.pos2, ref this.velocity2, 0.5f);
            this.miniBossHelicopter.enemy2.shadow.rotation = Quaternion.Slerp(this.miniBossHelicopter.enemy2.shadow.rotation, Quaternion.identity, Time.deltaTime * 3f);
        }
    }

    #endregion
    #region PRIVATE

    private MiniBossHelicopter miniBossHelicopter;
    private Vector3 velocity1;
    private Vector3 velocity2;
    private Vector3 pos1 = Vector3.zero;
    private Vector3 pos2 = Vector3.zero;
    private int index1;
    private int index2;
    private float timeMove = 3f;
    private float tmpTimeMove;
    #endregion
}
