using UnityEngine;

namespace BrivaNix
{
	/// <summary>
	/// Does not derive from BrivaNixResponse, so it carries only the token field.
	/// </summary>
	public class LoginResponse
	{
		public string token;
	}
}
