using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.TestScene;

namespace Game.Tests
{
    // J18 PvP, J19 war zone, J20 leaderboards, J27 gift codes and push gifts, from the lobby.
    public class PvpJobTests : LobbyTest
    {

        public override void Dispose()
        {
            PhotonNetwork.offlineMode = false; // leaves the match's offline room, which outlives the scene
            base.Dispose();
        }

        // Another player of this run posts figures as the game does (the cloud scripts), then the device player signs back in.
        static void OtherPlayer(string id, int coins, int pvpPoints)
        {
            bool done = false;
            PlayfabHelper.LoginPlayfabWithCustomId(id, true, r => done = true, e => { });
            TestScene.Frames(1, () => done);
            PlayFab.PlayFabClientAPI.UpdateUserTitleDisplayName(new PlayFab.ClientModels.UpdateUserTitleDisplayNameRequest { DisplayName = id }, null, null);
            PlayfabHelper.UpdatePointLeaderBoard("UpdateCoin_LeaderBoard", "coin1", coins);
            PlayfabHelper.UpdatePvpPoint(pvpPoints);
            PlayfabHelper.SyncDataToCloud(); // the profile a board row opens
            TestScene.Frames(0.5f);
            done = false;
            PlayfabHelper.LoginWithUniqueDeviceId(r => done = true, e => { });
            TestScene.Frames(1, () => done);
        }

        // The rows a board's list shows, top first.
        static string[] Rows<T>(Component board, System.Func<T, string> text) where T : Component =>
            board.GetComponentsInChildren<EnhancedUI.EnhancedScroller.EnhancedScroller>()[0].GetComponentsInChildren<T>().Select(text).ToArray();

        // Other players' recorded matches on the guild/war server (pvp or war), one for each level and mode given.
        static void PostMatches(string kind, SkyForce.TypeAircraft ship, IEnumerable<int> levels, string name)
        {
            using (var http = new System.Net.Http.HttpClient())
                foreach (int level in levels)
                    foreach (var mode in new[] { SkyForce.TypeMode.Easy, SkyForce.TypeMode.Normal })
                    {
                        var record = new LevelInfo { version = 14, shipType = ship, levelShip = 1, level = level, mode = (int)mode, name = name, winRate = 0.5f };
                        var body = new System.Net.Http.StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(record), System.Text.Encoding.UTF8, "application/json");
                        http.PostAsync(ServerConfigManager.Instance.Config.brivanixLink + "/" + kind + "/SavePlayInfo", body).Result.EnsureSuccessStatusCode();
                    }
        }


        static string Text(object panel, string field) => Get<UnityEngine.UI.Text>(panel, field).text;

