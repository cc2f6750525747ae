using System.Collections.Generic;
using System.Linq;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Xunit;

namespace Game.Tests
{
    // J4-J6: ships, support units and devices, driven from the lobby's aircraft screen.
    public class ShipsJobTests : LobbyTest
    {
        Profile User => GameManager.Instance.profileUser;
        ProfileDevice Devices => User.profileDevice;
        static void Click(object panel, string button) { TestScene.Get<Button>(panel, button).onClick.Invoke(); TestScene.Frames(0.2f); }
        static void Call(object o, string method) { o.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).Invoke(o, null); TestScene.Frames(0.5f); }
        static T FindObject<T>() where T : Object => Object.FindObjectOfType<T>();
        bool NotEnoughShown(TypeNotEnough type) => TestScene.Get<NotResourcesPanel>(Lobby, "notResourcesPanel").isShow && Lobby.typeNotEnoughResource == type;
        void CloseNotEnough() { Lobby.ShowNotEnoughResourcesPanel(false, Lobby.typeNotEnoughResource); TestScene.Frames(0.5f); }

        // J6: the header's devices button opens the device screen; best-equip fills a set, a spare gun goes into the
        // empty cell, an upgrade takes the shown coins and gear (refused once with too few coins) up to level 10, four
        // level-10 guns combine, a sold gun stays sold.
        [Fact]
        public void J6_DevicesEquipUpgradeCombineAndSell()
        {
            Devices.AddDevice(CatalogDevices.Gun, 0, 1);
            Devices.AddDevice(CatalogDevices.Wing, 0, 1);
            Devices.AddDevice(CatalogDevices.Armor, 0, 1);
            Click(Lobby.topUIMenuPanel, "btnDevices"); // the header's devices button
            TestScene.Frames(0.5f);
            var equip = Lobby.uiDevices.canvasMainDevices;
            Assert.True(equip != null && equip.isShow);
            Click(equip, "btnEquippedBest");
            Assert.All(Enumerable.Range(0, 6), c => Assert.Equal(c < 3 ? 0 : -1, Devices.GetIndexDeviceEquip(c)));
            Assert.Equal(10 * 3 + 15, Data.GetAtkBonusDevice()); // three level-1 devices of set 1 and its set bonus
            Assert.Equal(20 * 3 + 30, Data.GetHpBonusDevice());

            // Cell 3 (the second gun cell) takes a spare level-9 gun.
            Devices.SaveNumberDevices(CatalogDevices.Gun, new BaseInfoDevice(1, 0, 1, 9));
            TestScene.Get<List<ElementDevice>>(equip, "listCellEquipDevice")[3].btnSelect.onClick.Invoke();
            TestScene.Frames(0.5f);
            var upgrade = Lobby.uiDevices.canvasUpgardeDevices;
            var spare = upgrade.GetComponentsInChildren<ElementDevice>().Where(e => e.GetLevel() == 9).ToArray();
            Assert.Single(spare);
            spare[0].btnSelect.onClick.Invoke();
            Assert.Equal(45 + 15 + 8 * 2, Data.GetAtkBonusDevice());

            // Upgrade 9 -> 10: 500 + 8 * 100 coins and 2 + 8 gear; refused first with too few coins.
            Assert.Equal("1300", TestScene.Get<Text>(upgrade, "txtCoinUpgrade").text);
            Assert.Equal("10", TestScene.Get<Text>(upgrade, "txtGearUpgrade").text);
            User.AddCoin(1299 - User.GetCoin(), "test");
            User.AddMaterialGear(20 - User.GetMaterialGear());
            Click(upgrade, "btnUpgrade");
            Assert.True(NotEnoughShown(TypeNotEnough.Coin));
            Assert.Equal(1299, User.GetCoin());
            CloseNotEnough();
            User.AddCoin(1, "test");
            Click(upgrade, "btnUpgrade");
            Assert.Equal(0, User.GetCoin());
            Assert.Equal(10, User.GetMaterialGear());
            Assert.Equal(1, Data.GetNumberTypeDeviceGun(1, 1, 10, 0));
            Assert.Equal(0, Data.GetNumberTypeDeviceGun(1, 1, 9, 0));
            Assert.Equal(10, Devices.listDeviceGunsOwned[Devices.GetIndexDeviceEquip(3)].level);
            User.AddCoin(5000, "test");
            Click(upgrade, "btnUpgrade"); // level 10 is the top: nothing taken
            Assert.Equal(5000, User.GetCoin());

            // Four spare level-10 guns combine into one new level-1 gun.
            for (int i = 0; i < 4; i++) Devices.SaveNumberDevices(CatalogDevices.Gun, new BaseInfoDevice(2, 1, 1, 10));
            Click(upgrade, "btnCombine");
            var combine = Lobby.uiDevices.canvasCombineDevice;
            foreach (var e in combine.GetComponentsInChildren<ElementCombineGun>()) e.btnSelect.onClick.Invoke();
            Click(combine, "btnCombine");
            Assert.Equal(0, Data.GetNumberTypeDeviceGun(2, 1, 10, 1));
            Assert.Single(Devices.listDeviceGunsOwned, d => d.level == 1 && d.id != 0);
            Lobby.uiDevices.ShowResultCombine(false);
            combine.OnClickBtnBack();
            TestScene.Frames(0.5f);

            // Sell the gun in cell 0 (level 1, star 1, green): 100 coins; after a reload it is gone.
            equip = Lobby.uiDevices.canvasMainDevices;
            TestScene.Get<List<ElementDevice>>(equip, "listCellEquipDevice")[0].btnSelect.onClick.Invoke();
            TestScene.Frames(0.5f);
            Click(upgrade, "btnSell");
            Click(Lobby.uiDevices.canvasSellDevice, "btnSell");
            Assert.Equal(5100, User.GetCoin());
            Assert.Equal(0, Data.GetNumberTypeDeviceGun(0, 1, 1, 0));
            Assert.Equal(-1, Devices.GetIndexDeviceEquip(0));
            PlayerPrefs.Save();
            Devices.Init();
            Assert.DoesNotContain(Devices.listDeviceGunsOwned, d => d.id == 0);
            Assert.Equal(10, Devices.listDeviceGunsOwned[Devices.GetIndexDeviceEquip(3)].level); // the equipped, upgraded gun
            NoErrors();
        }

