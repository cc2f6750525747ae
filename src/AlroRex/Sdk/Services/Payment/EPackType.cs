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
        PERMANENTPACK,
        FLAMINGPACK,
        BLUETERNPACK,
        DARKPACK,
        SCARLETPACK,
        ROCKETPACK,
        OCEANPACK,
        DARKBATPACK,
        SUPPLYPACK,
        PREMIUMPACK,
        GOLDENPACK,
        XFILEPACK,
        FANTASTICPACK,
        STARTERPACK,
        PHOENIXPACK,
        SKIN_LINNET_PACK = (int)IdPackIap.Skin_Ship_Linnet,
        SKIN_LARK_PACK,
    }

    public enum StoreName
    {
        GOOGLE,
        IOS,
        DEFAULT,
    }
}
