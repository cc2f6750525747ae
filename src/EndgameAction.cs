/// <summary>
/// End-of-game choice of nothing, ads or sale; Nope is the default zero.
/// </summary>
public enum EndgameAction 
{
    Nope,
    Ads,
    Sale
}
