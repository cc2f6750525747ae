/*
 * Asset holding an ordered list of daily bonus entries, each pairing a TypeDailyBonus with an
 * integer quantity.
 */
using System.Collections.Generic;
using SkyForce;
using UnityEngine;

[CreateAssetMenu(fileName = "data DailyBonus", menuName = "SkyForce/Data DailyBonus")]
public class DailyBonusDataConfig : ScriptableObject
{
    public List<ElementDailyBonusData> listData;
}

[System.Serializable]
public class ElementDailyBonusData
{
    public TypeDailyBonus type;
    public int quantity;
}