        // J4: a ship's upgrade takes the shown coins and gear (refused once with too few coins), a passive skill and an
        // evolve take diamonds (and fragments), a ship unlocks by the level reached, a skin is not granted unpaid, and a
        // paid one is.
        [Fact]
        public void J4_ShipsUpgradeSkillEvolveUnlockAndSkin()
        {
            Lobby.ShowAircraftSelectPanel();
            TestScene.Frames(0.5f);
            var panel = Lobby.aircraftSelectPanel;
            int price = Helper.GetPriceUpgrade(1, 0), gear = Helper.GetMaterialUpgrade(1);
            Assert.Equal(price.ToString(), TestScene.Get<Text>(panel, "txtCoinUpgrade").text);
            User.AddCoin(price - 1 - User.GetCoin(), "test");
            Click(panel, "btnUpgrade");
            Assert.True(NotEnoughShown(TypeNotEnough.Coin));
            Assert.Equal(1, Data.GetCurrentLevelShipUpgrade(0));
            CloseNotEnough();
            User.AddCoin(1001, "test");
            Click(panel, "btnUpgrade");
            Assert.Equal(2, Data.GetCurrentLevelShipUpgrade(0));
            Assert.Equal(1000, User.GetCoin());
            Assert.Equal("2/30", TestScene.Get<Text>(panel, "txtCurrentLevel").text);

            // The ATK passive skill (ship level 2 allows its level 1) for the diamonds the panel shows.
            User.AddDiamond(500 - User.GetDiamond(), "test");
            TestScene.Get<Button[]>(panel, "btnPassiveSkill")[1].onClick.Invoke();
            TestScene.Frames(0.5f);
            var skill = Lobby.upgradePassiveSkillPanel;
            int skillPrice = int.Parse(TestScene.Get<Text>(skill, "txtDiamond").text);
            Click(skill, "btnUpgrade");
            Assert.Equal(1, Data.GetCurrentLevelSkillPassiveShip(0, 1));
            Assert.Equal(500 - skillPrice, User.GetDiamond());
            Lobby.ShowUpgradePassiveSkillPanel(false);

            // Evolve green -> blue: 20 fragments and 100 diamonds; the level cap rises by 10.
            User.AddFragment(TypeAircraft.LinnetAircraft, 25);
            Click(panel, "btnBuyFragment");
            Click(Lobby.popupInfoEvoleShip, "btnEvole");
            Assert.Equal(1, User.GetCurrentRareShip(0));
            Assert.Equal(5, User.GetFragment(TypeAircraft.LinnetAircraft));
            Assert.Equal(500 - skillPrice - 100, User.GetDiamond());
            Assert.Equal(40, Helper.GetMaxLevelShip(0));

            // The skin is a real-money pack: the billing stand-in refuses it.
            Click(panel, "btnSkin");
            Click(FindObject<SkinShipController>(), "btnBuy");
            Assert.Equal(0, Data.GetSkinShip(0));
            // Paid by the test's own store purchase: the skin is given and its pack booked.
            UnityEngine.Purchasing.StoreController.SimulateTestPurchase(
                AlroRex.Sdk.Services.Payment.PaymentManager.instance.GetIDPack((int)IdPackIap.Skin_Ship_Linnet));
            Assert.Equal(1, Data.GetSkinShip(0));
            Assert.True(Data.GetPurchaseSuccessPack((int)IdPackIap.Skin_Ship_Linnet));

            // Reaching level 4 unlocks the Lark (unlocked past level 3), not the Swallow (past level 6).
            Data.SaveLevelReached(4);
            User.CheckUnlockAircraft();
            Assert.Equal(1, Data.GetCurrentLevelShipUpgrade(1));
            Assert.Equal(0, Data.GetCurrentLevelShipUpgrade(2));
            NoErrors();
        }

