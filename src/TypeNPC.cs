/// <summary>
/// NPC kinds, numbered implicitly as Women_1 = 0, Women_2 = 1 and Man = 2.
/// </summary>
public enum TypeNPC
{
    Women_1,
    Women_2,
    Man,
}
