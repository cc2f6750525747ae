/*
 * Odin-serialized asset of UI settings: backup prices and limits, pause panel sprites and item
 * caps, ship sprite arrays, friend reward sprites, sale sprites, and pack info keyed by IdPackIap.
 * GetIconShip is its only logic, picking a ship icon from the player's saved skin state.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using DG.Tweening;
using SkyForce;

[CreateAssetMenu(fileName = "DataUI", menuName = "SkyForce/Data UI")]
public class DataUIConfig : SerializedScriptableObject
{
    //Need Backup Panel
    [Header("NeedBackup")]
    public float timeBackup;
    public int[] pricesDiamonBackup;
    public float percentBackupVideo;
    public float percentBackupDiamon;
    public int maxBackup;

    //Call For Backup Panel
    [Header("Call For Backup")]
    public int priceDiamondRest;
    public int energyBackup;
    public int numberMax;

    //Pause Game Panel
    [Header("Pause Game")]
    public Sprite[] spriteMusic;
    public Sprite[] spriteSFx;
    public int bombMax;
    public int shieldMax;
    public Sprite sprLoginFB;
    public Sprite sprLogOutFB;

    [Header("Sprite Ship")]
    public Sprite[] spriteSkinShip;
    public Sprite[] spriteShipEnable;
    public Sprite[] spriteShipDisable;
    public Sprite[] sprRareEnableShip;
    public Sprite sprRareDisableShip;

    [Header("UI Friends")]
    public int diamondClambFriend;
    public Sprite coin, diamond, coinLock, diamondLock, pvpCoin, pvpCoinLock;

    [Header("UI Sale Main")]
    public List<Sprite> listSpriteSale;

    //UI Pack
    [Header("UI Pack")]
    public Dictionary<IdPackIap, InfoPack> dataPack;


    public Sprite GetIconShip(int idShip)
    {
        // A skin value of exactly 1 selects the skin sprite; any other value falls back to the
        // enabled ship sprite. idShip indexes both arrays directly, so each must have an entry for
        // every ship id.
        if (PlayerDataManager.Instance.GetSkinShip(idShip) == 1)
            return spriteSkinShip[idShip];
        return spriteShipEnable[idShip];
    }
}

public class InfoPack
{
    public Sprite bg;
    public Sprite icon;
    public string name;
}
