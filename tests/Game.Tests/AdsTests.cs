using System;
using System.Collections.Generic;
using System.IO;
using AlroRex.Sdk.Services.Manager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.PlayFabTests;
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
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "t3-ads-" + Guid.NewGuid().ToString("N"));
            onLog = (m, s, t) => { if (t == LogType.Exception) errors.Add(m + "\n" + s); };
            Application.logMessageReceived += onLog;
        }

        public void Dispose() { Application.logMessageReceived -= onLog; }

        [Fact]
        public void DoubleCoinsButtonShowsARewardedVideoAndItsRewardDoublesTheRunsCoins()
        {
            var gm = BootScene();
            var game = new GameObject("GameController");
            game.SetActive(false);
            var gc = game.AddComponent<GameController>();
            gc.data = ScriptableObject.CreateInstance<IngameData>();
            game.SetActive(true);
            var panel = new GameObject("VictoryPanel");
            panel.SetActive(false);
            panel.AddComponent<Canvas>();
            var victory = panel.AddComponent<VictoryPanel>();
            var x2 = new GameObject("btnX2Coin").AddComponent<Button>();
            foreach (var b in new[] { "btnNext", "btnHome", "btnSelectLevel", "btnReplay", "btnShareFb", "btnRank" })
                Set(victory, b, new GameObject(b).AddComponent<Button>());
            Set(victory, "btnX2Coin", x2);
            victory.objDisableX2Coin = new GameObject("objDisableX2Coin");
            panel.SetActive(true);
            Frames(0.5f);
            errors.Clear(); // GameController's Start stops at its pool: no level or ship is loaded, which this job does not need

            gc.data.coin = 150;
            int coins = gm.profileUser.GetCoin();
            Assert.True(SdkManager.Instance.AdsManager.IsInterstitialLoaded(5));

            x2.onClick.Invoke();
            Assert.False(x2.gameObject.activeSelf);
            Frames(0.5f);

            Assert.Equal(coins + 150, gm.profileUser.GetCoin());
            Assert.Equal(300, gc.data.coin);
            Assert.True(SdkManager.Instance.AdsManager.IsInterstitialLoaded(5)); // closed, and the next ad is loaded
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }

        [Fact]
        public void WhileAnAdIsShowingASecondShowIsNotLoadedAndTheListenerHearsRewardAndClose()
        {
            var ads = SdkManager.Instance.AdsManager;
            Frames(0.1f);
            var heard = new List<string>();
            ads.RegisterInterstitialListener(() => heard.Add("listener closed"), null, () => heard.Add("listener not loaded"), r => heard.Add("listener reward " + r));
            try
            {
                ads.ShowInterstitial(5, () => heard.Add("closed"), null, () => heard.Add("not loaded"), r => heard.Add("reward " + r));
                ads.ShowInterstitial(5, () => heard.Add("2nd closed"), null, () => heard.Add("2nd not loaded"), r => heard.Add("2nd reward " + r));
                Frames(0.1f);
            }
            finally { ads.RegisterInterstitialListener(null, null, null, null); }

            Assert.Equal(new[] { "2nd not loaded", "listener not loaded", "reward 1", "listener reward 1", "closed", "listener closed" }, heard);
            Assert.True(ads.IsInterstitialLoaded(5));
        }
    }
}
