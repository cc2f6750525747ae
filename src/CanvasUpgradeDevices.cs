using System.Collections.Generic;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The device equipped in one cell: its icon and stats, the catalog's spare owned devices to equip
/// into the cell, its upgrade for coins and gear, and the ways on to sell it or to combine devices
/// of its catalog. A cell belongs to catalog cell % 3 (gun, wing, armor).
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
    [SerializeField] private Button btnUpgrade;
    [SerializeField] private Text txtCoinUpgrade;
    [SerializeField] private Text txtGearUpgrade;
    /// <summary>
    /// One element per spare owned device of the catalog, cloned under contentDevices.
    /// </summary>
    [SerializeField] private ElementDevice prefabDevice;
    [SerializeField] private Transform contentDevices;
    private List<ElementDevice> listElementsSpare = new List<ElementDevice>();
    private List<BaseInfoDevice> listSpare = new List<BaseInfoDevice>();

    public int idCellDevice { get; set; }
    private int idCatalog;
    private BaseInfoDevice info;

    protected override void Awake()
    {
        base.Awake();
        btnBack.onClick.AddListener(OnClickBtnBack);
        btnSell.onClick.AddListener(OnClickBtnSell);
        btnCombine.onClick.AddListener(OnClickBtnCombine);
        btnUpgrade.onClick.AddListener(OnClickBtnUpgrade);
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
        SetListSpare(profileDevice, listOwned);
        objEmptyCell.SetActive(info == null);
        btnSell.interactable = info != null;
        btnUpgrade.interactable = info != null && info.level < GameManager.Instance.dataDevices[idCatalog].maxLevel;
        if (info == null)
        {
            txtName.text = string.Empty;
            txtAtk.text = string.Empty;
            txtHp.text = string.Empty;
            txtCoinUpgrade.text = string.Empty;
            txtGearUpgrade.text = string.Empty;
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
        txtCoinUpgrade.text = btnUpgrade.interactable ? GetPriceCoin().ToString() : string.Empty;
        txtGearUpgrade.text = btnUpgrade.interactable ? GetPriceGear().ToString() : string.Empty;
    }

    /// <summary>
    /// Lists the catalog's owned devices that neither this cell nor its paired cell (cell ± 3)
    /// holds; coupon placeholders are not devices yet.
    /// </summary>
    private void SetListSpare(ProfileDevice profileDevice, List<BaseInfoDevice> listOwned)
    {
        int index = profileDevice.GetIndexDeviceEquip(idCellDevice);
        int indexOther = profileDevice.GetIndexDeviceEquip(idCellDevice <= 2 ? idCellDevice + 3 : idCellDevice - 3);
        listSpare.Clear();
        for (int i = 0; i < listOwned.Count; i++)
        {
            if (!listOwned[i].isCoupon && i != index && i != indexOther)
            {
                listSpare.Add(listOwned[i]);
            }
        }
        for (int i = listElementsSpare.Count; i < listSpare.Count; i++)
        {
            ElementDevice element = Instantiate(prefabDevice, contentDevices);
            int id = i;
            element.btnSelect.onClick.AddListener(() => OnClickEquipDevice(id));
            listElementsSpare.Add(element);
        }
        for (int i = 0; i < listElementsSpare.Count; i++)
        {
            listElementsSpare[i].gameObject.SetActive(i < listSpare.Count);
            if (i < listSpare.Count)
            {
                listElementsSpare[i].SetInfo(listSpare[i], true);
            }
        }
    }

    /// <summary>
    /// Puts the chosen spare device into the cell; the equip screen then saves its set and bonuses.
    /// </summary>
    private void OnClickEquipDevice(int index)
    {
        GameManager.Instance.profileUser.profileDevice.SetIndexDeviceEquip(idCellDevice, listSpare[index]);
        UIMainMenuController.Instance.uiDevices.canvasMainDevices.SetInfo();
        SetInfo(idCellDevice);
    }

    /// <summary>
    /// Raises the cell's device one level for coins and gear, up to the catalog's max level; the
    /// saved count moves from level L to L + 1 and the cell keeps the upgraded device.
    /// </summary>
    private void OnClickBtnUpgrade()
    {
        if (info == null || info.level >= GameManager.Instance.dataDevices[idCatalog].maxLevel)
        {
            return;
        }
        int priceCoin = GetPriceCoin();
        int priceGear = GetPriceGear();
        if (GameManager.Instance.profileUser.GetCoin() < priceCoin)
        {
            UIMainMenuController.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Coin);
            return;
        }
        if (GameManager.Instance.profileUser.GetMaterialGear() < priceGear)
        {
            UIMainMenuController.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Gear);
            return;
        }
        GameManager.Instance.profileUser.AddCoin(-priceCoin, Analytics.UPGRADE_DEVICE, false);
        GameManager.Instance.profileUser.AddMaterialGear(-priceGear);

        ProfileDevice profileDevice = GameManager.Instance.profileUser.profileDevice;
        BaseInfoDevice infoUpgraded = new BaseInfoDevice(info.id, info.rare, info.star, info.level + 1);
        profileDevice.RemoveDevice(idCatalog, info);
        SaveNumberDevice(info, -1);
        profileDevice.SaveNumberDevices((CatalogDevices)idCatalog, infoUpgraded);
        profileDevice.SetIndexDeviceEquip(idCellDevice, infoUpgraded);
        UIMainMenuController.Instance.uiDevices.canvasMainDevices.SetInfo();
        SetInfo(idCellDevice);
    }

    // Price of the next level for the device's star: start + (level - 1) * ratio.
    private int GetPriceCoin()
    {
        InfoResource price = GameManager.Instance.dataDevices[idCatalog].dictInfoCoinDevices[info.star];
        return price.coinStart + (info.level - 1) * price.ratioCoinUpgrade;
    }

    private int GetPriceGear()
    {
        InfoResource price = GameManager.Instance.dataDevices[idCatalog].dictInfoCoinDevices[info.star];
        return price.gearStart + (info.level - 1) * price.ratioGearUpgrade;
    }

    // The saved count of the device's kind (id, star, level, rare) in this catalog, moved by add.
    private void SaveNumberDevice(BaseInfoDevice device, int add)
    {
        PlayerDataManager data = Singleton<PlayerDataManager>.Instance;
        switch ((CatalogDevices)idCatalog)
        {
            case CatalogDevices.Wing:
                data.SetNumberTypeDeviceWing(device.id, device.star, device.level, device.rare, data.GetNumberTypeDeviceWing(device.id, device.star, device.level, device.rare) + add);
                break;
            case CatalogDevices.Armor:
                data.SetNumberTypeDeviceArmor(device.id, device.star, device.level, device.rare, data.GetNumberTypeDeviceArmor(device.id, device.star, device.level, device.rare) + add);
                break;
            default:
                data.SetNumberTypeDeviceGun(device.id, device.star, device.level, device.rare, data.GetNumberTypeDeviceGun(device.id, device.star, device.level, device.rare) + add);
                break;
        }
    }

    /// <summary>
    /// The shown device was sold: the cell is emptied, the device leaves the owned list and its saved
    /// count, the equip screen's bonuses are saved again, and the panel shows the empty cell.
    /// </summary>
    public void SellSuccessDevice(int _idCatalog)
    {
        ProfileDevice profileDevice = GameManager.Instance.profileUser.profileDevice;
        profileDevice.SetIndexDeviceEquip(idCellDevice, null);
        profileDevice.RemoveDevice(_idCatalog, info);
        SaveNumberDevice(info, -1);
        UIMainMenuController.Instance.uiDevices.canvasMainDevices.SetInfo();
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
