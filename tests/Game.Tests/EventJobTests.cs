using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using PlayFab;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.TestScene;

namespace Game.Tests
{
    public class EventJobTests : LobbyTest
    {
        readonly string titleVersion;

        public EventJobTests()
        {
            titleVersion = PlayFabStandInServer.TitleData["ServerConfigVersion"]; // the start's
        }

        public override void Dispose()
        {
            PlayFabStandInServer.TitleData.Remove("ServerConfig");
            PlayFabStandInServer.TitleData["ServerConfigVersion"] = titleVersion;
            // The config manager outlives the test (a static); the next boot reads its config afresh.
            typeof(ServerConfigManager).GetField("_manager", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            base.Dispose();
        }

        static EventActiving Window(TypeEventGame type, DateTime start, DateTime end) => new EventActiving
        {
            typeEvent = type, timeStart = start.ToString(), timeEnd = end.ToString(),
            numMaxPlay = 5, numMaxBuyTurnPlay = 3, numAddDiamod = 5, timeToChangeDiamod = 0, timeLifeExchange = 168, numTurnChangeDiamod = 3,
        };

        // The event windows of a new server config (PlayFab title data), as the lobby loads them.
        static EventGameManager LoadServerEvents(params EventActiving[] windows)
        {
            var config = ServerConfig.defaultConfig();
            config.version = ServerConfigManager.version + 1;
            config.eventConfigServer.eventsActive = windows.ToList();
            PlayFabStandInServer.TitleData["ServerConfigVersion"] = config.version.ToString();
            PlayFabStandInServer.TitleData["ServerConfig"] = JsonConvert.SerializeObject(config);
            bool loaded = false;
            ServerConfigManager.Instance.loadRemoteConfig(ok => loaded = ok);
            TestScene.Frames(1, () => loaded);
            EventGameManager.Instance.LoadEvent(true);
            TestScene.Frames(1.5f);
            return EventGameManager.Instance;
        }

        // J25: the server config (PlayFab title data) opens Halloween three days ago and PumpkinThrow in two days; pumpkins
        // are bought with diamonds (3 a day: a 4th buy is refused) and exchanged for coins; a play spends a pass; with
        // none left a play is bought with diamonds.
        [Fact]
        public void J25_HalloweenWindowFromServerConfigBuyLimitAndExchange()
        {
            Assert.True(EventGameManager.Instance.isLoadFirst); // the start's lobby loaded the events once
            var now = DateTime.Now;
            var events = LoadServerEvents(Window(TypeEventGame.Halloween, now.AddDays(-3), now.AddDays(4)),
                Window(TypeEventGame.PumpkinThrow, now.AddDays(2).AddHours(1), now.AddDays(9)));

            Assert.Equal(StateEvenGame.Activing, events.eventsActive[TypeEventGame.Halloween].state);
            Assert.Equal(StateEvenGame.InComming, events.eventsActive[TypeEventGame.PumpkinThrow].state);
            var banners = Singleton<CanvasEventGameMainMenu>.Instance.contentElementBanner.GetComponentsInChildren<ElementBannerEvent>();
            Assert.Equal("Comming: 2d", banners.Single(b => b.typeEvent == TypeEventGame.PumpkinThrow).timeTxt.text);

            // The Halloween banner opens the event panel; its buy button opens the popup that sells pumpkins.
            banners.Single(b => b.typeEvent == TypeEventGame.Halloween).buttonShowEvent.onClick.Invoke();
            var canvas = CanvasEventGame.Instance;
            var cfg = events.eventGameConfig.lstEventInGame[(int)TypeEventGame.Halloween];
            Assert.True(canvas.isShow && canvas.buttonPlay.interactable && canvas.buyItemReward.gameObject.activeSelf);
            canvas.buyItemReward.onClick.Invoke();
            var popup = UIPopupBuyItemEvent.Instance;
            Assert.Equal("3/3", popup.availableText.text);
            GameManager.Instance.profileUser.AddDiamond(100, "test", false);
            int diamonds = Data.GetDiamond(), pumpkins = Data.GetPunkin();
            for (int i = 0; i < 4; i++) { popup.exchangeButton.onClick.Invoke(); TestScene.Frames(0.1f); }
            var rate = cfg.exchangeRate[0];
            Assert.Equal(diamonds - 3 * rate.rateObjsChange, Data.GetDiamond());
            Assert.Equal(pumpkins + 3 * rate.rateobjsResult, Data.GetPunkin());
            Assert.Equal(0, ObscuredPrefs.GetInt("Halloween_TurnBoughtItem"));
            Assert.False(popup.exchangeButton.interactable);
            popup.exitButton.onClick.Invoke();
            TestScene.Frames(0.5f, () => !popup.isShow);
            Assert.False(popup.isShow);

            // Exchange: coins for pumpkins, by the event config's own row; a row asking more pumpkins than held takes nothing.
            int coinRow = cfg.exChanges.FindIndex(x => x.itemsExchange.typeItemsExchange == TypeItemResultExchange.coin);
            var coinCfg = cfg.exChanges[coinRow];
            int coins = Data.GetCoin();
            pumpkins = Data.GetPunkin();
            canvas.lisObjectExchange[coinRow].GetComponent<ElementExchange>().buttonExchange.onClick.Invoke();
            Assert.Equal(pumpkins - coinCfg.requires[0].numRequire, Data.GetPunkin());
            Assert.Equal(coins + coinCfg.itemsExchange.numReturn, Data.GetCoin());
            Assert.Equal(1, ObscuredPrefs.GetInt("Halloween_coin"));
            Assert.Equal(Data.GetPunkin().ToString(), canvas.numItemText.text);
            int dear = cfg.exChanges.FindIndex(x => x.requires[0].numRequire > Data.GetPunkin()); // asks more than held
            pumpkins = Data.GetPunkin();
            canvas.lisObjectExchange[dear].GetComponent<ElementExchange>().buttonExchange.onClick.Invoke();
            Assert.Equal(pumpkins, Data.GetPunkin());
            Assert.Equal(0, ObscuredPrefs.GetInt("Halloween_" + cfg.exChanges[dear].itemsExchange.typeItemsExchange));
            Assert.True(SingletonUIPopup<DialogBehaviour>.Instance.isShow);

            // Play spends one of the day's passes and saves it before the level loads.
            pumpkins = Data.GetPunkin();
            canvas.buttonPlay.onClick.Invoke();
            Assert.Equal(4, ObscuredPrefs.GetInt("Halloween_PlayPass"));
            Assert.Equal(GameMode.EventHalloween, GameManager.Instance.profileUser.GetCurrentGameModeSelect());
            // The event level is won over its spider boss, whose hits drop pumpkins; back in the lobby the event panel
            // opens again.
            TestScene.Frames(120, () => UnityEngine.Object.FindObjectOfType<BossSpiderController>() != null);
            Assert.True(UnityEngine.Object.FindObjectOfType<BossSpiderController>() != null, string.Join("\n", errors));
            TestScene.Frames(120, () => UnityEngine.Object.FindObjectOfType<GameController>()?.isVictory == true);
            Assert.True(UnityEngine.Object.FindObjectOfType<GameController>()?.isVictory, string.Join("\n", errors));
            TestScene.Frames(10, () => Lobby != null && CanvasEventGame.Instance.isShow);
            Assert.Equal(TypeEventGame.Halloween, CanvasEventGame.Instance.typeEventShowing);
            Assert.EndsWith(" 4/5", CanvasEventGame.Instance.numTurnPlayText.text);
            Assert.True(Data.GetPunkin() > pumpkins);

            // With no plays left, Play offers a play for diamonds (5, the first of the day's 3), which then starts.
            events.eventsActive[TypeEventGame.Halloween].numPlayPass = 0;
            diamonds = Data.GetDiamond();
            CanvasEventGame.Instance.buttonPlay.onClick.Invoke();
            Assert.True(UIPopupBuyTurn.Instance.isShow);
            UIPopupBuyTurn.Instance.exchangeButton.onClick.Invoke();
            Assert.Equal(diamonds - 5, Data.GetDiamond());
            Assert.Equal(2, ObscuredPrefs.GetInt("Halloween_TurnBoughtTurnPlay"));
            Assert.Equal(0, ObscuredPrefs.GetInt("Halloween_PlayPass")); // bought, then spent on the play
            // The boss's next attack and the web its electric grid leaves on the ship come on timers that may fire after
            // the level is gone (logged, as the engine would).
            Assert.All(errors, e => Assert.True(e.Contains("StartActionNotUseCorutines") || e.StartsWith("Singleton GameController")
                || e.StartsWith("Coroutine couldn't be started because the the game object 'Wave"), e));
        }

        // J25: an event that ended 100 hours ago is still in its 168-hour exchange window, so its pumpkins are kept.
        [Fact]
        public void J25_AnEndedEventKeepsItsPumpkinsThroughItsExchangeWindow()
        {
            Data.AddPunkin(30);
            var now = DateTime.Now;
            var events = LoadServerEvents(Window(TypeEventGame.Halloween, now.AddDays(-10), now.AddHours(-100)));
            Assert.Equal(StateEvenGame.End, events.eventsActive[TypeEventGame.Halloween].state);
            Assert.Equal(30, Data.GetPunkin());
        }

        // Play on the pre-start panel, then the level is flown until its victory panel shows.
        VictoryPanel Win(PreStartGamePanel prestart)
        {
            Get<Button>(prestart, "btnPlay").onClick.Invoke();
            Assert.False(GameManager.Instance.tutorialController.tutorialView.isShow); // Play puts a shown step away
            TestScene.Frames(90, () => UnityEngine.Object.FindObjectOfType<VictoryPanel>()?.isShow == true);
            return UnityEngine.Object.FindObjectOfType<VictoryPanel>();
        }

        // J29: on a new save the map points at level 1 and its pre-start panel at Easy; winning level 1 saves its flag and
        // its victory points home, where the aircraft screen points at Upgrade and an upgrade saves the next flag;
        // winning level 2 saves the next flag, and at level 3 the AE screen points at its first AE on its first open.
        [Fact]
        public void J29_TutorialStepsShowAndSaveTheirFlagsInOrder()
        {
            var view = GameManager.Instance.tutorialController.tutorialView;
            bool HandOn(Component c) => view.isShow && c.GetComponent<Canvas>() != null; // the step lifts its target above the hand
            Assert.False(view.isShow);
            // The map shows the step when it is loaded (it comes up shown) and each time it is shown again.
            Lobby.OpenPanelChooseMap();
            TestScene.Frames(1, () => view.isShow);
            Assert.True(view.isShow && GameManager.Instance.isNoBack);
            Lobby.ClosePanelChooseMap();
            Lobby.OpenPanelChooseMap();
            TestScene.Frames(1, () => view.isShow);
            Assert.True(view.isShow);
            Get<List<ElementLevel>>(Lobby.mapLoader, "listElementLevel")[0].btnSelectLevel.onClick.Invoke();
            TestScene.Frames(1, () => Lobby.prestartGamePanel != null && HandOn(Get<Button>(Lobby.prestartGamePanel, "btn1Star")));
            Assert.True(HandOn(Get<Button>(Lobby.prestartGamePanel, "btn1Star")));

            var victory = Win(Lobby.prestartGamePanel);
            Assert.True(Data.GetDoneTutorial(0) && !Data.GetDoneTutorial(1) && !Data.GetDoneTutorial(2));
            TestScene.Frames(5, () => view.isShow);
            Assert.True(HandOn(Get<Button>(victory, "btnHome"))); // the upgrade step, at level 2

            Get<Button>(victory, "btnHome").onClick.Invoke();    // the lobby opens the aircraft screen
            TestScene.Frames(10, () => Lobby?.aircraftSelectPanel != null && HandOn(Get<Button>(Lobby.aircraftSelectPanel, "btnUpgrade")));
            var upgrade = Get<Button>(Lobby.aircraftSelectPanel, "btnUpgrade");
            Assert.True(HandOn(upgrade));
            GameManager.Instance.profileUser.AddCoin(100000, "test");
            GameManager.Instance.profileUser.AddMaterialGear(100);
            upgrade.onClick.Invoke();
            TestScene.Frames(0.2f);
            Assert.True(Data.GetDoneTutorial(1) && HandOn(Get<Button>(Lobby.aircraftSelectPanel, "btnBack")));

            GameManager.Instance.profileUser.SetCurrentLevelSelect(2);
            Lobby.OpenPanelChooseLevel();
            TestScene.Frames(1, () => Lobby.prestartGamePanel?.isShow == true);
            Win(Lobby.prestartGamePanel);
            Assert.Equal(3, Data.GetLevelReached());
            Assert.True(Data.GetDoneTutorial(2) && !Data.GetDoneTutorial(3));
            TestScene.Frames(5, () => view.isShow);
            Assert.True(view.isShow); // the equip-AE step, at level 3 (the upgrade step is for level 2 only)
            Get<Button>(UnityEngine.Object.FindObjectOfType<VictoryPanel>(), "btnHome").onClick.Invoke();
            TestScene.Frames(10, () => Lobby?.aircraftSelectPanel != null);
            Get<Button>(Lobby.topUIMenuPanel, "btnAELeft").onClick.Invoke();
            TestScene.Frames(2, () => Lobby.aESelectPanel != null && HandOn(Lobby.aESelectPanel.GetObjBtnSelectAE1().transform));
            Assert.True(HandOn(Lobby.aESelectPanel.GetObjBtnSelectAE1().transform));
            NoErrors();
        }

        // A day's buys used up days ago (resets missed while away): the next load refills them and sets the next reset to
        // tonight's close, not to a day that has passed.
        [Fact]
        public void MissedDailyResetsRefillTheBuysUntilTonight()
        {
            var now = DateTime.Now;
            ObscuredPrefs.SetInt("Halloween_TurnBoughtItem", 0);
            ObscuredPrefs.SetString("Halloween_Timebought", now.AddDays(-3).ToString());
            ObscuredPrefs.SetString("Halloween_TimeReset", now.Date.AddDays(-2).AddSeconds(-1).ToString());
            var events = LoadServerEvents(Window(TypeEventGame.Halloween, now.AddDays(-3), now.AddDays(4)));
            Assert.Equal(3, events.eventsActive[TypeEventGame.Halloween].numChangedDiamod);
            Assert.Equal(3, ObscuredPrefs.GetInt("Halloween_TurnBoughtItem"));
            Assert.Equal(now.Date.AddDays(1).AddSeconds(-1), DateTime.Parse(ObscuredPrefs.GetString("Halloween_TimeReset")));
        }
    }
}
