/*
 * Maps each GiftCodeType to its DataGift. Deriving from Odin's SerializedScriptableObject is what
 * lets the Dictionary be saved, which Unity's own serializer cannot do.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(menuName = "SkyForce/GiftDatabase",fileName = "GiftDatabase")]
public class GiftDatabase : SerializedScriptableObject
{
    public Dictionary<GiftCodeType,DataGift> giftList;
    public static void Claim(GiftCodeType type, int amount)
    {
    }
}
