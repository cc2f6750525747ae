/*
 * EnemyDerived from BattleShipPath. Its death shows its score, adds its coin, plays the destroy
 * sound and removes it through GameController.RemoveEnemy. Its explosion shakes the camera and
 * spawns the pooled Sky4 effect.
 */
using SkyForce;
using UnityEngine;

public class BalloonFlyPath : BattleShipPath
{
    protected override void Die()
    {
        isDie = true;
        {
           Singleton<GameController>.Instance.uiController.topUIPanel.ShowScore(this.score);
           Singleton<GameController>.Instance.AddCoin(this.coin);
           PlaySoundDestroy();
           // Enemies spawned by another enemy skip numEnemyDie, so only the rest advance the
           // Kill_All_Enemy mission display.
           if(!isSpawnByEnemy)
           {
                 Singleton<GameController>.Instance.data.numEnemyDie ++;
                 Singleton<GameController>.Instance.uiController.uiMissionIngame.ShowMission(TypeUIMission.Kill_All_Enemy,Singleton<GameController>.Instance.data.numEnemyDie);
           }
            Singleton<GameController>.Instance.RemoveEnemy(this,true);
        }
    }

    public override void FXExploision()
    {
        EventManager.Instance.Raise(new EventShakingCamera());
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, TypeEffectExploision.EffectE_xploision_Enemy_Sky4);
    }
}
