/*
 * A path-following enemy that switches between two poses every 5 seconds and fires the bullet wave
 * matching its pose. Shoot runs both timers each frame. The animation timer flips isRotationUp and
 * triggers the Spine and Animator changes, and the shot timer fires wave 0 or wave 1 after a
 * shootPercent roll. PoolBullet and Shoot index listWave[0] and listWave[1], so the bullet
 * controller needs at least two waves.
 */
using UnityEngine;

public class EnemyR1 : EnemyMoveFollowPath
{
    public MultiBulletController bulletController;

    [SerializeField] private Animator animatorRotation;
    [SerializeField] private AnimationR1Controller animationSpine;

    private const string Aimation_Rotation_Up = "IsRotationUp";
    private const string Aimation_Rotation_Down = "IsRotationDown";

    private float tmpTimePerShot;
    private float timePerShot;
    private float tmpTimeChangeAnimation;
    private bool isRotationUp;
    private float timeChangeAnimation = 5f;

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        bulletController.InitBullet(this, false);

        // Each instance draws its own interval between 1.5 and 2.5 seconds, so a group of them
        // does not fire in step.
        timePerShot = Random.Range(1.5f, 2.5f);
        tmpTimePerShot = 0;
        isRotationUp = true;
    }

    public override void PoolBullet()
    {
        UbhObjectPool.instance.CreatePool(bulletController.listWave[0].m_bulletPrefab, 1);
        UbhObjectPool.instance.CreatePool(bulletController.listWave[1].m_bulletPrefab, 1);
    }

    protected override void Shoot()
    {
        tmpTimeChangeAnimation += Time.deltaTime;
        if(tmpTimeChangeAnimation > timeChangeAnimation)
        {
            tmpTimeChangeAnimation = 0;
            // isRotationUp names the next turn. While it is true, the switch plays RotationUp and
            // clears the flag, so the shots that follow use wave 1 until the next switch.
            if(isRotationUp)
            {
                isRotationUp = false;
                animationSpine.RotationUp();
                animatorRotation.SetTrigger(Aimation_Rotation_Up);
            }
            else
            {
                isRotationUp = true;
                animationSpine.RotationDown();
                animatorRotation.SetTrigger(Aimation_Rotation_Down);
            }
        }

        tmpTimePerShot += Time.deltaTime;
        if(tmpTimePerShot > timePerShot)
        {
            tmpTimePerShot = 0;
            // The integer Random.Range returns 0 to 99, so a shootPercent of 30 fires on 30 of the
            // 100 values.
            if (Random.Range(0, 100) < shootPercent)
            {
                if(isRotationUp)
                {
                    bulletController.listWave[0].Shot();
                }
                else
                {
                    bulletController.listWave[1].Shot();
                }
            }
        }
    }

    private void Skew()
    {

    }

    public override void FXExploision()
    {
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, SkyForce.TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
    }


}
