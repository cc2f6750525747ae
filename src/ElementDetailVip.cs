/*
 * Renders one VIP tier card from the GiftVip entry for that tier in GameManager's dataVip.
 * SetupVip first fills every benefit row, then the gift area. The tier number is cast straight to
 * TypeVip, so the dictionary must hold a key for every tier shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SkyForce;

public class ElementDetailVip : MonoBehaviour {
    [SerializeField] private Text txtQuantity;
    [SerializeField] private Image bgIcon;
    [SerializeField] private Image iconGift;
    [SerializeField] private Text txtName;
    [SerializeField] private List<ElementBenefitVip> listBenefitVip;

    public void SetupVip (int typeVip, bool isDoneVip) {
        SetupBenefit(typeVip, isDoneVip);
        SetupGift(typeVip);
    }

    /// <summary>
    /// Uses the i-th benefit key for each row, so listBenefits needs at least as many entries as
    /// there are rows. Only the first listConfigs.Count rows get a value formatted into the text.
    /// With two configs and three rows, rows 0 and 1 are formatted and row 2 shows its plain
    /// localized text.
    /// </summary>
    private void SetupBenefit(int typeVip, bool isDoneVip) {
        for (int i = 0; i < listBenefitVip.Count; i++) {
            string benefit = "";

            if (i < Singleton<GameManager>.Instance.dataVip.dictGiftVip[(TypeVip)typeVip].listConfigs.Count) {
                benefit = string.Format(Localization.Get(Singleton<GameManager>.Instance.dataVip.dictGiftVip[(TypeVip)typeVip].listBenefits[i]),
                                        (Singleton<GameManager>.Instance.dataVip.dictGiftVip[(TypeVip)typeVip].listConfigs[i]));
            }
            else {
                benefit = Localization.Get(Singleton<GameManager>.Instance.dataVip.dictGiftVip[(TypeVip)typeVip].listBenefits[i]);
            }

            listBenefitVip[i].Setup(typeVip, benefit, isDoneVip);
        }
    }

    /// <summary>
    /// Tiers 1 and below return early, so their gift icon, name and quantity keep whatever the
    /// prefab already shows.
    /// </summary>
    private void SetupGift(int typeVip) {
        if (typeVip <= 1) {
            return;
        }
        // Picks the card background from the lobby's product background list by gift type. None
        // and any unlisted type leave the current background unchanged.
        switch (Singleton<GameManager>.Instance.dataVip.dictGiftVip[(TypeVip)typeVip].type) {
            case TypeGiftVip.None:
                break;

            case TypeGiftVip.Rare_Chests:
                bgIcon.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listBGProduct[8];
                break;

            case TypeGiftVip.Linnet_Cards:
            case TypeGiftVip.Lark_Cards:
                bgIcon.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listBGProduct[7];
                break;

            case TypeGiftVip.Swallow_Cards:
            case TypeGiftVip.Eagle_cards:
                bgIcon.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listBGProduct[5];
                break;

            case TypeGiftVip.Epic_Chests:
                bgIcon.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listBGProduct[9];
                break;
            default:
                break;
        }

        txtName.text = Localization.Get(Singleton<GameManager>.Instance.dataVip.dictGiftVip[(TypeVip)typeVip].txtName);
        iconGift.sprite = Singleton<GameManager>.Instance.dataVip.dictGiftVip[(TypeVip)typeVip].icon;
        iconGift.SetNativeSize();
        // The quantity is shown with an "x" prefix, so 5 becomes "x5".
        txtQuantity.text = string.Format("x{0}", Singleton<GameManager>.Instance.dataVip.dictGiftVip[(TypeVip)typeVip].quantity);
    }
}
