using System;
using System.Collections.Generic;
using System.Linq;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.TestScene;

namespace Game.Tests
{
    // J2, J3, J23, J24: levels played from the lobby through the GamePlay scene.
    public class LevelJobTests : LobbyTest
    {
        static void Click(object panel, string button) => Get<Button>(panel, button).onClick.Invoke();

        GameController Game => UnityEngine.Object.FindObjectOfType<GameController>();

        // The lobby's map: level n's button, then the pre-start panel's Play.
        PreStartGamePanel OpenLevel(int level)
        {
            Lobby.OpenPanelChooseMap();
            TestScene.Frames(1, () => Lobby.mapLoader != null);
            Assert.True(Lobby.mapLoader != null, string.Join("\n", errors));
            TestScene.Frames(0.1f); // the level buttons' Start adds their listeners
            var levels = Get<List<ElementLevel>>(Lobby.mapLoader, "listElementLevel");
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

        // J2: the map's fragment box of level 3 shows its level, tip and the countdown to the fragments' reset, and
        // closes; the pre-start panel shows that fragment and a rare chest by their gift icons; Play is refused without
        // the energy the zone costs; with it the level loads through the loading scene, its two waves are shot down, and
        // the victory panel pays the run's coins and the rewards the pre-start panel promised, and saves stars and the
        // next level; its gas icon opens the gas's info; a device box opening on a gun device shows its device frame.
        [Fact]
        public void J2_CampaignLevelIsWonAndSaved()
        {
            var box = Get<List<ElementLevel>>(OpenMap(), "listElementLevel")[2].GetComponentsInChildren<InfoBoxFragShip>().Single();
            Click(box, "btnOpenInfo");
            var frag = Lobby.popupInfoFragShip;
            TestScene.Frames(1.1f);
            Assert.True(frag.isShow);
            Assert.Equal("Level 3", Get<Text>(frag, "txtLevel").text);
            Assert.Equal("lb_des_tip_frag_ship", Get<Text>(frag, "txtTip").text);
            Assert.InRange(TimeSpan.Parse(Get<Text>(frag, "txtTimeReset").text).TotalSeconds, Helper.TotalTimeReset() - 2, Helper.TotalTimeReset() + 1);
            Click(frag, "btnClose");
            TestScene.Frames(0.5f);
            Assert.False(frag.isShow);
            Assert.Same(Get<Image>(box, "imgIcon").sprite, OpenLevel(3).listGift[5].imgIcon.sprite); // level 3's fragment: the box's
            var prestart = OpenLevel(1);
            var icons = GameManager.Instance.objectPooler.listSpriteGift;
            Assert.Same(icons[(int)TypeGift.Rare], prestart.listGift[4].imgIcon.sprite); // the first clear's chest: a rare one
            int cost = GameManager.Instance.dataPlayer.GetEnegryZone(0), energy = Data.GetEnergy();
            GameManager.Instance.profileUser.AddEnergy(cost - 1 - energy, false);
            Click(prestart, "btnPlay");
            Assert.True(Get<UICanvas>(Lobby, "notResourcesPanel").isShow);
            Assert.Equal(cost - 1, Data.GetEnergy());
            GameManager.Instance.profileUser.AddEnergy(cost + 1, false);
            int coin = Data.GetCoin(), gas = GameManager.Instance.profileUser.GetGas();
            string promised = prestart.listGift[0].txtQuantity.text, promisedGas = prestart.listGift[1].txtQuantity.text;
            Click(prestart, "btnPlay");
            PlayUntilInGame();
            Assert.Equal(cost, Data.GetEnergy());
            Assert.True(Game.shipController.gameObject.activeSelf);
            Assert.False(Game.uiController.topUIPanel.btnSkillSatellite.gameObject.activeSelf); // no satellite: the HUD without its skill
            Assert.True(Get<Button>(Game.uiController.topUIPanel, "btnPause").gameObject.activeSelf);

            TestScene.Frames(60, () => Game.uiController.victoryPanel.isShow);
            Assert.True(Game.uiController.victoryPanel.isShow);
            Assert.Equal(6, Game.data.numEnemyDie); // two waves of three
            Assert.True(Game.data.coin > 0);
            Assert.Equal(coin + Game.data.coin, Data.GetCoin());
            var rewards = Get<List<ElementReward>>(Game.uiController.victoryPanel, "listElementRewad"); // the level-clear rewards promised
            Assert.Equal(promised, Get<Text>(rewards.Single(r => r.typeGift == TypeGift.Coin), "txtInfo").text);
            Assert.True(Game.data.coin >= int.Parse(promised.Substring(1)));
            Assert.Equal(promisedGas, Get<Text>(rewards.Single(r => r.typeGift == TypeGift.Gas), "txtInfo").text);
            Assert.True(GameManager.Instance.profileUser.GetGas() >= gas + int.Parse(promisedGas.Substring(1))); // (the first clear's chest may add more)
            Assert.Equal(2, Data.GetLevelReached());
            Assert.Equal(3, Data.GetStarMode(1, TypeMode.Easy));
            rewards.Single(r => r.typeGift == TypeGift.Gas).GetComponent<ElementPopupInfo>().btnInfo.onClick.Invoke();
            Assert.Equal("tit_info_GAS", PopupInfoDetail.Instance.imgTitle.text); // the gas icon opens the gas's info
            // The device box (none picked up this run) opening on a gun device shows it in the device frame.
            var device = rewards.Single(r => r.typeGift == TypeGift.BoxDevice);
            TestScene.Set(device, "gift", new Gift { typeGift = TypeGift.Device_Gun_0, quantity = 1 });
            device.gameObject.SetActive(true);
            device.ShowAnimationOpenChest();
            TestScene.Frames(2f);
            Assert.True(Get<GameObject>(device, "objInfoDevice").activeSelf && !Get<GameObject>(device, "objFrag").activeSelf);
            NoErrors();
        }

        // J17: the victory's double-coins button plays a rewarded video, whose reward doubles the level's coins once.
        [Fact]
        public void J17_TheVictoryVideoDoublesTheLevelsCoinsOnce()
        {
            Click(OpenLevel(1), "btnPlay");
            PlayUntilInGame();
            TestScene.Frames(60, () => Game.uiController.victoryPanel.isShow);
            int won = Game.data.coin, coin = Data.GetCoin(), videos = Data.GetDailyQuest(TypeDailyQuest.Video);
            var x2 = Get<Button>(Game.uiController.victoryPanel, "btnX2Coin");
            Assert.True(won > 0 && x2.gameObject.activeSelf);
            x2.onClick.Invoke();
            TestScene.Frames(0.5f);
            Assert.False(x2.gameObject.activeSelf);
            Assert.Equal(2 * won, Game.data.coin);
            Assert.Equal(coin + won, Data.GetCoin());
            // The lobby's daily-quest list, which registered itself as the ads' listener, counts the video; its rows
            // went with the lobby, so their refresh fails (logged, as the engine would).
            Assert.Equal(videos + 1, Data.GetDailyQuest(TypeDailyQuest.Video));
            Assert.All(errors, e => Assert.True(e.Contains("ElementQuest.ShowDataMissionDailyQuest") || e.StartsWith("Singleton UIMainMenuController"), e));
        }

        // The game flow that GameController builds (its FSM): the start state until the ship's GoShoot, play, the pause
        // button stops time and play, the pause panel's continue counts down in real time back to play, and the last
        // enemy shot down ends in the game-over state.
        [Fact]
        public void GameFlowGoesFromTheStartThroughPlayPauseAndResumeToGameOver()
        {
            Click(OpenLevel(1), "btnPlay");
            TestScene.Frames(20, () => Game != null && Game.fsmController.GameFSM.GetCurrentState() >= 0);
            var fsm = Game.fsmController.GameFSM;
            var top = Game.uiController.topUIPanel;
            Assert.Equal((int)GameState.PrepareStartGame, fsm.GetCurrentState());
            Assert.False(top.btnBomb.interactable);
            PlayUntilInGame();
            Assert.Equal((int)GameState.InGame, fsm.GetCurrentState());
            Assert.True(top.btnBomb.interactable);

            top.OnClickPauseGame();
            Assert.Equal((int)GameState.PauseGame, fsm.GetCurrentState());
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Game.uiController.pauseGamePanel.isShow && !Game.isActionIngame);
            Click(Game.uiController.pauseGamePanel, "btnContinue");
            Assert.Equal((int)GameState.PrepareResumGame, fsm.GetCurrentState());
            TestScene.Frames(3.2f);
            Assert.Equal((int)GameState.InGame, fsm.GetCurrentState());
            Assert.Equal(1f, Time.timeScale);

            TestScene.Frames(60, () => fsm.GetCurrentState() == (int)GameState.GameOver);
            Assert.True(Game.isVictory && GameManager.Instance.isNoBack);
            NoErrors();
        }

