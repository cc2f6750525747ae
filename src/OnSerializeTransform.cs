/// <summary>
/// Transform parts chosen singly, as position plus rotation, or as all, valued zero to four.
/// </summary>
public enum OnSerializeTransform
{
    OnlyPosition = 0,
    OnlyRotation = 1,
    OnlyScale = 2,
    PositionAndRotation = 3,
    All = 4,
}
