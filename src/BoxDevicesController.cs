/*
 * Breakable box enemy that moves straight like its base class. It can only be seen and hit in
 * campaign mode. When destroyed it shows a break effect, awards score and coin, and may count
 * toward the kill mission.
 */
using UnityEngine;

public class BoxDevicesController : EnemyMoveStraight
{
    [SerializeField] private GameObject objBreak;
    [SerializeField] private BoxCollider2D box;
    [SerializeField] private SpriteRenderer sprite;
    
    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        // Die leaves objBreak active, so a re-initialised box hides the break effect again.
        if (objBreak.activeSelf)
        {
            objBreak.SetActive(false);
        }
        // Outside campaign mode the sprite and both colliders are switched off. In campaign mode
        // col's GameObject is also reactivated, because Die deactivates it.
        if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() != SkyForce.GameMode.Campain)
        {
            sprite.enabled = false;
            box.enabled = false;
            col.enabled = false;
        }
        else
        {
            sprite.enabled = true;
            box.enabled = true;
            col.enabled = true;
            col.gameObject.SetActive(true);
        }
    }

    protected override void Die()
    {
        objBreak.SetActive(true);
        box.enabled = false;
        col.gameObject.SetActive(false);
        g_Hp.SetActive(false);

        isDie = true;
        PlaySoundDestroy();
        Singleton<GameController>.Instance.uiController.topUIPanel.ShowScore(score);
        Singleton<GameController>.Instance.AddCoin(coin);

        // Only boxes not spawned by another enemy add to the kill-all-enemies counter and refresh
        // that mission.
        if (!isSpawnByEnemy)
        {
            Singleton<GameController>.Instance.data.numEnemyDie++;
            Singleton<GameController>.Instance.uiController.uiMissionIngame.ShowMission(TypeUIMission.Kill_All_Enemy, Singleton<GameController>.Instance.data.numEnemyDie);
        }

    }
}