        // Steps frames until done() or five seconds of wall time pass (the servers answer over real HTTP).
        static void StepUntil(System.Func<bool> done)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!done() && clock.ElapsedMilliseconds < 5000) { FrameLoop.Step(1 / 60f); System.Threading.Thread.Sleep(5); }
        }

        [Fact]
        public void J18_PvpLobbySeasonBonusMedalShopAndA1vs1WonAgainstACompetitorFromTheGuildWarServerThenRankGiftAndRematch()
        {
            var profile = GameManager.Instance.profileUser;
            PVPControler.Instance.ShowLobbyFromMainMenu(); // level 1: PvP is still locked
            Assert.True(DialogAttentionController.Instance.isShow);
            Assert.False(SingletonUIPopup<PVP_Lobby>.Instantiated);
            DialogAttentionController.Instance.btnClose.onClick.Invoke();

            Data.SaveLevelReached(10); // PvP opens after level levelUnlock (4)
            PVPControler.Instance.ShowLobbyFromMainMenu();
            TestScene.Frames(1);
            var lobby = PVP_Lobby.Instance;
            Assert.True(lobby.isShow);
            long hour = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 3600;
            Assert.InRange(profile.GetPvpSessionNumber(), hour - 1, hour); // this hour's season
            Assert.Equal(20, profile.GetPvpPoint()); // the first-time bonus
            Assert.Equal("20", Text(lobby, "pvpPoint"));
            Get<UnityEngine.UI.Button>(lobby, "rewardButton").onClick.Invoke(); // the rank rewards, the player's rank marked
            TestScene.Frames(1);
            var ranks = Get<PVP_Reward>(PVP_RankingReward.Instance, "reward").RewardItems;
            Assert.True(PVP_RankingReward.Instance.isShow);
            Assert.Equal(PvpSprite.Instance.rewardItem_bgCurrentRank, ranks[(int)profile.GetCurrentRank()].GetComponent<UnityEngine.UI.Image>().sprite);
            Get<UnityEngine.UI.Button>(PVP_RankingReward.Instance, "backButton").onClick.Invoke();

            // The medal shop: 7 medals buy one 5-medal offer of gear, not a second.
            profile.AddPvpMedal(7);
            int gear = profile.GetMaterialGear();
            Get<UnityEngine.UI.Button>(lobby, "pvpButton").onClick.Invoke();
            TestScene.Frames(1);
            var offer = Lobby.shopPVPController.GetComponentsInChildren<ElementShopCoin>()[0];
            offer.ClickBtnPurchase();
            Lobby.popupController.popUpShop.btnBuy.onClick.Invoke();
            Assert.Equal(2, profile.GetPvPMedal());
            Assert.Equal(gear + 10, profile.GetMaterialGear());
            offer.ClickBtnPurchase();
            Lobby.popupController.popUpShop.btnBuy.onClick.Invoke();
            Assert.Equal(2, profile.GetPvPMedal());
            Assert.True(Get<NotResourcesPanel>(Lobby, "notResourcesPanel").isShow);
            Lobby.shopPVPController.Back();

            PostMatches("pvp", SkyForce.TypeAircraft.LarkAircraft, Enumerable.Range(1, 13), "Rival"); // for each level a 1vs1 may draw
            profile.SetFirstTimePlayPvp(false); // has played PvP before (a first match is against a bot)
            Get<UnityEngine.UI.Button>(lobby, "playButton").onClick.Invoke();
            var opponent = Get<PVPCard>(PVP_Matching1vs1.Instance, "opponentCard");
            StepUntil(() => opponent.playerInfo.name.text == "Rival");
            Assert.Equal("Rival", opponent.playerInfo.name.text);
            TestScene.Frames(5, () => profile.GetPvpTotalTurn() == 1); // the countdown, then both are ready
            Assert.Equal(20 - 3, profile.GetPvpPoint()); // the loss points are held until the result

            TestScene.Frames(30, () => SingletonUICanvas<PVP_Result1vs1>.Instantiated && PVP_Result1vs1.Instance.isShow);
            Assert.Equal(1, profile.GetPvpWinTurn());
            Assert.Equal(20 + 5, profile.GetPvpPoint()); // a win below G3
            Assert.Equal(2 + 1, profile.GetPvPMedal());
            Assert.True(PVP_RankUp.Instance.isShow); // 25 points reach the second rank: the first rank's gift
            TestScene.Frames(0.1f);
            int coins = profile.GetCoin(), diamonds = profile.GetDiamond();
            Get<UnityEngine.UI.Button>(PVP_RankUp.Instance, "claimButton").onClick.Invoke();
            TestScene.Frames(1);
            var gift = ServerConfig.PvpConfig.rewardList[0];
            Assert.Equal(coins + gift.nCoin, profile.GetCoin());
            Assert.Equal(diamonds + gift.nDiamond, profile.GetDiamond());
            Assert.Equal(3 + gift.nMedal, profile.GetPvPMedal());

            Get<UnityEngine.UI.Button>(PVP_Result1vs1.Instance, "rematchButton").onClick.Invoke(); // the coin stake (0) is covered
            Assert.True(PVP_RematchPopup.Instance.isShow); // asked of the competitor, who may take it or leave
            Assert.Equal(string.Format(LocalizePvp.lb_rematch_waitingAccept, "Rival"), Text(PVP_RematchPopup.Instance, "waitingTxt"));
            NoErrors();
        }

        [Fact]
        public void J18_A1vs3MatchAgainstThreeCompetitorsSettlesThePlayersPlace()
        {
            var profile = GameManager.Instance.profileUser;
            Data.SaveLevelReached(10);
            PostMatches("pvp", SkyForce.TypeAircraft.LarkAircraft, Enumerable.Range(1, 13), "Rival");
            PVPControler.Instance.ShowLobbyFromMainMenu();
            TestScene.Frames(1);
            Get<UnityEngine.UI.Toggle>(PVP_Lobby.Instance, "tog1vs1").isOn = false; // 1vs3 chosen
            Get<UnityEngine.UI.Button>(PVP_Lobby.Instance, "playButton").onClick.Invoke();
            Assert.True(PVP_Matching1vs3.Instance.isShow);
            TestScene.Frames(40, () => SingletonUICanvas<PVP_Result1vs3>.Instantiated && PVP_Result1vs3.Instance.isShow);
            TestScene.Frames(0.1f);
            var rows = PVP_Result1vs3.Instance.GetComponentsInChildren<PVP1vs3ResultItem>();
            Assert.Equal(4, rows.Length);
            var mine = rows.Single(r => r.name.text == profile.username);
            Assert.Equal(1, profile.GetPvpTotalTurn());
            Assert.Equal(20 + int.Parse(mine.pvpPoint.text), profile.GetPvpPoint()); // the first-time bonus and the place's points
            // The competitors' flags are fetched from the flag site the code names, which nothing here serves.
            Assert.Empty(errors.Where(e => !e.Contains("countryflags")));
        }

        [Fact]
        public void J19_TheWarLobbyTakesItsSessionFromTheGuildWarServerAndAZoneMatchMeetsACompetitorWithTheZonesShip()
        {
            var profile = GameManager.Instance.profileUser;
            Data.SaveLevelReached(20); // the war opens after level 14
            // The session's ships are those of the war matches posted: zone 0 gets the player's first ship, zone 1 one not owned.
            PostMatches("war", SkyForce.TypeAircraft.LinnetAircraft, Enumerable.Range(1, 7), "Warrior"); // zone 0's levels
            PostMatches("war", SkyForce.TypeAircraft.SwallowAircraft, new[] { 8 }, "Other");
            Lobby.OpenPanelChooseMap();
            TestScene.Frames(1, () => Lobby.mapLoader != null);
            Get<UnityEngine.UI.Button>(Lobby.mapLoader, "WarButton").onClick.Invoke();
            StepUntil(() => War_Lobby.Instance.isShow && Text(War_Lobby.Instance, "endInTxt") != "");
            var war = War_Lobby.Instance;
            long hour = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 3600;
            Assert.InRange(profile.GetWarSessionNumber(), hour - 1, hour); // this hour's session
            // The war medal shop: 3 medals buy one 2-medal offer of gear, not a second.
            profile.AddWarMedal(3);
            int gear = profile.GetMaterialGear();
            Get<UnityEngine.UI.Button>(war, "warShopButton").onClick.Invoke();
            TestScene.Frames(1);
            var offer = Lobby.shopWarZoneController.GetComponentsInChildren<ElementShopCoin>()[0];
            offer.ClickBtnPurchase();
            Lobby.popupController.popUpShop.btnBuy.onClick.Invoke();
            offer.ClickBtnPurchase();
            Lobby.popupController.popUpShop.btnBuy.onClick.Invoke();
            Assert.Equal(1, profile.GetWarMedal());
            Assert.Equal(gear + 10, profile.GetMaterialGear());
            Lobby.shopWarZoneController.Back();

            // A gift tier reached (10 turns over the zones) pays its coins and war medals once, from its box.
            for (int i = 0; i < 10; i++) profile.IncreaseWarTurn(2);
            war.updateUI();
            int before = profile.GetCoin();
            Get<UnityEngine.UI.Button>(war.listGiftWarZone[0], "btnGift").onClick.Invoke();
            TestScene.Frames(1);
            var box = Get<PopupReceiveGiftWarZone>(war, "popupReceiveWarZone");
            Assert.True(box.isShow && !WaitingCanvas.Instance.isShow);
            box.btnClaim.onClick.Invoke();
            TestScene.Frames(0.5f);
            Assert.Equal(before + Helper.WarConfig.rewards[0].gifts[0].quantity, profile.GetCoin());
            Assert.Equal(1 + Helper.WarConfig.rewards[0].gifts[1].quantity, profile.GetWarMedal());
            Assert.True(Data.GetClaimedWarZoneReward(0) && !box.isShow);
            profile.AddWarMedal(1 - profile.GetWarMedal());

            var zones = Get<War_ZoneItem[]>(war, "zoneItems");
            Assert.True(zones[0].IsShipEnable() && zones[0].shipType == (int)SkyForce.TypeAircraft.LinnetAircraft);
            Assert.False(zones[1].IsShipEnable());

            zones[1].GetComponent<UnityEngine.UI.Toggle>().isOn = true; // a zone whose ship the player lacks
            zones[0].GetComponent<UnityEngine.UI.Toggle>().isOn = false;
            Get<UnityEngine.UI.Button>(war, "playButton").onClick.Invoke();
            Assert.True(War_PopupShip.Instance.isShow);
            Assert.True(ClientRoom.getCurrentRoom() == null);

            zones[1].GetComponent<UnityEngine.UI.Toggle>().isOn = false;
            zones[0].GetComponent<UnityEngine.UI.Toggle>().isOn = true;
            Get<UnityEngine.UI.Button>(war, "playButton").onClick.Invoke();
            StepUntil(() => profile.GetWarTurn(0) == 1);
            Assert.Equal("Warrior", ClientRoom.getCurrentRoom().PlayerManager.GetPlayerInfo(1).name);
            Assert.Equal(1, profile.GetWarTurn(0));
            Assert.Equal(SkyForce.GameMode.PVP_War, profile.GetCurrentGameModeSelect());
            int coins = profile.GetCoin();
            TestScene.Frames(30, () => SingletonUICanvas<War_Result>.Instantiated && War_Result.Instance.isShow);
            var zone = Helper.WarConfig.zones[0];
            Assert.Equal(coins + zone.coin, profile.GetCoin()); // a won zone match pays the zone's coins and medals
            Assert.Equal(1 + zone.medal, profile.GetWarMedal());
            // With the zone's free turns spent, the lobby the result returns to prices its next turn in diamonds.
            while (profile.GetWarTurn(0) < zone.maxTurn) profile.IncreaseWarTurn(0);
            TestScene.Frames(0.1f);
            Get<UnityEngine.UI.Button>(War_Result.Instance, "backButton").onClick.Invoke();
            TestScene.Frames(30, () => Lobby != null && War_Lobby.Instance != war && War_Lobby.Instance.isShow);
            Assert.Equal(5, War_Lobby.currentPrice);
            NoErrors();
        }
        [Fact]
        public void J20_ThePvpBoardRanksThePlayersOwnPostedPointsAmongOtherPlayersAndTheCoinBoardListsOthers()
        {
            OtherPlayer("rival-top", 99000000, 90000);
            OtherPlayer("rival-low", 1, 1);
            var profile = GameManager.Instance.profileUser;
            profile.AddCoin(1234, "test"); // the game posts the player's coins itself
            profile.AddPvpPoint(37);
            Data.SaveLevelReached(10); // PvP opens after level levelUnlock (4)
            PVPControler.Instance.ShowRanking(); // signs in to PvP and posts the player's points
            TestScene.Frames(0.5f);
            string me = profile.username;

            var ranking = Object.FindObjectOfType<UIRanking>();
            ranking.OnClickRankingCoins();
            TestScene.Frames(1);
            // The installer check stays in force (this is no store install), so the game posts no coins of the player's.
            var coins = Rows<War_Ranking_Item>(ranking.panelRanking, r => r.txtName.text + ":" + r.txtPoint.text).ToList();
            Assert.True(coins.IndexOf("rival-top:99000000") < coins.IndexOf("rival-low:1"), string.Join(", ", coins));
            Assert.DoesNotContain(me + ":" + profile.GetCoin(), coins);
            // A row opens that player's profile, loaded from their cloud save.
            var rows = ranking.panelRanking.GetComponentsInChildren<EnhancedUI.EnhancedScroller.EnhancedScroller>()[0].GetComponentsInChildren<War_Ranking_Item>();
            rows.First(r => r.txtName.text == "rival-top").onClick();
            TestScene.Frames(0.5f);
            var popup = SingletonUIPopup<PVP_ProfilePopup>.Instance;
            Assert.True(popup.isShow);
            Assert.Equal("rival-top", Get<UnityEngine.UI.Text>(popup, "Name").text);
            popup.Show(false);

            ranking.OnClickRankingPvP();
            TestScene.Frames(1);
            var points = Rows<PVPRankingItem>(PVP_RankingReward.Instance, r => r.name.text + ":" + r.pvpPoint.text).ToList();
            Assert.Equal(37 + 20, profile.GetPvpPoint()); // with the first-time bonus of the season the PvP sign-in started
            int mine = points.IndexOf(me + ":57");
            Assert.True(points.IndexOf("rival-top:90000") < mine && mine < points.IndexOf("rival-low:1"), string.Join(", ", points));
            NoErrors();
        }

        [Fact]
        public void J27_AGiftCodeIsGrantedOnceEmptyUsedUnknownAndExpiredCodesGetTheirDialogsAndAPushGiftIsGranted()
        {
            GiftCodeServer.Codes["SPACE-2"] = new GiftCodeServer.Code { gift = "{\"COIN\": 300, \"DIAMOND\": 7}", end = System.DateTime.UtcNow.AddDays(1) };
            GiftCodeServer.Codes["OLD-1"] = new GiftCodeServer.Code { gift = "{\"COIN\": 300}", end = System.DateTime.UtcNow.AddDays(-1) };
            var profile = GameManager.Instance.profileUser;
            int coins = profile.GetCoin(), diamonds = profile.GetDiamond();
            var lobby = Lobby;
            // Types the code into the panel and sends it; gives the dialog's message (closing the dialog), or null.
            string Send(string code)
            {
                lobby.OpenPanelGiftCode();
                lobby.giftCodePanel.GetComponentsInChildren<UnityEngine.UI.InputField>()[0].text = code;
                lobby.giftCodePanel.OnClickSend();
                StepUntil(() => DialogBehaviour.Instance.isShow || (lobby.giftPanel != null && lobby.giftPanel.isShow));
                if (!DialogBehaviour.Instance.isShow) return null;
                string message = DialogBehaviour.Instance.mess.text;
                DialogBehaviour.Instance.ClosePanel();
                TestScene.Frames(0.5f);
                return message;
            }
            string Dialog(TypeContentPopup content) => Localization.Get(GameManager.Instance.txtCollection.dictContentPopup[content]);

            Assert.Equal(Dialog(TypeContentPopup.GiftCode_Empty), Send(""));
            Assert.Null(Send("SPACE-2"));
            Assert.Equal(new[] { "X300", "X7" }, lobby.giftPanel.GetComponentsInChildren<UIGift>().Select(g => g.txtQuantity.text).ToArray());
            Assert.Equal(coins + 300, profile.GetCoin());
            Assert.Equal(diamonds + 7, profile.GetDiamond());
            lobby.ClosePanelGift();
            Assert.Equal(Dialog(TypeContentPopup.GiftCode_existing), Send("SPACE-2"));
            Assert.Equal(Dialog(TypeContentPopup.GiftCode_NotFound), Send("NO-SUCH-CODE"));
            Assert.Equal(Dialog(TypeContentPopup.Giftcode_Expired), Send("OLD-1"));
            Assert.Equal(diamonds + 7, profile.GetDiamond());
            Assert.Equal(coins + 300, profile.GetCoin());

            // A push gift arrives through the listener SpaceXServices gave Firebase Messaging.
            var message = new Firebase.Messaging.FirebaseMessage();
            var notification = new Firebase.Messaging.FirebaseNotification();
            typeof(Firebase.Messaging.FirebaseNotification).GetProperty("Body").SetValue(notification, "A gift from the team");
            typeof(Firebase.Messaging.FirebaseMessage).GetProperty("Notification").SetValue(message, notification);
            typeof(Firebase.Messaging.FirebaseMessage).GetProperty("From").SetValue(message, "/topics/all");
            typeof(Firebase.Messaging.FirebaseMessage).GetProperty("Data").SetValue(message, new Dictionary<string, string> { ["data"] = "{\"GEAR\": 4, \"COIN\": 50}" });
            var args = new Firebase.Messaging.MessageReceivedEventArgs();
            typeof(Firebase.Messaging.MessageReceivedEventArgs).GetProperty("Message").SetValue(args, message);
            var received = ((System.Delegate)typeof(Firebase.Messaging.FirebaseMessaging).GetField("MessageReceived", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null))
                .GetInvocationList().Single(d => d.Target == Object.FindObjectOfType<SpaceXServices>()); // this run's (earlier tests' stay subscribed)
            int gear = profile.GetMaterialGear();
            received.DynamicInvoke(null, args);
            Assert.Equal(coins + 350, profile.GetCoin());
            Assert.Equal(gear + 4, profile.GetMaterialGear());
            Assert.Equal("A gift from the team", Text(lobby.giftPanel, "txtContent"));
            NoErrors();
        }
    }
}
