/*
 * Carries general tuning values inside ServerConfig and answers star lookups by index. GetStar
 * reads a table that ReloadConfig fetched from Firebase Remote Config when that table is long
 * enough. Otherwise it falls back to listStar, which comes from the stored or downloaded JSON.
 */
using System.Collections.Generic;
using UnityEngine;
using Firebase.RemoteConfig;
using Newtonsoft.Json;

public class GenaralConfig
{
	public float hp0;
	public float hp1;
	public float hp2;
	public float hp3;
	public float hp4;
	public float hp5;
	public List<int> listStar;
	public float ratio1;
	public float ratio2;
	public float ratio3;
	public float ratio4;
	public float ratio5;
	public int[] spawn;
	public int d1; // khoa shop trong mission
	public int lvlBossMode;
	public int lvlEndlessMode;
	public int xDayRest;//day dị
	public int yDayRest; //day dung
	public int bonusDay;//Gem tang them sao bac
	public int idResetOneOffer;
	public int numberIdX2Offer; 
	public float ratioDiamondShopIAP;
	public int xDay; //ngay reset SE
	public int t1; //thoi gian show quang cao
	/// <summary>
	/// Parsed star_unlock_zone table, null until ReloadConfig succeeds. Because it is private,
	/// Newtonsoft's default settings leave it out of the stored JSON, so it must be fetched again
	/// after each deserialization.
	/// </summary>
	private EndGameConfig starUnlockZoneConfig;
	private string _config;

	/// <summary>
	/// With no remote table and the default eleven-entry listStar, GetStar(3) returns 44, and
	/// GetStar(20) is clamped to index 10 and returns 296. A remote table is used only for indexes
	/// below its length, so the fallback needs a non-empty listStar.
	/// </summary>
	public int GetStar(int index)
	{
		if (starUnlockZoneConfig != null && starUnlockZoneConfig.config.Length > index)
		{
			return starUnlockZoneConfig.config[index];
		}
		
		if (index >= listStar.Count)
		{
			index = listStar.Count - 1;
		}
		return listStar[index];
	}

	public void ReloadConfig()
	{
		try
		{
			// Skips the fetch until Firebase reports it is initialized, which keeps any earlier
			// table. An exception from the fetch or the parse is swallowed with the same result.
			if (SpaceXServices.Instance.firebaseInitialized)
			{
				_config = RocketRemoteConfig.GetConfig("star_unlock_zone").StringValue;
				// JsonUtility fills an EndGameConfig whose config array is what GetStar indexes.
				starUnlockZoneConfig = JsonUtility.FromJson<EndGameConfig>(_config);
			}
		}
		catch (System.Exception)
		{
		}
	}
}
