/*
 * A serializable store product entry: display name, store id, Unity IAP product type and iOS App
 * Store id.
 */
using UnityEngine.Purchasing;

namespace AlroRex.Sdk.Services.Interfaces
{
    [System.Serializable]
    public class InAppProduct
    {
        public bool isInited = false;
        public string name;
        public string productId;
        public ProductType productType;
        public string iosAppStoreId;
    }
}
