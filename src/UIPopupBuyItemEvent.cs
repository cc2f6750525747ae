/*
 * Runs the popup where diamonds are traded for an event item, limited by a daily count. Inits
 * fills in the trade's icons and amounts, wires the button to a callback from the caller and
 * disables the button if no buys are left. BuyAction spends diamonds, lowers and saves the
 * remaining buys and stamps the buy time. When the last buy is used, it asks the manager to check
 * the reset and switches the button to a live cooldown label.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using SkyForce;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIPopupBuyItemEvent : UIPopup
{
    /// <summary>
    /// Set in Awake, so it stays null until the popup object has woken up.
    /// </summary>
    public static UIPopupBuyItemEvent Instance;

    [Header("Icon Item đem đi đổi")]
    public Image iconItemChange;
    [Header("Số lượng Item đem đi đổi")]
    public Text valueItemChangeTxt;
    [Header("Icon Item nhận được sau khi đổi")]
    public Image iconItemResult;
    [Header("Số lượng Item nhận được sau khi đổi")]
    public Text valueItemResultTxt;

    [Header("Text số lượng lượt mua trong ngày")]
    public Text availableText;
    public Button exchangeButton;
    public Text exchangeButton_Txt;
    public Button exitButton;

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    public void Inits(TypeEventGame typeActive,Sprite iconItemChange, string valueItemChangeTxt, Sprite iconItemResult, string valueItemResultTxt, string availableText, UnityAction actionExchange,bool is1v1Item = false)
    {
        this.iconItemChange.sprite = iconItemChange;
        this.valueItemChangeTxt.text = valueItemChangeTxt;
        this.iconItemResult.sprite = iconItemResult;
        this.valueItemResultTxt.text = valueItemResultTxt;

        ActiveButtonBuy(true);
        this.availableText.text = availableText;
        // availableText must look like "remaining/total"; int.Parse throws if the part before '/'
        // is not an integer. For example, "0/5" disables the button and starts the cooldown
        // display.
        string[] da = availableText.Split('/');
        if (int.Parse(da[0]) == 0)
        {
            ActiveButtonBuy(false, EventGameManager.Instance.eventsActive[typeActive].timeLeftResetBuyItem_Text);
        }

        // Listeners are reset on every Inits call, so reopening the popup does not stack
        // callbacks.
        exchangeButton.onClick.RemoveAllListeners();
        exchangeButton.onClick.AddListener(() => {
            actionExchange.Invoke();
        });

        exitButton.onClick.RemoveAllListeners();
        exitButton.onClick.AddListener(() => {
            UIMainMenuController.Instance.ClosePopupUIBuyItemEvent();
        });
    }

    public void ActiveButtonBuy(bool isActive,string time = "")
    {
        exchangeButton.interactable = isActive;
        string timeCoolDown = string.Empty;

        if (isActive)
        {
            exchangeButton_Txt.text = Localization.Get("lb_Exchange");
        }
        else
        {
            // Every 0.01 seconds, while the popup is shown, the label is replaced with the time
            // left until the buy count resets for the event now shown. The ticker's condition is
            // met once the button becomes interactable again or the popup is hidden.
            StartCoroutine(Helper.StartThread(() => {
                if (isShow)
                {
                    TimeManager.ShowTimeOnlyDay(ref timeCoolDown, (long)EventGameManager.Instance.eventsActive[CanvasEventGame.Instance.typeEventShowing].timeLeftResetBuyItem);
                    exchangeButton_Txt.text = timeCoolDown;
                }
            },() => {return exchangeButton.interactable || !isShow; }, null, 0.01f));
        }
    }

    public void BuyAction(EventActiving eventAct, EventGameData dataConfig)
    {
        

        // If no buys are left, the button switches to its cooldown state and no diamonds are
        // charged.
        if (eventAct.numChangedDiamod <= 0)
        {
            Debug.Log("Hết lượt mua");
            ActiveButtonBuy(false,EventGameManager.Instance.eventsActive[eventAct.typeEvent].timeLeftResetBuyItem_Text);
            return;
        }

        // Only the first exchange rate is used, for both the diamond cost and the granted item.
        if (GameManager.Instance.profileUser.GetDiamond() >= dataConfig.exchangeRate[0].rateObjsChange)
        {
            eventAct.numChangedDiamod--;
            print("_TurnBoughtItem" + eventAct.numChangedDiamod);
            ObscuredPrefs.SetInt(eventAct.typeEvent.ToString() + "_TurnBoughtItem", eventAct.numChangedDiamod);
            // DateTime.Now.ToString() uses the current culture's format, so this saved string must
            // be read back under the same culture.
            ObscuredPrefs.SetString(eventAct.typeEvent.ToString() + "_Timebought", DateTime.Now.ToString());
            availableText.text = EventGameManager.Instance.eventsActive[eventAct.typeEvent].numChangedDiamod + "/" + eventAct.numTurnChangeDiamod;
            GameManager.Instance.profileUser.AddDiamond(-dataConfig.exchangeRate[0].rateObjsChange, Analytics.BUY_PUMKIN_HALLOWEEN, false);

            // Pumpkins are only granted when both the result type and the shown event cast to 0.
            // The current pumpkin count is stored as the starting point before the new pumpkins
            // are added.
            if ((int)dataConfig.exchangeRate[0].objsResult == 0 && CanvasEventGame.Instance.typeEventShowing == 0)
            {
                CanvasEventGame.Instance.numRemberStart = GameManager.Instance.profileUser.GetNumberPumpkin() ;
                PlayerDataManager.Instance.AddPunkin(dataConfig.exchangeRate[0].rateobjsResult);
                EventGameManager.Instance.MoveItemClaim("Punkin", Vector3.zero, Vector3.zero, 0);
            }

            if (eventAct.numChangedDiamod <= 0)
            {
                // The reset check only runs while the button is still interactable, so it happens
                // once, before ActiveButtonBuy disables the button.
                if (exchangeButton.interactable)
                {
                    EventGameManager.Instance.CheckResetTurnBuyItem(eventAct, true);
                }
                ActiveButtonBuy(false, EventGameManager.Instance.eventsActive[eventAct.typeEvent].timeLeftResetBuyItem_Text);
            }
        }
        else
        {
            Debug.Log("Không đủ kim cương");
            UIMainMenuController.Instance.ShowNotEnoughResourcesPanel(true,TypeNotEnough.Diamond);
        }
    }
}
