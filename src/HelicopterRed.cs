/*
 * Path-following enemy that adds a ping-pong or regular SplineAnimator on its first InitPath and
 * binds its BulletController. Each UpdateEnemy runs the base update, then eases its rotation
 * toward the player ship at speedRotate. Shoot accumulates time and, every timeShoot seconds while
 * alive, fires with a shootPercent chance.
 */
using SkyForce;
using UnityEngine;

public class HelicopterRed : EnemyMoveFollowPath
{
    private float rotationZ;
    [SerializeField]
    private float speedRotate;
    [SerializeField]
    private BulletController bulletController;
    private float tmpTimeShot;
    public override void InitPath(Spline path, WrapMode wrapMode)
    {
        // The component is added only on the first call. Later calls reuse it and only update
        // speed, spline and mode.
        if (splineAnimator == null)
        {
            switch (wrapMode)
            {
                case WrapMode.PingPong:
                    splineAnimator = gameObject.AddComponent<SplineAnimatorPingpong>();
                    break;

                default:
                    splineAnimator = gameObject.AddComponent<SplineAnimator>();
                    break;
            }
        }
        splineAnimator.speed = moveSpeed;
        splineAnimator.spline = path;
        splineAnimator.Init(wrapMode, rotationEnemy,true, TypeBattleBreak.None);
        bulletController.InitBullet(this);
    }

    public override void UpdateEnemy(Vector3 dir)
    {
        base.UpdateEnemy(dir);
        RotationFollowTarget(Singleton<GameController>.Instance.shipController.transform.position);
    }
    public override void FXExploision()
    {
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
    }
    public void RotationFollowTarget(Vector3 target)
    {
        // A target at the world origin resets rotation to 0 instead of aiming from this position.
        if (target == Vector3.zero)
        {
            rotationZ = 0;
        }
        else
        {
            rotationZ = Mathf.Atan2(target.y - transform.position.y, target.x - transform.position.x) * Mathf.Rad2Deg + 90;
        }

        rotationEnemy.rotation = Quaternion.Lerp(rotationEnemy.rotation, Quaternion.Euler(0, 0, rotationZ), speedRotate * Time.deltaTime);
    }

    protected override void Shoot()
    {
        if (isDie)
            return;
        base.Shoot();
        tmpTimeShot += Time.deltaTime;
        if (tmpTimeShot > timeShoot)
        {
            tmpTimeShot = 0;
            // The integer Random.Range(0, 100) returns 0 to 99, so a shootPercent of 30 fires on
            // 30 of every 100 rolls.
            if (Random.Range(0, 100) < shootPercent)
            {
                bulletController.Shoot();
            }
        }

    }
}
