public enum TypeShop
{
    /// <summary>
    /// CSHOP is 0 and the default; DSHOP is 1.
    /// </summary>
    CSHOP,//GOLD Shop
    DSHOP//DIAMOND Shop
}
