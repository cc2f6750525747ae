/// <summary>
/// Horizontal direction as a sign: RIGHT is +1 and LEFT is -1, with no member for zero.
/// </summary>
public enum DirMove 
{
    RIGHT = 1,
    LEFT = -1,
}
