/*
 * Tests that open the lobby's reward features through their buttons and check the saved counts
 * afterwards: chests, the daily bonus, daily and progress quests, the star box, energy refill and
 * purchase, and the gift-code panel. Each test reads a balance, fires a button's listeners, lets
 * play time pass with Frames, and compares the new balance with the expected sum. Find, Click and
 * Row locate scene objects, and Profile and Stock read the live profile. Most tests end with
 * NoErrors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.TestScene;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    // The reward jobs, from the lobby that the start boots a new save to.
    public class RewardsJobTests : LobbyTest
    {
        /// <summary>
        /// Read again from GameManager.Instance on every access rather than cached, so it always
        /// follows the current profile.
        /// </summary>
        Profile Profile => GameManager.Instance.profileUser;

        // Every count a chest gift may add to.
        int Stock => Profile.GetCoin() + Profile.GetDiamond() + Profile.GetGas() + Profile.GetNut() + Profile.GetMaterialGear() + Profile.GetBomb() + Profile.GetShield();

        /// <summary>
        /// Returns the first loaded object of the type, or null, so the tests rely on only one such
        /// panel being live.
        /// </summary>
        static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
        /// <summary>
        /// UnityEvent.Invoke runs the listeners directly, so the button's active and interactable
        /// state is not checked.
        /// </summary>
        static void Click(Button b) => b.onClick.Invoke();
        /// <summary>
        /// Matches on the localization key of the quest name, not the shown text, and searches
        /// inactive rows too. First throws if no row matches.
        /// </summary>
        static ElementQuest Row(Component list, string name) =>
            list.GetComponentsInChildren<ElementQuest>(true).First(q => q.txtQuestName.GetComponent<UILocalize>().key == name);

        [Fact]
        public void J7_ChestsOpenByVideoAndByDiamondsAndTooFewDiamondsAreRefused()
        {
            Click(Lobby.topUIMenuPanel.transform.Find("btnChest").GetComponent<Button>());
            Frames(0.5f);
            var chest = Find<ChestController>();
            Assert.True(chest.rareAds.activeSelf); // a new player's first rare chest is a video one

            // Stock sums all seven currencies, so the gift's kind need not be known to check that
            // it was added.
            int stock = Stock;
            Click(chest.btRareOne);
            Frames(3f);
            // The quantity text carries a one-character prefix that Substring(1) drops; for
            // example "X50" gives 50.
            int gift = int.Parse(Find<UIOpenChest>().listGift[0].txtQuantity.text.Substring(1));
            Assert.Equal(stock + gift, Stock);
            Assert.Single(Find<UIOpenChest>().listGift, g => g.gameObject.activeSelf); // one open shows its one gift
            Assert.Equal(1, Data.GetCountShowVideo()); // the day's video opens are counted
            Assert.True(chest.rareCoin.activeSelf);

            // Stock includes diamonds, so the 5-diamond price shows up inside the same sum.
            stock = Stock;
            Click(chest.btRareOne); // now paid: 5 diamonds
            Frames(3f);
            gift = int.Parse(Find<UIOpenChest>().listGift[0].txtQuantity.text.Substring(1));
            Assert.Equal(stock - 5 + gift, Stock);

            // Adding the difference sets the balance to exactly 50; for example, 120 diamonds
            // gives AddDiamond(-70).
            Profile.AddDiamond(50 - Profile.GetDiamond(), "test");
            Click(chest.btEpicTen); // 90 diamonds
            Frames(2f);
            // 50 is below the price of 90, so the balance must be unchanged and the not-enough
            // type must be Diamond.
            Assert.Equal(50, Profile.GetDiamond());
            Assert.Equal(TypeNotEnough.Diamond, Lobby.typeNotEnoughResource);
            NoErrors();
        }

        [Fact]
        public void J8_DailyBonusGivesOneCellADayAndTheSecondTableAfterDay30()
        {
            Assert.Equal(1, Data.GetDailyBonusCount()); // the boot's new day gave day 1
            int coins = Data.GetCoin();
            // The frame loop is reset before booting the same save directory again.
            FrameLoop.Reset();
            Boot.Run(dir); // the same day again: nothing more
            Assert.Equal(1, Data.GetDailyBonusCount());
            Assert.Equal(coins, Data.GetCoin());

            // Day 30 plus a last login dated yesterday makes the next boot see a new day after the
            // first table is finished.
            Data.SaveDailyBonusCount(30);
            Data.SaveTimeLogin(DateTime.Now.AddDays(-1).ToString());
            PlayerPrefs.Save();
            FrameLoop.Reset();
            var run = Boot.Run(dir); // the day after the 30th
            Assert.True(run.dailyResetRan);
            Assert.Equal(1, Data.GetDailyBonusCount());
            // Check30Day set to 1 marks the second table as active.
            Assert.Equal(1, PlayerPrefs.GetInt("Check30Day", 0));
            Assert.Equal(coins + 1000, Data.GetCoin()); // day 1 of the second table
            // The rerun's own log is checked for error and exception lines.
            Assert.DoesNotContain(run.log, l => l.StartsWith("Error") || l.StartsWith("Exception"));
        }

        [Fact]
        public void J9_DailyQuestsPayTheirStagesAndTheGiftBoxPaysOnceItsMeterIsReached()
        {
            var daily = Lobby.questController.dailyQuestController;
            // btnGift is non-public, so it is read through reflection.
            var boxes = (Button[])typeof(DailyQuestController).GetField("btnGift", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(daily);
            Click(boxes[0]); // before the meter reaches 5: shown, not claimable
            Frames(0.5f);
            var box = Find<PanelGiftDailyQuest>();
            Assert.False(box.btnClaim.gameObject.activeSelf);
            Click(box.btnClose);

            var done = new[] { TypeDailyQuest.Upgrade, TypeDailyQuest.Destination, TypeDailyQuest.Launch, TypeDailyQuest.Acceleration, TypeDailyQuest.Overcome };
            // Each of the five quests reaches its first stage.
            foreach (var q in done) Profile.UpdateDailyQuest(q, 1);
            int coins = Profile.GetCoin(), diamonds = Profile.GetDiamond(), energy = Profile.GetEnergy();
            foreach (var q in done) Click(Row(daily, q.ToString()).btnClaim);
            Assert.Equal(coins + 100 + 100, Profile.GetCoin()); // Upgrade and Destination, first stage
            Assert.Equal(energy + 5, Profile.GetEnergy());      // Launch
            Assert.Equal(1, Data.GetProgressDailyQuest(TypeDailyQuest.Upgrade));  // on to the second stage
            Assert.False(Row(daily, "Upgrade").btnClaim.gameObject.activeSelf); // 1 of 3
            // The five claims bring the gift-box meter (HomeComing) to 5, which box 0 needs before
            // it can be claimed.
            Assert.Equal(5, Data.GetDailyQuest(TypeDailyQuest.HomeComing));

            Click(boxes[0]);
            Frames(0.5f);
            Assert.True(box.btnClaim.gameObject.activeSelf);
            // The two active gifts are the box's coins and diamonds.
            Assert.Equal(2, box.listUIGift.Count(g => g.gameObject.activeSelf));
            Click(box.btnClaim);
            Frames(0.5f);
            // 200 coins from the quest claims plus 300 from the box.
            Assert.Equal(coins + 200 + 300, Profile.GetCoin());
            Assert.Equal(diamonds + 2, Profile.GetDiamond());
            Assert.True(Data.IsClamedGiftDailyQuest(0));
            Click(boxes[0]); // claimed: shown, not claimable again
            Frames(0.5f);
            Assert.False(box.btnClaim.gameObject.activeSelf);
            NoErrors();
        }

        [Fact]
        public void J10_AReachedProgressQuestPaysAndSavesItsHonor()
        {
            var progress = Lobby.questController.progressQuestController;
            Lobby.questController.OpenPanelDailyQuest(); // the quest tab
            var hero = Row(progress, "Hero");   // own one ship: the new player's first
            var star = Row(progress, "Super star");
            Assert.False(star.btnClaim.gameObject.activeSelf); // 0 of 10 stars

            int coins = Profile.GetCoin();
            Click(hero.btnClaim);
            Frames(1.5f);
            Assert.Equal(coins + 100, Profile.GetCoin());
            Assert.True(Data.IsClamedProgressQuest(TypeProgressQuest.HeroNo1));
            // The honor list is stored as bytes in the order they were earned.
            Assert.Equal(new[] { (byte)TypeHonor.Newbies, (byte)TypeHonor.Hero_No_1 }, Data.GetListHonor()); // a new player holds Newbies
            // A claimed progress row is hidden.
            Assert.False(hero.gameObject.activeSelf);
            Assert.False(Data.IsClamedProgressQuest(TypeProgressQuest.SuperStar1));
            NoErrors();
        }

        [Fact]
        public void J12_TheStarBoxPaysItsDiamondsOnceTheStarsSuffice()
        {
            var remote = Firebase.RemoteConfig.FirebaseRemoteConfig.DefaultInstance;
            // Setting a remote-config default makes the flag read true; the finally block sets it
            // back to false so later tests see the box hidden.
            remote.SetDefaultsAsync(new Dictionary<string, object> { { "show_StartBox", true } }); // the console shows the star box
            try
            {
                Click(Lobby.topUIMenuPanel.transform.Find("btnPlay").GetComponent<Button>());
                Frames(1f);
                var stars = Lobby.mapLoader.transform.Find("btnRewardStar").GetComponent<Button>();
                var box = Lobby.popupController.popupStarsBox;
                Click(stars); // 0 of 3 stars
                Assert.False(box.btnClaimOn.gameObject.activeSelf);
                Click(box.btnClose);
                Frames(0.5f);

                // Level 2 reached, three stars on level 1 Easy, then TotalStar recounts the total
                // that the box compares against.
                Data.SaveLevelReached(2); // level 1 won with three stars
                Data.SaveStarMode(1, TypeMode.Easy, 3);
                Profile.TotalStar();
                int diamonds = Profile.GetDiamond();
                Click(stars);
                Assert.True(box.btnClaimOn.gameObject.activeSelf);
                Click(box.btnClaimOn);
                Click(box.btnClaimOn); // a second tap pays nothing more
                Frames(1f);
                // Two taps paid only 10 diamonds, and the star-reward progress moved by one step.
                Assert.Equal(diamonds + 10, Profile.GetDiamond());
                Assert.Equal(1, Data.GetProgressStarReward());
                NoErrors();
            }
            finally { remote.SetDefaultsAsync(new Dictionary<string, object> { { "show_StartBox", false } }); }
        }

        [Fact]
        public void J13_EnergyComesBackOnePointAnIntervalAndIsBoughtOrWatchedWithinTheDaysLimits()
        {
            Assert.True(Profile.GetEnergy() >= Profile.maxEnergy); // a new player starts at the cap
            Profile.AddEnergy(Profile.maxEnergy - 5 - Profile.GetEnergy()); // spent below it
            int energy = Profile.GetEnergy();
            // 60 s gives no point and 121 s gives one, so the refill interval lies between these
            // two times.
            Frames(60f);
            Assert.Equal(energy, Profile.GetEnergy());
            Frames(61f);
            Assert.Equal(energy + 1, Profile.GetEnergy()); // after 120 s

            // Sets the balance to 25 diamonds.
            Profile.AddDiamond(25 - Profile.GetDiamond(), "test");
            Click(Lobby.uiTopMainMenu.btnEnergy);
            var shop = Find<ShopEnergyController>();
            Click(shop.btnBuy);
            // +1 from the refill plus 50 bought; 25 - 20 leaves 5 diamonds.
            Assert.Equal(energy + 51, Profile.GetEnergy());
            Assert.Equal(5, Profile.GetDiamond());
            Assert.Equal(1, Data.GetNumEnergyPuchase());
            // Shows purchases made against the daily limit of three.
            Assert.Equal("2/3", shop.txtNumEnergyPuchase.text);
            Click(shop.btnBuy); // 5 diamonds: refused
            Assert.Equal(energy + 51, Profile.GetEnergy());
            Assert.Equal(TypeNotEnough.Diamond, Lobby.typeNotEnoughResource);

            Click(Lobby.uiTopMainMenu.btnEnergy);
            Click(shop.btnWatchVideo);
            Frames(0.5f);
            // The video adds another 50: 51 + 50 = 101.
            Assert.Equal(energy + 101, Profile.GetEnergy());
            Assert.Equal(4, Data.GetNumberWatchVideo(1));

            // A nut video from an item's info (as a nut icon opens it) counts on the nut videos (3), not the energy ones.
            int nut = Profile.GetNut();
            // Get reads a named field of the popup to reach its video button.
            PopupInfoDetail.Instance.ShowInfo(TypeTitleInfo.NUT);
            Click(Get<Button>(PopupInfoDetail.Instance, "btnWatchVideo"));
            Frames(0.5f);
            // The nut reward size comes from dataPlayer.numberRewardVideo.
            Assert.Equal(nut + GameManager.Instance.dataPlayer.numberRewardVideo, Profile.GetNut());
            // Both counters read 4: one nut video has been watched, and the energy count is the
            // same as after its own video.
            Assert.Equal((4, 4), (Data.GetNumberWatchVideo(3), Data.GetNumberWatchVideo(1)));
            NoErrors();
        }

        // The gift panel of gift codes and push gifts shows the items of the gift it is given, none left from an earlier one.
        [Fact]
        public void GiftPanelShowsOnlyTheItemsOfTheLatestGift()
        {
            // An earlier gift with three items fills the panel first, so the later check can catch
            // rows left over from it.
            Lobby.OpenPanelGiftCode("{\"COIN\": 300, \"DIAMOND\": 7, \"GEAR\": 4}");
            Lobby.ClosePanelGift();
            int coins = Profile.GetCoin();
            Lobby.OpenPanelGiftCode("{\"COIN\": 50}");
            // GetComponentsInChildren without true returns only active gifts, so exactly one row
            // with "X50" means the earlier rows were cleared or hidden.
            Assert.Equal(new[] { "X50" }, Lobby.giftPanel.GetComponentsInChildren<UIGift>().Select(g => g.txtQuantity.text));
            // Only the latest gift's 50 coins are added at this point.
            Assert.Equal(coins + 50, Profile.GetCoin());
            NoErrors();
        }
    }
}
