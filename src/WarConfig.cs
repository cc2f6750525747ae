/*
 * Serializable data for war mode: an unlock level, each zone's turn limit, coin and medal rewards
 * and ship type, and gift lists tied to turn thresholds.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class WarZoneItemConfig
{
    public int maxTurn;
    public int coin;
    public int medal;
    public int shipType;
}

[System.Serializable]
public class WarRewardItemConfig { 
    public int turn;
    public List<Gift> gifts;
}

[System.Serializable]
public class WarConfig {

    public int levelUnlock;
    public WarZoneItemConfig[] zones;
    public WarRewardItemConfig[] rewards;

}
