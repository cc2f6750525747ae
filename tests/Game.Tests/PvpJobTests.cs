using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // J18 PvP, J20 leaderboards, J27 gift codes and push gifts, from the lobby.
    public class PvpJobTests : LobbyTest
    {
        // A store install: its identifier passes the installer check, so the player is no cheater and the game posts the
        // player's coins to the boards (set before the start boots, restored afterwards).
        readonly string oldIdentifier = Identifier("com.rocket.sky.shooter");
        readonly List<string> errors = new List<string>();
        readonly Application.LogCallback onLog;

        public PvpJobTests()
        {
            onLog = (m, s, t) => { if (t == LogType.Error || t == LogType.Exception) errors.Add(m + s); };
            Application.logMessageReceived += onLog;
        }

        public override void Dispose()
        {
            Application.logMessageReceived -= onLog;
            base.Dispose();
            Identifier(oldIdentifier);
        }

        static string Identifier(string id)
        {
            string old = Application.identifier;
            Application.identifier = id;
            return old;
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
            done = false;
            PlayfabHelper.LoginWithUniqueDeviceId(r => done = true, e => { });
            TestScene.Frames(1, () => done);
        }

        // The rows a board's list shows, top first.
        static string[] Rows<T>(Component board, System.Func<T, string> text) where T : Component =>
            board.GetComponentsInChildren<EnhancedUI.EnhancedScroller.EnhancedScroller>()[0].GetComponentsInChildren<T>().Select(text).ToArray();

        [Fact]
        public void J20_TheCoinAndPvpBoardsRankThePlayersOwnPostedFiguresAmongOtherPlayers()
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
            var coins = Rows<War_Ranking_Item>(ranking.panelRanking, r => r.txtName.text + ":" + r.txtPoint.text).ToList();
            int mine = coins.IndexOf(me + ":" + profile.GetCoin());
            Assert.True(coins.IndexOf("rival-top:99000000") < mine && mine < coins.IndexOf("rival-low:1"), string.Join(", ", coins));
            Assert.Equal("" + profile.GetCoin(), ranking.panelRanking.myRank.txtPoint.text);

            ranking.OnClickRankingPvP();
            TestScene.Frames(1);
            var points = Rows<PVPRankingItem>(PVP_RankingReward.Instance, r => r.name.text + ":" + r.pvpPoint.text).ToList();
            Assert.Equal(37 + 20, profile.GetPvpPoint()); // with the first-time bonus of the season the PvP sign-in started
            mine = points.IndexOf(me + ":57");
            Assert.True(points.IndexOf("rival-top:90000") < mine && mine < points.IndexOf("rival-low:1"), string.Join(", ", points));
            Assert.Empty(errors);
        }
    }
}
