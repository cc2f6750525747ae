/// <summary>
/// Ad display outcomes Failed, Skipped and Finished, passed to the IAdsReward.Show callback.
/// </summary>
public enum ShowResult
{
    Failed,
    Skipped,
    Finished,
}
