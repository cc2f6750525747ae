using System;
using GoogleMobileAds.Api;

namespace AlroRex.Sdk.Services.Ads
{
    // Rewarded video placements over AdMob: one ad is kept loading/loaded, shown on request and replaced after it closes.
    // The callbacks of a show and the registered listener both hear of its reward and its close; the ad SDK reports no clicks.
    public class AdsManager
    {
        private readonly RewardedAd ad;
        private bool loading;
        private Action showClosed;
        private Action<int> showReward;
        private Action listenerClosed, listenerNotLoaded;
        private Action<int> listenerReward;

        /// <summary>
        /// Loading of the first ad starts as soon as this is constructed.
        /// </summary>
        public AdsManager()
        {
            ad = new RewardedAd(AdManager.Instance.unit.rewardedAdUnit);
            ad.OnAdLoaded += (s, e) => loading = false;
            ad.OnAdFailedToLoad += (s, e) => loading = false;
            ad.OnUserEarnedReward += (s, reward) =>
            {
                // The SDK's reward amount is a double, rounded half to even: 2.5 gives 2 and 3.5
                // gives 4.
                int amount = (int)Math.Round(reward.Amount);
                showReward?.Invoke(amount);
                listenerReward?.Invoke(amount);
            };
            ad.OnAdClosed += (s, e) =>
            {
                // The per-show callbacks are copied and cleared before they run. A show started
                // from inside the closed callback then keeps its own callbacks.
                Action closed = showClosed;
                showClosed = null;
                showReward = null;
                closed?.Invoke();
                listenerClosed?.Invoke();
                Load();
            };
            Load();
        }

        private void Load()
        {
            if (loading || ad.IsLoaded()) return;
            loading = true;
            ad.LoadAd(new AdRequest.Builder().Build());
        }

        /// <summary>
        /// Every placement shares the one rewarded ad. The check also starts a load when none is
        /// loaded or loading, so polling it keeps an ad coming.
        /// </summary>
        public bool IsInterstitialLoaded(int placement)
        {
            Load();
            return ad.IsLoaded();
        }

        public void ShowInterstitial(int placement, Action onAdsClosed = null, Action onAdClicked = null, Action onAdNotLoaded = null, Action<int> onReward = null)
        {
            // When nothing is loaded, both the caller's and the listener's not-loaded callbacks
            // run, and no show callbacks are kept.
            if (!IsInterstitialLoaded(placement))
            {
                onAdNotLoaded?.Invoke();
                listenerNotLoaded?.Invoke();
                return;
            }
            showClosed = onAdsClosed;
            showReward = onReward;
            ad.Show();
        }

        /// <summary>
        /// Replaces any earlier listener, and a null argument clears that callback.
        /// </summary>
        public void RegisterInterstitialListener(Action onAdsClosed, Action onAdClicked, Action onAdNotLoaded, Action<int> onReward)
        {
            listenerClosed = onAdsClosed;
            listenerNotLoaded = onAdNotLoaded;
            listenerReward = onReward;
        }
    }
}
