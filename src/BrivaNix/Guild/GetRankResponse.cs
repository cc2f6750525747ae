/*
 * Response body adding a single integer rank to BrivaNixResponse.
 */
using UnityEngine;

namespace BrivaNix.Guild
{
	public class GetRankResponse : BrivaNixResponse
	{
		public int rank;
	}
}
