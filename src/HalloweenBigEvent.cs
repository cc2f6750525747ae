/*
 * Runs the Halloween event: StartEvent selects the event mode and level, loads scene 2, and waits
 * for the GamePlay scene before turning on updates, listening for the spider boss and waiting for
 * MainMenu, which ends and destroys the event. Once the boss is known, each update drops pumpkins
 * as its lost health crosses successive thresholds.
 */
using SkyForce;
using UnityEngine;

public class HalloweenBigEvent : EventGame
{
    BossSpiderController bossSpider;
    bool isInit = false;
    float percent = 1;
    float hpSpawnPumpkin = 0;
    int index = 1;
    public override void StartEvent()
    {
        base.StartEvent();
        isInit = false;
        index = 1;
        StartCoroutine(Helper.StartAction(() =>
        {
            isRunEvent = true;
            this.RegisterListener(EventID.BossSpriderAppearDone, (param) => SetBoss((BossSpiderController)param));
            WaitToEnd();
        }, () => SceneManagerHelper.ActiveSceneName == "GamePlay"));
        GameManager.Instance.profileUser.SetModeSelect(GameMode.EventHalloween);
        GameManager.Instance.profileUser.SetCurrentLevelSelect(0);
        LoadingManager.Instance.LoadLevelAsync(2, false, false);
    }
    void SetBoss(BossSpiderController boss)
    {
        bossSpider = boss;
        // With percent 1 and hpMax 5000, the threshold is 50, so a pumpkin drops after every 50
        // health lost.
        hpSpawnPumpkin = percent * bossSpider.hpMax / 100;
        isInit = true;
    }
    protected override void UpdateEvent()
    {
        base.UpdateEvent();
        if (!isInit)
        {
            return;
        }
        else
        {
            // At most one pumpkin drops per frame, so a large hit is caught up over later frames
            // while the boss lives.
            if (bossSpider.hp > 0 && bossSpider.hpMax - bossSpider.hp >= hpSpawnPumpkin * index)
            {
                GameController.Instance.itemController.SpawnItem(TypeItem.Pumpkin, bossSpider.transform.position);
                index++;

            }

            if (bossSpider.hp <= 0)
            {
                // On death the rest drop at once; with index 90 the loop spawns 12 pumpkins, then
                // clearing isInit stops further checks.
                if (index < 101)
                {
                    for (int i = 0; i <= (101 - index); i++)
                    {
                        GameController.Instance.itemController.SpawnItem(TypeItem.Pumpkin, bossSpider.transform.position);

                    }
                }

                isInit = false;
            }
        }
    }

    private void WaitToEnd()
    {
        StartCoroutine(Helper.StartAction(() =>
        {
            EndEvent();
        }, () => SceneManagerHelper.ActiveSceneName == "MainMenu"));
    }
    protected override void EndEvent()
    {
        base.EndEvent();
    }

}
