using System;
using System.Collections.Generic;
using AlroRex.Sdk.Helper.FacebookHelper;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class SdkLayerTests : IDisposable
    {
        readonly List<string> errors = new List<string>();
        readonly Application.LogCallback onLog;

        public SdkLayerTests()
        {
            FrameLoop.Reset();
            onLog = (m, s, t) => { if (t == LogType.Exception) errors.Add(m + "\n" + s); };
            Application.logMessageReceived += onLog;
        }

        public void Dispose() { Application.logMessageReceived -= onLog; }

        // SpaceXServices.Start sets the game's defaults through RocketRemoteConfig and fetches;
        // the star thresholds read through GetConfig("star_unlock_zone") are then the game's default list.
        [Fact]
        public void RemoteConfigAnswersTheGamesDefaultsAfterFirebaseStarts()
        {
            PlayFabTests.BootScene();
            TestScene.Frames(0.1f);
            var general = new GenaralConfig { listStar = new List<int> { 1 } };
            general.ReloadConfig();
            Assert.Equal(44, general.GetStar(3));
            Assert.Equal(3, RocketRemoteConfig.GetConfig("lvl_show_Ads").LongValue);
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }

        // The friends tab's Login button signs in through FbController; the sign-in is cancelled,
        // so no user id is kept and the panel shows Try Again instead of the friend list.
        [Fact]
        public void CancelledFacebookLoginShowsTryAgainAndKeepsNoUser()
        {
            var gm = PlayFabTests.BootScene();
            var panel = new GameObject("UIFriendsPanel").AddComponent<UIFriendsPanel>();
            var buttons = new Dictionary<string, Button>();
            foreach (var name in new[] { "btnFriend", "btnMail", "btnTryagain", "btnLogin" })
            {
                buttons[name] = new GameObject(name).AddComponent<Button>();
                TestScene.Set(panel, name, buttons[name]);
            }
            var friends = new GameObject("FriendsPanel");
            friends.SetActive(false);
            TestScene.Frames(0.1f);
            // The main menu holds the options screen with both panels (its own Start is not needed here).
            var menu = new GameObject("UIMainMenuController").AddComponent<UIMainMenuController>();
            var options = new GameObject("OptionController");
            options.AddComponent<Canvas>();
            menu.optionController = options.AddComponent<OptionController>();
            menu.optionController.uiFriendsPanel = panel;
            menu.optionController.friendsPanel = friends.AddComponent<FriendsPanel>();
            TestScene.Set(menu.optionController.friendsPanel, "txtNoFriends", friends.AddComponent<Text>());

            buttons["btnLogin"].onClick.Invoke();

            Assert.False(Facebook.Unity.FB.IsLoggedIn);
            Assert.True(buttons["btnTryagain"].gameObject.activeSelf);
            Assert.False(friends.activeSelf);
            Assert.Null(gm.profileUser.GetIdUser());
            Assert.Null(Singleton<FbController>.Instance.LoggedInUserInfo.Id);
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }
    }
}
