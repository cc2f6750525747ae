/// <summary>
/// Selects velocity, angular velocity or All, valued zero, one and two.
/// </summary>
public enum OnSerializeRigidBody
{
    OnlyVelocity = 0,
    OnlyAngularVelocity = 1,
    All = 2,
}
