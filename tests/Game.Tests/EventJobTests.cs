using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using PlayFab;
using SkyForce;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EventJobTests : LobbyTest
    {
        readonly List<string> errors = new List<string>();
        readonly Application.LogCallback onLog;
        readonly string titleVersion;

        public EventJobTests()
        {
            onLog = (m, s, t) => { if (t == LogType.Error || t == LogType.Exception) errors.Add(m); };
            Application.logMessageReceived += onLog;
            titleVersion = PlayFabStandInServer.TitleData["ServerConfigVersion"]; // the start's
        }

        public override void Dispose()
        {
            Application.logMessageReceived -= onLog;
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
        // are bought with diamonds (3 a day: a 4th buy is refused), exchanged for coins, and a play spends a pass.
        [Fact]
        public void HalloweenWindowFromServerConfigBuyLimitAndExchange()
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

            // Play spends one of the day's passes and saves it before the level loads.
            canvas.buttonPlay.onClick.Invoke();
            Assert.Equal(4, ObscuredPrefs.GetInt("Halloween_PlayPass"));
            Assert.Equal(GameMode.EventHalloween, GameManager.Instance.profileUser.GetCurrentGameModeSelect());
            Assert.Empty(errors);
        }

        // J29: on a new save the tutorial's steps come in order, each once its flag before it is saved: the first level's
        // step on the map, the upgrade step once level 1 is won, and winning level 2 leads to the equip-AE step. The calls
        // are those the map, the victory panel, the aircraft and AE panels and the level's end (GameOverAction) make.
        [Fact]
        public void TutorialStepsShowAndSaveTheirFlagsInOrder()
        {
            var tut = GameManager.Instance.tutorialController;
            var view = tut.tutorialView;
            var cam = Lobby.mainCam;
            var button = new GameObject("Button");
            Func<bool> upgrade = () => tut.CheckShowTutUpgradeAircraft(cam, Vector3.zero, button, Vector3.zero, Vector3.one);
            Func<bool> equipAE = () => tut.CheckShowTutEquipAE(cam, Vector3.zero, button, Vector3.zero, Vector3.one);

            Assert.False(view.isShow);
            tut.CheckShowTutorialStartGame(cam, Vector3.up, button, Vector3.zero, Vector3.one); // the map at level 1
            Assert.True(view.isShow && GameManager.Instance.isNoBack);
            Assert.False(upgrade());                                       // not before level 1 is won
            tut.ShowTutorial(false);                                      // Play on the pre-start panel

            tut.SetDoneTutorial(TypeTutorial.TutorialCompleteLevl1);     // level 1 won
            Data.SaveLevelReached(2);
            Assert.True(Data.GetDoneTutorial(0) && !Data.GetDoneTutorial(1));
            Assert.True(upgrade() && view.isShow);                         // the victory panel points at the upgrade
            Assert.False(equipAE());
            tut.SetDoneTutorial(TypeTutorial.TutUpgradeAircraft);        // the aircraft was upgraded
            Assert.False(upgrade());

            tut.SetDoneTutorial(TypeTutorial.TutCompleteLevl2);          // level 2 won
            Data.SaveLevelReached(3);
            Assert.True(Data.GetDoneTutorial(2) && !tut.CheckDoneAllTutorials());
            tut.ShowTutorial(false);
            Assert.True(equipAE() && view.isShow);                         // the equip-AE step follows
            tut.SetDoneTutorial(TypeTutorial.TutEquipAE);                // back from the AE panel
            Assert.True(Data.GetDoneTutorial(3) && tut.CheckDoneAllTutorials() && !equipAE());
            Assert.Empty(errors);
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
