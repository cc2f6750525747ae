/// <summary>
/// Sale kinds, where NONE is the default 0, followed by DIAMOND, SHIP_FRAG and SHIP.
/// </summary>
public enum TypeSale
{
    NONE,
    DIAMOND,
    SHIP_FRAG,
    SHIP
}
