/// <summary>
/// Holds one compile-time string constant for the high-score leaderboard identifier.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_high_score = "YOUR_LEADERBOARD_ID";
}
