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

        // J2: Play is refused without the energy the zone costs; with it the level loads through the loading scene,
        // its two waves are shot down, and the victory panel pays the coins and saves stars and the next level.
        [Fact]
        public void J2_CampaignLevelIsWonAndSaved()
        {
            var prestart = OpenLevel(1);
            int cost = GameManager.Instance.dataPlayer.GetEnegryZone(0), energy = Data.GetEnergy();
            GameManager.Instance.profileUser.AddEnergy(cost - 1 - energy, false);
            Click(prestart, "btnPlay");
            Assert.True(Field<UICanvas>(Lobby, "notResourcesPanel").isShow);
            Assert.Equal(cost - 1, Data.GetEnergy());
            GameManager.Instance.profileUser.AddEnergy(cost + 1, false);
            int coin = Data.GetCoin();
            Click(prestart, "btnPlay");
            PlayUntilInGame();
            Assert.Equal(cost, Data.GetEnergy());
            Assert.True(Game.shipController.gameObject.activeSelf);
            Assert.False(Game.uiController.topUIPanel.btnSkillSatellite.gameObject.activeSelf); // no satellite: the HUD without its skill
            Assert.True(Field<Button>(Game.uiController.topUIPanel, "btnPause").gameObject.activeSelf);

            TestScene.Frames(60, () => Game.uiController.victoryPanel.isShow);
            Assert.True(Game.uiController.victoryPanel.isShow);
            Assert.Equal(6, Game.data.numEnemyDie); // two waves of three
            Assert.True(Game.data.coin > 0);
            Assert.Equal(coin + Game.data.coin, Data.GetCoin());
            Assert.Equal(2, Data.GetLevelReached());
            Assert.Equal(3, Data.GetStarMode(1, TypeMode.Easy));
            NoErrors();
        }

        // J2: the ship is shot down; a revive costs diamonds, brings the ship back with the revive share of its HP, and
        // once it is down again, leaving shows the failure panel and counts a loss; the replay's enemies are weaker.
        [Fact]
        public void J2_LostLevelIsRevivedByDiamondsThenFailed()
        {
            Click(OpenLevel(1), "btnPlay");
            PlayUntilInGame();
            TestScene.Frames(5, () => Game.listEnemy.Count > 0);
            float hp = Game.listEnemy[0].hpMax;
            var ui = Game.uiController;
            var ship = Game.shipController;
            int price = ServerConfigManager.Instance.Config.genaralConfig.spawn[0];
            GameManager.Instance.profileUser.AddDiamond(price - Data.GetDiamond(), "test");
            ship.HP(ship.maxHp);
            Assert.True(ui.needBackupPercentPanel.isShow); // the first wave is out: half the level is done
            Click(ui.needBackupPercentPanel, "btnContinueDiamond");
            Assert.Equal(0, Data.GetDiamond());
            PlayUntilInGame();
            Assert.True(ship.gameObject.activeSelf);
            Assert.Equal(GameManager.Instance.dataUI.percentBackupDiamon * ship.maxHp, ship.currentHp);

            TestScene.Frames(GameManager.Instance.dataPlayer.timeShieldRivive + 0.5f); // the revive shield wears off
            ship.HP(ship.maxHp);
            Click(ui.needBackupPercentPanel, "btnClose");
            Assert.True(ui.callForBackupPanel.isShow);
            Click(ui.callForBackupPanel, "btnLeave");
            TestScene.Frames(1);
            Assert.True(ui.missionFaildPanel.isShow);
            Assert.Equal(1, Data.GetNumLose(1));
            Assert.Equal(1, Data.GetLevelReached());

            Click(ui.missionFaildPanel, "btnReplay");
            TestScene.Frames(2);
            PlayUntilInGame();
            TestScene.Frames(5, () => Game.listEnemy.Count > 0);
            Assert.Equal(hp * 0.8f, Game.listEnemy[0].hpMax, 3); // after one loss
            NoErrors();
        }
    
        MapLoader OpenMap()
        {
            Lobby.OpenPanelChooseMap();
            TestScene.Frames(1, () => Lobby.mapLoader != null);
            TestScene.Frames(0.1f);
            return Lobby.mapLoader;
        }

        // J23: endless mode is locked until level 12 is reached; then it plays the levels of a group one after another,
        // adding up the score; pausing saves the run's save point; back in the lobby the first time reward (a minute of
        // play) is claimed once.
        [Fact]
        public void J23_EndlessModePlaysLevelsInTurnSavesOnPauseAndPaysTimeRewards()
        {
            var map = OpenMap();
            Click(map, "btnModeEndless");
            Assert.Null(Lobby.uiEndless.prestartEndlessMode); // locked: the attention dialog instead
            Data.SaveLevelReached(12);
            Click(map, "btnModeEndless");
            TestScene.Frames(0.1f);
            Click(Lobby.uiEndless.prestartEndlessMode, "btnPlay");
            PlayUntilInGame();
            var endless = GameManager.Instance.endlessModeController;
            var played = new HashSet<int> { GameManager.Instance.profileUser.GetCurrentLevelSelect() };
            TestScene.Frames(120, () => played.Add(GameManager.Instance.profileUser.GetCurrentLevelSelect()) && false || endless.timePlayEndless >= 62);
            Assert.True(played.Count >= 2, string.Join(",", played));
            Assert.Equal(GameMode.Endless, GameManager.Instance.profileUser.GetCurrentGameModeSelect());
            int score = Game.data.score.Value;
            Assert.True(score > 0);

            Click(Game.uiController.topUIPanel, "btnPause");
            Assert.True(Data.IsSavePointEndless());
            Assert.Equal(score, Data.GetScoreEndless());
            Click(Game.uiController.pauseGamePanel, "btnHome");
            TestScene.Frames(10, () => Lobby != null && Lobby.uiTopMainMenu.txtCoin.text != "");
            int coin = Data.GetCoin();
            Click(OpenMap(), "btnModeEndless");
            TestScene.Frames(0.1f);
            var rewards = Field<List<ElementRewardEndless>>(Lobby.uiEndless.prestartEndlessMode, "listElementRewardEndless");
            Click(rewards[1], "btnClaim"); // 15 minutes not reached: nothing opens
            Assert.Null(Lobby.uiEndless.claimRewardEndless);
            Click(rewards[0], "btnClaim");
            TestScene.Frames(0.1f);
            Click(Lobby.uiEndless.claimRewardEndless, "btnClaim");
            Assert.Equal(coin + 500, Data.GetCoin());
            Assert.True(Data.IsReviceEpicEndless(0));
            NoErrors();
        }
    
        // J24: boss mode is locked until level 8 is reached; then the boss map opens the first boss, its Play takes the
        // energy, the boss level is won, the victory pays its rewards, counts the play and offers the next boss.
        [Fact]
        public void J24_BossModeLevelIsWonRewardedAndCounted()
        {
            var map = OpenMap();
            Click(map, "btnModeBoss");
            Assert.Null(Lobby.mapLoaderModeBoss); // locked: the attention dialog instead
            Data.SaveLevelReached(12);
            Click(map, "btnModeBoss");
            TestScene.Frames(0.1f);
            var bosses = Field<List<ElementLevelBoss>>(Lobby.mapLoaderModeBoss, "listElementLevelBoss");
            Assert.Equal(0, Data.GetLevelBoss(5));
            Click(bosses[0], "btnSelectLevel");
            TestScene.Frames(0.1f);
            int energy = Data.GetEnergy(), coin = Data.GetCoin(), gas = Data.GetGas();
            Click(Lobby.preStartModeBoss, "btnPlay");
            PlayUntilInGame();
            Assert.Equal(GameMode.BossMode, GameManager.Instance.profileUser.GetCurrentGameModeSelect());
            Assert.Equal(energy - GameManager.Instance.dataPlayer.GetEnegryModeBoss(0), Data.GetEnergy());
            TestScene.Frames(60, () => Game.uiController.victoryModeBoss != null && Game.uiController.victoryModeBoss.isShow);
            var win = Game.uiController.victoryModeBoss;
            Assert.True(win != null && win.isShow);
            Assert.Equal(1, Data.GetLevelBoss(5));
            Assert.Equal(gas + 2, Data.GetGas());
            Assert.Equal(coin + Game.data.coin, Data.GetCoin()); // the level's coins and the boss's 200
            Assert.True(Game.data.coin >= 200);
            Assert.True(Field<Button>(win, "btnNext").gameObject.activeSelf); // the boss of level 10 is open
            NoErrors();
        }
    }
}
