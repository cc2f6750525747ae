/*
 * CoinPassiveSkill holds an int array of coin upgrade values. InfoPassiveSkill holds a level cap
 * and float start and bonus indexes.
 */
using UnityEngine;
using SkyForce;

[System.Serializable]
public class CoinPassiveSkill 
{
    public int[] coinUpgrade;
}
    
[System.Serializable]
public class InfoPassiveSkill
{
    public int levelMax;
    public float indexStart;
    public float indexBonus;
}
