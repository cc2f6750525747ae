/*
 * Displays one day of the daily-bonus grid and plays the collect animation for coin and diamond
 * rewards. Init fills the icon, quantity and localized day label, and marks the day claimed when
 * it is at or before the claimed count. CheckShowAniMoveItem starts flying icons for those two
 * currencies only.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SkyForce;

public class ElementDailyBonus : MonoBehaviour
{
   public GameObject border;
    public Image imgIconGift;
    public GameObject gSelected;
    public Text txtQuantity;
    public Text txtDay;
    #region IMPLEMENT
    public void Init(ElementDailyBonusData data,int day, int toDay)
    {
        // The sprite is indexed by the reward type's enum value, so listSpriteDailyBonus must
        // follow the TypeDailyBonus order.
        imgIconGift.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.listSpriteDailyBonus[(int)data.type];
        txtQuantity.text = string.Format("X{0}", data.quantity);
        txtDay.text = string.Format(Localization.Get("lb_day"), day);
        // Example: with toDay 5, days 1 to 5 show the selected marker and day 6 onward do not.
        if (toDay < day)
        {
            gSelected.SetActive(false);
        }
        else
        {
            gSelected.SetActive(true);
        }

    }
    #endregion
    public void CheckShowAniMoveItem(ElementDailyBonusData data)
    {
        switch (data.type)
        {
            case TypeDailyBonus.COIN:
                MoveCollectCoin();
                break;
            case TypeDailyBonus.DIAMON:
                MoveCollectDiamond();
                break;
        }
    }
    void MoveCollectCoin()
    {
        StartCoroutine(InstanceItemMove(TypeMoveItem.Coin, Singleton<UIMainMenuController>.Instance.uiTopMainMenu.PosIconCoin()));
    }
    /// <summary>
    /// Waits 0.3 s, then spawns numberItemMove icons 0.1 s apart, each going from the gift icon
    /// through a randomly shifted point above it to target.
    /// </summary>
    IEnumerator InstanceItemMove(TypeMoveItem _type, Vector3 target)
    {
        IMove moveItem;
        Vector3 pos = Vector3.zero;
        yield return new WaitForSeconds(0.3f);
        for (int i = 0; i < Singleton<GameManager>.Instance.dataPlayer.numberItemMove; i++)
        {
            moveItem = new MoveLine();
            pos.x = UnityEngine.Random.Range(imgIconGift.transform.position.x - Singleton<GameManager>.Instance.dataPlayer.offsetXInstanceItemMove, imgIconGift.transform.position.x + Singleton<GameManager>.Instance.dataPlayer.offsetXInstanceItemMove);
            pos.y = imgIconGift.transform.position.y + Singleton<GameManager>.Instance.dataPlayer.offsetYInstanceItemMove;
            moveItem.Move(_type, imgIconGift.transform.position, pos, target);
            yield return new WaitForSeconds(0.1f);
        }

    }

    void MoveCollectDiamond()
    {
        StartCoroutine(InstanceItemMove(TypeMoveItem.Diamond, Singleton<UIMainMenuController>.Instance.uiTopMainMenu.PosIconDiamond()));
    }
}
