using System;
using System.Collections.Generic;
using System.IO;
using AlroRex.Sdk.Services.Interfaces;
using AlroRex.Sdk.Services.Payment;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class PlayFabTests : IDisposable
    {
        readonly List<string> errors = new List<string>();
        readonly Application.LogCallback onLog;

        public PlayFabTests()
        {
            FrameLoop.Reset();
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "t3-playfab-" + Guid.NewGuid().ToString("N"));
            onLog = (m, s, t) => { if (t == LogType.Exception) errors.Add(m + "\n" + s); };
            Application.logMessageReceived += onLog;
        }

        public void Dispose() { Application.logMessageReceived -= onLog; }

        // What the boot scene holds for the game's services: the kept managers and GameManager with its serialized parts
        // (the store's product list given or empty). Also used by PurchaseTests and AdsTests.
        internal static GameManager BootScene(List<InAppProduct> products = null)
        {
            UnityEngine.SceneManagement.SceneManager.scenesInBuild = new[] { "LoadingStart", "MainMenu", "GamePlay" };
            PlayFab.PlayFabStandInServer.TitleData["ServerConfigVersion"] = "1";
            new GameObject("PlayerDataManager").AddComponent<PlayerDataManager>();
            new GameObject("ServerTime").AddComponent<ServerTime>();
            new GameObject("SpaceXServices").AddComponent<SpaceXServices>();
            new GameObject("FbController").AddComponent<AlroRex.Sdk.Helper.FacebookHelper.FbController>();
            var sound = new GameObject("SoundManager");
            sound.SetActive(false);
            var sm = sound.AddComponent<SoundManager>();
            sm.bgMusic = sound.AddComponent<AudioSource>();
            sm.fxSound = sound.AddComponent<AudioSource>();
            sm.specialSound = sound.AddComponent<AudioSource>();
            sm.fxSoundEatItem = sound.AddComponent<AudioSource>();
            sm.fxSoundTxtCombo = sound.AddComponent<AudioSource>();
            sm.musicList = new AudioClip[0];
            sm.audioList = new[] { Resources.Load<AudioClip>("button-click 1") };
            var shot = new GameObject("SoundOneShot");
            sm.prefabsSoundOneShot = shot.AddComponent<ActiveSoundOneShot>();
            sm.prefabsSoundOneShot.soundFX = shot.GetComponent<AudioSource>();
            FrameLoop.MakePrefab(shot);
            sound.SetActive(true);
            new GameObject("PvpSprite").AddComponent<PvpSprite>().unknownFlag = new Texture2D(2, 2);
            new GameObject("LoadingManager").AddComponent<LoadingManager>();
            var waiting = new GameObject("WaitingCanvas");
            waiting.AddComponent<Canvas>();
            waiting.SetActive(false);
            TestScene.Set(waiting.AddComponent<WaitingCanvas>(), "text", waiting.AddComponent<Text>());
            waiting.SetActive(true);
            return TestScene.GameManager(true, gm =>
            {
                var go = gm.gameObject;
                gm.progressQuestDataConfig = ScriptableObject.CreateInstance<ProgressQuestDataConfig>();
                gm.progressQuestDataConfig.listData = new List<ElementProgressQuestData>();
                var payment = go.GetComponent<PaymentManager>();
                payment.productList = products ?? new List<InAppProduct>();
                gm.iapController = go.AddComponent<IapController>();
                gm.facebookController = go.AddComponent<FacebookController>();
                gm.tutorialController = go.AddComponent<TutorialController>();
                gm.endlessModeController = go.AddComponent<EndlessModeController>();
                gm.modeBossController = go.AddComponent<ModeBossController>();
                gm.modeBossController.valueIdBoss = new int[0];
            });
        }

        [Fact]
        public void SignInSavesProgressToTheCloudAndSyncBringsItBack()
        {
            var gm = BootScene();
            TestScene.Frames(0.1f);
            string id = null;
            PlayfabHelper.LoginPlayfab(r => id = r.PlayFabId, e => errors.Add(e.ErrorMessage));
            TestScene.Frames(1f, () => id != null);
            Assert.True(id != null, string.Join("\n", errors));
            Assert.Equal(id, gm.profileUser.idPlayer);

            gm.profileUser.AddCoin(1234 - gm.profileUser.GetCoin(), "test");
            PlayfabHelper.SyncDataToCloud();
            TestScene.Frames(0.1f);
            gm.profileUser.AddCoin(-1000, "test");
            Assert.Equal(234, PlayerDataManager.Instance.GetCoin());

            PlayfabHelper.SysncDataFromCloud();
            TestScene.Frames(0.5f);
            Assert.Equal(1234, PlayerDataManager.Instance.GetCoin());
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }

        [Fact]
        public void LeaderboardRanksTheStatisticsPlayersSent()
        {
            new GameObject("SpaceXServices").AddComponent<SpaceXServices>();
            new GameObject("PvpSprite").AddComponent<PvpSprite>().unknownFlag = new Texture2D(2, 2);
            string stat = "coin-" + Guid.NewGuid().ToString("N");
            var ids = new List<string>();
            foreach (var (player, points) in new[] { ("t3-a", 50), ("t3-b", 300), ("t3-c", 120) })
            {
                PlayfabHelper.LoginPlayfabWithCustomId(player, true, r =>
                {
                    ids.Add(r.PlayFabId);
                    PlayfabHelper.UpdatePointLeaderBoard_(stat, points, null, null);
                }, null);
                TestScene.Frames(0.1f);
            }
            List<PlayFab.ClientModels.PlayerLeaderboardEntry> top = null, around = null;
            PlayfabHelper.GetPointLeaderBoard(stat, 0, 2, r => top = r.Leaderboard, null);
            PlayfabHelper.GetPointLeaderBoardAroundPlayer(stat, 1, r => around = r.Leaderboard, null);
            TestScene.Frames(0.1f);

            Assert.Equal(new[] { ids[1], ids[2] }, top.ConvertAll(e => e.PlayFabId));
            Assert.Equal(new[] { 300, 120 }, top.ConvertAll(e => e.StatValue));
            Assert.Equal(ids[2], Assert.Single(around).PlayFabId);
            Assert.Equal(1, around[0].Position);
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }
    }
}
