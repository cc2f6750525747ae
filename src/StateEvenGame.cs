/// <summary>
/// Event lifecycle states, from NotHas at zero through End at three.
/// </summary>
public enum StateEvenGame
{
    NotHas,
    InComming,
    Activing,
    End,
}
