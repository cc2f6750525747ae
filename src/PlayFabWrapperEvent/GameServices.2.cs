using UnityEngine;

/// <summary>
/// The player's own avatar and flag, loaded after a login: the default pictures until the real
/// ones arrive.
/// </summary>
public partial class GameServices
{
    private Texture2D myAvatar;
    private Texture2D myFlag;

    /// <summary>
    /// Loads the Facebook picture at AvatarLink through the day-long file cache; without a link
    /// the default avatar stays.
    /// </summary>
    private void LoadAvatar()
    {
        myAvatar = defaultAvatar;
        if (string.IsNullOrEmpty(AvatarLink))
        {
            return;
        }
        DownloadOrCache(this, AvatarLink, "avatar_" + PlayerID, (texture) => myAvatar = texture, null);
    }

    /// <summary>
    /// The flag of the player's country, shared with every FlagLoader through its cache.
    /// </summary>
    private void LoadMyFlag()
    {
        myFlag = defaultFlag;
        FlagLoader.CacheFlag(PlayfabHelper.CountryCode);
    }
}
