using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class BootTests : IDisposable
    {
        readonly string oldPath = Application.persistentDataPath;
        readonly string dir = Path.Combine(Path.GetTempPath(), "boot-" + Guid.NewGuid().ToString("N"));

        public BootTests() { FrameLoop.Reset(); }

        public void Dispose()
        {
            // The lobby's daily-quest panel registers itself as the process-wide ad listener; it is gone with the scene.
            AlroRex.Sdk.Services.Manager.SdkManager.Instance.AdsManager.RegisterInterstitialListener(null, null, null, null);
            FrameLoop.Reset();
            Application.persistentDataPath = oldPath;
            foreach (var d in new[] { dir, dir + "-other" }) if (Directory.Exists(d)) Directory.Delete(d, true);
        }

        // The start (example/) boots to the lobby; on a new save the lobby's daily reset runs and its result is saved
        // to the file; a second run finds it and does not reset again.
        [Fact]
        public void BootRunsTheLobbysDailyResetAndSavesItForTheNextRun()
        {
            var first = Boot.Run(dir);
            Assert.True(first.mainMenuLoaded && first.lobbyShown);
            Assert.False(first.savedDataFound);
            Assert.True(first.dailyResetDue && first.dailyResetRan);

            // Read back from the saved file, not from memory.
            Application.persistentDataPath = dir + "-other";
            PlayerPrefs.HasKey("TimeLogin");
            Application.persistentDataPath = dir;
            var data = PlayerDataManager.Instance;
            Assert.False(Helper.CheckNewDay(data.GetTimeLogin()));  // today's login saved
            Assert.Equal(1, data.GetDayStarterPack());              // starter-pack day advanced from 0
            Assert.Equal(1, data.GetDailyBonusCount());             // the daily bonus panel gave day 1
            Assert.Equal(first.coin, data.GetCoin());

            FrameLoop.Reset();
            var second = Boot.Run(dir);
            Assert.True(second.savedDataFound && second.lobbyShown);
            Assert.False(second.dailyResetDue);
            Assert.Equal(1, PlayerDataManager.Instance.GetDayStarterPack());
            Assert.Equal(first.coin, second.coin);
        }
    }
}
