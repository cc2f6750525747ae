/// <summary>
/// Four popup button colours, from Blue at zero to Green at three.
/// </summary>
public enum TypeButtonPopup 
{
    Blue,
    Red,
    Orange,
    Green
}
