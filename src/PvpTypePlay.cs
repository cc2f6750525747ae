/// <summary>
/// Two PVP layouts, one player against one or one against three.
/// </summary>
public enum PvpTypePlay
{
    PVP1vs1,
    PVP1vs3,
}
