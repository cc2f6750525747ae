using AlroRex.Sdk.Services.Interfaces;
using AlroRex.Sdk.Services.Manager;
using System.Collections.Generic;
using System;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine;
namespace AlroRex.Sdk.Services.Payment
{
    public class PaymentManager : MonoBehaviour, IPaymentManager, IG2Service
    {
        public static PaymentManager instance;
        public enum PurchaseValidationMethod { LocalValidation, ServerValidation }
        public PurchaseValidationMethod purchaseValidationMethod;
        public long userId { get; private set; }
        public Action onInitializeSuccess {
            get;
            private set;
        }
        public Action<InitializationFailureReason> onInitializeFail {
            get;
            private set;
        }
        public Action<Product> onPurchaseSuccess {
            get;
            private set;
        }
        public Action<string, PurchaseFailureReason, string> onPurchaseFail {
            get;
            private set;
        }
        [SerializeField]
        public List<InAppProduct> productList;
        public string GetIDPack(int index)
        {
            if (SpaceXServices.Instance.firebaseInitialized && !productList[index].isInited)
            {
                productList[index].isInited = true;
                switch (index)
                {
                    case (int)EPackType.ONE:
                        productList[index].productId = RocketRemoteConfig.GetConfig("price_pack_one").StringValue;
                        break;
                    case (int)EPackType.HEAP:
                        productList[index].productId = RocketRemoteConfig.GetConfig("price_pack_heap").StringValue;
                        break;
                    case (int)EPackType.PACK:
                        productList[index].productId = RocketRemoteConfig.GetConfig("price_pack_pack").StringValue;
                        break;
                    case (int)EPackType.CLOTHSACK:
                        productList[index].productId = RocketRemoteConfig.GetConfig("price_pack_clothsack").StringValue;
                        break;
                    case (int)EPackType.IRONCASE:
                        productList[index].productId = RocketRemoteConfig.GetConfig("price_pack_ironcase").StringValue;
                        break;
                    case (int)EPackType.GOLDENCHEST:
                        productList[index].productId = RocketRemoteConfig.GetConfig("price_pack_goldenchest").StringValue;
                        break;
                    case (int)EPackType.PERMANENTPACK:
                        productList[index].productId = RocketRemoteConfig.GetConfig("price_pack_permanent").StringValue;
                        break;
                    case (int)EPackType.FLAMINGPACK:
                        productList[index].productId = RocketRemoteConfig.GetConfig("price_flaming_pack").StringValue;
                        break;
                    case (int)EPackType.BLUETERNPACK:
                        productList[index].productId = RocketRemoteConfig.GetConfig("price_blue_tern_pack").StringValue;
                        break;
                    case (int)EPackType.DARKPACK:
                        productList[index].productId = RocketRemoteConfig.GetConfig("price_dark_pack").StringValue;
                        break;
                    case (int)EPackType.SCARLETPACK:
                        productList[index].productId = RocketRemoteConfig.GetConfig("price_scarlet_pack").StringValue;
                        break;
                    case (int)EPackType.ROCKETPACK:
                        productList[index].productId = RocketRemoteConfig.GetConfig("price_rocket_pack").StringValue;
                        break;
                    case (int)EPackType.OCEANPACK:
                        productList[index].productId = RocketRemoteConfig.GetConfig("price_ocean_pack").StringValue;
                        break;
                    case (int)EPackType.DARKBATPACK:
                        productList[index].productId = RocketRemoteConfig.GetConfig("price_dark_bat_pack").StringValue;
                        break;
                    case (int)EPackType.SUPPLYPACK:
                        productList[index].productId = RocketRemoteConfig.GetConfig("price_supply_pack").StringValue;
                        break;
                    case (int)EPackType.PREMIUMPACK:
                        productList[index].productId = RocketRemoteConfig.GetConfig("price_premium_pack").StringValue;
                        break;
                    case (int)EPackType.GOLDENPACK:
                        productList[index].productId = RocketRemoteConfig.GetConfig("price_golden_pack").StringValue;
                        break;
                    case (int)EPackType.XFILEPACK:
                        productList[index].productId = RocketRemoteConfig.GetConfig("price_xfile_pack").StringValue;
                        break;
                    case (int)EPackType.FANTASTICPACK:
                        productList[index].productId = RocketRemoteConfig.GetConfig("price_fantastic_pack").StringValue;
                        break;
                    case (int)EPackType.STARTERPACK:
                        if (RocketRemoteConfig.GetConfig("show_Starter_Pack_Discount").BooleanValue)
                        {
                            var currentDay = PlayerDataManager.Instance.GetDayStarterPack();
                            if (currentDay <= ServerConfigManager.Instance.Config.genaralConfig.xDay * 2)
                            {
                                if (currentDay > ServerConfigManager.Instance.Config.genaralConfig.xDay)
                                    productList[index].productId = strStarterPack1;
                                else
                                    productList[index].productId = strStarterPack2;
                            }
                        }
                        break;
                    case (int)EPackType.PHOENIXPACK:
                        productList[index].productId = RocketRemoteConfig.GetConfig("price_phoenix_pack").StringValue;
                        break;
                    case (int)EPackType.SKIN_LINNET_PACK:
                        productList[index].productId = RocketRemoteConfig.GetConfig("price_skin_linnet_pack").StringValue;
                        break;
                    case (int)EPackType.SKIN_LARK_PACK:
                        productList[index].productId = RocketRemoteConfig.GetConfig("price_skin_lark_pack").StringValue;
                        break;
                }
            }
            return productList[index].productId;
        }
        public string GetIDPackIOS(int index)
        {
            if (!productList[index].isInited)
            {
                productList[index].isInited = true;
                switch (index)
                {
                    case (int)EPackType.ONE:
                        productList[index].iosAppStoreId = RocketRemoteConfig.GetConfig("price_pack_one").StringValue;
                        break;
                    case (int)EPackType.HEAP:
                        productList[index].iosAppStoreId = RocketRemoteConfig.GetConfig("price_pack_heap").StringValue;
                        break;
                    case (int)EPackType.PACK:
                        productList[index].iosAppStoreId = RocketRemoteConfig.GetConfig("price_pack_pack").StringValue;
                        break;
                    case (int)EPackType.CLOTHSACK:
                        productList[index].iosAppStoreId = RocketRemoteConfig.GetConfig("price_pack_clothsack").StringValue;
                        break;
                    case (int)EPackType.IRONCASE:
                        productList[index].iosAppStoreId = RocketRemoteConfig.GetConfig("price_pack_ironcase").StringValue;
                        break;
                    case (int)EPackType.GOLDENCHEST:
                        productList[index].iosAppStoreId = RocketRemoteConfig.GetConfig("price_pack_goldenchest").StringValue;
                        break;
                    case (int)EPackType.PERMANENTPACK:
                        productList[index].iosAppStoreId = RocketRemoteConfig.GetConfig("price_pack_permanent").StringValue;
                        break;
                    case (int)EPackType.FLAMINGPACK:
                        productList[index].iosAppStoreId = RocketRemoteConfig.GetConfig("price_flaming_pack").StringValue;
                        break;
                    case (int)EPackType.BLUETERNPACK:
                        productList[index].iosAppStoreId = RocketRemoteConfig.GetConfig("price_blue_tern_pack").StringValue;
                        break;
                    case (int)EPackType.DARKPACK:
                        productList[index].iosAppStoreId = RocketRemoteConfig.GetConfig("price_dark_pack").StringValue;
                        break;
                    case (int)EPackType.SCARLETPACK:
                        productList[index].iosAppStoreId = RocketRemoteConfig.GetConfig("price_scarlet_pack").StringValue;
                        break;
                    case (int)EPackType.ROCKETPACK:
                        productList[index].iosAppStoreId = RocketRemoteConfig.GetConfig("price_rocket_pack").StringValue;
                        break;
                    case (int)EPackType.OCEANPACK:
                        productList[index].iosAppStoreId = RocketRemoteConfig.GetConfig("price_ocean_pack").StringValue;
                        break;
                    case (int)EPackType.DARKBATPACK:
                        productList[index].iosAppStoreId = RocketRemoteConfig.GetConfig("price_dark_bat_pack").StringValue;
                        break;
                    case (int)EPackType.SUPPLYPACK:
                        productList[index].iosAppStoreId = RocketRemoteConfig.GetConfig("price_supply_pack").StringValue;
                        break;
                    case (int)EPackType.PREMIUMPACK:
                        productList[index].iosAppStoreId = RocketRemoteConfig.GetConfig("price_premium_pack").StringValue;
                        break;
                    case (int)EPackType.GOLDENPACK:
                        productList[index].iosAppStoreId = RocketRemoteConfig.GetConfig("price_golden_pack").StringValue;
                        break;
                    case (int)EPackType.XFILEPACK:
                        productList[index].iosAppStoreId = RocketRemoteConfig.GetConfig("price_xfile_pack").StringValue;
                        break;
                    case (int)EPackType.FANTASTICPACK:
                        productList[index].iosAppStoreId = RocketRemoteConfig.GetConfig("price_fantastic_pack").StringValue;
                        break;
                    case (int)EPackType.STARTERPACK:
                        productList[index].iosAppStoreId = RocketRemoteConfig.GetConfig("price_starter_pack").StringValue;
                        break;
                    case (int)EPackType.PHOENIXPACK:
                        productList[index].iosAppStoreId = RocketRemoteConfig.GetConfig("price_phoenix_pack").StringValue;
                        break;
                    case (int)EPackType.SKIN_LINNET_PACK:
                        productList[index].iosAppStoreId = RocketRemoteConfig.GetConfig("price_skin_linnet_pack").StringValue;
                        break;
                    case (int)EPackType.SKIN_LARK_PACK:
                        productList[index].iosAppStoreId = RocketRemoteConfig.GetConfig("price_skin_lark_pack").StringValue;
                        break;
                }
            }
            return productList[index].iosAppStoreId;
        }
        public const string strStarterPack1 = "com.rocket.sky.shooter.starterpack2";
        public const string strStarterPack2 = "com.rocket.sky.shooter.starterpack3";
#if UNITY_ANDROID
        private const string lincenseKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
#else
        private const string lincenseKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
#endif
        private IStoreController storeController;

