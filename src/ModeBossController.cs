using System;
using UnityEngine;

/// <summary>
/// Boss mode. Each boss stage is keyed by its level id in valueIdBoss, in menu order, and stores a
/// play count in PlayerDataManager: below 0 is locked, 0 to 2 is playable, 3 is done for the day.
/// A stage opens once the campaign has passed its level; play counts go back to 0 every new day.
/// </summary>
public class ModeBossController : MonoBehaviour
{
    public int[] valueIdBoss;

    /// <summary>
    /// Runs the daily reset at most once per new day.
    /// </summary>
    public void Init()
    {
        if (Helper.CheckNewDay(Singleton<PlayerDataManager>.Instance.GetTimeLoginModeBoss()))
        {
            Reset();
        }
    }

    /// <summary>
    /// Opens every still-locked stage whose campaign level is already passed.
    /// </summary>
    public void SetupLevelModeBoss()
    {
        int levelReached = Singleton<PlayerDataManager>.Instance.GetLevelReached();
        for (int i = 0; i < valueIdBoss.Length; i++)
        {
            if (Singleton<PlayerDataManager>.Instance.GetLevelBoss(valueIdBoss[i]) < 0 && levelReached > valueIdBoss[i])
            {
                Singleton<PlayerDataManager>.Instance.SetLevelBoss(valueIdBoss[i], 0);
            }
        }
    }

    /// <summary>
    /// The new day's reset: open stages get their three plays back, then the day is recorded.
    /// </summary>
    public void Reset()
    {
        for (int i = 0; i < valueIdBoss.Length; i++)
        {
            if (Singleton<PlayerDataManager>.Instance.GetLevelBoss(valueIdBoss[i]) > 0)
            {
                Singleton<PlayerDataManager>.Instance.SetLevelBoss(valueIdBoss[i], 0);
            }
        }
        SetupLevelModeBoss();
        Singleton<PlayerDataManager>.Instance.SetTimeLoginModeBoss(DateTime.Now.ToString());
    }

    /// <summary>
    /// Index of the last open stage, 0 when none is open.
    /// </summary>
    public int IndexLevelBossOpen()
    {
        int index = 0;
        for (int i = 0; i < valueIdBoss.Length; i++)
        {
            if (Singleton<PlayerDataManager>.Instance.GetLevelBoss(valueIdBoss[i]) >= 0)
            {
                index = i;
            }
        }
        return index;
    }

    /// <summary>
    /// Position of the level id in valueIdBoss, -1 when it is not a boss stage.
    /// </summary>
    public int GetIndexLevelBossSelect(int level)
    {
        return Array.IndexOf(valueIdBoss, level);
    }
}
