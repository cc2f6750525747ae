/*
 * Odin-serialized asset mapping each TypeGift to an Items holder whose counts array gives the
 * amounts. The dictionary needs Odin's serializer to be saved.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using SkyForce;
using UnityEngine;

[CreateAssetMenu(menuName = "SkyForce/Reward Level Boss Mode", fileName = "RewardLevelBossMode")]
public class RewardBossMode : SerializedScriptableObject
{
    public Dictionary<TypeGift,Items> dictReward;
}
[Serializable]
public class Items
{
    public int[] counts;
    
}
