/*
 * Shows a single message dialog with an NPC picture and a close button. Each ShowDialog stores the
 * title and content types, pushes a close handler onto GameManager's m_objectCloseStack, shows the
 * canvas and wires btnClose. ClosePanel pops that stack, hides the dialog, raises events chosen by
 * the stored content type and then replays the oldest queued request. The two overloads without a
 * closeAction queue themselves while a dialog is shown. The instance is found lazily through
 * Instance, and Awake keeps the first one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogAttentionController : UICanvas
{
    public Text mess;
    Queue<Action> queuePopup;
    public Button btnClose;

    private static DialogAttentionController _instance;
    public static DialogAttentionController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<DialogAttentionController>();
            }
            return _instance;
        }
    }


    TypeTitlePopup typeTitlePopup;
    TypeContentPopup typeContentPopup;
    const int orderDefault = 99;
    const int orderMax = 101;
    [SerializeField] List<GameObject> listObjNPC;
    /// <summary>
    /// The first instance becomes _instance and later ones destroy their GameObject. The queue is
    /// created here, so ShowDialog must not run before Awake.
    /// </summary>
    protected override void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else if (this != _instance)
            Destroy(this.gameObject);
        base.Awake();
        queuePopup = new Queue<Action>();
    }

    public void ClosePanel()
    {
        if (Singleton<GameManager>.Instance.m_objectCloseStack.Count > 0)
        {
            Singleton<GameManager>.Instance.PopStack();
        }
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");

        this.Show(false);

        // Events are raised only for the PuchaseSuccess (two events), ThankRate and Network
        // content types; any other type just closes.
        if (this.typeContentPopup == TypeContentPopup.PuchaseSuccess)
        {
            EventManager.Instance.Raise(new EventClosePanelNotEnough());
            EventManager.Instance.Raise(new EventPurchaseDiamondSuccess(true));
        }
        if (this.typeContentPopup == TypeContentPopup.ThankRate)
        {
            EventManager.Instance.Raise(new EventCloseRateGame());
        }
        if (this.typeContentPopup == TypeContentPopup.Network)
        {
            EventManager.Instance.Raise(new EventCloseNoEnternet());
        }


        if (queuePopup.Count > 0)
        {
            queuePopup.Dequeue().Invoke();
        }
        // The sorting order is reset after the queued dialog is shown, so a replayed dialog ends
        // at orderDefault (99).
        canvas.sortingOrder = orderDefault;
    }

    public void ShowDialog(TypeTitlePopup typePopup, TypeContentPopup typeContent, TypeButtonPopup typeButton = TypeButtonPopup.Blue, int sortOder = 99)
    {
        // A request made while the dialog is shown is queued. It is replayed later with the blue
        // button and orderDefault, whatever typeButton and sortOder were passed.
        if (isShow)
        {
            queuePopup.Enqueue(() =>
            {
                ShowDialog(typePopup, typeContent, TypeButtonPopup.Blue, orderDefault);
            });
            return;
        }
        SetupNPC(typeContent);
        this.typeTitlePopup = typePopup;
        this.typeContentPopup = typeContent;
        Singleton<GameManager>.Instance.m_objectCloseStack.Push(ClosePanel);
        canvas.sortingOrder = sortOder;
        this.Show(true);
        mess.text = Localization.Get(Singleton<GameManager>.Instance.txtCollection.dictContentPopup[typeContent]);
        btnClose.gameObject.SetActive(true);
        btnClose.onClick.RemoveAllListeners();
        btnClose.onClick.AddListener(ClosePanel);

    }
    public void ShowDialog(TypeTitlePopup typePopup, TypeContentPopup typeContent, string content, TypeButtonPopup typeButton = TypeButtonPopup.Blue)
    {
        if (isShow)
        {
            queuePopup.Enqueue(() =>
            {
                ShowDialog(typePopup, typeContent, content, TypeButtonPopup.Blue);
            });
            return;
        }
        // This overload stores typeContent, so ClosePanel raises events for this dialog's type.
        SetupNPC(typeContent);
        this.typeTitlePopup = typePopup;
        this.typeContentPopup = typeContent;
        Singleton<GameManager>.Instance.m_objectCloseStack.Push(ClosePanel);
        this.Show(true);
        mess.text = content;
        btnClose.gameObject.SetActive(true);
        btnClose.onClick.RemoveAllListeners();
        btnClose.onClick.AddListener(ClosePanel);
    }

    /// <summary>
    /// This overload neither checks isShow, calls SetupNPC nor sets the sorting order, so it
    /// rewrites an open dialog instead of queuing and keeps whatever NPC and order were last set.
    /// Both the back handler and the button run closeAction before ClosePanel.
    /// </summary>
    public void ShowDialog(TypeTitlePopup typePopup, TypeContentPopup typeContent, UnityEngine.Events.UnityAction closeAction, TypeButtonPopup typeButton = TypeButtonPopup.Blue)
    {
        this.typeTitlePopup = typePopup;
        this.typeContentPopup = typeContent;
        Singleton<GameManager>.Instance.m_objectCloseStack.Push(() =>
        {
            closeAction();
            ClosePanel();
        });

        this.Show(true);
        mess.text = Localization.Get(Singleton<GameManager>.Instance.txtCollection.dictContentPopup[typeContent]);
        btnClose.gameObject.SetActive(true);
        btnClose.onClick.RemoveAllListeners();
        btnClose.onClick.AddListener(closeAction);
        btnClose.onClick.AddListener(ClosePanel);
    }

    /// <summary>
    /// Hides every NPC object, then shows exactly one. Index 1 is for the boss-mode unlock types,
    /// index 2 for the PVP types and index 0 for any other, so listObjNPC needs at least three
    /// entries.
    /// </summary>
    private void SetupNPC(TypeContentPopup typePopup)
    {
        for (var i = 0; i < listObjNPC.Count; i++)
        {
            listObjNPC[i].SetActive(false);
        }
        if (typePopup == TypeContentPopup.UnlockBossMode || typePopup == TypeContentPopup.ConditionUnlockBossMode || typePopup == TypeContentPopup.ConditionUnlockLevelBoss)
        {
            listObjNPC[1].SetActive(true);
        }
        else if (typePopup == TypeContentPopup.NotiUnlockPVP || typePopup == TypeContentPopup.ConditionUnlockPVP)
        {
            listObjNPC[2].SetActive(true);
        }
        else
        {
            listObjNPC[0].SetActive(true);
        }
    }
}
