/*
 * SEData rows match AEData except that they have a diamondUnlock cost in place of the coin price
 * and the unlock flag. ListSEData keeps them with the same InfoUpgrade type that ListAEData uses,
 * which holds coin and nut material arrays.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SEData
{
    public string name;
    public int maxLevel;
    public int maxCoupon;
    public int atkStart;
    public int atkUP;
    public int coefficientCoinUpgrade;
    public int diamondUnlock;
    public string ConditionUnlock;
}

[CreateAssetMenu(fileName ="SE Data", menuName = "SkyForce/SE Data")]
public class ListSEData : ScriptableObject
{
    public List<SEData> listSEData;
    public InfoUpgrade infoUpgrade;
}

[System.Serializable]
public class InfoUpgrade
{
    public int[] coinUpgrade;
    public int[] materialNutUpgrade;
}
