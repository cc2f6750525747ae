/*
 * Inspector-created asset of combine settings: two integer percentages, integer lists for extra
 * diamonds, device rare percentages and lucky-combine percentages, and sprites for random combine,
 * all serialized through Odin.
 */
using UnityEngine;
using System.Collections.Generic;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "DataCombineConfig", menuName = "SkyForce/Data Combine")]
public class DataCombineConfig : SerializedScriptableObject
{
    public int percentOfDevice;
    public int percentExtra;
    public List<int> listDiamondExtra;
    public List<int> percentRareOfDevice;
    public List<Sprite> listSprRandomCombine;
    public List<int> listPercentLuckyCombine;

}
