public enum TypeRocket
{
    /// <summary>
    /// NONE is 0, the value an unset field of this type holds.
    /// </summary>
    NONE,//Boss
    ROCKET_PLAYER,//From player
    ROCKET_ENEMY   
}
