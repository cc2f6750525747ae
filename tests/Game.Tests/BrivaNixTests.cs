using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BrivaNix;
using Newtonsoft.Json;
using SkyForce;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The guild/war server's error paths as the game's client meets them (the session and a competitor: J19's test).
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
        public void NoCompetitorIsAnErrorReplyAndAnUnreachableServerReachesTheExceptionCallback()
        {
            LoadPvpCompetitorResponse none = null;
            BrivaNixAPI.LoadPvpCompetitor(new LoadPvpCompetitorRequest { version = 14, level = 3, mode = 0, levelShip = 5 }, r => none = r, e => throw e);
            StepUntil(() => none != null);
            Assert.NotNull(none);
            Assert.NotNull(none.error);
            Assert.Null(none.levelInfo);

            // A port nothing listens on (a stopped server's kept-alive connection could still be answered as it closes).
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            ServerConfigManager.Instance.Config.brivanixLink = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Exception failed = null;
            bool answered = false;
            BrivaNixAPI.GetWarSessionInfo(new GetWarSessionInfoRequest(), r => answered = true, e => failed = e);
            StepUntil(() => failed != null || answered);
            Assert.False(answered);
            Assert.NotNull(failed);
        }
    }
}
