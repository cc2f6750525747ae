/// <summary>
/// Three log verbosity levels from ErrorsOnly to Full, valued zero to two.
/// </summary>
public enum PhotonLogLevel
{
    ErrorsOnly,
    Informational,
    Full,
}
