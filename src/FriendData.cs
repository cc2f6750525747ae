/*
 * Holds one friend's identity and per-level scores as a Unity-serializable record. It can look up
 * a level's score by name and render the whole object as JSON through JsonUtility.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FriendData
{
    public string facebookID;
    public string Avatar;
    public string Name;

    public List<LevelScore> levelScore = new List<LevelScore>();


    /// <summary>
    /// Scans the list in order with a case-insensitive ordinal match, so the first of any duplicate
    /// names wins. It returns 0 when nothing matches, so a missing level reads the same as a zero
    /// score.
    /// </summary>
    public int GetLevelScore(string levelName)
    {
        int num = 0;
        for (int i = 0; i < this.levelScore.Count; i++)
        {
            if (string.Compare(this.levelScore[i].LevelName, levelName, StringComparison.OrdinalIgnoreCase) == 0)
            {
                num = this.levelScore[i].Score;
                break;
            }
        }
        return num;
    }

    public override string ToString()
    {
        return JsonUtility.ToJson(this);
    }


    public void Save()
    {
        Debug.LogError("Save Data to Cache");
    }


}
