/*
 * Declares a purchase service built on Unity IAP types, reporting initialization and purchase
 * results through the four callbacks given to RegisterListener.
 */
using System;
using UnityEngine.Purchasing;

namespace AlroRex.Sdk.Services.Interfaces
{
    public interface IPaymentManager
    {
        void RegisterListener(Action onInitializeSuccess, Action<InitializationFailureReason> onInitializeFail,
            Action<Product> onPurchaseSuccess, Action<string, PurchaseFailureReason, string> onPurchaseFail);
        void Initialize();
        bool IsInitialized();
        void PurchaseProduct(string productId, string payload = "", long userId = 0);
        void RestorePurchases();
        Product[] GetAllProducts();
    }
}
