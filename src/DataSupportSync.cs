/*
 * Plain data holder pairing a support item type with its upgrade level.
 */
using UnityEngine;

public class DataSupportSync
{
    public int type;

    public int levelUpGrade;



    public DataSupportSync()
    {

    }
}
