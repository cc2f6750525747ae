/*
 * A satellite asset type that adds a target count to the fields inherited from SatelliteData.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="Laser Ingot",menuName = "SkyForce/Satellite/Laser Ingot")]
public class LaserIngotData : SatelliteData
{
	public int numberTarget;
}
