/*
 * Picks one of a fixed set of lower-cased country codes at random, with every entry equally
 * likely, using Unity's random generator.
 */
using PlayFab.ClientModels;
using UnityEngine;

public class CountryCodeGenerator
{
	private static string[] countryCodes = new string[]
	{
		CountryCode.IN.ToString().ToLower(),
		CountryCode.ID.ToString().ToLower(),
		CountryCode.IQ.ToString().ToLower(),
		CountryCode.VN.ToString().ToLower(),
		CountryCode.PH.ToString().ToLower(),
		CountryCode.US.ToString().ToLower(),
		CountryCode.BR.ToString().ToLower(),
		CountryCode.PK.ToString().ToLower(),
		CountryCode.RU.ToString().ToLower()
	};
	public static string GetCountryCode()
	{
		// Unity's integer Random.Range excludes the maximum, so num runs from 0 to 8 across the
		// nine entries.
		int num = UnityEngine.Random.Range(0, CountryCodeGenerator.countryCodes.Length);
		return CountryCodeGenerator.countryCodes[num];
	}
}
