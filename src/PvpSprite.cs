/*
 * Shared holder of PVP art and colours, reached through its Singleton base. Other PVP views read
 * rank icons by rank value and reward-row backgrounds from it.
 */
using UnityEngine;

[Singleton("Pvp/PvpSprite", true)]
public class PvpSprite : Singleton<PvpSprite>
{
    public Sprite rewardItem_bgNormal;
    public Sprite rewardItem_bgCurrentRank;
    public Sprite coin, diamond, gas, gear, medal, nut;
    public Sprite coin_grey, diamond_grey, gas_grey, gear_grey, medal_grey, nut_grey;
    public Sprite[] rankSprites;
    public Sprite[] warZoneBgs;
    public Texture2D unknownFlag;
    public Sprite meBg, oppBg;
    public Sprite coinSprite, diamondSprite;
    public Color red, green;
}
