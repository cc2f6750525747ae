/*
 * Shows one satellite slot as unlocked when its level is above zero, with the enabled or disabled
 * sprite picked by id.
 */
using SkyForce;
using UnityEngine;

public class ElementSatellite : ElementShip
{
    public override void SetInfo(int idShip)
    {
        this.id = idShip;
        int data = Singleton<PlayerDataManager>.Instance.GetCurrentLevelSatellite(idShip);
        isUnlock = data <= 0 ? false : true;
        SetStateImageShip(isUnlock, id);
    }
    protected override void SetStateImageShip(bool isUnlock, int id)
    {
        imgShip.sprite = isUnlock ? Singleton<UIMainMenuController>.Instance.dataLobby.dataUISatelliteLobbyConfig.imgEnableSatellite[id] : Singleton<UIMainMenuController>.Instance.dataLobby.dataUISatelliteLobbyConfig.imgDisableSatellite[id];
        imgShip.SetNativeSize();

    }
}
