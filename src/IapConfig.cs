/*
 * Asset for in-app purchase packages: a dictionary of InfoPackage keyed by IdPackIap, plus five
 * named packages such as first purchase and online reward. Odin serializes the dictionary.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using SkyForce;
using UnityEngine;

[CreateAssetMenu(fileName = "IapConfig",menuName = "SkyForce/Iap Config")]
public class IapConfig : SerializedScriptableObject
{
		public Dictionary<IdPackIap, InfoPackage> dictInfoPackage;
		public InfoPackage firstPurchase;
		public InfoPackage dailyPurchase;
		public InfoPackage dailyPremium;
		public InfoPackage dailyPermanent;
		public InfoPackage onlineReward;
}
