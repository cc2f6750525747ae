/// <summary>
/// The player's own avatar and flag, fetched into their caches after a login.
/// </summary>
public partial class GameServices
{
    /// <summary>
    /// Fetches the Facebook picture at AvatarLink into the day-long file cache; without a link
    /// nothing is fetched.
    /// </summary>
    private void LoadAvatar()
    {
        if (string.IsNullOrEmpty(AvatarLink))
        {
            return;
        }
        DownloadOrCache(this, AvatarLink, "avatar_" + PlayerID, null, null);
    }

    /// <summary>
    /// The flag of the player's country, shared with every FlagLoader through its cache.
    /// </summary>
    private void LoadMyFlag()
    {
        FlagLoader.CacheFlag(PlayfabHelper.CountryCode);
    }
}
