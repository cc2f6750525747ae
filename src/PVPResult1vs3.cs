/*
 * Result records for a 1v3 match: one item per player with score, rewards and a me flag, and a
 * container whose constructor allocates four empty item slots that must be filled.
 */
using UnityEngine;

public class PVPResult1vs3ItemData
{
    public PlayerInfo playerInfo;
    public int score;
    public int luckyScore;
    public int medal;
    public int pvpPoint;
    public int money;
    public SkyForce.TypeMoney typeMoney;
    public bool isMe;
}

public class PVPResult1vs3Data
{
    public PVPResult1vs3ItemData[] items;
    public bool isRankReward;
    public SkyForce.PVPRank rankOld;
    public SkyForce.PVPRank rankNew;

    public PVPResult1vs3Data()
    {
        items = new PVPResult1vs3ItemData[4];
    }
}
