/*
 * Shows one device's details together with the set it belongs to. SetInfo hides every catalog icon
 * and shows the one at the catalog index. It then fills attack, health and the localized name from
 * the GameManager device tables, and passes the device id with a one-hot catalog array to the set
 * panel. Closing goes through the devices UI controller.
 */
using System.Collections.Generic;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

public class CanvasDetailDeviceCombo : UIPopup
{
    [SerializeField]
    private List<ElementDevice> listElementDetailCombo;

    [SerializeField]
    private ElementInfoSet infoSet;

    [SerializeField]
    private Text txtAtk;

    [SerializeField]
    private Text txtHp;

    [SerializeField]
    private Text txtName;

    [SerializeField]
    private Button btnClose;

    private void Start()
    {
        btnClose.onClick.AddListener(OnClickBtnClose);
    }

    public void SetInfo(int idCatalog, BaseInfoDevice info)
    {
        for (int i = 0; i < listElementDetailCombo.Count; i++)
        {
            listElementDetailCombo[i].gameObject.SetActive(false);
        }

        // The icon list is indexed by catalog, so it needs an entry for every catalog value passed
        // in.
        listElementDetailCombo[idCatalog].SetInfo(info, true);
        listElementDetailCombo[idCatalog].gameObject.SetActive(true);

        // Stats grow linearly with level from the star tier's base: with atkStart 50, ratioAtk 5
        // and level 4, atk is 50 + 3 * 5 = 65; level 1 gives the base value.
        int atk = GameManager.Instance.dataDevices[idCatalog].listInfoDevices[info.id].dictInfoDevices[info.star].atkStart + (info.level - 1) * GameManager.Instance.dataDevices[idCatalog].listInfoDevices[info.id].dictInfoDevices[info.star].ratioAtk;
        int hp = GameManager.Instance.dataDevices[idCatalog].listInfoDevices[info.id].dictInfoDevices[info.star].hpStart + (info.level - 1) * GameManager.Instance.dataDevices[idCatalog].listInfoDevices[info.id].dictInfoDevices[info.star].ratioHp;
        txtAtk.text = atk.ToString();
        txtHp.text = hp.ToString();
        txtName.text = Localization.Get(GameManager.Instance.dataDevices[idCatalog].listInfoDevices[info.id].nameDevice);

        // Marks only this device's catalog as equipped, so the set panel counts one piece; for a
        // catalog value outside the three cases the array stays null.
        int[] numberDeviceEquip = null;
        switch ((CatalogDevices)idCatalog)
        {
            case CatalogDevices.Gun:
                numberDeviceEquip = new int[] { 1, 0, 0 };
                break;
            case CatalogDevices.Wing:
                numberDeviceEquip = new int[] { 0, 1, 0 };
                break;
            case CatalogDevices.Armor:
                numberDeviceEquip = new int[] { 0, 0, 1 };
                break;
            default:
                break;
        }

        infoSet.SetInfoSet(info.id, numberDeviceEquip);
    }

    public void OnClickBtnClose()
    {
        UIMainMenuController.Instance.uiDevices.ShowCanvasDetailDeviceCombo(false, 0, null);
    }
}
