/// <summary>
/// Treasure rarity, where Rare is 0 and Epic is 1.
/// </summary>
public enum TypeTreasure
{
    Rare, Epic
}
