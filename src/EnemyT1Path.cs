/*
 * A path-following tank that turns its gun toward the player and fires its bullet controller.
 * Taking a path also spawns a pooled wreck that follows the same spline at the same speed, with
 * its animation off. On death the wreck's animation turns on, its spline animator is cleared and
 * the camera shakes, all before the base death runs.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

public class EnemyT1Path : EnemyMoveFollowPath
{
    public MultiBulletController bulletController;

    public Transform transformGun;

    private BattleBreakeMove battleBreak;

    private float tmpTimeShot;

    private float xTarget, yTarget, angle;

    public SkyForce.TypeBattleBreak typeBreak = SkyForce.TypeBattleBreak.Tank_T1;

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        this.bulletController.InitBullet(this, false);
    }

    public override void InitPath(Spline path, WrapMode wrapMode)
    {
        base.InitPath(path, wrapMode);
        battleBreak = GameController.Instance.poolController.SpawnBattleBreak(typeBreak, transform.position, rotationEnemy.eulerAngles);
        battleBreak.InitInfo(path, wrapMode, moveSpeed);
        battleBreak.ActiveAnimation(false);
        GameController.Instance.AddBattleBreakMove(battleBreak);
    }

    protected override void Die()
    {
        battleBreak.ActiveAnimation(true);
        battleBreak.splineAnimator = null;
        EventManager.Instance.Raise(new EventShakingCamera());
        base.Die();
    }

    /// <summary>
    /// Between shots the gun turns toward the ship. When the timer passes timeShoot it resets and
    /// fires on a roll of 0 to 99 below shootPercent, so a failed roll costs a whole interval.
    /// </summary>
    protected override void Shoot()
    {
        if (isDie) return;
        tmpTimeShot += Time.deltaTime;
        if (tmpTimeShot > this.timeShoot)
        {
            tmpTimeShot = 0.0f;
            if (Random.Range(0, 100) < shootPercent)
            {
                this.bulletController.Shoot();
            }
        }
        else
        {
            // Rotation
            RotationToShip();
        }
    }

    /// <summary>
    /// A ship straight above gives atan2 90 + 90 = 180 degrees. Slerp closes part of the gap each
    /// frame at rate 5 × deltaTime.
    /// </summary>
    public void RotationToShip()
    {
        xTarget = GameController.Instance.shipController.transform.position.x - transform.position.x;
        yTarget = GameController.Instance.shipController.transform.position.y - transform.position.y;
        angle = Mathf.Atan2(yTarget, xTarget) * Mathf.Rad2Deg + 90;
        Quaternion target = Quaternion.AngleAxis(angle, Vector3.forward);
        transformGun.rotation = Quaternion.Slerp(transformGun.rotation, target, Time.deltaTime * 5);
    }
}
