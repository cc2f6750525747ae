/*
 * Plain data holder for a level's star count and per-mission flags in each of three difficulty
 * modes.
 */
using UnityEngine;

public class DataLevelSync
{
    public int starModeEasy;

    public int starModeNormal;

    public int starModeHeroeic;

    public bool[] missionModeEasy;

    public bool[] missionModeNormal;

    public bool[] missionModeHeroeic;
}
