/// <summary>
/// Shop choice, where Open_War_Shop is 0 and Open_D_Shop is 1.
/// </summary>
public enum TypeOpenShop
{
    Open_War_Shop,
    Open_D_Shop,
}
