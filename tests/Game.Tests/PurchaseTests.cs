using SkyForce;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static Game.Tests.TestScene;

namespace Game.Tests
{
    // The store's receipt check (J15/J16 show the refused and the paid purchases off the phone).
    public class PurchaseTests : LobbyTest
    {
        // On a phone the game checks the receipt, which no store key can validate here: a paid purchase grants nothing.
        // Off the phone (as in the editor) the check is skipped and the same paid purchase pays the pack.
        [Fact]
        public void OnAPhoneTheReceiptCheckRefusesAPaidPurchase()
        {
            var profile = GameManager.Instance.profileUser;
            int diamonds = profile.GetDiamond();
            string product = AlroRex.Sdk.Services.Payment.PaymentManager.instance.GetIDPack((int)IdPackIap.One);
            try
            {
                Application.platform = RuntimePlatform.Android;
                StoreController.SimulateTestPurchase(product);
                Frames(0.1f);
                Assert.Equal(diamonds, profile.GetDiamond());

                Application.platform = RuntimePlatform.LinuxPlayer;
                StoreController.SimulateTestPurchase(product);
                Frames(0.1f);
                Assert.True(profile.GetDiamond() > diamonds);
            }
            finally { Application.platform = RuntimePlatform.LinuxPlayer; }
            NoErrors();
        }
    }
}
