/// <summary>
/// Value type pairing a name string with an avatar string, both null by default.
/// </summary>
public struct FacebookInfo
{
    public string Name;
    public string Avatar;
}
