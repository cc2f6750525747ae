/*
 * Plain data holder for a ship's type, upgrade level, per-skill upgrade levels and skin.
 */
using UnityEngine;

public class DataShipSync
{
    public int typeShip;

    public int levelUpGradeShip;

    public int[] levelUpGradeSkill;

    public int skin;

    public DataShipSync()
    {

    }
}
