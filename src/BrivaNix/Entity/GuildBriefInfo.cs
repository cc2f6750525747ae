/*
 * Field-only record of a guild summary, carried by GetBriefInfoResponse; it has no logic or
 * checks.
 */
namespace BrivaNix.Entity
{
    public class GuildBriefInfo
    {
        public int rank; 
        public string id;
        public string name; 
        public int icon;
        public int maxMember;
        public int member;
        public int point;
    }
}
