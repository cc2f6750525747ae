/*
 * Response body holding the guild summaries a search returns.
 */
using UnityEngine;
using BrivaNix.Entity;
using System.Collections.Generic;

namespace BrivaNix.Guild
{
    public class SearchResponse : BrivaNixResponse
    {
		public List<GuildBriefInfo> list;
    }
}
