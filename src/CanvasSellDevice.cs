/*
 * Popup that offers a device for sale. SetInfo stores the device and catalog and shows the
 * localized name, stats, icon and computed sale price. Selling credits that price as coins and
 * plays a coin animation toward the top menu's coin icon. It then tells the upgrade canvas which
 * catalog was sold and closes through the devices UI controller.
 */
using System.Collections.Generic;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

public class CanvasSellDevice : UIPopup
{
    [SerializeField]
    private Text txtName;

    [SerializeField]
    private List<ElementDevice> listIconDevices;

    [SerializeField]
    private Text txtAtk;

    [SerializeField]
    private Text txtHp;

    [SerializeField]
    private Text txtCoin;

    [SerializeField]
    private Button btnSell;

    [SerializeField]
    private Button btnClose;

    [SerializeField]
    private Transform transCoin;

    private BaseInfoDevice info;
    private int idCatalog;
    /// <summary>
    /// SetInfo replaces this with GetPriceSellDevice; 1300 is paid only if a sale happens before
    /// SetInfo runs.
    /// </summary>
    private int priceSell = 1300;

    private void Start()
    {
        btnClose.onClick.AddListener(OnClickClose);
        btnSell.onClick.AddListener(OnClickSell);
    }

    public void SetInfo(int _idCatalog, BaseInfoDevice _info)
    {
        // Kept for OnClickSell, which needs the catalog id after the popup was filled.
        this.info = _info;
        this.idCatalog = _idCatalog;

        txtName.text = Localization.Get(GameManager.Instance.dataDevices[idCatalog].listInfoDevices[info.id].nameDevice);

        int atk = GameManager.Instance.dataDevices[idCatalog].listInfoDevices[info.id].dictInfoDevices[info.star].atkStart + (info.level - 1) * GameManager.Instance.dataDevices[idCatalog].listInfoDevices[info.id].dictInfoDevices[info.star].ratioAtk;
        int hp = GameManager.Instance.dataDevices[idCatalog].listInfoDevices[info.id].dictInfoDevices[info.star].hpStart + (info.level - 1) * GameManager.Instance.dataDevices[idCatalog].listInfoDevices[info.id].dictInfoDevices[info.star].ratioHp;
        priceSell = GetPriceSellDevice(idCatalog, info);
        txtAtk.text = atk.ToString();
        txtHp.text = hp.ToString();
        txtCoin.text = priceSell.ToString();

        for (int i = 0; i < listIconDevices.Count; i++)
        {
            listIconDevices[i].gameObject.SetActive(false);
        }

        listIconDevices[idCatalog].SetInfo(info, true);
        listIconDevices[idCatalog].gameObject.SetActive(true);
    }

    private void OnClickSell()
    {
        GameManager.Instance.profileUser.AddCoin(priceSell, Analytics.SELL_DEVICE, false);
        //ANI MOVE
        StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Coin, transCoin.position, UIMainMenuController.Instance.uiTopMainMenu.PosIconCoin(), 0));

        // Runs after the coins are added and passes only the catalog id to the upgrade canvas.
        UIMainMenuController.Instance.uiDevices.canvasUpgardeDevices.SellSuccessDevice(idCatalog);
        OnClickClose();
    }

    public void OnClickClose()
    {
        UIMainMenuController.Instance.uiDevices.ShowCanvasSellDevice(false, 0, null);
    }

    /// <summary>
    /// Price scales linearly with level and then by rarity: coinSellStart 100, ratioCoinSell 20,
    /// level 3 and a rarity multiplier of 2 give (100 + 2 * 20) * 2 = 280.
    /// </summary>
    private int GetPriceSellDevice(int _idCatalog, BaseInfoDevice _info)
    {
        return (GameManager.Instance.dataDevices[_idCatalog].dictInfoCoinDevices[_info.star].coinSellStart
            + (_info.level - 1) * GameManager.Instance.dataDevices[_idCatalog].dictInfoCoinDevices[_info.star].ratioCoinSell)
            * GameManager.Instance.dataSetDevice.ratioUpgradeRareDevices[_info.rare];
    }
}
