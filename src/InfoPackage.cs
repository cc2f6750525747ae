/*
 * Describes one package: a name, a list of RewardIap entries, a one-time diamond count, and a
 * numBuy that starts at 1.
 */
using System.Collections.Generic;
using Sirenix.Serialization;
using UnityEngine;


public class InfoPackage
{
	public string name;
	public List<RewardIap> listRewardPack;
	public int numberDiamondOneTimePurchase;
	public int numBuy = 1;
}
