/*
 * Keys for SdkManager's service registry; PAYMENT maps to IPaymentManager.
 */
namespace AlroRex.Sdk.Services.Manager
{
    public enum ServiceType
    {
        PAYMENT,
    }
}
