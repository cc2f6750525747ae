namespace AlroRex.Sdk.Services.Interfaces
{
    // A service that registers itself with SdkManager under its ServiceType.
    public interface IG2Service
    {
    }
}
