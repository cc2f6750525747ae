/*
 * Holds the sprites a big sale uses in its panel and the main menu.
 */
using UnityEngine;

public class IconBigSale
{
    public Sprite bg;
    public Sprite icon;
    public Sprite bgIconMainMenu;
    public Sprite iconMainMenu;
}
