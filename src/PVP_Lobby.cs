/*
 * Runs the PVP lobby popup. Each button plays a sound and forwards its click to a static Action
 * that outside code assigns, so the popup holds no navigation logic of its own. When the canvas is
 * shown, it starts the menu music and subscribes one countdown to SessionManager's tick stream,
 * either at once or from the CheckReset callback. It also refreshes the player's rank, points, win
 * rate, progress and gift a moment later. The tick subscription lives in one field and is disposed
 * when the canvas or the component is disabled, so the next show subscribes again.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;
using SkyForce;
using Newtonsoft.Json;

[Singleton("Pvp/PVP_Lobby")]
public class PVP_Lobby : SingletonUIPopupAutoClose<PVP_Lobby>
{
    [SerializeField] private Button backButton;
    public static Action backButtonClick;

    [SerializeField] private Button playButton;
    public static Action playButtonClick;
    [SerializeField] private Button joinButton;
    public static Action joinButtonClick;

    [SerializeField] private Button createButton;
    public static Action createButtonClick;
    
    [SerializeField] private Toggle tog1vs1, tog1vs3;

    [SerializeField] Button questionMarkButton;
    public static Action questionMarkButtonClick;

    [SerializeField] Button pvpButton;
    public static Action pvpButtonClick;

    [SerializeField] Image avatar;
    [SerializeField] Text name;
    [SerializeField] Text rankTxt,rankTxt2;
    [SerializeField] Image rankImg,rankImg2;
    [SerializeField] Text pvpPoint;
    [SerializeField] Text winRate;
    [SerializeField] private Text medal;
	
    [SerializeField] Text progressTxt;
    [SerializeField] Image progressImg;
	
	[SerializeField] Button rankingButton;
	public static Action rankingButtonClick;

    [SerializeField] Button rewardButton;
    public static Action rewardButtonClick;

    [SerializeField] Text remainTime;
    [SerializeField] PVP_Gift gift;

    [SerializeField] FlagLoader flagAvatar;

    void Start()
    {
        // OnBackAndroid copies backButtonClick's value at Start. A handler assigned to
        // backButtonClick later never reaches the Android back path, while the button lambda below
        // reads the field on every click.
        OnBackAndroid = backButtonClick;
        
        // Each listener reads its static Action at click time and skips it when null, so handlers
        // can be assigned or swapped after Start.
        Helper.AddListenerWithSound(rankingButton, () =>
        {
            if (rankingButtonClick != null)
            {
                rankingButtonClick();
            }
        });

        Helper.AddListenerWithSound(rewardButton, () =>
        {
            if (rewardButtonClick != null)
            {
                rewardButtonClick();
            }
        });

        Helper.AddListenerWithSound(backButton, () =>
        {
            if (backButtonClick != null)
            {
                backButtonClick();
            }
        });

        Helper.AddListenerWithSound(playButton, () =>
        {
            if (playButtonClick != null)
            {
                playButtonClick();
            }
        });

        Helper.AddListenerWithSound(joinButton, () =>
        {
            if (joinButtonClick != null)
            {
                joinButtonClick();
            }
        });

        Helper.AddListenerWithSound(createButton, () =>
        {
            if (createButtonClick != null)
            {
                createButtonClick();
            }
        });

        Helper.AddListenerWithSound(questionMarkButton,()=>{
            if(questionMarkButtonClick!=null){
                questionMarkButtonClick();
            }
        });

        Helper.AddListenerWithSound(pvpButton,()=>{
            if(pvpButtonClick !=null){
                pvpButtonClick();
            }
        });

        // Switches SessionManager's automatic reset check on while the lobby is alive; OnDisable
        // switches it off.
        SessionManager.enableAutoCheckReset = true;
    }

    public override void OnEnableCanvas()
    {
        base.OnEnableCanvas();

        Singleton<SoundManager>.Instance.PlayMusic("main menu 2", true);

        // Blanks the label so no old time shows before the first update.
        remainTime.text = string.Empty;

        // The tick == null check keeps a single subscription. If the observable is not ready yet,
        // the CheckReset callback below tries the same subscription again.
        if (SessionManager.tickObservable != null
            && tick == null)
        {
            updateRemainTime();
            tick = SessionManager.tickObservable.Subscribe(i =>
            {
                updateRemainTime();
            });
        }

        SessionManager.CheckReset(() =>
        {
            if (SessionManager.tickObservable != null
            && tick == null)
            {
                updateRemainTime();
                tick = SessionManager.tickObservable.Subscribe(i =>
                {
                    updateRemainTime();
                });
            }
        });

        // Runs updateDisplay about 0.02 seconds later instead of during enable. The subscription
        // is not kept, so it still fires if the canvas closes first.
        Observable.Timer(TimeSpan.FromSeconds(0.02)).Subscribe(_ =>
        {
            updateDisplay();
        });
    }

    public override void OnDisableCanvas()
    {
        base.OnDisableCanvas();
        // Disposing and nulling tick lets the next OnEnableCanvas subscribe again.
        if (tick != null)
        {
            tick.Dispose();
            tick = null;
        }
    }

    /// <summary>
    /// Fills every lobby widget from the current profile. The rank cast to int indexes both
    /// PvpSprite.rankSprites and the server rewardList, so both need an entry for every rank value.
    /// </summary>
    public void updateDisplay()
    {
        Profile profile = Singleton<GameManager>.Instance.profileUser;
        ObjectPooler pool = Singleton<GameManager>.Instance.objectPooler;

        PVPRank currentRank = profile.GetCurrentRank();
        Singleton<GameManager>.Instance.profileUser.GetAvatar((spr) =>
        {
            avatar.sprite = spr;
        });
        name.text = Singleton<GameManager>.Instance.profileUser.username;

        //rank
        string rankStr = PVPRankHelper.getRankTxt(profile.GetCurrentRank()) + " " + PVPRankHelper.getLevelRankTxt(profile.GetCurrentRank());

        rankTxt.text = rankStr;
		rankTxt2.text = rankStr;
		
        rankImg.sprite = Singleton<PvpSprite>.Instance.rankSprites[(int)currentRank];
        rankImg2.sprite = Singleton<PvpSprite>.Instance.rankSprites[(int)currentRank];

        pvpPoint.text = "" + Singleton<GameManager>.Instance.profileUser.GetPvpPoint();

        medal.text = "" + profile.GetPvPMedal();

        // Win rate is a rounded percent: 2 wins in 3 turns gives 100*2/3 = 66.67, shown as 67.
        // Zero turns shows "0" instead of dividing by zero.
        if (profile.GetPvpTotalTurn() != 0)
        {
            winRate.text = "" + Mathf.Round(100f* profile.GetPvpWinTurn() / profile.GetPvpTotalTurn());
        }
        else
        {
            winRate.text = "0";
        }

        //requirePoint
        int request = ServerConfig.PvpConfig.rewardList[(int)currentRank].pointRequest;

        // A value of -1 marks that there is no next rank, which shows the max text and a full bar.
        // Otherwise, 30 of 120 points shows "30/120" and scales the bar to 0.25 on x.
        if (profile.GetPvpProgressNextRank() != -1)
        {
            progressTxt.text = profile.GetPvpProgressNextRank() + "/"+ request;
            float rate = (float)profile.GetPvpProgressNextRank() / request;
            progressImg.transform.localScale = new Vector3(rate, 1, 1);
        }
        else
        {
            progressTxt.text = LocalizePvp.max;
            progressImg.transform.localScale = Vector3.one;
        }

        //gift
        gift.SetReward(ServerConfig.PvpConfig.rewardList[(int)profile.GetCurrentRank()]);
        gift.setReceivedGift(profile.IsReceivedPvpGiftForCurrentRank());
        flagAvatar.LoadFlag(PlayfabHelper.CountryCode);
    }   

    /// <summary>
    /// Any state other than tog1vs1 being on, including both toggles off, reports Mode1vs3.
    /// </summary>
    public PVPMode getPVPMode()
    {
        if (tog1vs1.isOn)
        {
            return PVPMode.Mode1vs1;
        }
        return PVPMode.Mode1vs3;
    }

    void OnEnable()
    {

    }

    /// <summary>
    /// Subscription to SessionManager.tickObservable; non-null means the countdown is already
    /// running.
    /// </summary>
    IDisposable tick;

    void updateRemainTime()
    {
        // Negative time clamps to zero. TimeSpan then splits the seconds: 90061 becomes 1 day, 1
        // hour, 1 minute and 1 second, placed into the localized endin format.
        int remainSec = SessionManager.RemainTime;

        if (remainSec < 0)
        {
            remainSec = 0;
        }

        TimeSpan time = TimeSpan.FromSeconds(remainSec);

        string timetxt = string.Format(LocalizePvp.endin, time.Days, time.Hours, time.Minutes, time.Seconds);

        if (remainTime != null)
        {
            remainTime.text = timetxt;
        }
    }

    /// <summary>
    /// Disposes tick here as well, so disabling the component ends the countdown whether or not
    /// OnDisableCanvas ran. It also turns off the reset check that Start turned on.
    /// </summary>
    void OnDisable()
    {
        if (tick != null)
        {
            tick.Dispose();
            tick = null;
        }
        SessionManager.enableAutoCheckReset = false;
    }
}
