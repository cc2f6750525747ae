using System;
using System.Collections.Generic;
using SkyForce;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class GameplayTests : IDisposable
    {
        readonly List<string> errors = new List<string>();

        public GameplayTests()
        {
            FrameLoop.Reset();
            Application.persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "t5-play-" + Guid.NewGuid().ToString("N"));
            Application.logMessageReceived += OnLog;
        }

        public void Dispose() { Application.logMessageReceived -= OnLog; }

        void OnLog(string message, string stack, LogType type)
        {
            if (type == LogType.Exception || type == LogType.Error) errors.Add(message);
        }

        // GameController.Awake starts each game's IngameData: the counters left by the last game are cleared, the play
        // clock starts now, and an endless run resumed from the save point written on pause
        // (EndlessModeController.SetModeEndlessWhenPause) takes back its score and coins.
        [Theory]
        [InlineData(GameMode.Endless, true, 1200, 35)]
        [InlineData(GameMode.Endless, false, 0, 0)]
        [InlineData(GameMode.Campain, true, 0, 0)]
        public void GameControllerStartsTheGamesDataAndAResumedEndlessRunGetsItsSavedScoreAndCoins(GameMode mode, bool resumed, int score, int coin)
        {
            new GameObject("PlayerDataManager").AddComponent<PlayerDataManager>();
            new GameObject("SpaceXServices").AddComponent<SpaceXServices>();
            var gm = TestScene.GameManager(false, g => g.endlessModeController = g.gameObject.AddComponent<EndlessModeController>());

            gm.profileUser.SetModeSelect(mode);
            gm.endlessModeController.SetModeEndlessWhenPause(1200, 35, 2, 1);
            gm.endlessModeController.isContinusSavePointEndless = resumed;
            var data = ScriptableObject.CreateInstance<IngameData>();
            data.numEnemyDie = 7;
            data.coin = 99;
            data.timePlay = 40f;
            FrameLoop.Step(0.5f);

            var gcGo = new GameObject("GameController");
            gcGo.SetActive(false);
            var gc = gcGo.AddComponent<GameController>();
            gc.enabled = false; // only Awake: its Start loads and starts the level, which this test does not need
            gc.data = data;
            gcGo.SetActive(true);

            Assert.Equal(score, data.score.Value);
            Assert.Equal(coin, data.coin);
            Assert.Equal(0, data.numEnemyDie);
            Assert.Equal(0f, data.timePlay);
            Assert.Equal(Time.time, data.startTime);
            Assert.True(Time.time > 0);
            Assert.Empty(errors);
        }
    }
}
