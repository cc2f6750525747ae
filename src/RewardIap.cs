/*
 * One reward inside an IAP package: a TypeRewardIapPack kind and an amount.
 */
using SkyForce;
using UnityEngine;

public class RewardIap
{
	public TypeRewardIapPack type;
	public int amount;

}
