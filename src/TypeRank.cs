/// <summary>
/// Ranking categories numbered 0 to 4, with NONE set apart at 99.
/// </summary>
public enum TypeRank
{
    COINS,
    DIAMONDS,
    WAR_ZONE,
    ENDLESS,
    PVP,
    NONE = 99,

}
