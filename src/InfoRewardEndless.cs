/*
 * Represents one reward slot. SetInfo stores a gift type and amount, shows the amount, and picks
 * the icon from the pooler's gift sprite list. ClaimReward saves the stored gift under the source
 * tag endless_reward. ShowAinMoveItem starts a fly-to animation from the icon toward the matching
 * spot in the top menu.
 */
using SkyForce;
using UnityEngine;
using UnityEngine.UI;
public class InfoRewardEndless : MonoBehaviour
{
    [SerializeField] private Image imgIcon;
    [SerializeField] private Text txtCount;
    private int count;
    private TypeGift type;

    public void SetInfo(int _count, TypeGift _type)
    {
        type = _type;
        count = _count;
        txtCount.text = _count.ToString();
        // The gift type's integer value indexes listSpriteGift, so that list's order must follow
        // the enum.
        imgIcon.sprite = Singleton<GameManager>.Instance.objectPooler.listSpriteGift[(int)type];
    }

    public void ClaimReward()
    {
        // Uses the values from the last SetInfo call. Before any call, count is 0.
        Helper.SaveGift(type, count, "endless_reward");
    }

    public void ShowAinMoveItem()
    {
        // Coin and diamond fly to their own counters. Gear, nut, gas and PvP coin fly to the
        // avatar. Shield, bomb, epic, rare and any other type get no animation.
        switch (type)
        {
            case TypeGift.Coin:
                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Coin, imgIcon.transform.position, Singleton<UIMainMenuController>.Instance.uiTopMainMenu.PosIconCoin(), 0));
                break;
            case TypeGift.Diamond:
                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Diamond, imgIcon.transform.position, Singleton<UIMainMenuController>.Instance.uiTopMainMenu.PosIconDiamond(), 0));
                break;
            case TypeGift.MaterialGear:
                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Gear, imgIcon.transform.position, Singleton<UIMainMenuController>.Instance.topUIMenuPanel.GetPosAvatar(), 0));
                break;
            case TypeGift.Shield:

                break;
            case TypeGift.Bomb:

                break;
            case TypeGift.Nut:
                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Nut, imgIcon.transform.position, Singleton<UIMainMenuController>.Instance.topUIMenuPanel.GetPosAvatar(), 0));
                break;
            case TypeGift.Gas:
                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Gas, imgIcon.transform.position, Singleton<UIMainMenuController>.Instance.topUIMenuPanel.GetPosAvatar(), 0));
                break;
            case TypeGift.Epic:
                break;
            case TypeGift.Rare:
                break;
            case TypeGift.PvPCoin:
                StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.PvPCoin, imgIcon.transform.position, Singleton<UIMainMenuController>.Instance.topUIMenuPanel.GetPosAvatar(), 0));
                break;
            default:
                break;
        }
    }
}
