/*
 * Fills an event panel from an active-event record and its config: the banner, the reward icon,
 * the play and buy buttons, a per-second countdown and a list of exchange rows. InitEventUI stops
 * any earlier countdown coroutine before it starts a new one, so at most one timer started by this
 * method writes timeText. Exchange rows are pooled as children of contentExchange: all are hidden,
 * then reactivated by index, and new ones are instantiated only beyond the existing child count.
 * KillShopExchange destroys them all. The pumpkin counter is animated by one reusable tween
 * whenever an item-move animation finishes, using the EventManager listener added in Start and
 * removed in OnDestroy.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CanvasEventGame : UICanvas
{
    /// <summary>
    /// Banner sự kiện
    /// </summary>
    public Image bannerEvent;

    /// <summary>
    /// Hình ảnh sự kiện 
    /// </summary>
    [Header("Image vật phẩm nhận được")]
    public Image iconReward;

    /// <summary>
    /// Text thời gian đếm ngược
    /// </summary>
    [Header("Text thời gian đếm ngược")]
    public Text timeText;

    /// <summary>
    /// Button mua thêm vật phẩm
    /// </summary>
    [Header("Button mua thêm vật phẩm")]
    public Button buyItemReward;

    /// <summary>
    /// Nút play
    /// </summary>
    [Header("Button Play")]
    public Button buttonPlay;

    /// <summary>
    /// Text hiển thị số lượt chơi
    /// </summary>
    [Header("Text hiển thị số lượt chơi")]
    public Text numTurnPlayText;

    /// <summary>
    /// Hiển thị số lượng vật phẩm hiện tại
    /// </summary>
    [Header("Text hiển thị số lượng vật phẩm")]
    public Text numItemText;

    /// <summary>
    /// Item  element shop
    /// </summary>
    [Header("Conten chứa các element exchange")]
    public Transform contentExchange;

    /// <summary>
    /// Prefab item exchange
    /// </summary>
    [Header("Prefab element exchange")]
    public GameObject elementExchangePrefab;

    /// <summary>
    /// Danh sách object exchnage
    /// </summary>
    [HideInInspector]
    public List<GameObject> lisObjectExchange;

    /// <summary>
    /// Root of the lower part of the panel; InitEventUI shows it and KillShopExchange hides it,
    /// together with the banner.
    /// </summary>
    public GameObject botCanvas;

    /// <summary>
    /// Event dang ban
    /// </summary>
    [HideInInspector]
    public TypeEventGame typeEventShowing = TypeEventGame.None;

    /// <summary>
    /// Instance
    /// </summary>
    public static CanvasEventGame Instance;

    /// <summary>
    /// Nut an de tat UIvent
    /// </summary>
    public Button backButton;


    //UI number
    private Tweener tweenPunkin;
    [HideInInspector] public int numRemberStart;

    private static UnityAction caz;

    /// <summary>
    /// Handle of the running countdown, kept so the next InitEventUI call can stop it.
    /// </summary>
    private Coroutine countdownCoroutine;
    protected override void Awake()
    {
        base.Awake();
        // Each Awake overwrites Instance, so it points at the most recently awakened canvas.
        Instance = this;
        typeEventShowing = TypeEventGame.None;
        lisObjectExchange = new List<GameObject>();
    }

    /// <summary>
    /// Init Ui Shop Exchange
    /// </summary>
    public void InitEventUI(EventActiving eventAct, EventGameData dataConfig, UnityAction actionPlay, bool isShopExchangeLife = true)
    {
        // Without this stop, a second init would leave two coroutines writing timeText alternately
        // with different events' times.
        if (countdownCoroutine != null)
        {
            StopCoroutine(countdownCoroutine);
            countdownCoroutine = null;
        }
        bannerEvent.gameObject.SetActive(true);
        iconReward.sprite = dataConfig.iconItemReward;
        // Shared by both countdown lambdas; ShowTimeOnlyDay refills it by ref on every tick.
        var timeTo = string.Empty;
        botCanvas.gameObject.SetActive(true);
        if (eventAct.typeEvent == TypeEventGame.PumpkinThrow)
        {
            // Only the pumpkin event sets the item count; for other events numItemText keeps
            // whatever it last showed.
            numItemText.text = Singleton<PlayerDataManager>.Instance.GetPunkin().ToString();
        }

        // Listeners are cleared before adding so repeated inits don't stack handlers on the same
        // button.
        backButton.onClick.RemoveAllListeners();
        backButton.onClick.AddListener(() =>
        {
            Singleton<UIMainMenuController>.Instance.ClosePanelBigEvent();
        });
        // Moves the content to world Y 0 while keeping its X and Z.
        contentExchange.transform.position = new Vector3(
            contentExchange.transform.position.x,
          0,
          contentExchange.transform.position.z);

        buyItemReward.onClick.RemoveAllListeners();
        buyItemReward.onClick.AddListener(() =>
        {
            Singleton<UIMainMenuController>.Instance.ShowPopupUIBuyItemEvent();
            // The popup always uses the first exchangeRate entry, and its enum values index the
            // icon lists. The counter text combines the live record's numChangedDiamod with
            // eventAct's limit, for example "2/5". These values are read when the button is
            // clicked, not when init runs.
            UIPopupBuyItemEvent.Instance.Inits(
                eventAct.typeEvent,
                EventGameManager.Instance.lstSpriteIcon.lstIconItemResultExChange[(int)dataConfig.exchangeRate[0].objsChange],
                dataConfig.exchangeRate[0].rateObjsChange.ToString(),
                EventGameManager.Instance.lstSpriteIcon.lstIconItemEvent[(int)dataConfig.exchangeRate[0].objsResult],
                dataConfig.exchangeRate[0].rateobjsResult.ToString(),
                EventGameManager.Instance.eventsActive[eventAct.typeEvent].numChangedDiamod.ToString() + "/" + eventAct.numTurnChangeDiamod.ToString(),
                ()=> {
                    UIPopupBuyItemEvent.Instance.BuyAction(eventAct, dataConfig);
                },
                true);
        });
        // Hidden by default; only the Activing branch can show it again, and only when
        // isCanChangeDiamod is set.
        ActiveButtonBuyItem(false);

        if (eventAct.state == StateEvenGame.InComming)
        {
            bannerEvent.sprite = dataConfig.bannerEvent;
            // An upcoming event shows the full allowance, for example max 3 gives "PLAY 3/3", and
            // its play button stays disabled.
            numTurnPlayText.text = Localization.Get("lb_PLAY") + " "
                + eventAct.numMaxPlay.ToString() + "/"
                + eventAct.numMaxPlay.ToString();
            buttonPlay.interactable = false;
            // StartThread receives a per-tick action, a stop condition that turns true once the
            // live record in EventGameManager reaches Activing, and 1f as its last argument.
            countdownCoroutine = StartCoroutine(Helper.StartThread(() =>
            {
                TimeManager.ShowTimeOnlyDay(ref timeTo, (long)eventAct.timeLeftEndEvent);
                timeText.text = "Comming: " + timeTo;
            },
            () =>
            {
                return (EventGameManager.Instance.eventsActive[eventAct.typeEvent].state == StateEvenGame.Activing);
            },
            null, 1f));
        }
        else if (eventAct.state == StateEvenGame.Activing)
        {
            bannerEvent.sprite = dataConfig.bannerEvent;
            // If no plays remain (0 or less) only the label shows; with 2 left of 5 the text is
            // "PLAY 2/5".
            numTurnPlayText.text = eventAct.numPlayPass <= 0 ? Localization.Get("lb_PLAY") :  Localization.Get("lb_PLAY") + " " + eventAct.numPlayPass.ToString() + "/" + eventAct.numMaxPlay.ToString();

            countdownCoroutine = StartCoroutine(Helper.StartThread(() =>
            {
                TimeManager.ShowTimeOnlyDay(ref timeTo, (long)eventAct.timeLeftEndEvent);
                timeText.text = "End In: " + timeTo;
            },
            () =>
            {
                // This countdown stops once the live record's state becomes End.
                return (EventGameManager.Instance.eventsActive[eventAct.typeEvent].state == StateEvenGame.End);
            },
            null, 1f));

            buttonPlay.interactable = true;
            buttonPlay.onClick.RemoveAllListeners();
            buttonPlay.onClick.AddListener(() =>
            {
                // actionPlay is invoked on click, so a null callback fails only when the player
                // presses Play.
                actionPlay.Invoke();
            });
            if (eventAct.isCanChangeDiamod)
            {
                ActiveButtonBuyItem(true);
            }
        }
        else if (eventAct.state == StateEvenGame.End)
        {
            // An ended event starts no countdown, so timeText keeps the "Ended" label, and it uses
            // the disabled banner sprite.
            bannerEvent.sprite = dataConfig.bannerEventDisable;
            timeText.text = Localization.Get("lb_Ended");
            buttonPlay.interactable = false;
        }
        // Clean content
        for (int i = 0; i < contentExchange.transform.childCount; i++)
        {
            // Every pooled row is hidden first, so rows beyond the current exchange count stay
            // hidden.
            contentExchange.transform.GetChild(i).gameObject.SetActive(false);
        }

        // When this is false, no row is shown again and lisObjectExchange keeps its previous
        // entries.
        if(isShopExchangeLife)
        {
            // Show exchnage
            lisObjectExchange.Clear();
            for (int i = 0; i < dataConfig.exChanges.Count; i++)
            {
                GameObject objExchange = null;
                // Example: with 3 children and 5 exchanges, rows 0 to 2 are reused and rows 3 and
                // 4 are instantiated.
                if (i >= contentExchange.transform.childCount)
                {
                    //tạo mới
                    objExchange = Instantiate(elementExchangePrefab, contentExchange.transform);
                }
                else
                {
                    //tái sử dụng lại
                    contentExchange.transform.GetChild(i).gameObject.SetActive(true);
                    objExchange = contentExchange.transform.GetChild(i).gameObject;
                }
                objExchange.GetComponent<ElementExchange>().Init(
                    eventAct.state, 
                    dataConfig.exChanges[i], 
                    dataConfig.exChanges[i].requires);
                // Entry i in lisObjectExchange matches dataConfig.exChanges[i], and the reordering
                // loop below relies on that.
                lisObjectExchange.Add(objExchange);
            }
            //Phần này xem là reset lượta exchanges. để còn cho vào dưới cùng
            for (int i = 0; i < dataConfig.exChanges.Count; i++)
            {
                // The saved count is keyed by event type, "_" and item type, defaulting to 0.
                // Exchanges at or past maxTurnExchange move to the bottom. Exhausted rows keep
                // their config order among themselves.
                int numExchanges = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(eventAct.typeEvent.ToString()+"_" + dataConfig.exChanges[i].itemsExchange.typeItemsExchange.ToString(), 0);
                if (numExchanges >= dataConfig.exChanges[i].maxTurnExchange)
                {
                    //cho vào cuối
                    lisObjectExchange[i].transform.SetAsLastSibling();
                }
            }   
        }
    }

    public void ActiveButtonBuyItem(bool active)
    {
        buyItemReward.gameObject.SetActive(active);
    }

    /// <summary>
    /// Reset lai ui shop exchange
    /// </summary>
    public void KillShopExchange()
    {
        bannerEvent.gameObject.SetActive(false);
        botCanvas.gameObject.SetActive(false);
        for (int i = 0; i < contentExchange.transform.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount stays fixed during the
            // loop and every index stays valid.
            Destroy(contentExchange.transform.GetChild(i).gameObject);    
        }
    }

    private void Start()
    {
        // Paired with the RemoveListener in OnDestroy so the manager holds no handler for a
        // destroyed canvas.
        EventManager.Instance.AddListener<EventAniItemMoveFinish>(PlayAniMoveFinish);
    }

    void OnDestroy()
    {
        EventManager.Instance.RemoveListener<EventAniItemMoveFinish>(PlayAniMoveFinish);
    }

    void PlayAniMoveFinish(EventAniItemMoveFinish data)
    {
        switch ((SkyForce.TypeMoveItem)data.idItem)
        {
            case SkyForce.TypeMoveItem.Punkin:
                // The start value is parsed from the number currently shown, so numItemText must
                // hold a plain integer when the event arrives.
                UpdateUiPumpkin(int.Parse(numItemText.text), Singleton<PlayerDataManager>.Instance.GetPunkin());
                break;
        }
    }

    void UpdateUiPumpkin(int numStart, int numEnd)
    {
        SetTextPunkin(numStart, numEnd);
    }

    public void SetTextPunkin(int numStart, int numEnd)
    {
        try
        {
            // The tween is built once, with no getter and auto-kill off, so it can be replayed.
            // Each call rewrites both ends; for example, 4 to 7 counts up over 0.3 seconds.
            tweenPunkin = tweenPunkin ?? DOTween.To(null, x => numItemText.text = x.ToString(), numEnd, 0.3f).SetAutoKill(false);
            tweenPunkin.ChangeStartValue(numStart);
            tweenPunkin.ChangeEndValue(numEnd);
            tweenPunkin.Play();
        }
        catch
        {
            // If anything in the tween setup throws, the final number is shown at once.
            numItemText.text = numEnd.ToString();
        }
    }
}
