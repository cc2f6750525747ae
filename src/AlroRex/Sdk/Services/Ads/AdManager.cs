using GoogleMobileAds.Api;

namespace AlroRex.Sdk.Services.Ads
{
    public class AdManager
    {
        private static AdManager instance;
        /// <summary>
        /// Created on first access; creating it also builds the AdMobController for the
        /// interstitial unit.
        /// </summary>
        public static AdManager Instance { get { return instance ?? (instance = new AdManager()); } }

        // The store ad unit ids are not part of this build.
        public readonly AdMobUnit unit = new AdMobUnit
        {
            appId = "YOUR_ADMOB_APP_ID",
            interstitialAdUnit = "YOUR_ADMOB_INTERSTITIAL_UNIT",
            rewardedAdUnit = "YOUR_ADMOB_REWARDED_UNIT"
        };

        /// <summary>
        /// Gets only the interstitial unit; AdsManager reads the rewarded unit from `unit` itself.
        /// </summary>
        public readonly AdMobController admob;

        private AdManager()
        {
            admob = new AdMobController(unit.interstitialAdUnit);
        }
    }

    // AdMob interstitials: one is loaded on request and shown when loaded; a closed ad is followed by a new load.
    public class AdMobController
    {
        private readonly string adUnitId;
        private InterstitialAd interstitial;
        private bool loading;

        public AdMobController(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void RequestInterstitial()
        {
            // Does nothing while a load is in flight or an ad is already loaded, so repeated calls
            // start at most one load.
            if (loading || IsInitInterstitial()) return;
            // The ad object and its handlers are created once and reused for every later load, so
            // no handler is added twice.
            if (interstitial == null)
            {
                interstitial = new InterstitialAd(adUnitId);
                interstitial.OnAdLoaded += (s, e) => loading = false;
                // A failed load only clears the flag and does not retry; the next
                // RequestInterstitial call tries again.
                interstitial.OnAdFailedToLoad += (s, e) => loading = false;
                // Closing a shown ad starts the next load right away.
                interstitial.OnAdClosed += (s, e) => RequestInterstitial();
            }
            loading = true;
            interstitial.LoadAd(new AdRequest.Builder().Build());
        }

        public bool IsInitInterstitial()
        {
            return interstitial != null && interstitial.IsLoaded();
        }

        public void ShowInterstitialAd()
        {
            // Does nothing when no ad is loaded, and the caller is not told that nothing was
            // shown.
            if (IsInitInterstitial()) interstitial.Show();
        }
    }
}
