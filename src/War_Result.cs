/*
 * Shows the war match result screen in one of two ways. ShowFail covers a failed run: it shows
 * only the local player's card, with zero medals and coins in red. ShowNormal takes a result
 * record and fills both players' scores, lucky bonuses, medals and coins, choosing the win or lose
 * banners, colours, animation and music. In both cases the top info bar is shown and the waiting
 * canvas hidden. Leaving goes through the static backButtonClick action.
 */
using DG.Tweening;
using Google.Play.Common;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

[Singleton("Pvp/War_Result")]
public class War_Result : SingletonUICanvasAutoClose<War_Result>
{
    [SerializeField]
    private Button backButton;

    /// <summary>
    /// Invoked by both the back button and Android back. It has no default value, so it must be
    /// assigned before either is used.
    /// </summary>
    public static Action backButtonClick;

    public PVPCard playerCard;
    public PVPCard opponentCard;


    public Text playerScore;
    public Text playerLuckyScore;
    public Text playerMedals;
    public Text playerCoins;
    public Image playerBanner;

    public Text opponentScore;
    public Text opponentLuckyScore;
    public Text opponentMedals;

    public Text opponentCoins;
    public Image opponentBanner;

    public Sprite playerWin;
    public Sprite playerLose;
    public Sprite opponentWin;
    public Sprite opponentLose;

    public Color red;
    public Color green;

    public Animator animator;

    [SerializeField]
    private PVPCard fail_playerCard;

    [SerializeField]
    private Text fail_medal;

    [SerializeField]
    private Text fail_coin;

    [SerializeField]
    private GameObject failPanel;

    [SerializeField]
    private GameObject normalPanel;

    private PVPWarResultData data;

    void Awake()
    {
        base.Awake();
        animator = GetComponent<Animator>();
    }

    void Start()
    {
        backButton.AddListenerWithSound(() =>
        {
            backButtonClick.Invoke();
        });

        OnBackAndroid = () => { backButtonClick.Invoke(); };
    }

    /// <summary>
    /// Shows the top info bar and sets its canvas sorting order to 20.
    /// </summary>
    void ShowTopBar()
    {
        Singleton<GameController>.Instance.uiController.ShowUiTopInfo(true);
        Singleton<GameController>.Instance.uiController.uiTopInfo.GetComponent<Canvas>().sortingOrder = 20;
    }

    public void ShowFail()
    {
        Show(true);
        ShowTopBar();
        // The animator is enabled and the clip played from a 0.01-second timer, rather than in the
        // same call as Show(true).
        _ = Observable.Timer(TimeSpan.FromSeconds(0.01)).Subscribe(i =>
        {
            animator.enabled = true;
            animator.Play("Failed Solo");
        });
        SingletonUICanvas<WaitingCanvas>.Instance.Show(false);
        failPanel.SetActive(false);
        normalPanel.SetActive(true);

        // The player's win rate and rank are recomputed and copied into slot 0's info before the
        // card is drawn, so the card shows the current values.
        PlayerInfo player = ClientRoom.getCurrentRoom().PlayerManager.GetPlayerInfo(0);
        Helper.UpdateWinRateAndRank();
        player.winRate = Singleton<GameManager>.Instance.profileUser.GetWinRate();
        player.rank = Singleton<GameManager>.Instance.profileUser.GetCurrentRank();
        playerCard.ShowNoEffect(player);

        playerMedals.text = $"0";
        playerCoins.text = $"0";
        playerMedals.color = red;
        playerCoins.color = red;

        playerBanner.sprite = playerLose;
        playerScore.text = "" + player.tempScore;
        playerScore.color = Color.gray;
        playerLuckyScore.text = "";
    }
    /// <summary>
    /// A lucky bonus of zero hides its label; any other value is shown with a leading plus, so 15
    /// appears as +15.
    /// </summary>
    void _ShowLuckyScore()
    {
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

    /// <summary>
    /// The opponent's score has two special cases. The disconnected marker shows a localized text,
    /// and the fail marker shows the score the opponent reached in the room, greyed out.
    /// </summary>
    void _ShowScore()
    {
        playerScore.text = "" + data.playerScore;

        if (data.opponentScore == PvP_PlayerManager.DISCONNECTED_SCORE)
        {
            opponentScore.text = LocalizePvp.disconnected;
        }
        else if (data.opponentScore == PvP_PlayerManager.FAIL_SCORE)
        {
            var opponentScoreInPvp = ClientRoom.getCurrentRoom().PlayerManager.GetPlayerInfo(1).tempScore;
            opponentScore.text = "" + opponentScoreInPvp;
            opponentScore.color = Color.gray;
        } else
        {
            opponentScore.text = "" + data.opponentScore;
        }
    }

    public void ShowNormal(PVPWarResultData data)
    {
        // Stored first because _ShowScore and _ShowLuckyScore read it from the field rather than
        // from a parameter.
        this.data = data;
        Show(true);
        ShowTopBar();
        SingletonUICanvas<WaitingCanvas>.Instance.Show(false);
        failPanel.SetActive(false);
        normalPanel.SetActive(true);

        _ShowScore();
        _ShowLuckyScore();

        _setText(playerMedals, data.playerWarMedal);
        _setText(playerCoins, data.playerCoin);

        _setText(opponentMedals, data.opponentWarMedal);
        _setText(opponentCoins, data.opponentCoin);

        // The winner's medals and coins are green and the loser's are red; the banners, animation
        // and music follow the same outcome.
        if (data.isPlayerWin)
        {
            _ = Observable.Timer(TimeSpan.FromSeconds(0.01)).Subscribe(i =>
            {
                animator.enabled = true;
                animator.Play("Victory PVP");
            });

            playerBanner.sprite = playerWin;
            opponentBanner.sprite = opponentLose;

            playerMedals.color = green;
            playerCoins.color = green;

            opponentMedals.color = red;
            opponentCoins.color = red;

            Singleton<SoundManager>.Instance.PlayMusic("win");
        }
        else
        {
            _ = Observable.Timer(TimeSpan.FromSeconds(0.01)).Subscribe(i =>
            {
                animator.enabled = true;
                animator.Play("Failed PVP");
            });

            playerBanner.sprite = playerLose;
            opponentBanner.sprite = opponentWin;

            opponentMedals.color = green;
            opponentCoins.color = green;

            playerMedals.color = red;
            playerCoins.color = red;

            Singleton<SoundManager>.Instance.PlayMusic("lose");
        }

        playerCard.ShowNoEffect(data.playerInfo);
        opponentCard.ShowNoEffect(data.opponentInfo);
    }

    /// <summary>
    /// Positive amounts get a plus sign and others are shown as they are: 12 gives +12, 0 gives 0
    /// and -4 gives -4.
    /// </summary>
    void _setText(Text text, int number)
    {
        if (number > 0)
        {
            text.text = "+" + number;
        }
        else
        {
            text.text = $"{number}";
        }
    }
}
