/// <summary>
/// Shop tabs COIN, DIAMOND and PACK, valued zero to two respectively.
/// </summary>
public enum TapShop 
{
    COIN,
    DIAMOND,
    PACK
}
