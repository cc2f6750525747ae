/*
 * Plain data holder for a satellite's type, upgrade level and skill level.
 */
using UnityEngine;

public class DataSatelliteSync
{
    public int type;

    public int levelUpGrade;

    public int levelSkill;

    public DataSatelliteSync()
    {

    }
}
