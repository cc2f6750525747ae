/*
 * Drives the bottom tab bar through a HorizontalScrollSnap. Init sets up each
 * TabViewButtonElement, subscribes ChangeTab to page changes and scrolls to defaultCusor. Button
 * clicks also go through OnChooseElementFromSelection, so the scroll snap's page-change event is
 * the one path into ChangeTab. ChangeTab animates every element and then records the index and
 * runs per-tab actions, but only when the index differs from currentIndexChooser.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class TabViewController : MonoBehaviour
{
    [SerializeField]
    private TabViewButtonElement btnElement;

    public List<TabViewButtonElement> listElement;

    [SerializeField]
    private RectTransform tabParent;

    public int currentIndexChooser = 0;

    [SerializeField]
    private Transform transCusor;

    [SerializeField]
    private Image imgAimCusor;

    [SerializeField]
    private Text txtAimCusor;

    #region ScrollRectData
    [SerializeField]
    private UnityEngine.UI.Extensions.HorizontalScrollSnap scrollViewController;

    #endregion

    [SerializeField]
    private DOTweenAnimation cusorScale;

    #region Data
    /// <summary>
    /// Label keys by tab index. InitConstant reads the entry at each element's index, so the order
    /// must match listSpriteMenu and listElement.
    /// </summary>
    public string[] NameOfLabs = new string[] { "btn_ranking", "btn_event", "btn_aircraft", "btn_quest", "btn_shop" };
    [SerializeField]
    private Sprite[] listSpriteMenu;
    [SerializeField]
    private Sprite[] listSpriteMenuSelected;
    #endregion

    #region Data
    [SerializeField]
    public void ActiveEvent(bool isActive)
    {
        // Index 1 is the event tab; its notice shows only while the "EventBottom" pref equals 1.
        listElement[1].SetEvent(isActive);
        if (PlayerPrefs.GetInt("EventBottom", 0) == 1)
        {
            listElement[1].ActiveNoti(true);
        }
        else
        {
            listElement[1].ActiveNoti(false);
        }
    }

    public int defaultCusor = 2;
    #endregion

    #region Constant

    public void Init()
    {
        currentIndexChooser = 0;

        // Loops over listSpriteMenu, so listElement needs at least as many entries.
        for (int i = 0; i < listSpriteMenu.Length; i++)
        {
            listElement[i].InitConstant(i, listSpriteMenu[i], this);
        }


        scrollViewController.OnSelectionPageChangedEvent.AddListener(ChangeTab);

        
        OnChooseElementFromSelection(defaultCusor);

    }

    public void OnChooseElementFromSelection(int index)
    {
        scrollViewController.GoToScreen(index);
    }

    void ChangeTab(int index)
    {
        Singleton<SoundManager>.Instance.SoundChangeTap();

        for (int i = 0; i < listElement.Count; i++)
        {
            bool isAimCusor = index == i;

            if (isAimCusor)
            {
                listElement[i].OnBeChoose();
            }
            else
            {
                listElement[i].OnBeUnChoose();
            }
        }

        // Animations replay even when the current page is reported again; only the actions below
        // are skipped. Because Init resets the index to 0, the first arrival at default tab 2
        // counts as a change.
        if (currentIndexChooser == index) return;

        currentIndexChooser = index;

        // Only tab 3 triggers an action: opening the daily quest panel.
        switch (index)
        {
            case 0:
                break;

            case 1:
                break;

            case 2:
                break;

            case 3:
                Singleton<UIMainMenuController>.Instance.questController.OpenPanelDailyQuest();
                break;

            case 4:
                break;
        }
    }
    #endregion


}
