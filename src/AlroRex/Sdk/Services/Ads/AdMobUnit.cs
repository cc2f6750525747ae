/*
 * Serializable holder for an app id plus banner, interstitial and rewarded ad unit ids.
 */
using System;
using UnityEngine;
namespace AlroRex.Sdk.Services.Ads
{
    [Serializable]
    public class AdMobUnit
    {
        public string appId;
        public string bannerAdUnit;
        public string interstitialAdUnit;
        public string rewardedAdUnit;
    }
}
