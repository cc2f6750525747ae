/// <summary>
/// Holds whether a sale should be shown and its sale type.
/// </summary>
public class CheckShowSale
{
    public bool isShow;
    public int typeSale;
}
