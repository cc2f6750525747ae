/*
 * An enemy that travels along a spline with a Dreamteck SplineAnimator, with its stats scaled by
 * wave and game mode after the base setup. InitInfor fixes hp, hpMax, moveSpeed, bulletSpeed and
 * shootPercent. InitPath then copies moveSpeed into the animator, so it must run after InitInfor
 * and before Move. Move advances the animator each frame and copies the enemy's rotation onto an
 * optional shadow transform.
 */
using UnityEngine;
using UnityEngine.Playables;

public class EnemyMoveFollowPath : EnemyController
{
    [SerializeField] Transform transShadowEnemy;
    public override void InitInfor(InfoWave infoWave)
    {
        
        base.InitInfor(infoWave);

        // HPBonus is a fraction, so base hp 100 with HPBonus 0.5 becomes 150 before the mode bonus
        // and the multipliers below.
        if (infoWave.HPBonus != 0)
        {
            hp += hp * infoWave.HPBonus;
        }
        
        hp += HpBonusByMode(hp);

        // PvP takes priority over the selected game mode. Modes other than Endless and BossMode
        // keep hp unchanged at this step.
        if (Singleton<GameManager>.Instance.profileUser.IsPlayingPvp())
        {
            hp *= ServerConfigManager.Instance.Config.genaralConfig.hp0;
        }
        else
        { 
            if(Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == SkyForce.GameMode.Endless)
            {
                hp *= ServerConfigManager.Instance.Config.genaralConfig.hp1;
            }
            else if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == SkyForce.GameMode.BossMode)
            {
                hp *= ServerConfigManager.Instance.Config.genaralConfig.hp5;
            }
        }

        hp *= Singleton<GameController>.Instance.GetHpBonus();
        // hpMax is taken after every multiplier, so the enemy starts at full health.
        hpMax = hp;

        if (infoWave.pathSpeed != 0)
        {
            // For example, a pathSpeed of 0.2 turns a moveSpeed of 5 into 6.
            moveSpeed += moveSpeed * infoWave.pathSpeed;
        }

        if (infoWave.BulletSpeedBonus != 0)
        {
            bulletSpeed += bulletSpeed * infoWave.BulletSpeedBonus;
        }
        bulletSpeed += BulletSpeedBonusByMode(bulletSpeed);

        shootPercent += ShotPercentBonusByMode();
    }

    public virtual void InitPath(Spline path, WrapMode wrapMode)
    {
        // The component is added only when none is assigned, so a pooled enemy that is reused
        // keeps a single animator.
        if (splineAnimator == null)
        {
            splineAnimator = gameObject.AddComponent<Dreamteck.Splines.SplineAnimator>();
        }
        splineAnimator.speed = moveSpeed;
        splineAnimator.spline = path;
        splineAnimator.Init(wrapMode, rotationEnemy, true, SkyForce.TypeBattleBreak.None);
    }

    protected override void Move(Vector3 dir)
    {
        base.Move(dir);
        // Relies on splineAnimator being set, which InitPath ensures.
        splineAnimator.UpdateSpline();

        if (transShadowEnemy == null)
            return;

        SetRotationShadow(rotationEnemy.eulerAngles);
    }

    void SetRotationShadow(Vector3 v3Rotation)
    {
        transShadowEnemy.eulerAngles = v3Rotation;
    }
}
