/*
 * General-purpose popup with a title, a message and one or two buttons. Its texts, titles and
 * button sprites come from enum-keyed tables in GameManager's txtCollection, passed through
 * Localization. Every show method records the content type, pushes a close handler onto
 * GameManager's m_objectCloseStack and rewires the buttons. ClosePanel pops that handler, hides
 * the popup, raises events for a few content types and then runs the next queued request. Only the
 * two OK-only overloads without a closeAction queue themselves while the popup is shown; the other
 * show methods overwrite it. ShowDialogExit builds a yes/no quit prompt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;

[Singleton("CanvasPopupGeneral")]
public class DialogBehaviour : SingletonUIPopup<DialogBehaviour> {
    public Text mess;
    Queue<Action> queuePopup;

    [SerializeField] Text txtTitle;
    public Button btnConfirm;
    public Button btnClose;
    public Image imgConfirm;
    public Image imgClose;
    public Text txtClose;
    public Text txtConfirm;
    TypeTitlePopup typeTitlePopup;
    TypeContentPopup typeContentPopup;
    const int orderDefault = 99;
    const int orderMax = 101;

    /// <summary>
    /// The queue is created here, after the base Awake, and the queuing overloads use it, so none
    /// of them may run earlier.
    /// </summary>
    public override void Awake () {
        base.Awake ();
        queuePopup = new Queue<Action> ();
    }

    /// <summary>
    /// The stack pop undoes the handler pushed by the show method. Events follow for PuchaseSuccess
    /// (two), ThankRate and Network only. The oldest queued request is replayed after that, and the
    /// sorting order is reset to 99 afterwards.
    /// </summary>
    public void ClosePanel () {
        if (Singleton<GameManager>.Instance.m_objectCloseStack.Count > 0) {
            Singleton<GameManager>.Instance.PopStack ();
        }
        Singleton<SoundManager>.Instance.PlayFxSound ("button-click 1");

        this.Show (false);

        if (this.typeContentPopup == TypeContentPopup.PuchaseSuccess) {
            EventManager.Instance.Raise (new EventClosePanelNotEnough ());
            EventManager.Instance.Raise (new EventPurchaseDiamondSuccess (true));
        }
        if (this.typeContentPopup == TypeContentPopup.ThankRate) {
            EventManager.Instance.Raise (new EventCloseRateGame ());
        }
        if (this.typeContentPopup == TypeContentPopup.Network) {
            EventManager.Instance.Raise (new EventCloseNoEnternet ());
        }

        if (queuePopup.Count > 0) {
            queuePopup.Dequeue ().Invoke ();
        }
        canvas.sortingOrder = orderDefault;
    }

    /// <summary>
    /// This is a single OK-button dialog. Content, title and button sprite are picked by enum keys,
    /// so each typeContent, typePopup and typeButton used must have an entry in txtCollection's
    /// tables.
    /// </summary>
    public void ShowDialog (TypeTitlePopup typePopup, TypeContentPopup typeContent, TypeButtonPopup typeButton = TypeButtonPopup.Blue, int sortOder = 99) {
        // A request made while the popup is shown is queued. It is replayed later with the blue
        // button and orderDefault, whatever typeButton and sortOder were passed.
        if (isShow) {
            queuePopup.Enqueue (() => {
                ShowDialog (typePopup, typeContent, TypeButtonPopup.Blue, orderDefault);
            });
            return;
        }
        this.typeTitlePopup = typePopup;
        this.typeContentPopup = typeContent;
        Singleton<GameManager>.Instance.m_objectCloseStack.Push (ClosePanel);
        canvas.sortingOrder = sortOder;
        this.Show (true);
        mess.text = Localization.Get (Singleton<GameManager>.Instance.txtCollection.dictContentPopup[typeContent]);
        txtClose.text = Localization.Get ("btn_ok");
        imgClose.sprite = Singleton<GameManager>.Instance.txtCollection.dictButtomPopup[typeButton];
        txtTitle.text = Localization.Get (Singleton<GameManager>.Instance.txtCollection.dictTitlePopup[typePopup]);
        btnConfirm.gameObject.SetActive (false);
        btnClose.gameObject.SetActive (true);
        btnClose.onClick.RemoveAllListeners ();
        btnClose.onClick.AddListener (ClosePanel);

    }
    /// <summary>
    /// The content type is set to one that ClosePanel raises no events for.
    /// </summary>
    public void ShowDialog (TypeTitlePopup typePopup, string content, TypeButtonPopup typeButton = TypeButtonPopup.Blue) {
        // Queued replays again use the blue button. The string is shown as given, without
        // localization, and the sorting order is left unchanged.
        if (isShow) {
            queuePopup.Enqueue (() => {
                ShowDialog (typePopup, content, TypeButtonPopup.Blue);
            });
            return;
        }
        this.typeTitlePopup = typePopup;
        this.typeContentPopup = TypeContentPopup.Exit;
        Singleton<GameManager>.Instance.m_objectCloseStack.Push (ClosePanel);
        this.Show (true);
        mess.text = content;
        txtClose.text = Localization.Get ("btn_ok");
        imgClose.sprite = Singleton<GameManager>.Instance.txtCollection.dictButtomPopup[typeButton];
        txtTitle.text = Localization.Get (Singleton<GameManager>.Instance.txtCollection.dictTitlePopup[typePopup]);
        btnConfirm.gameObject.SetActive (false);
        btnClose.gameObject.SetActive (true);
        btnClose.onClick.RemoveAllListeners ();
        btnClose.onClick.AddListener (ClosePanel);
    }

    /// <summary>
    /// This overload has no isShow check, so it rewrites an open popup instead of queuing. The back
    /// handler and the button both run closeAction first and ClosePanel second.
    /// </summary>
    public void ShowDialog (TypeTitlePopup typePopup, TypeContentPopup typeContent, UnityEngine.Events.UnityAction closeAction, TypeButtonPopup typeButton = TypeButtonPopup.Blue) {
        this.typeTitlePopup = typePopup;
        this.typeContentPopup = typeContent;
        Singleton<GameManager>.Instance.m_objectCloseStack.Push (() => {
            closeAction ();
            ClosePanel ();
        });

        this.Show (true);
        mess.text = Localization.Get (Singleton<GameManager>.Instance.txtCollection.dictContentPopup[typeContent]);
        txtClose.text = Localization.Get ("btn_ok");
        imgClose.sprite = Singleton<GameManager>.Instance.txtCollection.dictButtomPopup[typeButton];
        txtTitle.text = Localization.Get (Singleton<GameManager>.Instance.txtCollection.dictTitlePopup[typePopup]);
        btnConfirm.gameObject.SetActive (false);
        btnClose.gameObject.SetActive (true);
        btnClose.onClick.RemoveAllListeners ();
        btnClose.onClick.AddListener (closeAction);
        btnClose.onClick.AddListener (ClosePanel);
    }

    /// <summary>
    /// This is a two-button dialog: left is close and right is confirm, with labels used as given
    /// rather than localized. On either button ClosePanel runs first and the action after, so an
    /// action that opens another popup does so once this one is hidden. Null actions are skipped.
    /// The back handler only closes and runs neither action.
    /// </summary>
    public void ShowDialog (TypeTitlePopup typePopup, TypeContentPopup typeContent, UnityEngine.Events.UnityAction closeAction, UnityEngine.Events.UnityAction confirmAction, string txtButtonLeft, string txtButtonRight, TypeButtonPopup typeButtonLeft = TypeButtonPopup.Blue, TypeButtonPopup typeButtonRight = TypeButtonPopup.Red) {
        this.typeTitlePopup = typePopup;
        this.typeContentPopup = typeContent;
        Singleton<GameManager>.Instance.m_objectCloseStack.Push (() => {
            ClosePanel ();
        });

        this.Show (true);
        mess.text = Localization.Get (Singleton<GameManager>.Instance.txtCollection.dictContentPopup[typeContent]);
        txtConfirm.text = txtButtonRight;
        txtClose.text = txtButtonLeft;
        txtTitle.text = Localization.Get (Singleton<GameManager>.Instance.txtCollection.dictTitlePopup[typePopup]);
        imgClose.sprite = Singleton<GameManager>.Instance.txtCollection.dictButtomPopup[typeButtonLeft];
        imgConfirm.sprite = Singleton<GameManager>.Instance.txtCollection.dictButtomPopup[typeButtonRight];
        btnConfirm.gameObject.SetActive (true);
        btnClose.gameObject.SetActive (true);
        btnConfirm.onClick.RemoveAllListeners ();
        btnClose.onClick.RemoveAllListeners ();
        btnClose.onClick.AddListener (() => {
            ClosePanel ();
            if (closeAction != null) {
                closeAction ();
            }
        });
        btnConfirm.onClick.AddListener (() => {
            ClosePanel ();
            if (confirmAction != null) {
                confirmAction ();
            }
        });
    }

    /// <summary>
    /// Exit prompt with no isShow check. Content type Exit raises no event in ClosePanel, and No
    /// only closes. Yes saves GameManager's timeOnlineInGame for the day and quits without closing
    /// the popup or popping the stack.
    /// </summary>
    public void ShowDialogExit () {
        Singleton<GameManager>.Instance.m_objectCloseStack.Push (ClosePanel);
        this.typeContentPopup = TypeContentPopup.Exit;
        this.Show (true);
        txtConfirm.text = Localization.Get ("btn_yes");
        txtClose.text = Localization.Get ("btn_no");
        mess.text = Localization.Get (Singleton<GameManager>.Instance.txtCollection.dictContentPopup[TypeContentPopup.Exit]);
        txtTitle.text = Localization.Get (Singleton<GameManager>.Instance.txtCollection.dictTitlePopup[TypeTitlePopup.Warning]);
        btnConfirm.gameObject.SetActive (true);
        btnClose.gameObject.SetActive (true);
        imgClose.sprite = Singleton<GameManager>.Instance.txtCollection.dictButtomPopup[TypeButtonPopup.Blue];
        imgConfirm.sprite = Singleton<GameManager>.Instance.txtCollection.dictButtomPopup[TypeButtonPopup.Red];
        btnConfirm.onClick.RemoveAllListeners ();
        btnClose.onClick.RemoveAllListeners ();
        btnClose.onClick.AddListener (ClosePanel);
        btnConfirm.onClick.AddListener (() => {
            Singleton<PlayerDataManager>.Instance.SaveTimeOnlineInDay (Singleton<GameManager>.Instance.timeOnlineInGame);
            Application.Quit ();
        });
    }
}
