/// <summary>
/// Three authentication mode choices, Auth, AuthOnce and AuthOnceWss, numbered zero to two.
/// </summary>
public enum AuthModeOption
{
    Auth,
    AuthOnce,
    AuthOnceWss,
}
