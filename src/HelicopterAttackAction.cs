/*
 * Runs the attack phase for both helicopters. For more than 0.5 seconds each living helicopter and
 * its shadow turn toward the angle to the ship that was measured on entry. Then each living
 * helicopter fires once, 180 degrees from that angle. After more than 2 further seconds, the
 * living ones go back to their idle animation and the FSM restarts at state 1, the move state.
 * tmpTimeAttack is a single timer that is zeroed at each phase change.
 */
using UnityEngine;
using Common.FSM;

using SkyForce;

public class HelicopterAttackAction : FSMAction
{
    #region MEMBER METHOD
    public HelicopterAttackAction(Common.FSM.FSMState owner) : base(owner)
    {
    }

    public void Init(MiniBossHelicopter _miniBossHelicopter)
    {
        this.miniBossHelicopter = _miniBossHelicopter;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        this.tmpTimeAttack = 0f;
        this.isRotatiton = true;
        // The angles are fixed on entry, so the helicopters do not follow the ship while they
        // turn.
        angle1 = GetAngle(this.miniBossHelicopter.enemy1);
        angle2 = GetAngle(this.miniBossHelicopter.enemy2);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        this.tmpTimeAttack += Time.deltaTime;
        if (this.isRotatiton)
        {
            if (tmpTimeAttack > this.timePrepareAttack)
            {
                this.tmpTimeAttack = 0f;
                this.isRotatiton = false;
                // On the frame it fires, this frame's rotation below still runs.
                this.Shoot();
            }
            if (!this.miniBossHelicopter.enemy1.isDie)
            {
                this.RotationEnemy(miniBossHelicopter.enemy1, this.angle1);
            }
            if (!this.miniBossHelicopter.enemy2.isDie)
            {
                this.RotationEnemy(miniBossHelicopter.enemy2, this.angle2);
            }
        }
        else if (tmpTimeAttack > timeAttack)
        {
            this.tmpTimeAttack = 0f;
            if (!this.miniBossHelicopter.enemy1.isDie)
            {
                this.miniBossHelicopter.enemy1.AnimIdle();
            }
            if (!this.miniBossHelicopter.enemy2.isDie)
            {
                this.miniBossHelicopter.enemy2.AnimIdle();
            }
            // State id 1 is the move state registered in FSMMiniBossHelicopter.
            miniBossHelicopter.fsmController.GameFSM.Start(1);
        }
    }

    public void RotationEnemy(EnemyHelicopter enemy, float angle)
    {
        Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        // The rate Time.deltaTime * 8 makes this frame-rate dependent easing, not a fixed-duration
        // turn.
        enemy.rotationEnemy.rotation = Quaternion.Slerp(enemy.rotationEnemy.rotation, rotation, Time.deltaTime * 8f);
        enemy.shadow.rotation = Quaternion.Slerp(enemy.shadow.rotation, rotation, Time.deltaTime * 8f);
    }

    private float GetAngle(EnemyHelicopter enemy)
    {
        float fX = Singleton<GameController>.Instance.shipController.shipData.transformShip.position.x - enemy.transform.position.x;
        float fY = Singleton<GameController>.Instance.shipController.shipData.transformShip.position.y - enemy.transform.position.y;
        // 57.29578 converts radians to degrees. Adding 90 makes a ship straight below read 0: with
        // fX 0 and fY -3, Atan2 gives -90, and the result is 0.
        float num = Mathf.Atan2(fY, fX) * 57.29578f + 90f;
        return num;
    }

    private void Shoot()
    {
        if(!this.miniBossHelicopter.enemy1.isDie)
        {
            miniBossHelicopter.enemy1.RandomBullet(angle1 + 180f);
        }
        if(!this.miniBossHelicopter.enemy2.isDie)
        {
            miniBossHelicopter.enemy2.RandomBullet(angle2 + 180f);
        }
       
       
    }
    #endregion
    #region PRIVATE

    private MiniBossHelicopter miniBossHelicopter;
    private float timeAttack = 2f;
    private float tmpTimeAttack;
    private bool isRotatiton = false;
    private float timePrepareAttack = .5f;
    private float angle1;
    private float angle2;

    #endregion
}
