/// <summary>
/// Honor titles, numbered in declaration order from Newbies (0) to Supporter_No_1 (12).
/// </summary>
public enum TypeHonor
{
    Newbies,
    Big_Boss_1,
    Big_Boss_2,
    Big_Boss_3,
    Big_Boss_4,
    Super_Star_1,
    Super_Star_2,
    Super_Star_3,
    Super_Star_4,
    Rich_People,
    Hero_No_1,
    Assistant_No_1,
    Supporter_No_1
}
