/*
 * Satellite asset type that adds no fields beyond SatelliteData.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "Flash Light", menuName = "SkyForce/Satellite/Flash Light")]
public class FlashLight : SatelliteData
{

}
