/*
 * Level completion rewards: material count arrays, a coin base with per-mode ratios and a bonus,
 * level lists for the Linnet, Lack and Eagle fragments, and entries that name which aircraft is
 * received at which level and mode.
 */
using UnityEngine;
using SkyForce;
using System.Collections.Generic;

[System.Serializable]
public class RewardMaterial
{
    public int[] numberGears;
    public int[] numberNuts;
    public int[] numberGass;
}

[CreateAssetMenu(fileName = "Reward Level", menuName = "SkyForce/Reward Level")]
public class RewardCompleteLevel : ScriptableObject
{
    public List<RewardMaterial> listRewardMaterial;
    public int coinBase;
    public float[] ratioCoinMode;
    public int coinBonus;
    
    [Header("Level Frag Linnet")]
    public List<int> listLvlFragLinnet;
    [Header("Level Frag Lack")]
    public List<int> listLvlFragLack;
    [Header("Level Frag Eagle")]
    public List<int> listLvlFragEagle;

    /// <summary>
    /// Each entry links an unlock level and a TypeMode to the TypeAircraft given.
    /// </summary>
    public List<RewardReceiveShip> listLvlReceiveShip;
}
[System.Serializable]
public class RewardReceiveShip
{
    public int lvlUnlock;
    public TypeMode typeMode;
    public TypeAircraft idAirCraft;
}

/// <summary>
/// Keeps separate coin arrays for a first completion and for replays.
/// </summary>
[System.Serializable]
public class RewardCoin
{
    public int[] coinsFirst;
    public int[] coinsReplay;
}
