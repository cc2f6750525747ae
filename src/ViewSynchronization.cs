/// <summary>
/// To be used on PhotonView.
/// </summary>
public enum ViewSynchronization {
    /// <summary>
    /// Off is 0, so an unset field of this type means no synchronization.
    /// </summary>
    Off,
    ReliableDeltaCompressed,
    Unreliable,
    UnreliableOnChange
}
