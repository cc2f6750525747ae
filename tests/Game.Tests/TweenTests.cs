using System.Collections.Generic;
using System.Reflection;
using SkyForce;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class TweenTests
    {
        const BindingFlags Field = BindingFlags.NonPublic | BindingFlags.Instance;

        public TweenTests() { FrameLoop.Reset(); }

        [Fact]
        public void LoadingScreenBarFillsWhileFramesRunThenMainMenuLoads()
        {
            // The scene list follows TypeScene's order, because the screen is expected to reach
            // the build index (int)TypeScene.MainMenu.
            SceneManager.scenesInBuild = new[] { "LoadingStart", "MainMenu" };
            var bar = new GameObject("Bar").AddComponent<Image>();
            var screen = new GameObject("LoadingStartScreen").AddComponent<LoadingStartScreen>();
            // The private bar field is set by reflection, as the inspector would set it.
            typeof(LoadingStartScreen).GetField("image", Field).SetValue(screen, bar);

            for (int i = 0; i < 8; i++) FrameLoop.Step(0.1f);
            // After 0.8 s the bar is only partway filled.
            Assert.InRange(bar.fillAmount, 0.3f, 0.9f);

            // Steps up to 3 more seconds, stopping once MainMenu is active.
            for (int i = 0; i < 30 && SceneManager.GetActiveScene().buildIndex != (int)TypeScene.MainMenu; i++) FrameLoop.Step(0.1f);
            Assert.Equal((int)TypeScene.MainMenu, SceneManager.GetActiveScene().buildIndex);
            Assert.Equal(1f, bar.fillAmount);
            // Loading MainMenu destroys the loading screen, but the bar stays at full.
            Assert.True(screen == null);
        }

        [Fact]
        public void ItemIconPopsToItsEndSizeThenItsOnCompleteShrinksItBack()
        {
            var player = new GameObject("PVPPlayer").AddComponent<PVPPlayer>();
            var icons = new Dictionary<string, GameObject>();
            foreach (var name in new[] { "Shield", "Magnet", "Health", "Pow", "LevelPlus" })
            {
                icons[name] = new GameObject(name);
                icons[name].transform.SetParent(player.transform);
                typeof(PVPPlayer).GetField(name, Field).SetValue(player, icons[name]);
            }
            // One frame lets the player's Start run before SetItem.
            FrameLoop.Step(0.1f);

            player.SetItem(TypeItem.Magnet);
            FrameLoop.Step(0.1f);
            FrameLoop.Step(0.1f);
            // After 0.2 s the icon has reached its end scale of 1.2.
            Assert.Equal(1.2f, icons["Magnet"].transform.localScale.x, 4);
            FrameLoop.Step(0.1f);
            FrameLoop.Step(0.1f);
            // Two frames later the OnComplete tween has shrunk it back to 1.
            Assert.Equal(Vector3.one, icons["Magnet"].transform.localScale);
        }

        // ComboView's fade runs on unscaled time (SetUpdate(true)), so the banner shows and its
        // animation starts from the fade's OnComplete while the game is paused at timeScale 0.
        // Its Start only reads GameManager's profile to place it in PvP, so it is left disabled
        // (Start never runs) and the banner starts hidden, as Start would leave it.
        [Fact]
        public void ComboBannerFadesInAndStartsItsAnimationWhilePaused()
        {
            var combo = new GameObject("ComboView").AddComponent<ComboView>();
            combo.enabled = false;
            var group = new GameObject("Group").AddComponent<CanvasGroup>();
            group.alpha = 0f;
            var anim = new GameObject("Ani").AddComponent<Animation>();
            var count = new GameObject("Count").AddComponent<Text>();
            typeof(ComboView).GetField("listTextCombo", Field).SetValue(combo, new List<GameObject>());
            typeof(ComboView).GetField("aniCombo", Field).SetValue(combo, anim);
            typeof(ComboView).GetField("txtCountEnemyDie", Field).SetValue(combo, count);
            typeof(ComboView).GetField("txtCombo", Field).SetValue(combo, new GameObject("Combo").AddComponent<Text>());
            typeof(ComboView).GetField("gFX", Field).SetValue(combo, new GameObject("FX"));
            typeof(ComboView).GetField("canvasGroup", Field).SetValue(combo, group);

            // At timeScale 0 a tween on scaled time would not advance.
            Time.timeScale = 0f;
            combo.ActiveShowCombo(true);
            // The animation starts only from the fade's OnComplete, so it is not playing right
            // after the call.
            Assert.False(anim.isPlaying);
            FrameLoop.Step(0.1f);
            FrameLoop.Step(0.1f);
            Assert.Equal(1f, group.alpha);
            Assert.True(anim.isPlaying);
            Assert.Equal("x1", count.text);
        }
    }
}
