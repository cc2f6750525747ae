/// <summary>
/// Byte-backed movement steps with fixed values 0 to 3, pairing each move with its return.
/// </summary>
public enum TypeMoveCircle : byte
{
    MoveToPlayer= 0,
    MoveBack= 1,
    ArmMoveTo = 2,
    ArmMoveBack = 3
}
