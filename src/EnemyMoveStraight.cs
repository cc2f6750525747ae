/*
 * An enemy that moves straight down at moveSpeed. It uses the same wave and mode stat scaling as
 * the path-following enemy, but accepts a null InfoWave.
 */
using UnityEngine;

public class EnemyMoveStraight : EnemyController
{
    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);

        // With a null infoWave the wave bonuses are skipped, while the mode bonus and multipliers
        // still apply.
        if (infoWave != null && infoWave.HPBonus != 0)
        {
            hp += hp * infoWave.HPBonus;
        }
        hp += HpBonusByMode(hp);
        if (Singleton<GameManager>.Instance.profileUser.IsPlayingPvp())
        {
            hp *= ServerConfigManager.Instance.Config.genaralConfig.hp0;
        }
        else
        {
            if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == SkyForce.GameMode.Endless)
            {
                hp *= ServerConfigManager.Instance.Config.genaralConfig.hp1;
            }
            else if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == SkyForce.GameMode.BossMode)
            {
                hp *= ServerConfigManager.Instance.Config.genaralConfig.hp5;
            }
        }

        hp *= Singleton<GameController>.Instance.GetHpBonus();
        // Set after all HP scaling so the enemy starts at full health.
        hpMax = hp;
        if (infoWave != null)
        {
            if (infoWave.pathSpeed != 0)
            {
                moveSpeed += moveSpeed * infoWave.pathSpeed;
            }

            if (infoWave.BulletSpeedBonus != 0)
            {
                bulletSpeed += bulletSpeed * infoWave.BulletSpeedBonus;
            }
        }
        bulletSpeed += BulletSpeedBonusByMode(bulletSpeed);

        shootPercent += ShotPercentBonusByMode();
    }

    protected override void Move(Vector3 dir)
    {
        base.Move(dir);
        // Translate works in local space, so a rotated enemy moves along its own down axis.
        // Multiplying by deltaTime makes the distance per second independent of frame rate.
        transform.Translate(Vector3.down * moveSpeed * Time.deltaTime);
    }
}
