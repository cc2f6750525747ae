using System.Collections.Generic;
using AlroRex.Sdk.Services.Ads;
using AlroRex.Sdk.Services.Interfaces;

namespace AlroRex.Sdk.Services.Manager
{
    // Entry to the studio's services: the ads, and the services that register themselves (payment).
    public class SdkManager
    {
        private static SdkManager instance;
        public static SdkManager Instance { get { return instance ?? (instance = new SdkManager()); } }

        private readonly Dictionary<ServiceType, IG2Service> services = new Dictionary<ServiceType, IG2Service>();

        public AdsManager AdsManager { get; } = new AdsManager();

        // Null until a PaymentManager has registered itself.
        public IPaymentManager PaymentManager
        {
            get { return services.TryGetValue(ServiceType.PAYMENT, out IG2Service s) ? s as IPaymentManager : null; }
        }

        public void RegisterService(ServiceType type, IG2Service service)
        {
            services[type] = service;
        }

        // Only the registered service itself is removed, not a duplicate that destroys itself.
        public void UnregisterService(ServiceType type, IG2Service service)
        {
            if (services.TryGetValue(type, out IG2Service s) && s == service)
                services.Remove(type);
        }
    }
}
