/*
 * Response type adding no fields; only BrivaNixResponse's own data applies.
 */
using UnityEngine;

namespace BrivaNix.Guild
{
	public class LeaveGuildResponse : BrivaNixResponse
	{


	}
}
