using System.Collections.Generic;
using System.Reflection;
using SkyForce;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class UniRxTests
    {
        const BindingFlags Field = BindingFlags.NonPublic | BindingFlags.Instance;

        public UniRxTests() { FrameLoop.Reset(); }

        static PVPPlayer MakePlayer(Dictionary<string, GameObject> icons, Transform iconParent)
        {
            var player = new GameObject("PVPPlayer").AddComponent<PVPPlayer>();
            foreach (var name in new[] { "Shield", "Magnet", "Health", "Pow", "LevelPlus" })
            {
                icons[name] = new GameObject(name);
                // A given parent keeps the icons alive when the player object is destroyed.
                icons[name].transform.SetParent(iconParent ?? player.transform);
                typeof(PVPPlayer).GetField(name, Field).SetValue(player, icons[name]);
            }
            FrameLoop.Step(0.1f);
            return player;
        }

        [Fact]
        public void ItemIconHidesWhenItsTimerRunsOut()
        {
            var icons = new Dictionary<string, GameObject>();
            var player = MakePlayer(icons, null);

            player.SetItem(TypeItem.Shield, 2f);
            Assert.True(icons["Shield"].activeSelf);
            // At 1.8 s of the 2 s timer the icon is still shown.
            for (int i = 0; i < 18; i++) FrameLoop.Step(0.1f);
            Assert.True(icons["Shield"].activeSelf);
            // At 2.2 s it has been hidden.
            for (int i = 0; i < 4; i++) FrameLoop.Step(0.1f);
            Assert.False(icons["Shield"].activeSelf);
        }

        // SetItem ties its hide timer to the player entry with AddTo(gameObject): destroying the
        // entry cancels the pending hide, so an icon held outside it stays as it is.
        [Fact]
        public void DestroyingThePlayerEntryCancelsItsPendingHide()
        {
            var icons = new Dictionary<string, GameObject>();
            var player = MakePlayer(icons, new GameObject("Hud").transform);

            player.SetItem(TypeItem.Shield, 1f);
            FrameLoop.Step(0.1f);
            // Destroyed 0.1 s into a 1 s timer; the following 1.5 s pass with the hide cancelled.
            Object.Destroy(player.gameObject);
            for (int i = 0; i < 15; i++) FrameLoop.Step(0.1f);
            Assert.True(icons["Shield"].activeSelf);
        }
    }
}
