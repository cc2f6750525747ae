/*
 * Response payloads paired with the guild requests. Each inherits the error string from
 * BrivaNixResponse, and those with fields add the guild id, the join flag or a guild record that
 * the reply carries.
 */
using BrivaNix.Entity;
namespace BrivaNix.Guild
{
    public class CancelApplicationResponse : BrivaNixResponse
    {
    }

    public class CheckApplicationStatusResponse : BrivaNixResponse
    {
    }

    public class CheckJoinGuildInfoResponse : BrivaNixResponse
    {
        public string guildId;
        /// <summary>
        /// Read together with guildId to say whether the user is in that guild.
        /// </summary>
        public bool isJoined;
    }

    public class CreateGuildResponse : BrivaNixResponse
    {
        public string guildId;
    }

    public class DonateResponse : BrivaNixResponse
    {
    }

    public class GetBriefInfoResponse : BrivaNixResponse
    {
        public GuildBriefInfo briefInfo;
    }

    public class GetDetailInfoResponse : BrivaNixResponse
    {
        public GuildInfo info;
    }
}