        // J2: the ship is shot down; a revive costs diamonds (refused while they are too few) and brings the ship back
        // with the revive share of its HP; once it is down again, leaving shows the failure panel and counts a loss; the
        // replay's enemies are weaker.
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
            GameManager.Instance.profileUser.AddDiamond(price - 1 - Data.GetDiamond(), "test");
            ship.HP(ship.maxHp);
            Assert.True(ui.needBackupPercentPanel.isShow); // the first wave is out: half the level is done
            Click(ui.needBackupPercentPanel, "btnContinueDiamond");
            Assert.True(ui.notEnoughDiamondsPanel.isShow);
            Assert.Equal(price - 1, Data.GetDiamond());
            Click(ui.notEnoughDiamondsPanel, "btnClose");
            GameManager.Instance.profileUser.AddDiamond(1, "test");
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
        // adding up the score; pausing saves the run's save point, and a shield bought there; back in the lobby the first
        // time reward (a minute of play) is claimed once.
        [Fact]
        public void J23_EndlessModePlaysLevelsInTurnSavesOnPauseAndPaysTimeRewards()
        {
            var map = OpenMap();
            Click(map, "btnModeEndless");
            Assert.Null(Lobby.uiEndless.prestartEndlessMode); // locked: the attention dialog instead, until closed
            Assert.True(DialogAttentionController.Instance.isShow && DialogAttentionController.Instance.mess.text != "");
            Click(DialogAttentionController.Instance, "btnClose");
            Assert.False(DialogAttentionController.Instance.isShow);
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
            int bombs = Data.GetNumberBombIngameEndless();
            Click(Game.uiController.pauseGamePanel, "btnBuyShield"); // a shield bought in the pause joins the save point
            Assert.Equal((Game.data.numShield, bombs), (Data.GetNumberShieldIngameEndless(), Data.GetNumberBombIngameEndless()));
            Click(Game.uiController.pauseGamePanel, "btnHome");
            TestScene.Frames(10, () => Lobby != null && Lobby.uiTopMainMenu.txtCoin.text != "");
            int coin = Data.GetCoin();
            Click(OpenMap(), "btnModeEndless");
            TestScene.Frames(0.1f);
            var rewards = Get<List<ElementRewardEndless>>(Lobby.uiEndless.prestartEndlessMode, "listElementRewardEndless");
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
            var bosses = Get<List<ElementLevelBoss>>(Lobby.mapLoaderModeBoss, "listElementLevelBoss");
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
            Assert.True(Get<Button>(win, "btnNext").gameObject.activeSelf); // the boss of level 10 is open
            NoErrors();
        }

