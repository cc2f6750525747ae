/*
 * Checks that a second interstitial asked for while the first is still showing reports not-loaded
 * to its own callback and to the registered listener. The first show's reward and close then reach
 * its own callbacks first and the listener second, in that order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AlroRex.Sdk.Services.Manager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.TestScene;

namespace Game.Tests
{
    [Collection("Engine")]
    public class AdsTests : IDisposable
    {
        readonly List<string> errors = new List<string>();
        readonly Application.LogCallback onLog;

        public AdsTests()
        {
            FrameLoop.Reset();
            // Each test instance gets its own GUID-named temp folder, so no save from another run
            // is found there.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "t3-ads-" + Guid.NewGuid().ToString("N"));
            onLog = (m, s, t) => { if (t == LogType.Exception) errors.Add(m + "\n" + s); };
            Application.logMessageReceived += onLog;
        }

        /// <summary>
        /// Unhooks the log handler so later tests' exceptions don't land in this instance's list.
        /// </summary>
        public void Dispose() { Application.logMessageReceived -= onLog; }

        [Fact]
        public void WhileAnAdIsShowingASecondShowIsNotLoadedAndTheListenerHearsRewardAndClose()
        {
            var ads = SdkManager.Instance.AdsManager;
            Frames(0.1f);
            var heard = new List<string>();
            ads.RegisterInterstitialListener(() => heard.Add("listener closed"), null, () => heard.Add("listener not loaded"), r => heard.Add("listener reward " + r));
            // The finally clears the process-wide listener even if a show throws, so it can't hear
            // later tests' ads.
            try
            {
                ads.ShowInterstitial(5, () => heard.Add("closed"), null, () => heard.Add("not loaded"), r => heard.Add("reward " + r));
                ads.ShowInterstitial(5, () => heard.Add("2nd closed"), null, () => heard.Add("2nd not loaded"), r => heard.Add("2nd reward " + r));
                Frames(0.1f);
            }
            finally { ads.RegisterInterstitialListener(null, null, null, null); }

            Assert.Equal(new[] { "2nd not loaded", "listener not loaded", "reward 1", "listener reward 1", "closed", "listener closed" }, heard);
            // Placement 5 still counts as loaded once the first ad has closed.
            Assert.True(ads.IsInterstitialLoaded(5));
        }
    }
}
