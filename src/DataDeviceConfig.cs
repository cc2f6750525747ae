/*
 * Odin-serialized asset describing devices: level and star caps, a list of InfoDevice entries, and
 * InfoResource values keyed by int. Each InfoDevice keeps its own int-keyed InfoIndex dictionary
 * of attack and hp start values and ratios.
 */
using UnityEngine;
using System.Collections.Generic;
using Sirenix.OdinInspector;



[CreateAssetMenu(fileName = "DataDeviceConfig", menuName = "SkyForce/Data Device")]
public class DataDevice : SerializedScriptableObject
{
    public int maxLevel;
    public int maxStar;
    public List<InfoDevice> listInfoDevices;
    /// <summary>
    /// A plain Dictionary is not serialized by Unity itself; SerializedScriptableObject lets Odin
    /// store it, along with the non-[Serializable] classes below.
    /// </summary>
    public Dictionary<int, InfoResource> dictInfoCoinDevices;
}

public class InfoDevice
{
    public TypeSetDevices typeSet;
    public TypeRare typeRare;
    public string nameDevice;

    public int maxCoupon;
    public Dictionary<int, InfoIndex> dictInfoDevices;
}

public class InfoIndex
{
    public int atkStart;
    public int ratioAtk;
    public int hpStart;
    public int ratioHp;
}

public class InfoResource
{
    public int coinStart;
    public int ratioCoinUpgrade;
    public int gearStart;
    public int ratioGearUpgrade;
    public int coinSellStart;
    public int ratioCoinSell;
}
