/*
 * Checks that player data outlives the objects that save it. Values saved by one PlayerDataManager
 * are read by the next one and again after the prefs are reloaded from file. A profile rebuilt by
 * GameManager keeps the selected ship. The stored file shows neither key names nor values in plain
 * text. Each test points persistentDataPath at its own temporary directory and puts the old path
 * back in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SkyForce;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel, which matters because these tests
    /// change the static persistentDataPath.
    /// </summary>
    [Collection("Engine")]
    public class SaveDataTests : IDisposable
    {
        readonly string oldPath = Application.persistentDataPath;
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets a fresh GUID directory.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "savedata-" + Guid.NewGuid().ToString("N"));

        public SaveDataTests() { FrameLoop.Reset(); Application.persistentDataPath = dir; }

        public void Dispose()
        {
            FrameLoop.Reset();
            Application.persistentDataPath = oldPath;
            // The "-other" directory exists only if the coin test switched to it; both directories
            // are deleted recursively.
            foreach (var d in new[] { dir, dir + "-other" }) if (Directory.Exists(d)) Directory.Delete(d, true);
        }

        [Fact]
        public void CoinsSavedByPlayerDataManagerComeBackInTheNextOneAndAfterAReloadFromFile()
        {
            var first = new GameObject("PlayerDataManager").AddComponent<PlayerDataManager>();
            PlayerDataManager.Instance.SaveCoin(1234);
            UnityEngine.Object.Destroy(first.gameObject);
            // Destroy takes effect at the end of a frame, so one step is needed before the
            // destroyed component compares equal to null.
            FrameLoop.Step(1 / 60f);
            Assert.True(first == null);

            var second = new GameObject("PlayerDataManager").AddComponent<PlayerDataManager>();
            Assert.Same(second, PlayerDataManager.Instance);
            Assert.Equal(1234, PlayerDataManager.Instance.GetCoin());

            PlayerPrefs.Save();
            Application.persistentDataPath = dir + "-other"; // another install: nothing saved there
            // A path with no saved file answers the default coin count of 5000.
            Assert.Equal(5000, PlayerDataManager.Instance.GetCoin());
            Application.persistentDataPath = dir;            // back: the prefs are read from the saved file
            Assert.Equal(1234, PlayerDataManager.Instance.GetCoin());
        }

        [Fact]
        public void TheSelectedShipComesBackAsItsTypeAircraftWhenTheGameStartsAgain()
        {
            new GameObject("PlayerDataManager").AddComponent<PlayerDataManager>();
            new GameObject("SpaceXServices").AddComponent<SpaceXServices>();
            // Awake builds the profile from the saved data.
            GameManager Launch() => TestScene.GameManager(true, g =>
            {
                // Each launch adds nine empty PlayerData entries to the level list through its
                // setup callback.
                for (int i = 0; i < 9; i++) g.dataLevelPlayer.listPlayerData.Add(new PlayerData());
            });

            var first = Launch();
            Assert.Equal(TypeAircraft.LinnetAircraft, (TypeAircraft)first.profileUser.GetCurrentPlayerSelect());
            first.profileUser.SaveCurrentPlayerSelect((int)TypeAircraft.H370);
            // No frame runs here, so the selection must already be saved when
            // SaveCurrentPlayerSelect returns.
            UnityEngine.Object.DestroyImmediate(first.gameObject); // the game quits before its first frame

            var next = Launch();
            // A different profile object shows the ship came back through the saved data and not
            // through a shared instance.
            Assert.NotSame(first.profileUser, next.profileUser);
            Assert.Equal(TypeAircraft.H370, (TypeAircraft)next.profileUser.GetCurrentPlayerSelect());
        }

        [Fact]
        public void MissingKeysAnswerTheGamesDefaultsAndStoredValuesAreMasked()
        {
            var data = new GameObject("PlayerDataManager").AddComponent<PlayerDataManager>();
            Assert.Equal(5000, data.GetCoin());
            Assert.Equal(-1, data.GetCurrentSESelect());
            Assert.True(data.IsFirstTimePlayPvp());
            Assert.Equal(PVPRank.None, data.GetPvpReceveivedGiftRank());
            Assert.Equal(new byte[] { 0 }, data.GetListHonor());

            data.SaveCoin(987654);
            data.SaveUseName("Pilot Zed");
            data.SaveListHonor(new byte[] { 3, 7 });
            data.SavePvpReceveivedGiftRank(PVPRank.Diamond_1);
            PlayerPrefs.Save();
            string raw = File.ReadAllText(Path.Combine(dir, "PlayerPrefs.json"));
            foreach (var plain in new[] { "Coin", "987654", "UseName", "Pilot Zed", "Honor" }) Assert.DoesNotContain(plain, raw);
            // The plain key name is absent from PlayerPrefs, so the coin count is stored under
            // another key.
            Assert.False(PlayerPrefs.HasKey("Coin"));

            Assert.Equal(987654, data.GetCoin());
            Assert.Equal("Pilot Zed", data.GetUseName());
            Assert.Equal(new byte[] { 3, 7 }, data.GetListHonor());
            Assert.Equal(PVPRank.Diamond_1, data.GetPvpReceveivedGiftRank());
        }
    }
}
