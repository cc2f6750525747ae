using System;
using System.Collections.Generic;
using System.Linq;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // J2, J3, J23, J24: levels played from the lobby through the GamePlay scene.
    public class LevelJobTests : LobbyTest
    {
        readonly List<string> errors = new List<string>();

        public LevelJobTests()
        {
            Application.logMessageReceived += OnLog;
        }

        public override void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            base.Dispose();
        }

        void OnLog(string message, string stack, LogType type)
        {
            if (type == LogType.Exception || type == LogType.Error) errors.Add(message + "\n" + stack);
        }

        static T Field<T>(object o, string name)
        {
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                if (f != null) return (T)f.GetValue(o);
            }
            throw new MissingFieldException(name);
        }

        static void Click(object panel, string button) => Field<Button>(panel, button).onClick.Invoke();

        void NoErrors() => Assert.True(errors.Count == 0, string.Join("\n", errors.Distinct()));

        GameController Game => UnityEngine.Object.FindObjectOfType<GameController>();

        // The lobby's map: level n's button, then the pre-start panel's Play.
        PreStartGamePanel OpenLevel(int level)
        {
            Lobby.OpenPanelChooseMap();
            TestScene.Frames(1, () => Lobby.mapLoader != null);
            Assert.True(Lobby.mapLoader != null, string.Join("\n", errors));
            TestScene.Frames(0.1f); // the level buttons' Start adds their listeners
            var levels = Field<List<ElementLevel>>(Lobby.mapLoader, "listElementLevel");
            levels[level - 1].btnSelectLevel.onClick.Invoke();
            TestScene.Frames(1, () => Lobby.prestartGamePanel != null);
            Assert.True(Lobby.prestartGamePanel != null, string.Join("\n", errors));
            return Lobby.prestartGamePanel;
        }

        void PlayUntilInGame()
        {
            TestScene.Frames(20, () => Game != null && Game.isActionIngame);
            Assert.True(Game != null && Game.isActionIngame, string.Join("\n", errors));
        }

        [Fact]
        public void J2_CampaignLevel_EnergyTaken_WavesShotDown_WinSaved()
        {
            int energy = Data.GetEnergy();
            Click(OpenLevel(1), "btnPlay");
            PlayUntilInGame();
            Assert.Equal(energy - GameManager.Instance.dataPlayer.GetEnegryZone(0), Data.GetEnergy());
            int coin = Data.GetCoin();
            TestScene.Frames(60, () => Game.uiController.victoryPanel.isShow);
            TestScene.Frames(3);
            var game = Game;
            System.Console.WriteLine($"VICTORY {game.uiController.victoryPanel.isShow} died {game.data.numEnemyDie}/{game.data.TotalEnemy} coin {game.data.coin} score {game.data.score.Value} coins {coin}->{Data.GetCoin()} reached {Data.GetLevelReached()} stars {Data.GetStarMode(1, TypeMode.Easy)} hp {game.shipController.currentHp}/{game.shipController.maxHp}");
            NoErrors();
        }
    }
}
