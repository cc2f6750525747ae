/*
 * AEData rows give an item's level and coupon caps, starting attack and step, coin cost factor and
 * unlock settings. ListAEData keeps them in an asset with one shared InfoUpgrade.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AEData
{
    public string name;
    public int maxLevel;
    public int maxCoupon;
    public int atkStart;
    public int atkUP;
    public int coefficientCoinUpgrade;
    public bool isUnlockByCoin;
    public int priceUnlock;
    public string ConditionUnlock;
}

[CreateAssetMenu (fileName ="AE Date",menuName = "SkyForce/AE Data")]
public class ListAEData : ScriptableObject
{
    public List<AEData> aeData;
    public InfoUpgrade infoUpgrade;
}
