/*
 * Popup that lists one chest's gifts and pays them out. ShowGift records the chest id and gift
 * list, fills one slot per gift with its amount and icon, and shows the claim button only when
 * asked. Claim adds the coin and diamond gifts, marks the chest claimed, refreshes the quest UI
 * and closes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SkyForce;

public class PanelGiftDailyQuest : UIPopup
{
    public List<ElementGiftDailyQuest> listUIGift;
    public Dictionary<TypeGift, Sprite> listIconGift;
    public Button btnClose, btnClaim;

    protected List<Gift> listGift;
    protected int idGift;

    void Start()
    {
        btnClose.onClick.AddListener(Close);
        btnClaim.onClick.AddListener(Claim);
    }

    public override void Show(bool _isShown, bool isShowAnimation = false)
    {
        base.Show(_isShown, isShowAnimation);
        // Hiding clears every slot, so the next ShowGift shows only its own gifts.
        if (!_isShown)
        {
            for (int i = 0; i < listUIGift.Count; i++)
            {
                listUIGift[i].gameObject.SetActive(false);
            }
        }
    }

    public void ShowGift(List<Gift> _listGift, bool isClaim, int _idGift)
    {
        idGift = _idGift;
        listGift = _listGift;
        btnClaim.gameObject.SetActive(isClaim);
        // listUIGift needs at least as many slots as there are gifts, and listIconGift needs an
        // icon for each gift type.
        for (int i = 0; i < _listGift.Count; i++)
        {
            listUIGift[i].Init(_listGift[i], listIconGift[_listGift[i].typeGift]);
        }
        Show(true, false);
    }

    public void Close()
    {
        // Pops the entry that DailyQuestController pushed when it opened the panel.
        GameManager.Instance.PopStack();
        Show(false, false);
    }

    public virtual void Claim()
    {
        for (int i = 0; i < listGift.Count; i++)
        {
            // Only coin and diamond gifts are paid; other types are skipped.
            switch (listGift[i].typeGift)
            {
                case TypeGift.Coin:
                    GameManager.Instance.profileUser.AddCoin(listGift[i].quantity, Analytics.DAILY_QUEST, false);
                    StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Coin, Vector3.zero, UIMainMenuController.Instance.uiTopMainMenu.PosIconCoin(), 0));
                    break;
                case TypeGift.Diamond:
                    GameManager.Instance.profileUser.AddDiamond(listGift[i].quantity, Analytics.DAILY_QUEST, false);
                    StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Diamond, Vector3.zero, UIMainMenuController.Instance.uiTopMainMenu.PosIconDiamond(), 0));
                    break;
                default:
                    break;
            }
        }
        // The saved flag lets DailyQuestController.UpdateGift show this chest as CLAIMED.
        PlayerDataManager.Instance.SetClamedGiftDailyQuest(idGift, true);
        UIMainMenuController.Instance.questController.UpdateUIQuest();

        Close();
    }
}
