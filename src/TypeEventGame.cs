/// <summary>
/// Game event kinds, with None set far off at 9999, apart from Halloween (0) and PumpkinThrow (1).
/// </summary>
public enum TypeEventGame
{
    Halloween,
    PumpkinThrow,
    None = 9999
}
