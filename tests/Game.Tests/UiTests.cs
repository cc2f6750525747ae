using System;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class UiTests
    {
        public UiTests()
        {
            FrameLoop.Reset();
            Application.persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "t6-ui-" + Guid.NewGuid().ToString("N"));
        }

        static GameManager BootGameManager()
        {
            new GameObject("PlayerDataManager").AddComponent<PlayerDataManager>();
            var gm = TestScene.GameManager(false);
            return gm;
        }

        [Fact]
        public void RankingCloseButtonHidesThePanelAndPopsItsBackAction()
        {
            var gm = BootGameManager();
            // The ranking layer as its prefab holds it: a canvas panel with a close button and a scroller.
            var go = new GameObject("War_Ranking");
            // The object stays inactive while its fields are wired. This way the panel's Awake,
            // which runs at SetActive(true), already sees the button and the scroller.
            go.SetActive(false);
            go.AddComponent<Canvas>();
            var panel = go.AddComponent<War_Ranking>();
            panel.btnClose = new GameObject("Close").AddComponent<Button>();
            panel.btnClose.transform.SetParent(go.transform);
            var scroller = new GameObject("Scroller").AddComponent<EnhancedScroller>();
            scroller.transform.SetParent(go.transform);
            TestScene.Set(panel, "scroller", scroller);
            go.SetActive(true);
            // One frame lets the panel's Start run.
            FrameLoop.Step(1 / 60f);

            // UIRanking pushes the panel's close on the back stack when it opens it.
            bool backRan = false;
            // Stands in for the close that UIRanking pushes; closing pops it without running it.
            gm.m_objectCloseStack.Push(() => backRan = true);
            panel.Show(true);
            Assert.True(go.GetComponent<Canvas>().enabled);

            panel.btnClose.onClick.Invoke();
            Assert.False(panel.isShow);
            Assert.False(go.GetComponent<Canvas>().enabled);
            // The panel adds this CanvasGroup itself, since none is added here.
            Assert.Equal(0f, go.GetComponent<CanvasGroup>().alpha);
            Assert.Empty(gm.m_objectCloseStack);
            Assert.False(backRan);
        }

        [Fact]
        public void TappingAWarZoneToggleChecksItOnlyWhenPlayableAndAlwaysReportsTheSelection()
        {
            // A zone row of the war lobby: a Toggle with the item beside it, a check mark child.
            War_ZoneItem Zone(bool playable)
            {
                var go = new GameObject("Zone");
                go.AddComponent<Toggle>();
                var item = go.AddComponent<War_ZoneItem>();
                item.checkImg = new GameObject("Check").AddComponent<Image>();
                item.checkImg.transform.SetParent(go.transform);
                item.checkImg.gameObject.SetActive(false);
                item.isShipEnable = true;
                item.isTurnEnable = playable;
                return item;
            }
            var selected = new List<War_ZoneItem>();
            var open = Zone(true);
            var spent = Zone(false);
            // Only turning a toggle on is reported; turning open off adds nothing to selected.
            open.OnSelect = spent.OnSelect = selected.Add; // War_Lobby hands its OnZoneSelect here

            open.GetComponent<Toggle>().isOn = true;
            Assert.True(open.checkImg.gameObject.activeSelf);
            Assert.True(open.IsOnAndEnable());

            spent.GetComponent<Toggle>().isOn = true;
            // The unplayable zone's toggle is on, but its check mark stays hidden and it does not
            // count as on.
            Assert.False(spent.checkImg.gameObject.activeSelf);
            Assert.False(spent.IsOnAndEnable());

            open.GetComponent<Toggle>().isOn = false;
            Assert.False(open.checkImg.gameObject.activeSelf);
            Assert.Equal(new[] { open, spent }, selected);
        }
    }
}
