/*
 * Decides what happens when the player's run ends, by game mode. Campaign, Boss and Endless share
 * one rule. A victory goes straight to GameOver. Otherwise, once five backups are used, the
 * call-for-backup panel shows unless a callback was already taken. Below that count, one of two
 * need-backup panels shows depending on zone completion. PVP stops the background and ends the
 * game, and TryShip loads level 1 after half a second. OnUpdate then keeps the shown backup
 * panel's timer running.
 */
using System.Collections;
using UnityEngine;
using Common.FSM;
using SkyForce;

public class PreGameOverAction : FSMAction
{
    private GameController gameController;
    /// <summary>
    /// Chooses which backup panel OnUpdate ticks: true for the percent panel, false for the plain
    /// one.
    /// </summary>
    private bool isShowNeedBackupPercent;
    /// <summary>
    /// The backup count at which only the call-for-backup offer or GameOver remain.
    /// </summary>
    private int numberBackupMax = 5;

    public PreGameOverAction(FSMState owner) : base(owner)
    {

    }

    public void Init(GameController _gameController)
    {
        gameController = _gameController;
    }

    public override void OnEnter()
    {
        base.OnEnter();

        switch (GameManager.Instance.profileUser.GetCurrentGameModeSelect())
        {
            case GameMode.Campain:
                CheckModeCampain();
                break;

            case GameMode.PVP_1vs1:
            case GameMode.PVP_1vs3:
            case GameMode.PVP_War:
                CheckModePvp();
                break;

            case GameMode.Endless:
                CheckModeEndless();
                break;

            case GameMode.TryShip:
                gameController.StartCoroutine(waitChangeScenes());
                break;

            case GameMode.BossMode:
                CheckModeBoss();
                break;

            default:
                CheckModeCampain();
                break;
        }
    }

    void CheckModeCampain()
    {
        if (gameController.isVictory)
        {
            gameController.GameOver();
            return;
        }

        // With numberBackup at 5 and no callback taken yet, the call-for-backup panel opens. Once
        // isCallback is set, reaching the limit ends the game.
        if (gameController.numberBackup >= numberBackupMax)
        {
            gameController.isVictory = false;
            if (!gameController.isCallback)
            {
                GameController.Instance.uiController.ShowCallForBackupPanel(true);
            }
            else
            {
                gameController.GameOver();
            }

        }
        else if (gameController.PercentPlayerCompleteZone() < 50)
        {
            // Completion under 50 shows the plain need-backup panel. A value of 49 gets this
            // panel, while 50 gets the percent panel.
            gameController.uiController.ShowNeedBackupPanel(true);
            isShowNeedBackupPercent = false;
        }
        else
        {
            gameController.uiController.ShowNeedBackupPercentPanel(true);
            isShowNeedBackupPercent = true;
        }

        // Bullets are cleared on every non-victory path, including the limit branch, but not after
        // a victory.
        UbhBulletManager.instance.RemoveAllBulletAppear();
    }

    /// <summary>
    /// Same branching and panels as the campaign check.
    /// </summary>
    void CheckModeBoss()
    {
        if (gameController.isVictory)
        {
            gameController.GameOver();
            return;
        }

        if (gameController.numberBackup >= numberBackupMax)
        {
            gameController.isVictory = false;
            if (!gameController.isCallback)
            {
                GameController.Instance.uiController.ShowCallForBackupPanel(true);
            }
            else
            {
                gameController.GameOver();
            }

        }
        else if (gameController.PercentPlayerCompleteZone() < 50)
        {
            gameController.uiController.ShowNeedBackupPanel(true);
            isShowNeedBackupPercent = false;
        }
        else
        {
            gameController.uiController.ShowNeedBackupPercentPanel(true);
            isShowNeedBackupPercent = true;
        }

        UbhBulletManager.instance.RemoveAllBulletAppear();
    }

    void CheckModeEndless()
    {
        if (gameController.isVictory)
        {
            gameController.GameOver();
            return;
        }

        if (gameController.numberBackup >= numberBackupMax)
        {
            gameController.isVictory = false;
            if (!gameController.isCallback)
            {
                GameController.Instance.uiController.ShowCallForBackupPanel(true);
            }
            else
            {
                gameController.GameOver();
            }

        }
        else if (gameController.PercentPlayerCompleteZone() < 50)
        {
            gameController.uiController.ShowNeedBackupPanel(true);
            isShowNeedBackupPercent = false;
        }
        else
        {
            gameController.uiController.ShowNeedBackupPercentPanel(true);
            isShowNeedBackupPercent = true;
        }
        UbhBulletManager.instance.RemoveAllBulletAppear();
    }

    void CheckModePvp()
    {
        gameController.mapController.isStopBG = true;
        gameController.GameOver();
    }

    public override void OnUpdate()
    {
        // TryShip only waits for its scene load, so no panel timers run.
        if (GameManager.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.TryShip)
            return;

        base.OnUpdate();
        // At the backup limit or after a victory no need-backup panel was shown, so neither timer
        // is ticked.
        if (gameController.numberBackup >= numberBackupMax || gameController.isVictory)
            return;

        if (isShowNeedBackupPercent)
        {
            gameController.uiController.needBackupPercentPanel.CheckTimeShowPanel();
        }
        else
        {
            gameController.uiController.needBackupPanel.CheckTimeShowPanel();
        }
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    IEnumerator waitChangeScenes()
    {
        yield return new WaitForSeconds(0.5f);
        LoadingManager.Instance.LoadLevelAsync(1, false, false);
    }
}
