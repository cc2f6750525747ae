/*
 * Holds one PlayerData row per ship in an Odin-serialized asset, together with shared upgrade,
 * passive skill and evolve costs. The nested Dictionary and the List<List<int>> fields are saved
 * only because the class derives from SerializedScriptableObject, since Unity's own serializer
 * skips both kinds.
 */
using UnityEngine;
using System.Collections.Generic;
using SkyForce;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName ="Data Level Players", menuName = "SkyForce/Data Level Players")]
public class ListPlayerData : SerializedScriptableObject
{
    public List<PlayerData> listPlayerData;
    public int levelsEvoleBonus;
    public int indexBonusEvole;
    public MaterialUpgrade materialUpgrade;
    public CoinPassiveSkill coinUpgradePassiveSkill;
    /// <summary>
    /// Looked up first by aircraft type and then by passive skill type, which gives that skill's
    /// level cap and start and bonus indexes.
    /// </summary>
    public Dictionary<TypeAircraft, Dictionary<TypeSkillPassive, InfoPassiveSkill>> dictSkillPassiveShip;

    /// <summary>
    /// The coin and gear evolve tables are lists of int lists, each paired with a single bonus
    /// value.
    /// </summary>
    [Header("Evole Ship")]
    public List<List<int>> listCoinUpgradeEvole;
    public int coinBonusEvole;
    public List<List<int>> listGearUpgradeEvole;
    public int materialBonusEvole;
    public List<MaterialUpgradeEvolve> listMaterialEvolveRare;
}

/// <summary>
/// One ship row: hp, atk and aoe int arrays, unlock cost, level and coupon caps, an icon, and the
/// rarity, level and mode needed to unlock it.
/// </summary>
[System.Serializable]
public class PlayerData
{
    public string name;
    public int[] hp;
    public int[] atk;
    public int[] aoe;
    public int coinUnlock;
    public int maxLevel;
    public int maxCoupon;
    public float coefficientCoinUpgrade;
    public Sprite icon;
    public TypeRare typeRare;
    public bool isSkin;
    public int numEvoleNow;
    public int levelUnlock;
    public TypeMode modeUnlock;
}
