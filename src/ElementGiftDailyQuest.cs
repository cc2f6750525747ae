/*
 * Fills one gift slot with an "x"-prefixed amount and an icon at native size, then shows it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ElementGiftDailyQuest : MonoBehaviour
{
    public Image iconGift;
    public Text txtNum;
    public void Init(Gift gift, Sprite sprite)
    {
        txtNum.text = "x" + gift.quantity;
        iconGift.sprite = sprite;
        iconGift.SetNativeSize();
        gameObject.SetActive(true);
    }
}
