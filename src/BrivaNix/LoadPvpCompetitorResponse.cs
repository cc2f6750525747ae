/*
 * Response carrying one LevelInfo for a PvP competitor.
 */
using UnityEngine;

namespace BrivaNix
{
	public class LoadPvpCompetitorResponse : BrivaNixResponse
	{
		public LevelInfo levelInfo;

	}
}
