/*
 * Response body holding a global list of guild summaries.
 */
using UnityEngine;
using BrivaNix.Entity;
using System.Collections.Generic;

namespace BrivaNix.Guild
{
    public class GetListGlobalResponse : BrivaNixResponse
    {
        public List<GuildBriefInfo> list;
    }
}
