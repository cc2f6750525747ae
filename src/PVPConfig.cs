/*
 * PvP tuning carried inside ServerConfig: reward tiers, each with a point requirement and six
 * resource counts, two pairs of replay bounds, and four PointConfig tables for 1vs1 and 1vs3 in
 * gold and diamond variants. ServerConfig.defaultConfig fills every field, and the empty
 * constructors let JSON deserialization build instances.
 */
using System.Collections.Generic;

public class PVPConfigRewardItem
{
    public int pointRequest;
    public int nCoin;
    public int nDiamond;
    public int nGas;
    public int nGear;
    public int nNut;
    public int nMedal;
}

public class PVPConfig
{
    public int firstBonusPoint;
    public int deltaLevelShip;
    public int levelUnlock;
    public float probFake;
    public List<PVPConfigRewardItem> rewardList;
    public float replayMin;
    public float replayMax;
    public float replayMinU;
    public float replayMaxU;
    public PointConfig p1vs1Gold;
    public PointConfig p1vs1Diamond;
    public PointConfig p1vs3Gold;
    public PointConfig p1vs3Diamond;
    
    public PVPConfig()
    {
    }
}

/// <summary>
/// In defaultConfig each of these arrays has two entries for the 1vs1 tables and four for the 1vs3
/// tables.
/// </summary>
public class PointConfig
{
    public int[] pLessTG3;
    public int[] pGreTEG3;
}
