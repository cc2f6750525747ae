/*
 * Runs the end screen of a one-on-one match and the failure screen it shares with the
 * three-opponent mode. ShowNormal stores a PVPResult1vs1Data in data for _ShowScore and
 * _ShowLuckyScore. It fills both players' scores, reward deltas, banners and colors, then starts
 * the victory or failure animation. ShowFail draws only the player card, with values read from the
 * profile and the server PVP config. Both methods open the canvas, raise the top bar, hide the
 * waiting canvas, set money labels from PVPRoomInfo.typeMoney, and finish with adjustButton.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using System;
using UniRx;
using SkyForce;

[Singleton("Pvp/PVP_Result1vs1")]
public class PVP_Result1vs1 : SingletonUICanvasAutoClose<PVP_Result1vs1>
{
    [SerializeField]
    private Button quickplayButton;
    public static Action quickPlayButtonClick;

    [SerializeField]
    private Button rematchButton;
    public static Action rematchButtonClick;

    [SerializeField]
    private Button backButton;
    public static Action backButtonClick;

    public PVPCard playerCard;
    public PVPCard opponentCard;

    public Text playerScore;
    public Text playerLuckyScore;
    public Text playerPVPPoint;
    public Text playerMedals;
    public Text playerCoins;
    public Image playerBanner;
    public Image playerMoneyIcon;

    public Text opponentScore;
    public Text opponentLuckyScore;
    public Text opponentPVPPoint;
    public Text opponentMedals;
    public Text opponentCoins;
    public Image opponentBanner;
    public Image opponentMoneyIcon;

    public Vector2 QuickPlayPosLeft = new Vector2(-67, -578);
    public Vector2 QuickPlayPosCenter = new Vector2(16, -578);

    public Sprite playerWin;
    public Sprite playerLose;

    public Sprite opponentWin;
    public Sprite opponentLose;

    public Sprite coinSprite;
    public Sprite diamondSprite;

    public Text moneyLabel1;
    public Text moneyLabel2;
    public Color red;
    public Color green;

    public Animator animator;

    [SerializeField]
    private GameObject failPanel, normalPanel;

    PVPResult1vs1Data data;

    private void Awake()
    {
        base.Awake();
        // The Animator is taken from this GameObject, replacing any value set in the inspector.
        animator = GetComponent<Animator>();
    }

    private void Start()
    {
        // Each listener calls its static action directly, so the action must be assigned before
        // the button can be pressed.
        Helper.AddListenerWithSound(quickplayButton, () =>
        {
            quickPlayButtonClick();
        });

        Helper.AddListenerWithSound(rematchButton, () =>
        {
            rematchButtonClick();
        });

        Helper.AddListenerWithSound(backButton, () =>
        {
            backButtonClick();
        });
        // The Android back key does the same as the back button.
        this.OnBackAndroid = () =>
        {
            backButtonClick();
        };
    }

    private void updateMoneyLabel()
    {
        // Any money type other than Coin takes the diamond branch. Diamond labels are written
        // after a 0.01-second timer tied to this component through AddTo, while the icons change
        // at once.
        if (PVPRoomInfo.typeMoney == TypeMoney.Coin)
        {
            moneyLabel1.text = LocalizePvp.lb_coins;
            moneyLabel2.text = LocalizePvp.lb_coins;

            playerMoneyIcon.sprite = coinSprite;
            opponentMoneyIcon.sprite = coinSprite;
        }
        else
        {
            Observable.Timer(TimeSpan.FromSeconds(0.01)).Subscribe(i =>
            {
                moneyLabel1.text = LocalizePvp.lb_diamonds;
                moneyLabel2.text = LocalizePvp.lb_diamonds;
            }).AddTo(this);

            playerMoneyIcon.sprite = diamondSprite;
            opponentMoneyIcon.sprite = diamondSprite;

        }
    }
    private void ShowTopBar()
    {
        Singleton<GameController>.Instance.uiController.ShowUiTopInfo(true);
        // Sorting order 20 draws the top bar's canvas above canvases that have a lower order.
        Singleton<GameController>.Instance.uiController.uiTopInfo.GetComponent<Canvas>().sortingOrder = 20;
    }

    public void ShowFail(bool is1vs3 = false)
    {
        this.Show(true);
        this.ShowTopBar();
        // The animator is enabled and the clip started one 0.01-second timer after the canvas is
        // shown; the clip name depends on the mode.
        Observable.Timer(TimeSpan.FromSeconds(0.01)).Subscribe(i =>
        {
            animator.enabled = true;
            if (is1vs3)
            {
                animator.Play("Failed 1vs3");
            }
            else
            {
                animator.Play("Failed Solo");
            }
        });

        SingletonUICanvas<WaitingCanvas>.Instance.Show(false,false);
        failPanel.SetActive(false);
        normalPanel.SetActive(true);
        updateMoneyLabel();
        // After Helper.UpdateWinRateAndRank runs, the profile's win rate and rank are copied into
        // slot 0's info before the player card draws it.
        var playerInfo = ClientRoom.getCurrentRoom().PlayerManager.GetPlayerInfo(0);
        Helper.UpdateWinRateAndRank();
        playerInfo.winRate = Singleton<GameManager>.Instance.profileUser.GetWinRate();
        playerInfo.rank = Singleton<GameManager>.Instance.profileUser.GetCurrentRank();
        playerCard.ShowNoEffect(playerInfo);
        playerPVPPoint.color = red;
        playerMedals.color = red;
        playerCoins.color = red;
        playerBanner.sprite = playerLose;
        // The point value shown comes from one fixed element of a config array. The array is
        // chosen by mode, by money type and by whether the current rank is below G3: element 3 for
        // the 1vs3 tables and element 1 for the 1vs1 tables.
        if (is1vs3)
        {
            if (PVPRoomInfo.typeMoney == TypeMoney.Coin)
            {
                if(Singleton<GameManager>.Instance.profileUser.GetCurrentRank() < PVPRank.G3)
                {
                    playerPVPPoint.text = ""+ServerConfig.PvpConfig.p1vs3Gold.pLessTG3[3];
                }else
                {
                    playerPVPPoint.text = "" + ServerConfig.PvpConfig.p1vs3Gold.pGreTEG3[3];
                }
            }
            else
            {
                if (Singleton<GameManager>.Instance.profileUser.GetCurrentRank() < PVPRank.G3)
                {
                    playerPVPPoint.text = "" + ServerConfig.PvpConfig.p1vs3Diamond.pLessTG3[3];
                }
                else
                {
                    playerPVPPoint.text = "" + ServerConfig.PvpConfig.p1vs3Diamond.pGreTEG3[3];
                }
            }
        }
        else
        {
            if (PVPRoomInfo.typeMoney == TypeMoney.Coin)
            {
                if (Singleton<GameManager>.Instance.profileUser.GetCurrentRank() < PVPRank.G3)
                {
                    playerPVPPoint.text = "" + ServerConfig.PvpConfig.p1vs1Gold.pLessTG3[1];
                }
                else
                {
                    playerPVPPoint.text = "" + ServerConfig.PvpConfig.p1vs1Gold.pGreTEG3[1];
                }
            }
            else
            {
                if (Singleton<GameManager>.Instance.profileUser.GetCurrentRank() < PVPRank.G3)
                {
                    playerPVPPoint.text = "" + ServerConfig.PvpConfig.p1vs1Diamond.pLessTG3[1];
                }
                else
                {
                    playerPVPPoint.text = "" + ServerConfig.PvpConfig.p1vs1Diamond.pGreTEG3[1];
                }
            }
        }

        playerMedals.text = "0";
        // Medals always read "0", and the money text is PVPRoomInfo.n with a minus sign, for
        // either money type.
        playerCoins.text = "-" + PVPRoomInfo.n;
        // The fail screen shows tempScore in grey and leaves the lucky bonus empty.
        playerScore.text = "" + playerInfo.tempScore;
        playerScore.color = Color.gray;
        playerLuckyScore.text = "";            
        adjustButton();
    }

    /// <summary>
    /// Rematch is only enabled in one-on-one mode; this runs near the end of both show methods, so
    /// it overrides any earlier setting except the opponent-exited check in ShowNormal.
    /// </summary>
    private void adjustButton()
    {
        if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.PVP_1vs1)
        {
            rematchButton.interactable = true;
        }
        else
        {
            rematchButton.interactable = false;
        }
    }

    private void _ShowLuckyScore()
    {
        // A zero bonus hides the text object entirely instead of showing "+0".
        if (data.playerLuckyScore == 0)
        {
            playerLuckyScore.gameObject.SetActive(false);
        }
        else
        {
            playerLuckyScore.gameObject.SetActive(true);
            playerLuckyScore.text = "+" + data.playerLuckyScore;
        }

        if (data.opponentLuckeyScore == 0)
        {
            opponentLuckyScore.gameObject.SetActive(false);
        }
        else
        {
            opponentLuckyScore.gameObject.SetActive(true);
            opponentLuckyScore.text = "+" + data.opponentLuckeyScore;
        }
    }

    private void _ShowScore()
    {
        playerScore.text = "" + data.playerScore;
        // Two marker scores are handled. DISCONNECTED_SCORE shows localized text, and FAIL_SCORE
        // shows slot 1's tempScore in grey instead of the marker.
        if (data.opponentScore == PvP_PlayerManager.DISCONNECTED_SCORE)
        {
            opponentScore.text = LocalizePvp.disconnected;
        }
        else if (data.opponentScore == PvP_PlayerManager.FAIL_SCORE)
        {
            opponentScore.text = "" + ClientRoom.getCurrentRoom().PlayerManager.GetPlayerInfo(1).tempScore;
            opponentScore.color = Color.gray;
        }
        else
        {
            opponentScore.text = "" + data.opponentScore;
        }
    }

    public void ShowNormal(PVPResult1vs1Data data)
    {
        // The field must be set first, because _ShowScore and _ShowLuckyScore read data and not
        // the parameter.
        this.data = data;
        this.Show(true);
        ShowTopBar();

        SingletonUICanvas<WaitingCanvas>.Instance.Show(false,false);
        failPanel.SetActive(false);
        normalPanel.SetActive(true);
        updateMoneyLabel();
        
        _ShowScore();
        _ShowLuckyScore();

        _setText(playerPVPPoint, data.playerPvpPoint);
        _setText(playerMedals, data.playerMedal);
        _setText(playerCoins, data.playerMoney);

        _setText(opponentPVPPoint, data.opponentPvpPoint);
        _setText(opponentMedals, data.opponentMedal);
        _setText(opponentCoins, data.opponentMoney);

        // The winner's reward texts are green and the loser's red, and the banners swap to match.
        if (data.isPlayerWin)
        {
            Observable.Timer(TimeSpan.FromSeconds(0.01)).Subscribe(i =>
            {
                animator.enabled = true;
                animator.Play("Victory PVP");
            });
            playerBanner.sprite = playerWin;
            opponentBanner.sprite = opponentLose;

            playerPVPPoint.color = green;
            playerMedals.color = green;
            playerCoins.color = green;

            opponentPVPPoint.color = red;
            opponentMedals.color = red;
            opponentCoins.color = red;
            Singleton<SoundManager>.Instance.PlayMusic("win", true);
        }
        else
        {
            Observable.Timer(TimeSpan.FromSeconds(0.01)).Subscribe(i =>
            {
                animator.enabled = true;
                animator.Play("Failed PVP");
            });

            playerBanner.sprite = playerLose;
            opponentBanner.sprite = opponentWin;

            opponentPVPPoint.color = green;
            opponentMedals.color = green;
            opponentCoins.color = green;

            playerPVPPoint.color = red;
            playerMedals.color = red;
            playerCoins.color = red;
            Singleton<SoundManager>.Instance.PlayMusic("lose", true);
        }

        // Both cards are drawn without the flip. A card that has a placeholder panel switches
        // straight to its details.
        playerCard.ShowNoEffect(data.playerInfo);
        opponentCard.ShowNoEffect(data.opponentInfo);

        // Rematch is off when the opponent has left; adjustButton runs after, so the exit check is
        // applied again once it has run.
        if (data.opponentInfo.state == PlayerState.EXITED)
        {
            rematchButton.interactable = false;
        }
        else
        {
            rematchButton.interactable = true;
        }

        adjustButton();
        if (data.opponentInfo.state == PlayerState.EXITED)
        {
            rematchButton.interactable = false;
        }
    }

    /// <summary>
    /// Formats signed numbers as in the result rows: 12 gives "+12", 0 gives "0".
    /// </summary>
    private void _setText(Text text, int number)
    {
        if(number > 0)
        {
            text.text = "+" + number;
        }
        else
        {
            text.text = "" + number;
        }
    }

    /// <summary>
    /// This can be called after either show method to turn rematch off; the next show call sets the
    /// button again.
    /// </summary>
    public void DisableRematch()
    {
        rematchButton.interactable = false;
    }
}
