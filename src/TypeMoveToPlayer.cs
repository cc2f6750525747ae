/// <summary>
/// Byte-backed two-state movement, where MoveToPlayer is 0 and MoveBack is 1.
/// </summary>
public enum TypeMoveToPlayer : byte
{
    MoveToPlayer,
    MoveBack
}
