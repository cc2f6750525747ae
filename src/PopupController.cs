/*
 * Holds inspector-set currency icons and references to shop, package and star-box popups.
 */
using UnityEngine;

public class PopupController : MonoBehaviour
{
    public Sprite iconCoin;
    public Sprite iconDiamon;
    public Sprite iconPvPCoin;
    public Sprite iconWarCoin;
    public PopUpShop popUpShop;
    public PopUpShopPackage popUpShopPackage;
    public PopupStarsBox popupStarsBox;
}