        // J32: the pre-start panel's gear icon opens the item info with its title and text; its Buy opens the gear
        // purchase (bought once for diamonds, refused once for too few); its video adds the gear and counts on the gear
        // video counter; the coin icon shows its info without a buy row.
        [Fact]
        public void J32_ItemInfoShowsTheItemAndSellsGearForDiamondsOrAVideo()
        {
            var prestart = OpenLevel(1);
            void Tap(int cell) { TestScene.Frames(0.5f); prestart.listGift[cell].GetComponent<ElementPopupInfo>().btnInfo.onClick.Invoke(); }
            var info = PopupInfoDetail.Instance;
            var user = GameManager.Instance.profileUser;
            Tap(3);
            Assert.True(info.isShow);
            Assert.Equal(("tit_info_GEAR", "des_info_GEAR"), (info.imgTitle.text, info.content.text));
            Click(info, "btnBuy");
            var buy = BuyResourcePopup.Instance;
            Assert.True(buy.isShow);
            int price = int.Parse(buy.txtPrice.text), gear = user.GetMaterialGear();
            user.AddDiamond(2 * price - 1 - Data.GetDiamond(), "test");
            buy.btnBuy.onClick.Invoke();
            buy.btnBuy.onClick.Invoke(); // too few diamonds left: the not-enough panel
            Assert.Equal(gear + int.Parse(buy.txtQuantity.text.Substring(1)), user.GetMaterialGear());
            Assert.Equal(price - 1, Data.GetDiamond());
            Assert.True(Get<UICanvas>(Lobby, "notResourcesPanel").isShow);
            gear = user.GetMaterialGear();
            int videos = Data.GetNumberWatchVideo(SpinType.engineer);
            Tap(3);
            Click(info, "btnWatchVideo");
            TestScene.Frames(0.5f);
            Assert.Equal(gear + GameManager.Instance.dataPlayer.numberRewardVideo, user.GetMaterialGear());
            Assert.Equal(videos - 1, Data.GetNumberWatchVideo(SpinType.engineer));
            Tap(0);
            Assert.Equal("tit_info_COIN", info.imgTitle.text);
            Assert.False(Get<GameObject>(info, "objShowBuyItem").activeSelf);
            NoErrors();
        }

