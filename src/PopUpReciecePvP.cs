/*
 * A popup announcing a PVP reward item. There is one Init overload for each item kind: aircraft,
 * AE, SE and satellite. Each sets the icon from that kind's sprite dictionary, the localized item
 * name from GameManager's data tables, and a localized description key. Closing pops the
 * GameManager stack before hiding.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using SkyForce;

public class PopUpReciecePvP : UICanvas
{
    public string titRecieceShip;
    public string titRecieceEqiupment;
    [SerializeField]
    [Sirenix.Serialization.OdinSerializeAttribute]
    public Dictionary<TypeAircraft, Sprite> listSprAirCraft;
    public Dictionary<TypeAE, Sprite> listSprAE;
    public Dictionary<TypeSE, Sprite> listSprSE;
    public Dictionary<TypeSatellite, Sprite> listSprSatellite;

    [SerializeField]
    Image imgAirCraft;

    [SerializeField]
    Text txtName;
    [SerializeField]
    Text txtDes;

    public void ClosePopup()
    {
        Singleton<GameManager>.Instance.PopStack();
        Show(false);
    }

    public void Init(TypeAircraft type)
    {
        // The dictionary indexer throws KeyNotFoundException if no sprite is registered for the
        // type. SetNativeSize then resizes the image to the sprite's own pixel size.
        imgAirCraft.sprite = listSprAirCraft[type];
        imgAirCraft.SetNativeSize();

        // The aircraft table is indexed by the type's byte value and the other tables by its int
        // value; the stored name is a localization key.
        txtName.text = Localization.Get(Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[(byte)type].name);

        txtDes.text = Localization.Get(titRecieceShip);
    }

    public void Init(TypeAE type)
    {
        imgAirCraft.sprite = listSprAE[type];
        imgAirCraft.SetNativeSize();

        txtName.text = Localization.Get(Singleton<GameManager>.Instance.listAEData.aeData[(int)type].name);

        txtDes.text = Localization.Get( titRecieceEqiupment);
    }

    public void Init(TypeSE type)
    {
        imgAirCraft.sprite = listSprSE[type];
        imgAirCraft.SetNativeSize();

        txtName.text = Localization.Get(Singleton<GameManager>.Instance.listSEData.listSEData[(int)type].name);

        txtDes.text = Localization.Get( titRecieceEqiupment);
    }

    public void Init(TypeSatellite type)
    {
        imgAirCraft.sprite = listSprSatellite[type];
        imgAirCraft.SetNativeSize();

        txtName.text = Localization.Get(Singleton<GameManager>.Instance.satelliteData.listDataSatellite[(int)type].name);

        txtDes.text = Localization.Get( titRecieceEqiupment);
    }
    public void Close()
    {
        ClosePopup();
    }
}
