/*
 * Shows the sun-sight effect only on levels that are not cloud-zone levels; an exception during
 * the check is swallowed and leaves the effect unchanged.
 */
using SkyForce;
using UnityEngine;

public class MapHouseZone6 : MonoBehaviour {

    public GameObject Fx_SunSight;     
	void Start () {
        try
        {
            if (Singleton<GameController>.Instance.mapController.isZoneCloud())
            {
                Fx_SunSight.SetActive(false);
            }
            else
            {
                Fx_SunSight.SetActive(true);
            }
        }
        catch
        {

        }
	}
}
