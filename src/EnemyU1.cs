/*
 * A mini-boss variant that replaces the inherited attack list with a fixed one and, on death, pays
 * out score and coin, plays sound, explosion and camera shake, then unregisters itself from the
 * game controller.
 */
using UnityEngine;

public class EnemyU1 : MiniBossBugsController {

    public override void InitInfor(InfoWave infoWave) {
        base.InitInfor(infoWave);
    }

    protected override void SetUpStateAttack() {
        base.SetUpStateAttack();
        // Clearing first drops whatever entries the base setup added, so only these three values
        // remain, in this order.
        allAtateAttack.Clear();
        allAtateAttack.Add(2);
        allAtateAttack.Add(0);
        allAtateAttack.Add(4);
    }

    /// <summary>
    /// The low-HP flag is ignored here: the attack advances and the shot timer is set.
    /// </summary>
    protected override void RandomStateAttack(bool isLowHP) {
        ChangeStateAttack();
        SetTimeShot();
    }

    protected override void Die() {
        isDie = true;
        Singleton<GameController>.Instance.uiController.topUIPanel.ShowScore(score);
        Singleton<GameController>.Instance.AddCoin(coin);
        isStopMove = true;
        PlaySoundDestroy();
        if (!isSpawnByEnemy) {
            Singleton<GameController>.Instance.data.numEnemyDie++;
            Singleton<GameController>.Instance.uiController.uiMissionIngame.ShowMission(TypeUIMission.Kill_All_Enemy, Singleton<GameController>.Instance.data.numEnemyDie);
        }
        FXExploision();
        EventManager.Instance.Raise(shakingCamera);
        Singleton<GameController>.Instance.RemoveEnemy(this, true);
    }

    public override void FXExploision() {
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, SkyForce.TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
    }
}
