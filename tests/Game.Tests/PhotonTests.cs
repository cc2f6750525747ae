using System;
using System.Collections.Generic;
using SkyForce;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class PhotonTests : IDisposable
    {
        readonly List<string> errors = new List<string>();
        readonly Application.LogCallback onLog;

        public PhotonTests()
        {
            FrameLoop.Reset();
            onLog = (m, s, t) => { if (t == LogType.Exception) errors.Add(m + "\n" + s); };
            Application.logMessageReceived += onLog;
        }

        public void Dispose()
        {
            Application.logMessageReceived -= onLog;
            PhotonNetwork.offlineMode = false;
        }

        // PvP against a bot as PVPControler/War_Lobby start it: offline mode, then ClientRoom.joinRandomRoom_Bot.
        [Fact]
        public void BotMatchOpensAnOfflineRoomAndTheReadyRpcReachesTheLocalView()
        {
            PlayFabTests.BootScene();
            TestScene.Frames(0.1f);
            PhotonNetwork.offlineMode = true;
            bool joined = false, failed = false;
            var props = Helper.RoomProperties(TypeMoney.Coin, 0, true, Helper.GetCurrentLevelShip());
            var room = ClientRoom.joinRandomRoom_Bot(2, props, Helper.LobbyProperties, () => joined = true, () => failed = true);
            TestScene.Frames(0.1f);

            Assert.True(joined && !failed);
            Assert.Equal(ClientRoomState.CONNECTED, room.roomState);
            Assert.Equal(props[Helper.PVPRoom_LevelShip], PhotonNetwork.room.CustomProperties[Helper.PVPRoom_LevelShip]);
            room.sendReady(3, 1);
            Assert.Equal(PlayerState.READY, room.PlayerManager.GetStateLocalPlayer());

            bool left = false;
            room.LeaveRoom(() => left = true);
            TestScene.Frames(1f, () => left);
            Assert.True(left);
            Assert.False(PhotonNetwork.inRoom);
            Assert.Null(ClientRoom.getCurrentRoom());
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }
    }
}
