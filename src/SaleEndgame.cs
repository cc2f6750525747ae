/// <summary>
/// Nope at zero, then three pack kinds numbered one to three.
/// </summary>
public enum SaleEndgame 
{
    Nope,

    StarterPack,
    Supplypack,
    PremiumPack
}
