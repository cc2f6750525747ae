/// <summary>
/// Three tabs, Friend, Invite and Mail, numbered zero, one and two.
/// </summary>
public enum Tab
{
    Friend,
    Invite,
    Mail
}
