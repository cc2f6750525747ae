/*
 * Builds and refreshes the diamond tab's items from dataShopDiamond. It also tells the parent
 * ShopController whether any item is sold out, which decides whether the paid reset button is
 * enabled.
 */
using System.Collections.Generic;
using AlroRex.Sdk.Services.Manager;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Diamond tab: one item per diamond offer, built by Init.
/// </summary>
public class ShopDiamondController : MonoBehaviour
{
    public DataShopCoinConfig dataShopDiamond;
    public GameObject prefabsElementShopCoin;
    public Transform parent;

    [SerializeField] private List<ElementShopCoin> listProduct;

    public void Init()
    {
        // Each call instantiates a full new set and appends it to listProduct; each element gets
        // its position in the config list as its index.
        for (int i = 0; i < dataShopDiamond.listDataShopCoin.Count; i++)
        {
            ElementShopCoin element = Instantiate(prefabsElementShopCoin, parent).GetComponent<ElementShopCoin>();
            element.Init(i, dataShopDiamond.listDataShopCoin[i]);
            listProduct.Add(element);
        }
    }

    public void CheckActive()
    {
        for (int i = 0; i < listProduct.Count; i++)
        {
            if (listProduct[i].gameObject.activeSelf)
            {
                listProduct[i].CheckActive();
            }
        }
    }

    public void Show(bool isShow)
    {
        // The reset state is checked first. Then only active elements are rechecked and reloaded,
        // before the tab becomes visible.
        if (isShow)
        {
            Debug.Log("Show Shop Coin");
            CheckResetShop();
            for (int i = 0; i < listProduct.Count; i++)
            {
                if (listProduct[i].gameObject.activeSelf)
                {
                    listProduct[i].CheckActive();
                    listProduct[i].ReLoadInfo();
                }
            }
        }

        gameObject.SetActive(isShow);
    }

    public void UpdateShopDiamod()
    {
        for (int i = 0; i < listProduct.Count; i++)
        {
            if (listProduct[i].gameObject.activeSelf)
            {
                listProduct[i].ReLoadInfo();
            }
        }
    }

    public void ResetShopCoin()
    {
        for (int i = 0; i < listProduct.Count; i++)
        {
            if (listProduct[i].gameObject.activeSelf)
            {
                // Hidden elements are skipped, so they keep their current state across a reset.
                listProduct[i].Reset();
            }
        }
    }

    public void CheckResetShop()
    {
        foreach (ElementShopCoin item in listProduct)
        {
            // Any item whose disabled buy object is showing enables the reset button, and the
            // first such item ends the search. If none is found, the reset button is disabled.
            if (item.btnBuyDisable.activeSelf)
            {
                // Relies on this tab sitting under a ShopController, as it does when
                // ShopController loads the layer under content.
                GetComponentInParent<ShopController>().SetActiveReset(true);
                return;
            }
        }
        GetComponentInParent<ShopController>().SetActiveReset(false);
    }
}
