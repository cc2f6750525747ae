// Stand-in for Google Mobile Ads (ads): an ad loads (loaded raised on the frame loop), shows, and reports closed; a rewarded ad reports its reward through the listener's own handler.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs { }

    public class Reward : EventArgs
    {
        public double Amount { get; set; }
    }

    // One full-screen ad unit: LoadAd -> OnAdLoaded next frame; Show -> OnAdOpening, then (rewarded: OnUserEarnedReward and) OnAdClosed next frame.
    public abstract class FullScreenAd
    {
        private bool loaded;
        private int loadRequest;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        protected FullScreenAd(string adUnitId) { }

        public void LoadAd(AdRequest request)
        {
            int id = ++loadRequest;
            AdFrameQueue.Post(() =>
            {
                if (id != loadRequest) return;
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!IsLoaded()) return;
            loaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            AdFrameQueue.Post(Completed);
            AdFrameQueue.Post(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
        }

        protected virtual void Completed() { }
    }

    public class InterstitialAd : FullScreenAd
    {
        public InterstitialAd(string adUnitId) : base(adUnitId) { }
    }

    public class RewardedAd : FullScreenAd
    {
        public event EventHandler<Reward> OnUserEarnedReward;

        public RewardedAd(string adUnitId) : base(adUnitId) { }

        // The ad was watched to the end.
        protected override void Completed() { OnUserEarnedReward?.Invoke(this, new Reward { Amount = 1 }); }
    }

    // Delivers ad callbacks on the engine's frame loop, as the SDK does on the main thread.
    internal static class AdFrameQueue
    {
        private static readonly List<Action> pending = new List<Action>();
        private static bool hooked;

        public static void Post(Action action)
        {
            if (!hooked) { hooked = true; FrameLoop.Tick += Drain; FrameLoop.Resetting += pending.Clear; }
            pending.Add(action);
        }

        private static void Drain()
        {
            if (pending.Count == 0) return;
            Action[] now = pending.ToArray();
            pending.Clear();
            foreach (Action a in now)
            {
                try { a(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
