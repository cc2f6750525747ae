/*
 * Field-only record of a guild's full details, carried by GetDetailInfoResponse; it repeats the
 * summary fields and adds fund, slogan, announcement and the admission flag.
 */
namespace BrivaNix.Entity
{
    public class GuildInfo
    {
        public int rank;
        public string id; 
        public string name;
        public int icon;
        public int maxMember;
        public int member;
        public int point;
        public int fund;
        public string slogan;
        public string announce;
        public bool autoAmissionMember;
    }
}
