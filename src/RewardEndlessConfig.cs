/*
 * Odin-serialized asset holding the list of DataRewardEndless entries.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(menuName = "SkyForce/Reward Endless",fileName = "RewardEndless")]
public class RewardEndlessConfig : SerializedScriptableObject
{
	public List<DataRewardEndless> listDataRewardEndless;
}
