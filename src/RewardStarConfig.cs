/*
 * Asset of star and diamond reward values: base amounts plus two star thresholds and a diamond
 * amount, created from the SkyForce asset menu.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Sirenix.OdinInspector;
using DG.Tweening;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "RewardStarConfig", menuName = "SkyForce/RewardStarConfig")]
public class RewardStarConfig : SerializedScriptableObject {
    public int numStarRewardBase;
    public int numDiamondRewardBase;

    public int starNext1;
    public int starNext2;
    public int diamondNext;
}
