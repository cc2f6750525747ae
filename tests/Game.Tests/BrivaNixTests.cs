using System;
using System.Diagnostics;
using System.Net.Http;
using System.Text;
using System.Threading;
using BrivaNix;
using Newtonsoft.Json;
using SkyForce;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The guild/war server as the game reaches it: BrivaNixAPI at the server config's brivanixLink.
    [Collection("Engine")]
    public class BrivaNixTests : IDisposable
    {
        readonly string oldLink;
        readonly string url;

        public BrivaNixTests()
        {
            FrameLoop.Reset();
            url = BrivaNixServer.Start();
            oldLink = ServerConfigManager.Instance.Config.brivanixLink;
            ServerConfigManager.Instance.Config.brivanixLink = url;
        }

        public void Dispose()
        {
            BrivaNixServer.Stop();
            ServerConfigManager.Instance.Config.brivanixLink = oldLink;
        }

        // Steps frames until done() or five seconds of wall time pass (the request is real HTTP).
        static void StepUntil(Func<bool> done)
        {
            var clock = Stopwatch.StartNew();
            while (!done() && clock.ElapsedMilliseconds < 5000) { FrameLoop.Step(1 / 60f); Thread.Sleep(5); }
        }

        [Fact]
        public void WarLobbyGetsTheSessionAndTheMatchLoadsTheCompetitorPostedThisRun()
        {
            var posted = new LevelInfo { version = 14, shipType = TypeAircraft.PH90, levelShip = 9, level = 16, mode = (int)TypeMode.Easy, name = "Rival" };
            posted.eScore.Add(new EventScore { t = 3f, s = 120 });
            using (var http = new HttpClient())
                http.PostAsync(url + "/war/SavePlayInfo", new StringContent(JsonConvert.SerializeObject(posted), Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();

            GetWarSessionInfoResponse session = null;
            BrivaNixAPI.GetWarSessionInfo(new GetWarSessionInfoRequest(), r => session = r, e => throw e);
            LoadWarCompetitorResponse match = null;
            BrivaNixAPI.LoadWarCompetitor(new LoadWarCompetitorRequest { version = 14, level = 16, mode = (int)TypeMode.Easy, levelShip = 10, shipType = (int)TypeAircraft.PH90 }, r => match = r, e => throw e);
            StepUntil(() => session != null && match != null);

            Assert.NotNull(session);
            Assert.Null(session.error);
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            Assert.InRange(session.sessionInfo.remainTime, 1, 3600);
            Assert.InRange(session.sessionInfo.session, (int)(now / 3600) - 1, (int)(now / 3600));
            Assert.Equal(new[] { (int)TypeAircraft.PH90 }, session.sessionInfo.info);

            Assert.NotNull(match);
            Assert.Null(match.error);
            Assert.Equal("Rival", match.levelInfo.name);
            Assert.Equal(9, match.levelInfo.levelShip);
            Assert.Equal(120, match.levelInfo.eScore[0].s);
        }

        [Fact]
        public void NoCompetitorIsAnErrorReplyAndAnUnreachableServerReachesTheExceptionCallback()
        {
            LoadPvpCompetitorResponse none = null;
            BrivaNixAPI.LoadPvpCompetitor(new LoadPvpCompetitorRequest { version = 14, level = 3, mode = 0, levelShip = 5 }, r => none = r, e => throw e);
            StepUntil(() => none != null);
            Assert.NotNull(none);
            Assert.NotNull(none.error);
            Assert.Null(none.levelInfo);

            BrivaNixServer.Stop();
            Exception failed = null;
            bool answered = false;
            BrivaNixAPI.GetWarSessionInfo(new GetWarSessionInfoRequest(), r => answered = true, e => failed = e);
            StepUntil(() => failed != null || answered);
            Assert.False(answered);
            Assert.NotNull(failed);
        }
    }
}
