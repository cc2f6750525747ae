/*
 * Inspector-edited asset of tuning values for the player ship, SE, satellites, AE, magnet, levels,
 * power-up prices and rewards. Its only logic is two energy helpers, each adding the zone index to
 * a base cost.
 */
using UnityEngine;
using System.Collections.Generic;
using SkyForce;

[CreateAssetMenu(fileName = "data player", menuName = "SkyForce/Data Player", order = 1)]
public class DataPlayerConfig : ScriptableObject
{
    [Header("PropertyPlayer")]
    public float speedShip;
    public float speedMoveFinished;
    public int atkBomb;
    public float timeShieldRivive;
    public float speedMoveStart;
    public float timeResetCombo;
    public List<int> listScoreCombo;
    public List<int> listScoreItem;
    public int numberItemMove;
    public float offsetXInstanceItemMove;
    public float offsetYInstanceItemMove;
    public float ratioDameHp;
    public float offsetYRemoveBullet;
    public int pumpkinBonus;
    public int lvlUnlockShipPvP;

    [Header("PropertySE")]
    public float speedSE;
    public Vector3 offsetSpawnSE;

    [Header("PropertySatellite")]
    public float rotateSpeed;

    [Header("PropertyAE")]
    public float speedFllowAir;

    //energy
    public int MaxEnergy;

    //item ignore
    public TypeItem[] ItemIgnoredModeNormal;
    public TypeItem[] ItemIgnoredModeHeroic;

    //level
    public int MaxLevelMap;
    public int MaxLevelZone;

    //Bonus
    //Mode noraml
    public float shootPercentBonusModeNormal;
    public float bulletSpeedBonusModeNormal;
    //Mode Heroic
    public float shootPercentBonusModeHeroic;
    public float bulletSpeedBonusModeHeroic;
    //level boss
    public List<int> levelsBoss;
    [Header("Magnet")]
    public float distanceNormal, distanceMagnet;

    [Header("Reward Share")]
    public int rewardCoinShare;

    public List<int> starPassZone;
    public List<int> levelPlayerSupport;

    //player energy
    public int BaseEnegryZone;
    public int BaseEnegryModeBoss;

    //list Zone
    [Header("Level")]
    public List<int> listZoneCloud;
    public List<int> listLevelHaveBoxDevice;

    [Header("Video Reward")]
    public int numberVideoReward;
    public int numberRewardVideo;

    [Header("Power up")]
    public int pricePow;
    public int priceBomb;
    public int priceHp;
    public int priceShield;

    public int limitPackBegniner;

    public int GetEnegryZone(int zone)
    {
        // Zone energy is the base plus the zone index, so it grows by one per zone: with
        // BaseEnegryZone 5, zone 0 costs 5 and zone 3 costs 8.
        return BaseEnegryZone + zone;
    }

    public int GetEnegryModeBoss(int zone)
    {
        // Boss mode adds one on top of the zone formula, so even zone 0 costs base plus 1: with
        // BaseEnegryModeBoss 5, zone 0 gives 6 and zone 3 gives 9.
        return BaseEnegryModeBoss + zone + 1;
    }
}