        // J5: from the lobby's buttons, an SE unlocks for diamonds (refused once when short), an AE and a satellite for
        // coins; each is equipped and upgraded for coins and its material; a satellite skill takes diamonds; the AE
        // screen's right tab equips the right slot.
        [Fact]
        public void J5_SupportUnitsUnlockEquipAndUpgrade()
        {
            var top = Lobby.topUIMenuPanel;
            User.AddCoin(10000 - User.GetCoin(), "test");
            User.AddDiamond(150 - User.GetDiamond(), "test");
            User.AddNut(10);
            User.AddGas(10);

            Call(top, "OnClickBtnSE");
            var se = Lobby.sESelectPanel;
            TestScene.Get<List<Button>>(se, "listBtnSelect")[1].onClick.Invoke();
            Click(se, "btnUnlock");
            Click(Lobby.unlockSEPanel, "btnUnlock"); // the Mosquito costs 200 diamonds
            Assert.True(NotEnoughShown(TypeNotEnough.Diamond));
            Assert.Equal(0, Data.GetCurrentLevelSE(1));
            CloseNotEnough();
            User.AddDiamond(100, "test");
            Click(Lobby.unlockSEPanel, "btnUnlock");
            Assert.Equal(1, Data.GetCurrentLevelSE(1));
            Assert.Equal(50, User.GetDiamond());
            Click(se, "btnEquip");
            Assert.Equal(1, User.GetCurrentSESelect());
            int coins = User.GetCoin(), price = int.Parse(TestScene.Get<Text>(se, "txtCoinUpgrade").text);
            Click(se, "btnUpgrade");
            Assert.Equal(2, Data.GetCurrentLevelSE(1));
            Assert.Equal(coins - price, User.GetCoin());
            Assert.True(User.GetNut() < 10);
            Click(se, "btnBack");

            Call(top, "OnClickBtnSatellite");
            var sat = Lobby.satelliteSelectPanel;
            TestScene.Get<List<Button>>(sat, "listBtnSelect")[1].onClick.Invoke();
            Click(sat, "btnUnlock");
            coins = User.GetCoin();
            Click(Lobby.unlockSatellitePanel, "btnUnlock"); // the Doran Shield costs 2000 coins
            Assert.Equal(1, Data.GetCurrentLevelSatellite(1));
            Assert.Equal(coins - 2000, User.GetCoin());
            Click(sat, "btnEquip");
            Assert.Equal(1, User.GetCurrentSatelliteSelect());
            int gas = User.GetGas();
            Click(sat, "btnUpgrade");
            Assert.Equal(2, Data.GetCurrentLevelSatellite(1));
            Assert.True(User.GetGas() < gas);
            TestScene.Get<Button[]>(sat, "btnSkillSatellite")[1].onClick.Invoke();
            TestScene.Frames(0.2f);
            int skillPrice = int.Parse(TestScene.Get<Text>(Lobby.upgradeSkillSatellitePanel, "txtDiamond").text);
            Click(Lobby.upgradeSkillSatellitePanel, "btnUpgrade");
            Assert.Equal(2, Data.GetCurrentLevelSkillSatellite(1)); // a satellite skill starts at level 1
            Assert.Equal(50 - skillPrice, User.GetDiamond());
            Click(sat, "btnBack");

            Call(top, "OnClickSelectAELeft");
            var ae = Lobby.aESelectPanel;
            TestScene.Get<List<Button>>(ae, "listBtnSelect")[1].onClick.Invoke();
            Click(ae, "btnUnlock");
            coins = User.GetCoin();
            Click(Lobby.unlockAEPanel, "btnUnlock"); // the Grenade Launcher costs 2000 coins
            Assert.Equal(1, Data.GetCurrentLevelAE(1));
            Assert.Equal(coins - 2000, User.GetCoin());
            Click(ae, "btnEquip");
            Assert.Equal(1, User.GetCurrentAELeftSelect());
            Click(ae, "btnUpgrade");
            Assert.Equal(2, Data.GetCurrentLevelAE(1));
            Click(ae, "btnAERight"); // the right tab, then Equip: the right slot
            Click(ae, "btnEquip");
            Assert.Equal(0, User.GetCurrentAERightSelect());
            Assert.Equal(1, User.GetCurrentAELeftSelect());
            NoErrors();
        }
    }
}
