/// <summary>
/// Three horizontal slots, LEFT, MIDDLE and RIGHT, valued zero, one and two.
/// </summary>
public enum PostionPlayer
{
    LEFT,
    MIDDLE,
    RIGHT
}
