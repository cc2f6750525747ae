/*
 * Fills one row of a set-detail list with a device's localized name and its enabled icon, both
 * looked up from the catalog index and set index. The selection and tick markers are shown only
 * when the item is equipped.
 */
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

public class ElementDetailSet : MonoBehaviour
{
    [SerializeField] private Text txtName;
    [SerializeField] private Image imgIcon;
    [SerializeField] private GameObject objSelect;
    [SerializeField] private GameObject objTick;

    public void SetInfo(int idCatalogDevice, int idSet, bool isEquipped)
    {
        this.txtName.text = Localization.Get(Singleton<GameManager>.Instance.dataDevices[idCatalogDevice].listInfoDevices[idSet].nameDevice);
        // The catalog index picks the sprite list. Any value other than Gun, Wing or Armor matches
        // no case, so the icon keeps its previous sprite.
        switch((CatalogDevices) idCatalogDevice) {
            case CatalogDevices.Gun:
                this.imgIcon.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.dataUIDevice.listSpriteDeviceGunEnable[idSet];
                break;
            case CatalogDevices.Wing:
                this.imgIcon.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.dataUIDevice.listSpriteDeviceWingEnable[idSet];
                break;
            case CatalogDevices.Armor:
                this.imgIcon.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.dataUIDevice.listSpriteDeviceArmorEnable[idSet];
                break;
        }
        // Both markers follow the same flag, so they always appear or hide together.
        this.objSelect.SetActive(isEquipped);
        this.objTick.SetActive(isEquipped);
    }
}
