/// <summary>
/// Five connection states; Disconnected is zero and so is the default value.
/// </summary>
public enum ConnectionState
{
    Disconnected,
    Connecting,
    Connected,
    Disconnecting,
    InitializingApplication
}
