/*
 * Fills a ship profile card. It picks the rarity frame and the ship icon, skin or standard, from
 * GameManager UI sprite arrays by index, then shows the level and sizes both images to their
 * sprites. It lights a colored particle glow for rarity 2 and up.
 */
using UnityEngine;
using UnityEngine.UI;
using SkyForce;

public class ElementShipProfile : MonoBehaviour {

    [SerializeField]
    Image imgRare;

    [SerializeField]
    Image imgIcon;

    [SerializeField]
    Text txtLvl;

    [SerializeField]
    ParticleSystem light;

    Color color = new Color(0, 0, 0, 0);

    public void SetLayout(int rare, int typeShip, int lvl, int skin) {
        imgRare.sprite = Singleton<GameManager>.Instance.dataUI.sprRareEnableShip[rare];
        // Only a skin value of 1 selects the skin sprite; any other value shows the standard ship
        // sprite.
        if (skin == 1)
            imgIcon.sprite = Singleton<GameManager>.Instance.dataUI.spriteSkinShip[typeShip];
        else
            imgIcon.sprite = Singleton<GameManager>.Instance.dataUI.spriteShipEnable[typeShip];
        txtLvl.text = lvl.ToString();
        imgIcon.SetNativeSize();
        imgRare.SetNativeSize();
        // With no light assigned, the method ends once the images and text are set.
        if (light == null) return;
            // Only Purple and Yellow set a color; other rarities of 2 or more show the glow with
            // its existing start color.
            if (rare >= 2) {
                light.gameObject.SetActive(true);
                switch ((TypeRare)rare) {
                    case TypeRare.Purple:
                        if (ColorUtility.TryParseHtmlString("#CF3CFFFF", out color)) {
                            // main returns a struct whose setters write through to the particle
                            // system, so assigning on the copy takes effect.
                            var mainModule = light.main;
                            mainModule.startColor = color;
                        }
                        break;
                    case TypeRare.Yellow:
                        if (ColorUtility.TryParseHtmlString("#FFBF4AFF", out color)) {
                            var mainModule = light.main;
                            mainModule.startColor = color;
                        }
                        break;
                }
            } else {
                light.gameObject.SetActive(false);
            }
    }

    public void SetActiveLight(bool isActive) {
        // Requires light to be assigned; unlike SetLayout, it does not check.
        light.gameObject.SetActive(isActive);
    }
}
