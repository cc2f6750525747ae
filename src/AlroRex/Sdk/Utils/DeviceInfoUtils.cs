/*
 * Stores the advertising id in a static field when AdvertisingIdentifierCallback is called, and
 * forwards it to onGetAdsId if that is set.
 */
using System;

namespace AlroRex.Sdk.Utils
{
    public class DeviceInfoUtils
    {
        private static string adsId = string.Empty;
        private static Action<string> onGetAdsId;

        private static void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg)
        {
            adsId = advertisingId;

            onGetAdsId?.Invoke(adsId);
        }
    }
}
