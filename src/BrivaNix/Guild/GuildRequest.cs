/*
 * Request payloads for guild actions, each a BrivaNixRequest subclass with public fields only;
 * types with no fields carry nothing beyond the action their type names.
 */
namespace BrivaNix.Guild
{
    public class CancelApplicationRequest : BrivaNixRequest
    {
        public string idGuild;
    }

    public class CheckApplicationStatusRequest : BrivaNixRequest
    {
    }

    public class CheckJoinGuildInfoRequest : BrivaNixRequest
    {
        /// <summary>
        /// Pairs a membership state, as an Entity.UserGuildStatus value, with the guild id being
        /// checked.
        /// </summary>
        public Entity.UserGuildStatus status;
        public string guildId;
    }

    public class CreateGuildRequest : BrivaNixRequest
    {
        public string name;
        public int icon;
        public string slogan;
        public string announce;
        public bool autoAmissionMember;
    }

    public class DonateRequest : BrivaNixRequest
    {
        /// <summary>
        /// Donation amount; the class puts no bounds on it, so zero or negative values reach the
        /// server as given.
        /// </summary>
        public int number;
    }

    public class GetBriefInfoRequest : BrivaNixRequest
    {
        public string guildId;
    }

    public class GetDetailInfoRequest : BrivaNixRequest
    {
        public string guildId;
    }

    public class GetListGlobalRequest : BrivaNixRequest
    {
    }

    public class GetListRecommendationRequest : BrivaNixRequest
    {
    }

    public class GetRankRequest : BrivaNixRequest
    {
        public string guildId;
    }

    public class LeaveGuildRequest : BrivaNixRequest
    {
    }

    public class MusterRequest : BrivaNixRequest
    {
        /// <summary>
        /// Points for the muster action, sent as given with no range applied here.
        /// </summary>
        public int point;
    }

    public class SearchRequest : BrivaNixRequest
    {
        /// <summary>
        /// Search text, passed as given; an empty string is not rejected here.
        /// </summary>
        public string query;
    }

    public class SendApplicationRequest : BrivaNixRequest
    {
        public string guildId;
    }
}
