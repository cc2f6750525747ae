/*
 * MaterialUpgrade holds coin and gear count arrays for upgrades. MaterialUpgradeEvolve holds the
 * fragment count, diamond cost and bonus index for evolving.
 */
using UnityEngine;

[System.Serializable]
public class MaterialUpgrade 
{
    public int[] coinUpgrade;
    public int[] numberGearUpgrade;
}

[System.Serializable]
public class MaterialUpgradeEvolve
{
    public int fragmentShip;
    public int diamondEvolve;
    public int indexBonus;
}
