/*
 * Fills an evolve-pack card for one aircraft type and rarity, then activates it. The card shows a
 * background, a large icon and a localized name ending in rare+1. Two evolution slots are framed
 * with the next rarity's sprite and one current slot with rare's sprite, and all three use the
 * same ship icon from the shared UI data. ActiveLightShip tints a particle system's start color
 * for two rarities; any other rarity leaves the color unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using SkyForce;

public class ElementPackEvol : MonoBehaviour
{
    public Sprite[] listBGShip;
    public Sprite[] listIconShip;
    public Image imgBG, imgBigIcon, imgBGEvol1, imgBGEvol2, imgBGCurrent, imgIconEvol1,
        imgIconEvol2, imgIconCurrent;
    public Text txtName;
    public ParticleSystem fxEvol1, fxEvol2;
    /// <summary>
    /// Reused as the out target for each color parse.
    /// </summary>
    Color color = Vector4.zero;

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show(TypeAircraft type, int rare)
    {
        // Both effects take the next rarity's tint, matching the evolution slots below.
        ActiveLightShip(rare + 1, fxEvol1);
        ActiveLightShip(rare + 1, fxEvol2);

        imgBG.sprite = listBGShip[rare];
        switch (type)
        {
            // Lark types get their own label; every other type falls to the Linnet label.
            case TypeAircraft.LarkAircraft:
                txtName.text = Localization.Get("lb_Pack_Evolve_Lark") + " " + (rare + 1);
                break;
            default:
                txtName.text = Localization.Get("lb_Pack_Evolve_Linnet") + " " + (rare + 1);
                break;
        }
        imgBigIcon.sprite = listIconShip[(int)type];
        imgBigIcon.SetNativeSize();

        // rare + 1 must be a valid index into sprRareEnableShip.
        imgBGEvol1.sprite = Singleton<GameManager>.Instance.dataUI.sprRareEnableShip[rare + 1];
        imgIconEvol1.sprite = Singleton<GameManager>.Instance.dataUI.GetIconShip((byte)type);
        imgIconEvol1.SetNativeSize();
        imgBGEvol2.sprite = Singleton<GameManager>.Instance.dataUI.sprRareEnableShip[rare + 1];
        imgIconEvol2.sprite = Singleton<GameManager>.Instance.dataUI.GetIconShip((byte)type);
        imgIconEvol2.SetNativeSize();
        imgBGCurrent.sprite = Singleton<GameManager>.Instance.dataUI.sprRareEnableShip[rare];
        imgIconCurrent.sprite = Singleton<GameManager>.Instance.dataUI.GetIconShip((byte)type);
        imgIconCurrent.SetNativeSize();

        gameObject.SetActive(true);
    }

    public void ActiveLightShip(int rare, ParticleSystem fxEvol)
    {
        switch ((TypeRare)rare)
        {
            case TypeRare.Purple:
                if (ColorUtility.TryParseHtmlString("#CF3CFFFF", out color))
                {
                    var main = fxEvol.main;
                    main.startColor = color;
                }
                break;
            case TypeRare.Yellow:
                if (ColorUtility.TryParseHtmlString("#FFBF4AFF", out color))
                {
                    var main = fxEvol.main;
                    main.startColor = color;
                }
                break;
        }
    }

}
