/*
 * Asset with one DataSatellite row per satellite and a shared InfoUpgradeData.
 */
using UnityEngine;
using System.Collections.Generic;
using SkyForce;

[CreateAssetMenu (fileName ="Satellite Data", menuName = "SkyForce/Data Satellite")]
public class ListSatelliteData : ScriptableObject
{
    public List<DataSatellite> listDataSatellite;
    public InfoUpgradeData upgradeData;
} 

/// <summary>
/// Each row holds arrays of hp and attack bonuses for the ship and skill attack values, a
/// countdown, and unlock settings by coin price or by descriptive text.
/// </summary>
[System.Serializable]
public class DataSatellite
{
    public string name;
    public string descriptionUnlock;
    public int maxLevel;
    public int[] hpsUpForShip;
    public int[] atksUpForShip;
    public float[] atkSkill;
    public int timeCountdown;
    public int indexIndividual;
    public bool isUnlockByCoin;
    public int priceUnlock;
    public int maxCoupon;
    public int coefficientCoinUpgrade;
    public string end;
}

[System.Serializable]
public class InfoUpgradeData
{
    public int[] coinsUpgarde;
    public int[] gasMaterial;
    public int[] diamondsUpgrade;
}
