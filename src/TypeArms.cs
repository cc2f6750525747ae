/// <summary>
/// Two arm sides: Arm_Left is zero and Arm_Right is one.
/// </summary>
public enum TypeArms
{
    Arm_Left,
    Arm_Right,
}
