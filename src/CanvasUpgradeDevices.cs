using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The device equipped in one cell: its icon and stats, with the ways on to sell it or to combine
/// devices of its catalog. A cell belongs to catalog cell % 3 (gun, wing, armor).
/// </summary>
public class CanvasUpgradeDevices : UICanvas
{
    [SerializeField] private Text txtName;
    [SerializeField] private Text txtAtk;
    [SerializeField] private Text txtHp;
    /// <summary>
    /// One icon per catalog, in CatalogDevices order.
    /// </summary>
    [SerializeField] private List<ElementDevice> listIconDevices;
    [SerializeField] private GameObject objEmptyCell;
    [SerializeField] private Button btnSell;
    [SerializeField] private Button btnCombine;
    [SerializeField] private Button btnBack;

    public int idCellDevice { get; set; }
    private int idCatalog;
    private BaseInfoDevice info;

    protected override void Awake()
    {
        base.Awake();
        btnBack.onClick.AddListener(OnClickBtnBack);
        btnSell.onClick.AddListener(OnClickBtnSell);
        btnCombine.onClick.AddListener(OnClickBtnCombine);
    }

    public void SetupStart(int idCell)
    {
        SetInfo(idCell);
    }

    /// <summary>
    /// Shows the device now equipped in the cell, or the empty cell.
    /// </summary>
    public void SetInfo(int idCell)
    {
        idCellDevice = idCell;
        idCatalog = idCell % 3;
        ProfileDevice profileDevice = GameManager.Instance.profileUser.profileDevice;
        int index = profileDevice.GetIndexDeviceEquip(idCell);
        List<BaseInfoDevice> listOwned = GetListOwned(profileDevice);
        info = (index >= 0 && index < listOwned.Count) ? listOwned[index] : null;

        for (int i = 0; i < listIconDevices.Count; i++)
        {
            listIconDevices[i].gameObject.SetActive(false);
        }
        objEmptyCell.SetActive(info == null);
        btnSell.interactable = info != null;
        if (info == null)
        {
            txtName.text = string.Empty;
            txtAtk.text = string.Empty;
            txtHp.text = string.Empty;
            return;
        }

        var infoDevice = GameManager.Instance.dataDevices[idCatalog].listInfoDevices[info.id];
        var infoStar = infoDevice.dictInfoDevices[info.star];
        txtName.text = Localization.Get(infoDevice.nameDevice);
        // Stats grow by their ratio for each level above 1.
        txtAtk.text = (infoStar.atkStart + (info.level - 1) * infoStar.ratioAtk).ToString();
        txtHp.text = (infoStar.hpStart + (info.level - 1) * infoStar.ratioHp).ToString();
        listIconDevices[idCatalog].SetInfo(info, true);
        listIconDevices[idCatalog].gameObject.SetActive(true);
    }

    /// <summary>
    /// The shown device was sold: the cell is emptied, the device leaves the owned list, and the
    /// panel shows the empty cell.
    /// </summary>
    public void SellSuccessDevice(int _idCatalog)
    {
        ProfileDevice profileDevice = GameManager.Instance.profileUser.profileDevice;
        profileDevice.SetIndexDeviceEquip(idCellDevice, null);
        profileDevice.RemoveDevice(_idCatalog, info);
        SetInfo(idCellDevice);
    }

    public void OnClickBtnBack()
    {
        UIMainMenuController.Instance.uiDevices.ShowCanvasUpgradeDevices(false);
    }

    private void OnClickBtnSell()
    {
        if (info != null)
        {
            UIMainMenuController.Instance.uiDevices.ShowCanvasSellDevice(true, idCatalog, info);
        }
    }

    private void OnClickBtnCombine()
    {
        UIMainMenuController.Instance.uiDevices.ShowCanvasCombine(true, idCatalog, idCellDevice);
    }

    private List<BaseInfoDevice> GetListOwned(ProfileDevice profileDevice)
    {
        switch (idCatalog)
        {
            case 1:
                return profileDevice.listDeviceWingsOwned;
            case 2:
                return profileDevice.listDeviceArmorsOwned;
            default:
                return profileDevice.listDeviceGunsOwned;
        }
    }
}
