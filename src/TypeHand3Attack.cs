 /// <summary>
 /// Attack kinds, where C is an alias sharing value 0 with C_GunSmall.
 /// </summary>
 public enum TypeHand3Attack
{
    C_GunSmall,
    X_GunSmall,
    /// <summary>
    /// C adds no new value, so ToString on 0 may give either name.
    /// </summary>
    C = C_GunSmall,
}
