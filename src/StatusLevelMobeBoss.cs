/// <summary>
/// Level status values UNLOCK zero, LOCK one, COMPLETE two; UNLOCK is the default.
/// </summary>
public enum StatusLevelMobeBoss
{
    UNLOCK,
    LOCK,
    COMPLETE,
}
