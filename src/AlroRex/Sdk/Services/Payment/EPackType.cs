using SkyForce;

namespace AlroRex.Sdk.Services.Payment
{
    /// <summary>
    /// Index in the store product list, numbered as IdPackIap (0 is the ad-removal product).
    /// </summary>
    public enum EPackType
    {
        ONE = (int)IdPackIap.One,
        HEAP,
        PACK,
        CLOTHSACK,
        IRONCASE,
        GOLDENCHEST,
        STARTERPACK,
        FANTASTICPACK,
        XFILEPACK,
        GOLDENPACK,
        PREMIUMPACK,
        SUPPLYPACK,
        PERMANENTPACK,
        DARKBATPACK,
        OCEANPACK,
        SCARLETPACK = (int)IdPackIap.Scarlet_Pack,
        ROCKETPACK,
        DARKPACK,
        BLUETERNPACK,
        PHOENIXPACK,
        FLAMINGPACK,
        SKIN_LINNET_PACK,
        SKIN_LARK_PACK,
    }

    public enum StoreName
    {
        GOOGLE,
        IOS,
        DEFAULT,
    }
}
