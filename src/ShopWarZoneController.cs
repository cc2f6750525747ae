/*
 * Fills the war zone shop with one element per entry of the lobby's war zone data. It reuses
 * elements already in listProduct and instantiates the rest under parent. Showing plays a
 * staggered animation, rechecks each active element and updates the war medal count. Back closes
 * the panel, calls the static OnBack callback if one is set, and refreshes the device upgrade
 * canvas when it exists.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShopWarZoneController : UICanvas
{
    public Button btnBack;
    public GameObject prefabsElementShopCoin;
    public Transform parent;
    public Text txtWarMedal;

    [SerializeField] private List<ElementShopCoin> listProduct;

    public static Action OnBack;

    public void UpdateUIWarMedal()
    {
        txtWarMedal.text = Singleton<GameManager>.Instance.profileUser.GetWarMedal().ToString();
    }

    public void Init()
    {
        btnBack.onClick.AddListener(Back);
        List<ElementShopCoinConfig> list = Singleton<UIMainMenuController>.Instance.dataLobby.dataShopWarZone.listDataShopCoin;

        int count = 0;
        if (listProduct == null)
        {
            listProduct = new List<ElementShopCoin>();
            count = 0;
        }
        else
        {
            count = listProduct.Count;
        }

        for (int i = 0; i < list.Count; i++)
        {
            int index = i;
            // Existing elements are re-initialised and reactivated in place, and positions beyond
            // the old count get new instances. Elements beyond the new list length are left as
            // they are.
            if (i < count)
            {
                listProduct[i].Init(index, list[index]);
                listProduct[i].gameObject.SetActive(true);
            }
            else
            {
                ElementShopCoin itemShop = Instantiate(prefabsElementShopCoin, parent).GetComponent<ElementShopCoin>();
                itemShop.Init(index, list[index]);
                listProduct.Add(itemShop);
            }
        }
    }

    public override void Show(bool _isShown, bool isShowAnimation = false)
    {
        base.Show(_isShown, isShowAnimation);
        if (_isShown)
        {
            for (int i = 0; i < listProduct.Count; i++)
            {
                if (listProduct[i].gameObject.activeSelf)
                {
                    // Index 0 animates at once, and each later element starts 0.1 seconds after
                    // the one before.
                    listProduct[i].SetAnim(0.1f * i);
                    listProduct[i].CheckActive();
                }
            }

            UpdateUIWarMedal();
        }

    }

    public void Back()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        Singleton<UIMainMenuController>.Instance.ClosePanelShopWar();

        if (OnBack != null)
        {
            OnBack();
        }
        // The upgrade canvas is refreshed with its own current cell id, so it redraws the same
        // device it was showing.
        if (Singleton<UIMainMenuController>.Instance.uiDevices.canvasUpgardeDevices != null)
        {
            Singleton<UIMainMenuController>.Instance.uiDevices.canvasUpgardeDevices.SetInfo(Singleton<UIMainMenuController>.Instance.uiDevices.canvasUpgardeDevices.idCellDevice);
        }
    }
}