        private IExtensionProvider extensionProvider;

        public void Init()
        {
            if (instance == null)
            {
                instance = this;
                DontDestroyOnLoad(gameObject);
                SdkManager.Instance.RegisterService(ServiceType.PAYMENT, this);
            }
            else if (this != instance)
            {
                Destroy(gameObject);
            }
        }

        void OnDestroy()
        {
            SdkManager.Instance.UnregisterService(ServiceType.PAYMENT, this);
        }

        public void RegisterListener(
            Action onInitializeSuccess,
            Action<InitializationFailureReason> onInitializeFail,
            Action<Product> onPurchaseSuccess,
            Action<string, PurchaseFailureReason, string> onPurchaseFail)
        {
            this.onInitializeSuccess = onInitializeSuccess;
            this.onInitializeFail = onInitializeFail;
            this.onPurchaseSuccess = onPurchaseSuccess;
            this.onPurchaseFail = onPurchaseFail;
        }

        public void Initialize()
        {
            if (IsInitialized())
            {
                Debug.LogError("Payment service is already initialized");
                if (onInitializeSuccess != null) onInitializeSuccess();
                return;
            }
#if !APP_TEST
            try
            {
                var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

                builder.Configure<IMicrosoftConfiguration>().useMockBillingSystem = true;
                builder.Configure<IGooglePlayConfiguration>().SetPublicKey(lincenseKey);


                for (int index = 0; index < productList.Count; index++)
                {
                    builder.AddProduct(GetIDPack(index), productList[index].productType, new IDs
                    {
                        {GetIDPackIOS(index), MacAppStore.Name}
                    });
                }

                UnityPurchasing.Initialize(new PaymentListener(this), builder);
            }
            catch (Exception exception)
            {
                Debug.LogError("Payment service initialize fail: " + exception);
                if (onInitializeFail != null) onInitializeFail(InitializationFailureReason.PurchasingUnavailable);
            }
#endif
        }
        public void PurchaseProduct(string productId, string payload = "", long userId = 0)
        {
#if APP_TEST
            return;
#else
            if (IsInitialized())
            {
                Product product = storeController.products.WithID(productId);
                if (product != null && product.availableToPurchase)
                {
                    this.userId = userId;
                    storeController.InitiatePurchase(product, payload);
                }
                else
                {
                    onPurchaseFail(string.Empty, PurchaseFailureReason.ProductUnavailable, "Purchase product failed: product is not available for purchase");
                }
            }
            else
            {
                onPurchaseFail(string.Empty, PurchaseFailureReason.PurchasingUnavailable, "Purchase product failed: Payment service is not initialized");
            }
#endif
        }
        private static Action<bool> cwr;
        public void RestorePurchases()
        {
            if (IsInitialized())
            {
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    IAppleExtensions m_AppleExtensions = extensionProvider.GetExtension<IAppleExtensions>();
                    m_AppleExtensions.RestoreTransactions((isSuccess) =>
                    {
                        if (isSuccess)
                        {
                            PlayerDataManager.Instance.SaveRestoreSuccess(isSuccess);
                        }
                    });
                }
            }
        }

