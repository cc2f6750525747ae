/*
 * Connects PaymentManager to a test screen: Start registers four callbacks that write their
 * results into the status field. The public methods initialize the store, buy productId with
 * payload and userId, restore purchases, list products and show whether the manager is
 * initialized. Each callback replaces the status text, so only the latest event stays visible.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using AlroRex.Sdk.Services.Manager;
using UnityEngine.UI;

namespace AlroRex.Sdk.Services.Payment
{
    public class Test : MonoBehaviour
    {
        /// <summary>
        /// These three values are passed unchanged to PurchaseProduct.
        /// </summary>
        public string productId;
        public string payload;
        public long userId;

        public InputField status;


        void Start()
        {
            // Runs once, when the component starts; the four handlers stay registered with the
            // manager.
            SdkManager.Instance.PaymentManager.RegisterListener(OnInitializeSuccess, OnInitializeFail, OnPurchaseSuccess, OnPurchaseFail);
        }

        public void Init()
        {
            SdkManager.Instance.PaymentManager.Initialize();
        }

        public void PurchaseProduct()
        {
            SdkManager.Instance.PaymentManager.PurchaseProduct(productId, payload, userId);
        }

        public void RestorePurchase()
        {
            SdkManager.Instance.PaymentManager.RestorePurchases();
        }

        public void PrintAllProduct()
        {
            Product[] products = SdkManager.Instance.PaymentManager.GetAllProducts();
            // A null product array leaves the status text as it was.
            if (products != null)
            {
                // Cleared first, then each product is appended on its own line with its id and
                // type.
                status.text = string.Empty;
                for (int i = 0; i < products.Length; i++)
                {
                    status.text += string.Format("\nProduct: {0}, ProductType: {1}", products[i].definition.id, products[i].definition.type);
                }
            }
        }

        public void CheckInitialized()
        {
            status.text = $"Payment Manager is initialized={SdkManager.Instance.PaymentManager.IsInitialized()}";

        }

        private void OnInitializeSuccess()
        {
            status.text = $"OnInitializeSuccess";
        }

        private void OnInitializeFail(InitializationFailureReason reason)
        {
            status.text = $"OnInitializeFail: {reason}";
        }

        private void OnPurchaseSuccess(Product product)
        {
            // Shows the transaction id and the raw receipt string the store returned.
            status.text = $"OnPurchaseSuccess: productId={product.definition.id}, transactionId={product.transactionID}, receipt={product.receipt}";
        }

        private void OnPurchaseFail(string productName, PurchaseFailureReason reason, string message)
        {
            status.text = $"OnPurchaseFail: Product={productName}, Reason={reason}, Message={message}";
        }
    }
}
