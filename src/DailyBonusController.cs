/*
 * Builds the daily-bonus grid once and, on a new day, grants the next reward. Init picks one of
 * two reward lists and creates one element per entry. On a new day it advances and saves the
 * claimed-day count, then RecieveGift highlights today's element and hands out the reward. Show
 * later refreshes the same elements against the stored count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using SkyForce;

public class DailyBonusController : UICanvas
{
    [SerializeField]
    GameObject prefabDailyBonus;
    [SerializeField]
    Transform transListDailyBonus;
    [SerializeField]
    Button btnClose;

    List<ElementDailyBonusData> listDataDailyBonus;
    int count;
    /// <summary>
    /// Number of days already claimed; day numbers start at 1, so index today is the next day to
    /// claim.
    /// </summary>
    int today;
    ElementDailyBonus elementDailyBonusToday;
    bool isFirst = false;
    List<ElementDailyBonus> listDailyBonus;
    #region IMPLEMENT
    public void Init(bool isNewDay)
    {
        if (isFirst)
        {
            return;
        }
        isFirst = true;
        listDailyBonus = new List<ElementDailyBonus>();
        today = Singleton<PlayerDataManager>.Instance.GetDailyBonusCount();
       // After thirty claimed days, a new day restarts the count at zero and sets Check30Day,
       // which then selects the second list.
       if (today == 30 && isNewDay)
       {
           today = 0;
           PlayerPrefs.SetInt("Check30Day", 1);
       }
        // The first list is used only before the cycle has wrapped and while the Butterfly SE
        // level is 0. The SE4 reward sets that level to 1.
        if (PlayerPrefs.GetInt("Check30Day", 0)==0 && Singleton<PlayerDataManager>.Instance.GetCurrentLevelSE((int)TypeSE.Butterfly) == 0)
        {
            listDataDailyBonus = Singleton<UIMainMenuController>.Instance.dataLobby.dataDailyBonusData.listData;
        }
        else
        {
            listDataDailyBonus = Singleton<UIMainMenuController>.Instance.dataLobby.dataDailyBonusData2.listData;

        }
        count = listDataDailyBonus.Count;
        for (int i = 0; i < count; i++)
        {
            int day = i + 1;
            ElementDailyBonus _element = Instantiate(prefabDailyBonus, transListDailyBonus).GetComponent<ElementDailyBonus>();
            _element.Init(listDataDailyBonus[i], day, today);
            listDailyBonus.Add(_element);
            // Example: a saved count of 4 marks days 1 to 4 claimed and makes index 4 (day 5)
            // today's element. The count saved is then 5, and RecieveGift reads
            // listDataDailyBonus[4].
            if(isNewDay && i == today)
            {
                elementDailyBonusToday = _element;
            }

        }
        if (isNewDay)
        {
            today = today+1;
            Singleton<PlayerDataManager>.Instance.SaveDailyBonusCount(today);
            Analytics.LogDailyGift(today);
            StartCoroutine(RecieveGift());

        }
        else
        {
            // On a new day, closing is wired only in RecieveGift, after the reward is granted.
            btnClose.onClick.AddListener(Close);
        }
    }
   
    /// <summary>
    /// Requires Init to have run, because it reuses the stored list and elements.
    /// </summary>
    public override void Show(bool _isShown, bool isShowAnimation = false)
    {
        base.Show(_isShown, isShowAnimation);
        if (isShow)
        {
            count = listDataDailyBonus.Count;
            for (int i = 0; i < count; i++)
            {
                int day = i + 1;
                listDailyBonus[i].Init(listDataDailyBonus[i], day, today);
            }
        }
    }
    #endregion

    #region LOGIC
    /// <summary>
    /// AE4 grants a LaserRod and ignores quantity; SE4 and SL4 also set the Butterfly or Beetle
    /// level to 1.
    /// </summary>
    IEnumerator RecieveGift()
    {

        elementDailyBonusToday.border.SetActive(true);
        yield return new WaitForSeconds(1.8f);
        elementDailyBonusToday.gSelected.SetActive(true);
        elementDailyBonusToday.border.SetActive(false);
        btnClose.onClick.AddListener(Close);
        ElementDailyBonusData data = listDataDailyBonus[today-1];
        elementDailyBonusToday.CheckShowAniMoveItem(data);
        switch (data.type)
        {
            case TypeDailyBonus.AE4:
            
                Singleton<GameManager>.Instance.profileUser.AddAE(TypeAE.LaserRod);
                break;
            case TypeDailyBonus.BOMB:
                Singleton<GameManager>.Instance.profileUser.AddBomb(data.quantity);
                break;
            case TypeDailyBonus.COIN:
                Singleton<GameManager>.Instance.profileUser.AddCoin(data.quantity, Analytics.DAILY_GIFT);
                break;
            case TypeDailyBonus.DIAMON:
                Singleton<GameManager>.Instance.profileUser.AddDiamond(data.quantity, Analytics.DAILY_GIFT);
                break;
            case TypeDailyBonus.GAS:
                Singleton<GameManager>.Instance.profileUser.AddGas(data.quantity);
                break;
            case TypeDailyBonus.MATERIAL_GEAR:
                Singleton<GameManager>.Instance.profileUser.AddMaterialGear(data.quantity);
                break;
            case TypeDailyBonus.NUT:
                Singleton<GameManager>.Instance.profileUser.AddNut(data.quantity);
                break;
            case TypeDailyBonus.SE4:
                Singleton<PlayerDataManager>.Instance.SetCurrentLevelSE((int)TypeSE.Butterfly, 1);
                Singleton<GameManager>.Instance.profileUser.AddSE(TypeSE.Butterfly);
                break;
            case TypeDailyBonus.SHEILD:
                Singleton<GameManager>.Instance.profileUser.AddShield(data.quantity);
                break;
            case TypeDailyBonus.SL4:
                Singleton<PlayerDataManager>.Instance.SaveCurrentLevelSatellite((int)TypeSatellite.Beetle, 1);
                Singleton<GameManager>.Instance.profileUser.AddSatellite(TypeSatellite.Beetle);
                break;
        }
    }
    #endregion

    void Close()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
        Singleton<UIMainMenuController>.Instance.ClosePanelDailyBonus();
    }
}
