/*
 * Fills the PvP shop with one element per entry of the lobby's PvP shop data. It reuses elements
 * already in listProduct and instantiates the rest under parent. Showing plays a staggered entry
 * animation, rechecks each active element and updates the PvP medal count. Back closes the panel
 * and invokes the static OnBack callback if one is set.
 */
using System.Collections.Generic;
using System;
using DG.Tweening;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

public class ShopPVPController : UICanvas
{
    public Button btnBack;
    public GameObject prefabsElementShopCoin;
    public Transform parent;
    public Text txtPvpMedal;

    [SerializeField] private List<ElementShopCoin> listProduct;

    public static Action OnBack;

    public void UpdateUIMedal()
    {
        txtPvpMedal.text = Singleton<GameManager>.Instance.profileUser.GetPvPMedal().ToString();
    }

    public void Init()
    {
        btnBack.onClick.AddListener(Back);
        List<ElementShopCoinConfig> list = Singleton<UIMainMenuController>.Instance.dataLobby.dataShopPvP.listDataShopCoin;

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
            // Elements below the old count are re-initialised and reactivated; positions past it
            // get a new instance appended. With 4 existing elements and 6 entries, 4 are reused
            // and 2 are created.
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
                    // The delay grows by 0.1 seconds per position, so the element at index 3
                    // starts at 0.3 seconds.
                    listProduct[i].SetAnim(0.1f * i);
                    listProduct[i].CheckActive();
                }
            }

            UpdateUIMedal();
        }

    }

    public void Back()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        Singleton<UIMainMenuController>.Instance.ClosePanelShopPvP();
        // OnBack is static, so one callback is shared by every instance.
        if(OnBack != null)
        {
            OnBack();
        }
    }
}
