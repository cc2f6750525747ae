/*
 * Rematch popup after a PVP match with three states: waiting for the opponent's answer, the
 * opponent has left, and the opponent asking for a rematch. Each Show method records its state in
 * typePopup, shows the canvas, activates only that state's content and fills the message with the
 * opponent's name. The two rematch states also show the stake as gold or diamonds. The leave and
 * agree buttons only call static callbacks set by other code, and the close button is available
 * only in the opponent-left state.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using SkyForce;
using CodeStage.AntiCheat.ObscuredTypes;
using Firebase.Analytics;

[Singleton("Pvp/PVP_RematchPopup")]
public class PVP_RematchPopup : SingletonUICanvasAutoClose<PVP_RematchPopup> {
    [SerializeField]
    private GameObject waitingContent;

    [SerializeField]
    private GameObject exitContent;

    [SerializeField]
    private GameObject otherWantRematchContent;

    [SerializeField]
    private GameObject moneyInfo;

    [SerializeField]
    private GameObject gold;

    [SerializeField]
    private GameObject diamond;

    [SerializeField]
    private Text nGold;

    [SerializeField]
    private Text nDiamond;

    [SerializeField]
    private Button exitContent_leaveButton;

    [SerializeField]
    private Button waitingContent_leaveButton;

    [SerializeField]
    private Button otherWantRematch_leaveButton;

    [SerializeField]
    private Button otherWantRematch_agreeButton;

    [SerializeField]
    private Button exitButton;

    [SerializeField]
    private Text waitingTxt;

    [SerializeField]
    private Text exitTxt;

    [SerializeField]
    private Text otherWantToRematchTxt;

    /// <summary>
    /// Static callbacks shared by every instance; a null value makes the button do nothing.
    /// </summary>
    public static Action leaveButtonClick;
    public static Action agreeButtonClick;

    /// <summary>
    /// Holds one of the three constants below, or 0 before any Show call; the Android back handler
    /// reads it.
    /// </summary>
    private int typePopup;

    private const int WAITING_OTHER = 1;
    private const int OTHER_EXIT = 2;
    private const int PLAYER_WANT_REMATCH = 3;

    private void Start() {
        Helper.AddListenerWithSound(this.exitButton, () => {
            Show(false);
        });
        Helper.AddListenerWithSound(this.exitContent_leaveButton, () => {
            if (leaveButtonClick != null) {
                leaveButtonClick();
            }
        });
        Helper.AddListenerWithSound(this.waitingContent_leaveButton, () => {
            if (leaveButtonClick != null) {
                leaveButtonClick();
            }
        });
        Helper.AddListenerWithSound(this.otherWantRematch_leaveButton, () => {
            if (leaveButtonClick != null) {
                leaveButtonClick();
            }
        });
        Helper.AddListenerWithSound(this.otherWantRematch_agreeButton, () => {
            if (agreeButtonClick != null) {
                agreeButtonClick();
            }
        });
        // Back closes the popup only when the opponent has left; in every other state, including
        // before any Show, it acts as leave.
        this.OnBackAndroid = () => {
            if (typePopup == OTHER_EXIT) {
                Show(false);
            } else {
                if (leaveButtonClick != null) {
                    leaveButtonClick();
                }
            }
        };
    }

    public void ShowWaitingOther(string opponentName, TypeMoney type, int n) {
        typePopup = WAITING_OTHER;
        this.Show(true);
        this.waitingTxt.text = string.Format(LocalizePvp.lb_rematch_waitingAccept, opponentName);
        this.waitingContent.SetActive(true);
        this.exitContent.SetActive(false);
        this.otherWantRematchContent.SetActive(false);
        this.exitButton.gameObject.SetActive(false);
        // With the close button hidden and disabled, the leave button or Android back are the only
        // ways out of this state.
        this.exitButton.interactable = false;
        // Only Coin and Diamond are handled; any other type leaves both icons and amounts as they
        // were.
        if (type == TypeMoney.Coin) {
            this.gold.SetActive(true);
            this.diamond.SetActive(false);
            this.nGold.text = "" + n;
        } else if (type == TypeMoney.Diamond) {
            this.gold.SetActive(false);
            this.diamond.SetActive(true);
            this.nDiamond.text = "" + n;
        }
    }

    public void ShowOtherExit(string opponentName) {
        typePopup = OTHER_EXIT;
        this.Show(true);
        this.exitTxt.text = string.Format(LocalizePvp.lb_rematch_otherExit, opponentName);
        this.waitingContent.SetActive(false);
        this.exitContent.SetActive(true);
        this.otherWantRematchContent.SetActive(false);
        this.exitButton.gameObject.SetActive(true);
        this.exitButton.interactable = true;
    }

    public void ShowOtherPlayerWantRematch(string opponentName, TypeMoney type, int n) {
        typePopup = PLAYER_WANT_REMATCH;
        this.Show(true);
        this.otherWantToRematchTxt.text = string.Format(LocalizePvp.lb_rematch_otherWant, opponentName);
        this.waitingContent.SetActive(false);
        this.exitContent.SetActive(false);
        this.otherWantRematchContent.SetActive(true);
        // The close button is hidden here too, so the player answers with agree or leave.
        this.exitButton.gameObject.SetActive(false);
        this.exitButton.interactable = false;
        if (type == TypeMoney.Coin) {
            this.gold.SetActive(true);
            this.diamond.SetActive(false);
            this.nGold.text = "" + n;
        } else if (type == TypeMoney.Diamond) {
            this.gold.SetActive(false);
            this.diamond.SetActive(true);
            this.nDiamond.text = "" + n;
        }
    }
}