        public Product GetProduct(string productId)
        {
            Product product = null;

            if (IsInitialized())
            {
                for (int index = 0; index < storeController.products.all.Length; index++)
                {
                    if (string.Equals(productId, storeController.products.all[index].definition.id, StringComparison.Ordinal))
                    {
                        product = storeController.products.all[index];
                        return product;
                    }
                }
            }
            return null;
        }

        public Product[] GetAllProducts()
        {
            if (IsInitialized())
            {
                return storeController.products.all;
            }
            return null;
        }

        public string GetPrice(string sku, string priceDefault)
        {
#if APP_TEST
            return string.Concat('$', float.Parse(priceDefault) / 6150);
#endif
            if (storeController == null)
                return null;
            Product product = storeController.products.WithID(sku);

            if (product != null)
            {
                var price = product.metadata.localizedPriceString;

                return price;
            }
            return priceDefault;
        }
        public ProductMetadata GetProductMetadata(string sku)
        {
            if (storeController == null)
            {
                Debug.LogError("storeController nullll ");
                return null;
            }

            Product product = storeController.products.WithID(sku);
            if (product != null)
            {
                return product.metadata;
            }
            Debug.LogError("product null");
            return null;
        }
        public bool IsInitialized()
        {
            return storeController != null && extensionProvider != null;
        }

        public void SetPaymentControlller(IStoreController controller, IExtensionProvider extensions)
        {
            storeController = controller;
            extensionProvider = extensions;
        }
    }
}
