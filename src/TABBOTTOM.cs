/// <summary>
/// Five bottom tabs, from RANKING at zero to SHOP at four.
/// </summary>
public enum TABBOTTOM 
{
    RANKING,
    EVENT,
    AIRCRAFT,
    QUEST,
    SHOP,
}
