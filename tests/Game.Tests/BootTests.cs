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
        public void J1_BootRunsTheLobbysDailyResetAndSavesItForTheNextRun()
        {
            var first = Boot.Run(dir);
            Assert.True(first.mainMenuLoaded && first.lobbyShown);
            Assert.Empty(first.log); // nothing logged by a new player's boot
            Assert.False(DialogAttentionController.Instance.isShow); // the lobby's panels are closed until shown
            Assert.False(string.IsNullOrEmpty(GameManager.Instance.profileUser.idPlayer)); // signed in to PlayFab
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
   
        // Play on the lobby's first level goes through the loading scene into the level, whose GameController starts;
        // Home from the pause panel goes back through the loading scene to a whole lobby, built anew.
        [Fact]
        public void PlayGoesThroughTheLoadingSceneToTheLevelAndHomeBackToANewLobby()
        {
            Boot.Run(dir);
            var lobby = UnityEngine.Object.FindObjectOfType<UIMainMenuController>();
            var scenes = new System.Collections.Generic.List<string>();
            Action<UnityEngine.SceneManagement.Scene, UnityEngine.SceneManagement.LoadSceneMode> onLoaded = (s, m) => scenes.Add(s.name);
            var errors = new System.Collections.Generic.List<string>();
            Application.LogCallback onLog = (m, st, t) => { if (t == LogType.Error || t == LogType.Exception) errors.Add(m); };
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += onLoaded;
            Application.logMessageReceived += onLog;
            try
            {
                lobby.OpenPanelChooseMap();
                TestScene.Frames(1, () => lobby.mapLoader != null);
                TestScene.Frames(0.1f);
                TestScene.Get<System.Collections.Generic.List<ElementLevel>>(lobby.mapLoader, "listElementLevel")[0].btnSelectLevel.onClick.Invoke();
                TestScene.Frames(1, () => lobby.prestartGamePanel != null);
                TestScene.Get<UnityEngine.UI.Button>(lobby.prestartGamePanel, "btnPlay").onClick.Invoke();
                TestScene.Frames(20, () => UnityEngine.Object.FindObjectOfType<GameController>()?.isActionIngame == true);
                var game = UnityEngine.Object.FindObjectOfType<GameController>();
                Assert.True(game != null && game.isActionIngame, string.Join("\n", errors));
                Assert.Equal(new[] { "Loading", "GamePlay" }, scenes);

                TestScene.Get<UnityEngine.UI.Button>(game.uiController.topUIPanel, "btnPause").onClick.Invoke();
                TestScene.Get<UnityEngine.UI.Button>(game.uiController.pauseGamePanel, "btnHome").onClick.Invoke();
                TestScene.Frames(10, () => scenes.Count == 4);
                TestScene.Frames(1);
                Assert.Equal(new[] { "Loading", "GamePlay", "Loading", "MainMenu" }, scenes);
                var again = UnityEngine.Object.FindObjectOfType<UIMainMenuController>();
                Assert.True(again != null && again != lobby && !string.IsNullOrEmpty(again.uiTopMainMenu.txtCoin.text));
                Assert.Empty(errors);
            }
            finally
            {
                UnityEngine.SceneManagement.SceneManager.sceneLoaded -= onLoaded;
                Application.logMessageReceived -= onLog;
            }
        }
    }
}
