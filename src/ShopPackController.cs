/*
 * Builds the pack tab from GameManager's pack data and shows it with a staggered animation. It
 * reuses existing ElementShopPackage instances and creates any extra ones.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopPackController : UICanvas
{
    public GameObject prefabsElementShopPack;
    public Transform parent;

    [SerializeField] private List<ElementShopPackage> listProduct;

    public void Init()
    {
        List<ElementShopPackConfig> listShopPack = Singleton<GameManager>.Instance.dataShopPack.listDataShopPack;
        int count = 0;
        if (listProduct == null)
        {
            listProduct = new List<ElementShopPackage>();
            count = 0;
        }
        else
        {
            count = listProduct.Count;
            // All old elements are hidden first, so any beyond the new list length stay hidden:
            // with 5 existing and 3 packs, 3 are shown again and 2 stay off.
            for (int i = 0; i < count; i++)
            {
                listProduct[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < listShopPack.Count; i++)
        {
            if (i < count)
            {
                listProduct[i].gameObject.SetActive(true);
                listProduct[i].Init(listShopPack[i]);
            }
            else
            {
                ElementShopPackage itemShop = Instantiate(prefabsElementShopPack, parent)
                    .GetComponent<ElementShopPackage>();
                itemShop.Init(listShopPack[i]);
                listProduct.Add(itemShop);
            }
        }
    }

    public override void Show(bool _isShown, bool isShowAnimation = false)
    {
        base.Show(_isShown, isShowAnimation);
        if (isShow)
        {
            for (int i = 0; i < listProduct.Count; i++)
            {
                if (listProduct[i].gameObject.activeSelf)
                {
                    // The stagger is 0.1 seconds per list position and counts hidden elements, so
                    // gaps can appear in the timing.
                    listProduct[i].SetAnim(0.1f * i);
                }
            }
        }
        // The GameObject follows the base canvas state after base.Show.
        gameObject.SetActive(isShow);
    }

    public void UpdateDataPack()
    {
        for (int i = 0; i < listProduct.Count; i++)
        {
            // Every element is updated, including hidden ones.
            listProduct[i].UpdateDataPack();
        }
    }

    public void Back()
    {
        // Pops GameManager's stack before hiding.
        Singleton<GameManager>.Instance.PopStack();
        Show(false);
    }
}
