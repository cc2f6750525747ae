using System;
using System.Collections.Generic;
using System.IO;
using AlroRex.Sdk.Services.Interfaces;
using AlroRex.Sdk.Services.Manager;
using SkyForce;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.PlayFabTests;
using static Game.Tests.TestScene;

namespace Game.Tests
{
    [Collection("Engine")]
    public class PurchaseTests : IDisposable
    {
        readonly List<string> errors = new List<string>();
        readonly Application.LogCallback onLog;
        readonly GameManager gm;
        readonly Button buy;

        // The boot scene with the store's products (one per pack, as the game lists them) and a shop row selling pack One.
        public PurchaseTests()
        {
            FrameLoop.Reset();
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "t3-purchase-" + Guid.NewGuid().ToString("N"));
            onLog = (m, s, t) => { if (t == LogType.Exception) errors.Add(m + "\n" + s); };
            Application.logMessageReceived += onLog;
            var products = new List<InAppProduct>();
            foreach (IdPackIap id in Enum.GetValues(typeof(IdPackIap)))
                products.Add(new InAppProduct { name = id.ToString(), productId = "com.test.pack." + id, productType = ProductType.Consumable });
            gm = BootScene(products);
            gm.iapConfig = ScriptableObject.CreateInstance<IapConfig>();
            gm.iapConfig.dictInfoPackage = new Dictionary<IdPackIap, InfoPackage>
            {
                [IdPackIap.One] = new InfoPackage { listRewardPack = new List<RewardIap> { new RewardIap { type = TypeRewardIapPack.Diamond, amount = 80 } } }
            };
            var row = new GameObject("ElementShopPurchase");
            row.SetActive(false);
            var shop = row.AddComponent<ElementShopPurchase>();
            buy = row.AddComponent<Button>();
            Set(shop, "btnBuy", buy);
            shop.type = IdPackIap.One;
            row.SetActive(true);
            Frames(1f);
        }

        public void Dispose() { Application.logMessageReceived -= onLog; }

        [Fact]
        public void ShopBuyButtonRunsTheFailurePathAndGrantsNothing()
        {
            Assert.True(SdkManager.Instance.PaymentManager.IsInitialized(), string.Join("\n", errors));
            int diamonds = gm.profileUser.GetDiamond();
            EventPurchaseDiamondSuccess result = null;
            EventManager.EventDelegate<EventPurchaseDiamondSuccess> heard = e => result = e;
            EventManager.Instance.AddListener(heard);
            buy.onClick.Invoke();
            Frames(0.5f);
            EventManager.Instance.RemoveListener(heard);

            Assert.True(gm.IsShowDialogRestorePurchase);            // the purchase was started...
            Assert.False(result.isSucess);                          // ...and the game heard it fail
            Assert.False(WaitingCanvas.Instance.isShow);            // the waiting overlay was closed by the failure
            Assert.Equal(diamonds, gm.profileUser.GetDiamond());
            Assert.Equal(diamonds, PlayerDataManager.Instance.GetDiamond());
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }

        [Fact]
        public void OnAPhoneTheReceiptCheckRefusesAPaidPurchase()
        {
            int diamonds = gm.profileUser.GetDiamond();
            string product = AlroRex.Sdk.Services.Payment.PaymentManager.instance.GetIDPack((int)IdPackIap.One);
            try
            {
                Application.platform = RuntimePlatform.Android;
                StoreController.SimulateTestPurchase(product);
                Frames(0.1f);
                Assert.Equal(diamonds, gm.profileUser.GetDiamond());

                // Off the phone the game skips the receipt check (as in the editor), so the same paid purchase pays the pack.
                Application.platform = RuntimePlatform.LinuxPlayer;
                StoreController.SimulateTestPurchase(product);
                Frames(0.1f);
                Assert.Equal(diamonds + 80, gm.profileUser.GetDiamond());
            }
            finally { Application.platform = RuntimePlatform.LinuxPlayer; }
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }
    }
}
