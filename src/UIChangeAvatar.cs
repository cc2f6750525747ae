/*
 * Popup listing the choosable avatars, one element per pooled avatar, with the Facebook picture
 * first when the profile has one. Each element is created with its avatar index and HideAll as
 * callback. Close pops the game's UI stack before hiding the popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIChangeAvatar : UIPopup
{
    public Button btnClose;
    public GameObject prefabChangeAvatar;
    public Transform parent;

    List<ElementAvatar> listAvatar;
    int countAvatar = 5;

    protected override void Awake()
    {
        base.Awake();
        Init();
    }

    public void Init()
    {
        // Counts the pooled avatars, plus one more when the Facebook element is added, so it
        // always equals listAvatar's length; for example 6 pooled avatars and a Facebook picture
        // give 7.
        countAvatar = Singleton<GameManager>.Instance.objectPooler.listAvatar.Count;
        btnClose.onClick.AddListener(Close);
        listAvatar = new List<ElementAvatar>();
        Sprite spr = Singleton<GameManager>.Instance.profileUser.GetAvatarFB();
        if(spr != null)
        {
            ElementAvatar elementFB = Instantiate(prefabChangeAvatar, parent).GetComponent<ElementAvatar>();
            // Id -1 marks the Facebook picture, the same id FacebookController selects after
            // login.
            elementFB.Init (-1, HideAll);
            listAvatar.Add(elementFB);
            countAvatar++;
        }
        
        for (int i = 0; i < Singleton<GameManager>.Instance.objectPooler.listAvatar.Count; i++)
        {
            // A fresh local per pass gives each element its own index value.
            int index = i;
            ElementAvatar element = Instantiate(prefabChangeAvatar, parent).GetComponent<ElementAvatar>();
            element.Init(index, HideAll);
            listAvatar.Add(element);
        }
    }

    public void Close()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        Singleton<GameManager>.Instance.PopStack();
        Show(false, false);
    }

    private void HideAll()
    {
        // Clears the selected mark only on the element whose id equals the profile's current
        // avatar id.
        for (int i = 0; i < countAvatar; i++)
        {
            if(listAvatar[i].idAvatar == Singleton<GameManager>.Instance.profileUser.idAvatar)
            {
                listAvatar[i].gSelected.SetActive(false);
            }
        }
    }
}
