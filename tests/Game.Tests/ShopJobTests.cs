using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SkyForce;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.TestScene;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    // Jobs J11, J14-J16, J21, J22, J26, J28, J30, J31 from the lobby that the start built.
    public class ShopJobTests : LobbyTest
    {
        Profile Profile => GameManager.Instance.profileUser;

        static void Click(Button b) { Assert.True(b.gameObject.activeInHierarchy && b.interactable, b.name + " is not shown"); b.onClick.Invoke(); Frames(0.1f); }

        // J14: the shop tab lists the coin offers; each is bought once (after the confirm popup); a VIP offer sends a
        // non-VIP player to the real-money shop; the tab's paid restock and the 12-hour restock make bought offers
        // buyable again; the tab's diamond page sells an offer for diamonds and refuses one for too few; the lobby's
        // diamond shop lists the diamond offers after the coin shop was opened.
        [Fact]
        public void J14_CoinAndDiamondShopsSellOffersOnceAndRestock()
        {
            var tab = Object.FindObjectOfType<ShopController>();
            var tiles = Object.FindObjectOfType<ShopCoinController>().GetComponentsInChildren<ElementShopCoin>();
            Assert.Equal(new[] { "shop_gear", "shop_nut", "shop_gas", "shop_bomb" }, tiles.Select(t => t.txtNameProduct.key));
            var confirm = Lobby.popupController.popUpShop;
            int coins = Profile.GetCoin(), gear = Profile.GetMaterialGear(), nut = Profile.GetNut();

            Click(tiles[0].btnBuy); Click(confirm.btnBuy);   // 10 gear for 1000 coins
            Click(tiles[1].btnBuy); Click(confirm.btnBuy);   // 10 nuts for 1500 coins
            tiles[0].btnBuy.onClick.Invoke();                // already bought: nothing
            Frames(0.1f);
            Assert.Equal(coins - 2500, Profile.GetCoin());
            Assert.Equal(gear + 10, Profile.GetMaterialGear());
            Assert.Equal(nut + 10, Profile.GetNut());
            Assert.True(Data.GetStatusProductShopCoin(0) && Data.GetStatusProductShopCoin(1));
            Assert.True(tiles[0].btnBuyDisable.activeSelf);

            Click(tiles[3].btnBuy);                          // the bomb offer needs VIP 2: the real-money shop opens
            Frames(0.5f);
            Assert.True(Lobby.shopIAP != null && Lobby.shopIAP.isShow);
            Assert.Equal(coins - 2500, Profile.GetCoin());

            Profile.AddDiamond(15 - Profile.GetDiamond(), "test", false);
            Click(tab.btnReset);                             // restock for 10 diamonds
            Assert.Equal(5, Profile.GetDiamond());
            Assert.False(Data.GetStatusProductShopCoin(0) || Data.GetStatusProductShopCoin(1));
            Assert.False(tiles[0].btnBuyDisable.activeSelf);

            Profile.AddCoin(500 - Profile.GetCoin(), "test");
            Click(tiles[1].btnBuy); Click(confirm.btnBuy);   // too few coins for the nuts: the not-enough panel
            Assert.False(Data.GetStatusProductShopCoin(1));
            Click(Get<Button>(Get<NotResourcesPanel>(Lobby, "notResourcesPanel"), "btnBuy"));
            var topUp = BuyResourcePopup.Instance;           // its top-up: 2 x 1000 coins for 20 diamonds
            Profile.AddDiamond(25, "test", false);
            topUp.ipQuantiy.text = "2";
            Click(topUp.btnBuy);
            Assert.Equal(2500, Profile.GetCoin());
            Assert.Equal(10, Profile.GetDiamond());

            Click(tiles[2].btnBuy); Click(confirm.btnBuy);   // gas, then a restock falls due 12 hours later
            Assert.True(Data.GetStatusProductShopCoin(2));
            Data.SaveTimeResetShop(DateTime.Now.AddHours(-13).ToString());
            tab.GetTimeReset();
            Assert.False(Data.GetStatusProductShopCoin(2));

            Click(tab.btnDiamond);                           // the tab's diamond page: the diamond offers
            var page = Object.FindObjectOfType<ShopDiamondController>().GetComponentsInChildren<ElementShopCoin>();
            Assert.Equal(new[] { "shop_coin", "shop_energy", "shop_shield" }, page.Select(t => t.txtNameProduct.key));
            int shields = Profile.GetShield();
            Profile.AddDiamond(50, "test", false);
            Click(page[2].btnBuy); Click(confirm.btnBuy);    // 2 shields for 50 diamonds
            Click(page[1].btnBuy); Click(confirm.btnBuy);    // too few diamonds left for the energy: refused
            Assert.Equal(10, Profile.GetDiamond());
            Assert.Equal(shields + 2, Profile.GetShield());
            Assert.True(Data.GetStatusProductShopDamond(2) && !Data.GetStatusProductShopDamond(1));
            Assert.True(Get<NotResourcesPanel>(Lobby, "notResourcesPanel").isShow);

            Lobby.OpenPanelShopCoin();
            Frames(0.5f);
            Lobby.OpenPanelShopDiamond();
            Frames(0.5f);
            var offers = Lobby.shopCoinController.GetComponentsInChildren<ElementShopCoin>().Where(t => t.gameObject.activeSelf).ToArray();
            Assert.Equal(new[] { "shop_coin", "shop_energy", "shop_shield" }, offers.Select(t => t.txtNameProduct.key));
            Profile.AddDiamond(100, "test", false);
            coins = Profile.GetCoin();
            Click(offers[0].btnBuy); Click(confirm.btnBuy);  // 5000 coins for 20 diamonds
            Assert.Equal(coins + 5000, Profile.GetCoin());
            Assert.Equal(90, Profile.GetDiamond());
            Assert.True(Data.GetStatusProductShopDamond(0));
            NoErrors();
        }

        // J11: the top bar's online-reward button opens the panel; a cell whose time is reached pays once, one not
        // reached shows no claim button.
        [Fact]
        public void J11_OnlineRewardCellPaysOnceItsTimeIsReached()
        {
            GameManager.Instance.timeOnlineInGame = 11 * 60; // 11 minutes: the 5- and 10-minute cells are due
            Click(Get<Button>(Lobby.topUIMenuPanel, "btnOnlineRewward"));
            Frames(1f, () => Lobby.onlineRewardPanel != null);
            Assert.True(Lobby.onlineRewardPanel.isShow);
            var cells = Get<List<ElementOnlineReward>>(Lobby.onlineRewardPanel, "listElementOnlineReward");
            int nut = Profile.GetNut(), gas = Profile.GetGas(), gear = Profile.GetMaterialGear();

            var claimNut = Get<Button>(cells[0], "btnClaim");
            Click(claimNut);
            Click(Get<Button>(cells[1], "btnClaim"));
            Assert.False(claimNut.gameObject.activeSelf);                                // claimed: no second claim
            Assert.False(Get<Button>(cells[2], "btnClaim").gameObject.activeSelf);       // 20 minutes not reached
            Assert.Equal(nut + 5, Profile.GetNut());
            Assert.Equal(gas + 5, Profile.GetGas());
            Assert.Equal(gear, Profile.GetMaterialGear());
            Assert.True(Data.GetClaimedOnlineReward(0) && Data.GetClaimedOnlineReward(1));
            Assert.False(Data.GetClaimedOnlineReward(2));
            NoErrors();
        }

        // J15: the real-money shop's diamond rows, the shop tab's packs (after their confirm popup) and a restore go to the
        // billing stand-in, which refuses: nothing is granted. A VIP pack sends a non-VIP player to the diamond shop. A
        // premium pack the test's own store purchase pays starts its premium days.
        [Fact]
        public void J15_RealMoneyPurchasesAndRestoreAreRefusedAndGrantNothing()
        {
            int diamonds = Profile.GetDiamond(), coins = Profile.GetCoin();
            var tab = Object.FindObjectOfType<ShopController>();
            Click(tab.btnPackage);
            Frames(0.5f);
            var packs = Object.FindObjectOfType<ShopPackController>().GetComponentsInChildren<ElementShopPackage>();
            var confirm = Lobby.popupController.popUpShopPackage;
            Click(packs.First(p => p.txtName.GetComponent<UILocalize>().key == "pack_big_coin").btnBuy);
            Click(confirm.btnBuy);                          // 100000 coins, refused
            Assert.True(GameManager.Instance.IsShowDialogRestorePurchase); // the store purchase was started
            Assert.False(WaitingCanvas.Instance.isShow);
            Click(packs.First(p => p.txtName.GetComponent<UILocalize>().key == "pack_materials").btnBuy);
            Click(confirm.btnBuy);                          // needs VIP 1: the diamond shop opens instead
            Frames(1f);
            Assert.True(Lobby.shopIAP.isShow && !Lobby.shopIAP.IsShowDetailVip()); // the packs, not the VIP detail

            var rows = Get<List<ElementShopPurchase>>(Lobby.shopIAP, "listElementShopPurchase");
            Click(Get<Button>(rows[0], "btnBuy"));
            Click(Get<Button>(rows[2], "btnBuy"));
            GameManager.Instance.iapController.RestorePurchase();
            Frames(0.5f);
            Assert.Equal(diamonds, Profile.GetDiamond());
            Assert.Equal(diamonds, Data.GetDiamond());
            Assert.Equal(coins, Data.GetCoin());
            Assert.Equal(TypeVip.NoneVip, Profile.GetTypeVip());
            Assert.False(WaitingCanvas.Instance.isShow);
            Assert.False(Data.GetRestoreSuccess() || Data.GetPurchaseSuccessPack((int)IdPackIap.Big_Coin_Pack));

            // The premium pack, paid by the test's own store purchase, is booked as itself: its premium days start.
            GameManager.Instance.iapController.PurchaseProduct(IdPackIap.Premium_Pack);
            StoreController.SimulateTestPurchase(AlroRex.Sdk.Services.Payment.PaymentManager.instance.GetIDPack((int)IdPackIap.Premium_Pack));
            Frames(0.5f);
            Assert.True(Data.GetPurchaseSuccessPack((int)IdPackIap.Premium_Pack));
            Assert.Equal(1, Data.GetNumerDailyPremium());
            NoErrors();
        }

        // J16: diamond packs paid through the test's own store purchases grant what their rows show (a one-time or a
        // doubled offer) and raise the VIP tier by the diamonds bought.
        [Fact]
        public void J16_PaidDiamondPacksRaiseTheVipTier()
        {
            Lobby.OpenPanelIAP();
            Frames(1f);
            var rows = Get<List<ElementShopPurchase>>(Lobby.shopIAP, "listElementShopPurchase");
            int diamonds = Profile.GetDiamond(), bought = 0;
            Click(Get<Button>(rows[1], "btnBuy"));             // refused by the store: nothing
            Assert.Equal(diamonds, Profile.GetDiamond());

            foreach (var (row, pack) in new[] { (rows[1], IdPackIap.Heap), (rows[0], IdPackIap.One) })
            {
                bought += int.Parse(Get<Text>(row, "txtNumberDiamond").text);
                Click(Get<Button>(row, "btnBuy"));
                StoreController.SimulateTestPurchase(AlroRex.Sdk.Services.Payment.PaymentManager.instance.GetIDPack((int)pack));
                Frames(0.5f);
            }
            Assert.InRange(bought, 1160, 2160);                 // 1000 + 160, one of them doubled
            Assert.Equal(diamonds + bought, Profile.GetDiamond());
            Assert.Equal(bought, Data.GetNumberDiamondsBought());
            var tier = bought >= 2000 ? TypeVip.VIP_5 : TypeVip.VIP_4;
            Assert.Equal(tier, Profile.GetTypeVip());
            Click(Lobby.shopIAP.btnBack);                       // closes the VIP detail
            Click(Lobby.shopIAP.btnBack);                       // closes the shop
            Lobby.OpenPanelIAP();                               // shown again: the tier reached
            Frames(0.5f);
            Assert.Equal("VIP " + (int)tier, Get<Text>(Object.FindObjectOfType<ElementVip>(), "txtVip").text);
            NoErrors();
        }

        // J30: stars light up to the one clicked (confirm waits for a star); confirm saves the review and five stars open
        // the store page.
        [Fact]
        public void J30_RatingSavesTheReviewAndFiveStarsOpenTheStore()
        {
            Lobby.ShowRateGamePanel(true);
            Frames(0.2f);
            var panel = Lobby.rateGamePanel;
            var stars = Get<List<Button>>(panel, "listBtnRate");
            var confirm = Get<Button>(panel, "btnConfirm");
            Assert.False(confirm.interactable);                 // no star chosen yet
            Click(stars[2]);
            Assert.Equal(3, stars.Count(s => s.GetComponent<Image>().sprite == Get<Sprite>(panel, "sprStar")));
            Assert.DoesNotContain(log, l => l.Contains("OpenURL"));
            Click(stars[4]);
            Assert.Equal(0, PlayerPrefs.GetInt("RateGame"));
            Click(confirm);
            Assert.Equal(2, PlayerPrefs.GetInt("RateGame"));
            Assert.Contains(log, l => l.Contains("OpenURL: market://details"));
            Frames(0.5f);
            Assert.False(panel.isShow);
            NoErrors();
        }

        // J31: the test menu's commands and the cheat panel's buttons change what they name.
        [Fact]
        public void J31_TestMenuAndCheatPanelCommandsChangeWhatTheyName()
        {
            var hack = Object.FindObjectOfType<HackController>();
            var items = TestMenu.Instance.menuContainer.GetComponentsInChildren<Button>();
            Button Item(string name) => items.First(b => b.GetComponent<Text>().text == name);
            Item("HACK WIN").onClick.Invoke();
            Assert.Equal(HackHelper.HACK_AlwaysWin, HackHelper.HackType);
            Item("Set pvpPoint = 224").onClick.Invoke();
            Assert.Equal(224, Profile.GetPvpPoint());
            Item("NORMAL").onClick.Invoke();
            Assert.Equal(HackHelper.HACK_Normal, HackHelper.HackType);

            int coins = Profile.GetCoin();
            hack.btnAddCoin.onClick.Invoke();
            hack.btnAddGear.onClick.Invoke();
            hack.ipNumLvl.text = "3";
            hack.ipNumStar.text = "2";
            hack.btnAddFullLevel.onClick.Invoke();
            Assert.Equal(coins + 999999, Profile.GetCoin());
            Assert.Equal(4, Data.GetLevelReached());
            Assert.Equal(2, Data.GetStarMode(3, TypeMode.Heroeic));
            NoErrors();
        }

        OptionController Options => Lobby.optionController;

        SettingPanel OpenSettings()
        {
            Click(Get<Button>(Options, "btnSetting"));
            Frames(0.5f, () => Options.settingPanel != null);
            return Options.settingPanel;
        }

        // J26: the settings panel (cloned from its prefab) turns sound and music off and on, picks the control scheme,
        // the graphics quality and the language; each is saved and applied. Choosing the language in use does nothing.
        [Fact]
        public void J26_SettingsAreSavedAndApplied()
        {
            var panel = OpenSettings();
            var sound = Object.FindObjectOfType<SoundManager>();
            Click(Get<Button>(panel, "btnSound"));
            Click(Get<Button>(panel, "btnMusic"));
            Assert.False(Profile.GetOnSoundFX());
            Assert.False(Profile.GetOnMusic());
            Assert.Equal(0f, sound.fxSound.volume);
            Assert.Equal(0f, sound.bgMusic.volume);
            Click(Get<Button>(panel, "btnSound"));
            Assert.True(Profile.GetOnSoundFX());
            Assert.Equal(0.3f, sound.fxSound.volume);

            Click(Get<Button>(panel, "btnCtrTouch"));
            Assert.Equal(TypeControl.TOUCH, Profile.GetTypeControl());
            Assert.True(Get<GameObject>(panel, "objSelectControlTouch").activeSelf);
            Click(Get<Button>(panel, "btnCtrSwipe"));
            Assert.Equal(TypeControl.SWIPE, Profile.GetTypeControl());

            Get<Slider>(panel, "slider").value = 0.3f;      // dragged towards low, snapped to 0
            panel.EndDrag(null);
            Frames(1f);
            Assert.Equal(0, Data.GetQuanlityGraphic());
            Assert.False(WaitingCanvas.Instance.isShow);

            Click(Get<Button>(panel, "btnLanguage"));
            var langs = Get<Dictionary<string, ElementMultiLanguage>>(panel.multiLanguage, "listLanguage");
            Click(Get<Button>(langs["English"], "btnLanguage")); // the language in use: nothing
            Assert.True(panel.multiLanguage.gameObject.activeSelf);
            Click(Get<Button>(langs["Vietnamese"], "btnLanguage"));
            Frames(1f);
            Assert.Equal("Vietnamese", PlayerPrefs.GetString("Language"));
            Assert.False(panel.multiLanguage.gameObject.activeSelf);
            Assert.Same(langs["Vietnamese"].GetComponent<Image>().sprite, panel.imgLanguage.sprite);
            NoErrors();
        }

        // J21: Save asks first, then uploads the progress; Sync asks, then brings the cloud copy back and reloads the lobby.
        [Fact]
        public void J21_SaveUploadsProgressAndSyncRestoresIt()
        {
            var panel = OpenSettings();
            var dialog = DialogBehaviour.Instance;
            Profile.AddCoin(4321 - Profile.GetCoin(), "test");
            Click(Get<Button>(panel, "btnSave"));
            Click(dialog.btnClose);                          // "no": nothing uploaded
            Click(Get<Button>(panel, "btnSave"));
            Click(dialog.btnConfirm);                        // "save"
            Frames(1f);
            Assert.False(WaitingCanvas.Instance.isShow);

            Profile.AddCoin(-4000, "test");
            Assert.Equal(321, Data.GetCoin());
            var lobby = Lobby;
            Click(Get<Button>(panel, "btnSync"));
            Click(dialog.btnClose);                          // the left button syncs; the lobby reloads
            Frames(10f, () => Lobby != null && Lobby != lobby && Lobby.uiTopMainMenu.txtCoin.text != "");
            Assert.Equal(4321, Data.GetCoin());
            Assert.Equal(4321, GameManager.Instance.profileUser.GetCoin());
            NoErrors();
        }

        // J22: nobody is signed in: the login, share and friends buttons end cancelled with nothing changed; friends the
        // SDK lists pay their diamonds once, one by one or all together.
        [Fact]
        public void J22_FacebookCancelledPathsAndFriendClaimsPayOnce()
        {
            var panel = OpenSettings();
            string name = Profile.username;
            Click(Get<Button>(panel, "btnLoginFB"));
            GameManager.Instance.facebookController.FeedShare();
            Frames(0.5f);
            Assert.False(GameManager.Instance.facebookController.IsLogin());
            Assert.Equal("btn_login", Get<Text>(panel, "imgIconFB").text);
            Assert.Equal(name, Profile.username);

            Click(Get<Button>(Options, "btnFriend"));
            var ui = Options.uiFriendsPanel;
            Click(Get<Button>(ui, "btnLogin"));
            Frames(0.5f);
            Assert.True(Get<Button>(ui, "btnTryagain").gameObject.activeSelf);

            var friends = new List<AlroRex.Sdk.Helper.FacebookHelper.FbUserInfo>
            {
                new AlroRex.Sdk.Helper.FacebookHelper.FbUserInfo("f1", "Ann", "", 0, ""),
                new AlroRex.Sdk.Helper.FacebookHelper.FbUserInfo("f2", "Bob", "", 0, ""),
            };
            var list = Options.friendsPanel;
            list.Show(true);
            list.ShowFriends(friends);                      // what the SDK's friend list hands on
            Frames(0.1f);
            var rows = list.transContents.GetComponentsInChildren<ElementFriendClaim>();
            int diamonds = Profile.GetDiamond(), each = GameManager.Instance.dataUI.diamondClambFriend;
            Click(Get<Button>(rows[0], "btnClamb"));
            Click(Get<Button>(list, "btnClaimAll"));
            Assert.Equal(diamonds + 2 * each, Profile.GetDiamond());
            list.ShowFriends(friends);                      // listed again: no new rows, nothing to claim
            Assert.Equal(2, list.transContents.GetComponentsInChildren<ElementFriendClaim>().Length);
            Assert.False(Get<Button>(list, "btnClaimAll").gameObject.activeSelf);
            Assert.True(Data.GetClambDiamondFriend("f1") && Data.GetClambDiamondFriend("f2"));
            NoErrors();
        }

        // J28: the first rename is free, the next costs 100 diamonds, too short a name is refused; the avatar and the
        // honor picked are saved.
        [Fact]
        public void J28_ProfileRenameAvatarAndHonor()
        {
            Options.OpenPanelProfile();
            Frames(0.5f, () => Options.uiProfile != null);
            var profile = Options.uiProfile;
            Click(profile.btnChangeName);
            var rename = Options.uiChangeName;
            int diamonds = 150;
            Profile.AddDiamond(diamonds - Profile.GetDiamond(), "test", false);

            rename.inpName.text = "  ";
            Click(rename.btnChangeName);
            Assert.True(rename.warning.activeSelf);
            rename.inpName.text = "Pilot One";
            Click(rename.btnChangeName);
            Assert.Equal("Pilot One", Data.GetUseName());
            Assert.Equal("Pilot One", profile.txtName.text);
            Assert.Equal(diamonds, Profile.GetDiamond());

            Click(profile.btnChangeName);
            rename.inpName.text = "Ace Two";
            Click(rename.btnChangeName);
            Assert.Equal("Ace Two", Data.GetUseName());
            Assert.Equal(diamonds - 100, Profile.GetDiamond());
            Click(profile.btnChangeName);
            rename.inpName.text = "Third Try";               // 50 diamonds left: refused, not-enough panel
            Click(rename.btnChangeName);
            Assert.Equal("Ace Two", Data.GetUseName());
            Assert.Equal(diamonds - 100, Profile.GetDiamond());
            Assert.Equal(TypeNotEnough.Diamond, Lobby.typeNotEnoughResource);

            Click(profile.btnChangeAvatar);
            var avatars = profile.uiChangeAvatar.parent.GetComponentsInChildren<ElementAvatar>();
            Click(avatars.First(a => a.idAvatar == 3).btnSelect);
            Assert.Equal(3, Data.GetAvatar());
            Assert.True(avatars.First(a => a.idAvatar == 3).gSelected.activeSelf);
            Assert.False(avatars.First(a => a.idAvatar == 1).gSelected.activeSelf);

            profile.AddHonor(TypeHonor.Rich_People);
            profile.gHonor.value = 1;
            Assert.Equal(1, Data.GetHonorSelected());
            NoErrors();
        }

        // The waiting overlay (Sync, purchases, panels loading): its timeout hides it and runs the timeout action (Sync's
        // network dialog); a normal close before the timeout drops the action; showing it again restarts the timeout.
        [Fact]
        public void WaitingOverlayTimeoutRunsItsActionUnlessClosedFirst()
        {
            var ran = new List<string>();
            WaitingCanvas.Instance.Show("", () => ran.Add("closed early"), 1f);
            WaitingCanvas.Instance.Hide();
            WaitingCanvas.Instance.Show("", () => ran.Add("timed out"), 1f);
            Frames(0.9f);
            Assert.True(WaitingCanvas.Instance.isShow);
            Frames(0.3f);
            Assert.False(WaitingCanvas.Instance.isShow);
            Assert.Equal(new[] { "timed out" }, ran);
            WaitingCanvas.Instance.Show("", null, 1f);
            Frames(0.5f);
            WaitingCanvas.Instance.Show("", null, 1f); // shown again: only the new timeout counts
            Frames(0.7f);
            Assert.True(WaitingCanvas.Instance.isShow);
        }
    }
}
