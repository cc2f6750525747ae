/// <summary>
/// Ownership options Fixed, Takeover and Request with explicit values zero to two.
/// </summary>
public enum OwnershipOption
{
    Fixed = 0,

    Takeover = 1,

    Request = 2

}
