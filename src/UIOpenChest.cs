/*
 * Displays the gifts won from a chest and records each one through Helper.SaveGift as it is shown.
 * One overload fills only the first gift slot, while the list overload fills every slot. Close
 * hides the panel and all slots, then pops the game's UI stack.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Gift
{
    public SkyForce.TypeGift typeGift;

    public int quantity;
}

public class UIGift : MonoBehaviour
{
    public Image imgIcon;

    public Text txtQuantity;
}

public class UIOpenChest : UICanvas
{
    #region param

    public List<string> listTitleTreasure;

    public List<UIGift> listGift;

    public Text titleTreasure;

    public Button btnClose;

    private int numGift = 10;

    #endregion

    #region function

    void Start()
    {
        // numGift becomes the slot count, so the list overload needs at least that many gifts;
        // ChestController passes ten.
        numGift = listGift.Count;
        btnClose.onClick.AddListener(Close);
    }

    public void HideAllGift()
    {
        for (int i = 0; i < numGift; i++)
        {
            listGift[i].gameObject.SetActive(false);
        }
    }

    public void ShowGift(Gift gift, TypeTreasure typeTreasure)
    {
        titleTreasure.text = Localization.Get(listTitleTreasure[(int)typeTreasure]);
        // The gift type's enum value indexes the pooled sprite list, and the treasure type indexes
        // listTitleTreasure.
        listGift[0].imgIcon.sprite = Singleton<GameManager>.Instance.objectPooler.listSpriteGift[(int)gift.typeGift];
        listGift[0].txtQuantity.text = string.Format("X{0}", gift.quantity);
        listGift[0].gameObject.SetActive(true);
        Helper.SaveGift(gift.typeGift, gift.quantity, "treasure");
    }

    public void ShowGift(List<Gift> listDataGift, TypeTreasure typeTreasure)
    {
        titleTreasure.text = Localization.Get(listTitleTreasure[(int)typeTreasure]);
        for (int i = 0; i < numGift; i++)
        {
            listGift[i].imgIcon.sprite = Singleton<GameManager>.Instance.objectPooler.listSpriteGift[(int)listDataGift[i].typeGift];
            listGift[i].txtQuantity.text = string.Format("X{0}", listDataGift[i].quantity);
            listGift[i].gameObject.SetActive(true);
            Helper.SaveGift(listDataGift[i].typeGift, listDataGift[i].quantity, "treasure");
        }
    }

    public void Close()
    {
        Show(false);
        HideAllGift();
        Singleton<GameManager>.Instance.PopStack();
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }

    #endregion
}
