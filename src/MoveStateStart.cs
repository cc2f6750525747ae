/// <summary>
/// Two movement stages: Move_Straight at zero, then Move_Finished at one.
/// </summary>
public enum MoveStateStart
{
    Move_Straight,
    Move_Finished,
}
