/*
 * Wires every button in listButton, once at Start, to open the shop pack panel through the main
 * menu controller singleton.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AdsChest : MonoBehaviour
{
    public List<Button> listButton;

    void Init()
    {
        for(int i=0; i< listButton.Count; i++)
        {
            listButton[i].onClick.AddListener(ClickButton);
        }
    }

    void ClickButton()
    {
        Singleton<UIMainMenuController>.Instance.OpenPanelShopPack();
    }

    void Start()
    {
        Init();
    }
}