        // J3: from the aircraft screen, a ship not owned is tried and a skin test-driven: each flies its level and shoots,
        // the lobby comes back when the level ends, and neither the ship nor the skin is owned afterwards.
        [Fact]
        public void J3_TriedShipAndTestDrivenSkinFlyButStayUnowned()
        {
            Lobby.ShowAircraftSelectPanel();
            TestScene.Frames(0.5f);
            var panel = Lobby.aircraftSelectPanel;
            Get<List<Button>>(panel, "listBtnSelect")[1].onClick.Invoke(); // the Lark, not owned
            Assert.True(Get<Button>(panel, "btnTryShip").gameObject.activeSelf);
            Click(panel, "btnTryShip");
            PlayUntilInGame();
            Assert.Equal(GameMode.TryShip, GameManager.Instance.profileUser.GetCurrentGameModeSelect());
            Assert.Equal(1, Game.shipController.id);
            TestScene.Frames(5, () => Game.data.numEnemyDie > 0);
            Assert.True(Game.data.numEnemyDie > 0); // the tried ship shoots the first wave down
            TestScene.Frames(60, () => Game == null);
            TestScene.Frames(10, () => Lobby != null && Lobby.aircraftSelectPanel != null);
            Assert.Equal(0, Data.GetCurrentLevelShipUpgrade(1));
            Assert.Equal(1, Data.GetLevelReached());

            TestScene.Frames(0.5f);
            Click(Lobby.aircraftSelectPanel, "btnSkin");
            TestScene.Frames(0.5f);
            Click(UnityEngine.Object.FindObjectOfType<SkinShipController>(), "btnTestDrive");
            PlayUntilInGame();
            Assert.Equal(1, Game.shipController.idSkin);
            TestScene.Frames(60, () => Game == null);
            TestScene.Frames(10, () => Lobby != null);
            Assert.Equal(0, Data.GetSkinShip(1));
            NoErrors();
        }
    }
}
