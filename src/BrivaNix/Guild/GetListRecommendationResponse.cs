/*
 * Response body holding recommended guild summaries beside BrivaNixResponse fields.
 */
using UnityEngine;
using BrivaNix.Entity;
using System.Collections.Generic;

namespace BrivaNix.Guild
{
	public class GetListRecommendationResponse : BrivaNixResponse
	{
		public List<GuildBriefInfo> list;
	}
}
