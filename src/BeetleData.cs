/*
 * Satellite asset type that adds one float, timeImmortal, to the fields it inherits from
 * SatelliteData.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Beetle Data", menuName = "SkyForce/Satellite/Beetle Data")]
public class BeetleData : SatelliteData
{
    public float timeImmortal;
}
