/*
 * Shows either the ship's normal model or its skin model each time this object is enabled, based
 * on the player's saved skin value for typeShip.
 */
using UnityEngine;
using SkyForce;

public class ActiveShipDevice : MonoBehaviour
{
    public TypeAircraft typeShip;
    public GameObject gShipNormal;
    public GameObject gShipSkin;

    void OnEnable()
    {
        // Any saved skin value above zero selects the skin model, and zero or less selects the
        // normal model.
        if (Singleton<PlayerDataManager>.Instance.GetSkinShip((byte)typeShip) > 0)
        {
            gShipNormal.SetActive(false);
            gShipSkin.SetActive(true);
        }
        else
        {
            gShipNormal.SetActive(true);
            gShipSkin.SetActive(false);
        }
    }
}
