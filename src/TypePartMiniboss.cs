public enum TypePartMiniboss : byte
{
    /// <summary>
    /// Byte-backed; PartCenter is 0 and therefore the default part.
    /// </summary>
    PartCenter,
    ArmLeft,//in Left first(if have two part)
    ArmRight,//in Right secent(if have two parte)
}
