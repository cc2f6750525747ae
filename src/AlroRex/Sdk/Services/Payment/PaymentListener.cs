/*
 * Receives Unity IAP store callbacks and forwards them to the delegates held by a PaymentManager.
 * On initialization the controller and extensions go to the manager first, then its success
 * callback fires. Each purchase or failure stores its product in processingProduct, so the two
 * event helpers can report that product. Under local validation, the receipt is checked on device.
 * If the game's IsBuyNew flag is set, revenue data then goes to AppsFlyer and to PlayFab's Google
 * Play validation. The store is always told the purchase is Complete.
 */
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;
using AlroRex.Sdk.Services.Manager;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace AlroRex.Sdk.Services.Payment
{
    public class PaymentListener : IStoreListener
    {
        private PaymentManager paymentManager;
        /// <summary>
        /// Set by ProcessPurchase and OnPurchaseFailed before any event helper runs; while still
        /// null, a failure is reported with an empty product id.
        /// </summary>
        private Product processingProduct;

        public PaymentListener(PaymentManager paymentManager)
        {
            this.paymentManager = paymentManager;
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // Stored before onInitializeSuccess runs, so a success handler already finds the
            // controller on the manager.
            paymentManager.SetPaymentControlller(controller, extensions);

            // Callbacks are optional; a null delegate is skipped.
            if (paymentManager.onInitializeSuccess != null)
            {
                paymentManager.onInitializeSuccess();
            }
        }

        public void OnInitializeFailed(InitializationFailureReason reason)
        {
            if (paymentManager.onInitializeFail != null)
            {
                paymentManager.onInitializeFail(reason);
            }
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEvent)
        {

            // Kept in the field because the success and fail helpers read the product from there
            // rather than from a parameter.
            processingProduct = purchaseEvent.purchasedProduct;

            if (paymentManager.purchaseValidationMethod == PaymentManager.PurchaseValidationMethod.LocalValidation)
            {
                ValidateLocal(processingProduct);
            }
            else
            {
            }

            // Return a flag indicating whether this product has completely been received, or if the application needs 
            // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
            // saving purchased products to the cloud, and when that save is delayed. 
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            // Recorded so the fail callback reports this product's definition id.
            processingProduct = product;
            CallPurchaseFailEvent(reason, $"Purchase failed: {reason}");
        }

        private void ValidateLocal(Product product)
        {
            try
            {
                CrossPlatformValidator validator = null;
                // The validator is built from the Google Play and Apple tangle data and the app's
                // bundle identifier.
                validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
                // On any other platform, such as the editor, no receipt check or analytics runs
                // and the purchase goes straight to the success event.
                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    // Validate throws when a receipt fails the check, which jumps to the catch
                    // block and a PaymentDeclined failure.
                    IPurchaseReceipt[] result = validator.Validate(product.receipt);
                    Debug.LogError("Receipt is valid. Contents:" + result.Length);
                    {
                        // The flag is cleared before reporting, so revenue is sent once per
                        // purchase that set it.
                        if (Singleton<GameManager>.Instance.iapController.IsBuyNew)
                        {
                            Singleton<GameManager>.Instance.iapController.IsBuyNew = false;
                            // localizedPrice is a decimal; cast to float for the analytics strings
                            // and the cents conversion below.
                            var price = (float)product.metadata.localizedPrice;
                            var currency = product.metadata.isoCurrencyCode;
                            var datatest = new Dictionary<string, string>
                            {
                                {"af_content_id", product.definition.id}, 
                                {"af_revenue", price.ToString()}, 
                                {"af_currency",currency}
                            };
                            AppsFlyerTrackerCallbacks.dataVerify = datatest;
                            Debug.Log($"Info : ======= {price}============{currency}");

                            // Parses the receipt in two stages: the outer JSON gives Payload,
                            // which is parsed again into PayloadData; its json and signature feed
                            // both PlayFab and AppsFlyer.
                            var _googleReceipt = GooglePurchase.FromJson(product.receipt);
                            // PlayFab validation runs only through CheckLogin's callback, and its
                            // outcome is just logged, never raised as a purchase event.
                            PlayfabHelper.CheckLogin(
                                 () =>
                                 {
                                     // Price is sent in minor units, for example 0.99 becomes
                                     // 98.99999 as a float, then RoundToInt gives 99.
                                     var request = new ValidateGooglePlayPurchaseRequest()
                                     {
                                         CurrencyCode = currency,
                                         PurchasePrice = (uint)Mathf.RoundToInt(price * 100),
                                         ReceiptJson = _googleReceipt.PayloadData.json,
                                         Signature = _googleReceipt.PayloadData.signature
                                     };
                                     PlayFab.PlayFabClientAPI.ValidateGooglePlayPurchase(request,
                                     successResult =>
                                     {
                                         Debug.Log("Validation successful!");
                                     },
                                     error =>
                                     {
                                         Debug.Log($"Validation failed: {error.GenerateErrorReport()}");
                                     }
                                     );
                                 });

                            // Sent straight away with the same receipt, signature and data
                            // dictionary, without waiting for the PlayFab result.
                            AppsFlyer.validateReceipt(RocketConfig.inappAndroidKeyHash, _googleReceipt.PayloadData.json, _googleReceipt.PayloadData.signature, price.ToString(), currency, datatest);
                        }
                    }
                }

                // Reached only when nothing above threw.
                CallPurchaseSuccessEvent();
            }
            catch (Exception e)
            {
                // Any exception in this block, including one from the analytics calls, is reported
                // as PaymentDeclined with the exception text.
                CallPurchaseFailEvent(PurchaseFailureReason.PaymentDeclined, $"Receipt is invalid: {e}");
            }
        }

        private void CallPurchaseSuccessEvent()
        {
            // Exceptions thrown by the subscriber are swallowed, so they do not propagate back
            // into the store callback.
            try
            {
                if (paymentManager.onPurchaseSuccess != null)
                {
                    paymentManager.onPurchaseSuccess(processingProduct);
                }
            }
            catch
            {

            }
        }

        private void CallPurchaseFailEvent(PurchaseFailureReason reason, string message)
        {
            try
            {
                if (paymentManager.onPurchaseFail != null)
                {
                    // With no recorded product, the fail callback gets string.Empty as the product
                    // name.
                    if (processingProduct != null)
                    {
                        paymentManager.onPurchaseFail(processingProduct.definition.id, reason, message);
                    }
                    else
                    {
                        paymentManager.onPurchaseFail(string.Empty, reason, message);
                    }
                }
            }
            catch
            {

            }
        }
    }
}
