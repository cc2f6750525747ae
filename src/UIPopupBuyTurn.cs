/*
 * Runs the popup that sells extra event plays for diamonds. The price grows with each purchase,
 * since it scales with the number of turns already bought. Inits sets the price label and the
 * "remaining/max" counter, and disables the button when none remain. BuyAction charges diamonds,
 * saves the remaining-buy and play-pass counts, refreshes the play counter on the event panel and
 * starts the event right away. The prices are read from the event currently shown on
 * CanvasEventGame.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using SkyForce;

public class UIPopupBuyTurn : UIPopup
{
    public static UIPopupBuyTurn Instance;

    [Header("Text số lượng lượt mua trong ngày")]
    public Text availableText;
    public Button exchangeButton;
    public Text exchangeButton_Txt;
    public Image diamodIcon;
    public Button exitButton;
    private Vector3 posText_Buy;
    private Vector3 posText_Time;
    protected override void Awake()
    {
        base.Awake();
        Instance = this;
        // These are fixed local positions for the button label. One is used when the diamond icon
        // shows beside the price, the other when the label holds a countdown.
        posText_Buy = new Vector3(-19.37f, 5.2f);
        posText_Time = new Vector3(2.2f, 5.2f);
    }

    public void Inits(TypeEventGame typeActive)
    {
        
        ActiveButtonBuy(true);
        EventActiving eventActive = EventGameManager.Instance.eventsActive[typeActive];
        // cost = numAddDiamod × (turns bought so far + 1). For example, with numAddDiamod 10 and
        // max 3, having 3 left costs 10, 2 left costs 20 and 1 left costs 30.
        int numGemUse = eventActive.numAddDiamod * (eventActive.numMaxBuyTurnPlay - eventActive.numBuyTurnPlay + 1);

        exchangeButton_Txt.text = Localization.Get("btn_buy") +" "+ numGemUse.ToString();
        availableText.text = eventActive.numBuyTurnPlay + "/" + eventActive.numMaxBuyTurnPlay;
        // The counter text is rebuilt and then parsed back. A remaining count of 0 gives "0/max"
        // and disables the button.
        string[] da = availableText.text.Split('/');
        if (int.Parse(da[0]) == 0)
        {
            ActiveButtonBuy(false, EventGameManager.Instance.eventsActive[typeActive].timeLeftResetBuyItem_Text);
        }

        exchangeButton.onClick.RemoveAllListeners();
        exchangeButton.onClick.AddListener(() => {
            BuyAction();
        });

        exitButton.onClick.RemoveAllListeners();
        exitButton.onClick.AddListener(() => {
            UIMainMenuController.Instance.ClosePopupUIBuyTurnEvent();
        });
    }

    public void ActiveButtonBuy(bool isActive, string time = "")
    {
        exchangeButton.interactable = isActive;
        // The diamond icon, the button's alpha and the label position all switch together, so a
        // disabled button shows only the cooldown text.
        diamodIcon.gameObject.SetActive(isActive);
        exchangeButton.GetComponent<Image>().color = isActive ? new Color(255f, 255f, 255f, 255f) : new Color(255f, 255f, 255f, 0.5f);
        exchangeButton_Txt.transform.localPosition = isActive ? posText_Buy : posText_Time;
        string timeCoolDown = string.Empty;

        if (!isActive)
        {
            // Every 0.01 seconds, while the popup is shown, this displays the time until the
            // play-buy count resets. It stops once the button is interactable again or the popup
            // is hidden.
            StartCoroutine(Helper.StartThread(() => {
                if (isShow)
                {
                    TimeManager.ShowTimeOnlyDay(ref timeCoolDown, (long)EventGameManager.Instance.eventsActive[CanvasEventGame.Instance.typeEventShowing].timeLeftResetBuyTurn);
                    exchangeButton_Txt.text = timeCoolDown;
                }
            }, () => {return (exchangeButton.interactable || !isShow) ; }, null, 0.01f));
        }
        else
        {
            // This recomputes the price for the event currently shown, so calling
            // ActiveButtonBuy(true) after a purchase shows the next, higher price.
            EventActiving eventActive = EventGameManager.Instance.eventsActive[CanvasEventGame.Instance.typeEventShowing];
            int numGemUse = eventActive.numAddDiamod * (eventActive.numMaxBuyTurnPlay - eventActive.numBuyTurnPlay + 1);

            exchangeButton_Txt.text = Localization.Get("btn_buy") + " " + numGemUse.ToString();
        }
    }

    public void BuyAction()
    {
        EventActiving eventActive = EventGameManager.Instance.eventsActive[CanvasEventGame.Instance.typeEventShowing];
        // The price is taken before the remaining count is lowered, so this charge matches the
        // price that was displayed.
        int numGemUse = eventActive.numAddDiamod * (-eventActive.numBuyTurnPlay + eventActive.numMaxBuyTurnPlay + 1);

        if (GameManager.Instance.profileUser.GetDiamond() >= numGemUse)
        {
            // The button is disabled and the popup closed before any counts change, so a second
            // click cannot buy twice.
            exchangeButton.interactable = false;
            UIMainMenuController.Instance.ClosePopupUIBuyTurnEvent();
            
            // Each purchase spends one remaining buy and adds one play pass, and both are written
            // to ObscuredPrefs right away.
            EventGameManager.Instance.eventsActive[CanvasEventGame.Instance.typeEventShowing].numBuyTurnPlay--;
            ObscuredPrefs.SetInt(CanvasEventGame.Instance.typeEventShowing.ToString() + "_TurnBoughtTurnPlay", EventGameManager.Instance.eventsActive[CanvasEventGame.Instance.typeEventShowing].numBuyTurnPlay);
            Debug.Log("Save _TurnBoughtTurnPlay " + ObscuredPrefs.GetInt(CanvasEventGame.Instance.typeEventShowing.ToString() + "_TurnBoughtTurnPlay"));
            EventGameManager.Instance.eventsActive[CanvasEventGame.Instance.typeEventShowing].numPlayPass++;
            ObscuredPrefs.SetInt( eventActive.typeEvent + "_PlayPass", EventGameManager.Instance.eventsActive[CanvasEventGame.Instance.typeEventShowing].numPlayPass);

            ObscuredPrefs.SetInt(eventActive.typeEvent.ToString() + "_TurnBoughtTurnPlay", eventActive.numBuyTurnPlay);
            GameManager.Instance.profileUser.AddDiamond(-numGemUse, Analytics.BUY_TURN_HALLOWEEN, false);
            // Once the last buy is spent, the button switches to its cooldown state and the
            // manager checks when the count resets.
            if (eventActive.numBuyTurnPlay <= 0)
            {
                ActiveButtonBuy(false, EventGameManager.Instance.eventsActive[eventActive.typeEvent].timeLeftResetBuyItem_Text);
                EventGameManager.Instance.CheckResetTurnBuyTurnPlay(eventActive,true);
            }
            
            // The label is filled as "<localized play> passes/max" from the updated counts before
            // the event starts.
            CanvasEventGame.Instance.numTurnPlayText.text = Localization.Get("lb_PLAY") + " " + EventGameManager.Instance.eventsActive[CanvasEventGame.Instance.typeEventShowing].numPlayPass + "/" + EventGameManager.Instance.eventsActive[CanvasEventGame.Instance.typeEventShowing].numMaxPlay;
            EventGameManager.Instance.PlayEvent(eventActive);
        }
        else
        {
            Debug.Log("Không đủ kim cương");
            UIMainMenuController.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Diamond);
        }
    }
}
