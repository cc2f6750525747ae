/// <summary>
/// Countdown states INITED, STARTED and TIMEOUT, valued zero to two.
/// </summary>
public enum CountDownState 
{
    INITED,
    STARTED,
    TIMEOUT,
}
