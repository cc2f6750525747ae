// Stand-in for Unity IAP (billing): initialization lists the products the game configured; every purchase fails as not paid.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public static class MacAppStore { public const string Name = "MacAppStore"; }

    // Store-specific ids of one product: { id, store name... }.
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string s in stores) byStore[s] = id;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return byStore.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }

        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id; this.storeSpecificId = storeSpecificId; this.type = type;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }
        public decimal localizedPrice { get; private set; }
        public string isoCurrencyCode { get; private set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        // The store stand-in has no price data for any product, so metadata stays null.
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            availableToPurchase = true;
        }
    }

    public class ProductCollection
    {
        public Product[] all { get; private set; }

        internal ProductCollection(Product[] products) { all = products; }

        public Product WithID(string id)
        {
            foreach (Product p in all)
                if (p.definition.id == id || p.definition.storeSpecificId == id) return p;
            return null;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product, string payload);
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreConfiguration { }

    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        void SetPublicKey(string key);
    }

    public interface IMicrosoftConfiguration : IStoreConfiguration
    {
        bool useMockBillingSystem { get; set; }
    }

    public class StandardPurchasingModule
    {
        private static StandardPurchasingModule instance;
        public static StandardPurchasingModule Instance() { return instance ?? (instance = new StandardPurchasingModule()); }
    }

    public class ConfigurationBuilder
    {
        private class StoreConfiguration : IGooglePlayConfiguration, IMicrosoftConfiguration
        {
            /// <summary>
            /// The key is ignored in this stub, unlike Unity IAP, which keeps it for its Google
            /// Play store.
            /// </summary>
            public void SetPublicKey(string key) { }
            /// <summary>
            /// The flag is only stored and changes nothing here, unlike Unity IAP, where it
            /// switches the Microsoft store to mock billing.
            /// </summary>
            public bool useMockBillingSystem { get; set; }
        }

        private readonly StoreConfiguration configuration = new StoreConfiguration();
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        public T Configure<T>() where T : IStoreConfiguration { return (T)(object)configuration; }

        // This store is none of the named ones, so a product's store-specific id is its own id.
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            // OnInitialized is called before Initialize returns, unlike Unity IAP, where the
            // listener is answered later, once the store replies.
            StoreController controller = new StoreController(listener, builder.products.ConvertAll(d => new Product(d)).ToArray());
            listener.OnInitialized(controller, controller);
        }
    }

    // Controller and extension provider of one initialization. No purchase is ever paid here.
    public class StoreController : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private static StoreController latest;
        private readonly IStoreListener listener;
        private int transactions;

        public ProductCollection products { get; private set; }

        internal StoreController(IStoreListener listener, Product[] products)
        {
            this.listener = listener;
            this.products = new ProductCollection(products);
            latest = this;
        }

        public void InitiatePurchase(Product product, string payload)
        {
            // The failure reaches the listener before InitiatePurchase returns and no store dialog
            // opens, unlike Unity IAP, which reports the outcome only after the store answers.
            listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>() where T : IStoreExtension { return this is T t ? t : default(T); }

        // No store account here, so nothing is restored.
        public void RestoreTransactions(Action<bool> callback) { callback?.Invoke(false); }

        /// <summary>TEST ONLY: delivers a paid purchase of productId to the listener of the latest initialization,
        /// as the store would after a real payment. Only tests may call this; the game and the start never do.</summary>
        public static PurchaseProcessingResult SimulateTestPurchase(string productId)
        {
            if (latest == null) throw new InvalidOperationException("Unity IAP is not initialized");
            Product product = latest.products.WithID(productId);
            if (product == null) throw new ArgumentException("Unknown product " + productId);
            product.transactionID = "test-" + (++latest.transactions);
            product.receipt = "{\"Store\":\"test\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"\"}";
            return latest.listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
    }
}
