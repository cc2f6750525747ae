/*
 * Tracks endless-mode level order and its saved resume point. Levels from a start level up to
 * MaxLevelMap are queued, then drawn in groups of up to four into a turn list. Each level to play
 * is taken from that list at random, or from the save point, and then removed from it. Restart and
 * continue both rebuild the queue, draw the first group, pick a level and set the game mode. Pause
 * stats, daily play time and per-tier claim flags are stored through PlayerDataManager. Init must
 * run first, since it creates the collections every other method uses.
 */
using System.Collections.Generic;
using SkyForce;
using UnityEngine;

public class EndlessModeController : MonoBehaviour
{
    public Queue<int> queueLevelEnless;
    public List<int> listTurnLevelEnless;
    public int modeSelectEndless = -1;
    public int levelEndless;
    public bool isContinusSavePointEndless;
    private GameManager gameManager;
    public RewardEndlessConfig dataReward;

    public float timePlayEndless { get; set; }

    public void Init(GameManager _gameManager)
    {
        gameManager = _gameManager;
        InitModeEnless();
        levelEndless = 0;
        modeSelectEndless = -1;
        timePlayEndless = Singleton<PlayerDataManager>.Instance.GetTotalTimeEndless();
    }

    private void InitModeEnless()
    {
        queueLevelEnless = new Queue<int>();
        listTurnLevelEnless = new List<int>();
        isContinusSavePointEndless = false;
    }

    public void ResetLevelModeEnless(int levelStart)
    {
        ResetEndless();
        // Both ends are inclusive, so a start above MaxLevelMap leaves the queue empty.
        for (int i = levelStart; i <= gameManager.dataPlayer.MaxLevelMap; i++)
        {
            queueLevelEnless.Enqueue(i);
        }
    }

    public bool GetGroupLevelToLoad()
    {
        if (queueLevelEnless.Count <= 0)
        {
            return false;
        }
        // Takes up to four levels. With only levels 9 and 10 left, both move over and the call
        // still returns true. Drawn levels are appended to anything already in the turn list.
        for (int i = 0; i < 4; i++)
        {
            if (queueLevelEnless.Count <= 0)
            {
                break;
            }
            int level = queueLevelEnless.Dequeue();
            listTurnLevelEnless.Add(level);
        }
        return true;
    }

    public bool GetLevelToLoad(bool isSavePoint = false)
    {
        if (listTurnLevelEnless.Count <= 0)
        {
            return false;
        }
        if (!isSavePoint)
        {
            // The int overload excludes the upper bound, so any index in the list can be picked.
            int reality = UnityEngine.Random.Range(0, listTurnLevelEnless.Count);
            gameManager.profileUser.SetCurrentLevelSelect(listTurnLevelEnless[reality]);
        }
        else
        {
            int levelSave = Singleton<PlayerDataManager>.Instance.GetLevelModeEndlessPlay();
            gameManager.profileUser.SetCurrentLevelSelect(levelSave);
        }

        // Removal goes by value, so a saved level not in the current group leaves the list
        // unchanged. The chosen level is then persisted as the level to resume.
        listTurnLevelEnless.Remove(gameManager.profileUser.GetCurrentLevelSelect());
        Singleton<PlayerDataManager>.Instance.SetLevelToPlayEndless(gameManager.profileUser.GetCurrentLevelSelect());
        return true;
    }

    private void ResetEndless()
    {
        queueLevelEnless.Clear();
        listTurnLevelEnless.Clear();
    }

    public void RestartEndlessMode()
    {
        // A levelEndless of 0 or less starts from level 1 in mode 0. Otherwise the run starts from
        // levelEndless with modeSelectEndless.
        if (levelEndless <= 0)
        {
            ResetLevelModeEnless(1);
            gameManager.profileUser.SetCurrentModeSelect(0);
            Singleton<PlayerDataManager>.Instance.SetModeToPlayEndless(0);
        }
        else
        {
            ResetLevelModeEnless(levelEndless);
            gameManager.profileUser.SetCurrentModeSelect(modeSelectEndless);
            Singleton<PlayerDataManager>.Instance.SetModeToPlayEndless(modeSelectEndless);
        }

        GetGroupLevelToLoad();
        GetLevelToLoad();
        gameManager.profileUser.SetModeSelect(GameMode.Endless);
        isContinusSavePointEndless = false;
        // A fresh run clears both saved endless flags.
        Singleton<PlayerDataManager>.Instance.SetBackupEndless(false);
        Singleton<PlayerDataManager>.Instance.SavePointEndless(false);
    }

    public void ContinusSavePointEndlessMode()
    {
        int levelSave = Singleton<PlayerDataManager>.Instance.GetLevelModeEndlessPlay();
        int typeBase = Singleton<PlayerDataManager>.Instance.GetTypeModeEndlessPlay();

        // Rounds the saved level down to the first level of its group of four. Level 7 gives
        // remainder 3, group 2 and start 5. Level 8 gives remainder 0, group 2 and start 5.
        int temtmp = levelSave % 4;
        int reciveNumber = 1;
        int groupNumber = 1;

        if (temtmp == 0)
        {
            groupNumber = levelSave / 4;
        }
        else
        {
            groupNumber = ((levelSave - temtmp) / 4) + 1;
        }

        reciveNumber = (groupNumber - 1) * 4 + 1;

        ResetLevelModeEnless(reciveNumber);
        GetGroupLevelToLoad();
        // Passing true makes the saved level be played instead of a random pick from the rebuilt
        // group.
        GetLevelToLoad(true);

        gameManager.profileUser.SetCurrentModeSelect(typeBase);
        gameManager.profileUser.SetModeSelect(GameMode.Endless);

        isContinusSavePointEndless = true;

    }

    /// <summary>
    /// Marks a save point and stores the run's score, coins, bombs and shields. The level and mode
    /// are persisted elsewhere in this class.
    /// </summary>
    public void SetModeEndlessWhenPause(int score, int coin, int bomb, int shield)
    {
        Singleton<PlayerDataManager>.Instance.SavePointEndless(true);

        Singleton<PlayerDataManager>.Instance.SaveScoreEndless(score);
        Singleton<PlayerDataManager>.Instance.SaveCoinEndless(coin);
        Singleton<PlayerDataManager>.Instance.SetNumberBombIngameEndless(bomb);
        Singleton<PlayerDataManager>.Instance.SetNumberShieldIngameEndless(shield);
    }

    public void ResetRewardNewDay()
    {
        Singleton<PlayerDataManager>.Instance.SaveTotalTimeEndless(0);
        Singleton<GameManager>.Instance.endlessModeController.timePlayEndless = 0f;

        // Clears the claim flags for tiers 0 through 4.
        for (int i = 0; i < 5; i++)
        {
            Singleton<PlayerDataManager>.Instance.SetReciveEpicEndless(i, false);
        }

    }

    public void CheckResetRewardEndlessMode()
    {
        // Resets only when Helper.CheckNewDay reports a new day since the stored time. The current
        // local time then becomes the new reference.
        bool isReset = Helper.CheckNewDay(Singleton<PlayerDataManager>.Instance.GetTimeLoginModeEndless());
        if (isReset)
        {
            ResetRewardNewDay();
            Singleton<PlayerDataManager>.Instance.SetTimeLoginModeEndless(System.DateTime.Now.ToString());
        }
    }
}
