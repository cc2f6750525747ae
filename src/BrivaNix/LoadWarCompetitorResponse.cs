/*
 * Response carrying one LevelInfo for a war-mode competitor.
 */
using UnityEngine;

namespace BrivaNix
{
	public class LoadWarCompetitorResponse : BrivaNixResponse
	{
		public LevelInfo levelInfo;

	}
}
