/// <summary>
/// Three install states, starting from NotInstall at zero, the default value.
/// </summary>
public enum AppInstallSate
{
    NotInstall = 0,
    Installing,
    Removed,
}
