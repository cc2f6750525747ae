/*
 * Satellite asset type that adds a cap on protect times and an active shield duration to
 * SatelliteData.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "Doran Shield", menuName = "SkyForce/Satellite/Doran Shield")]
public class DoranShield : SatelliteData
{
    //number Immortal
    public int timesMaxProtectShip;
    //time Immortal
    public float timeActiveShield;

}
