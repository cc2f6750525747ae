/*
 * Runs the 1vs1 matchmaking screen over the current ClientRoom. On show, it displays the point
 * stakes for the room's currency and rank, hooks the room's join, exit, all-ready and cancel
 * callbacks, and shows the local player's card. With an opponent present, a three-second countdown
 * ends in sending ready. Otherwise a clock spins, and in random rooms a timer may fill the slot
 * with a fake or bot opponent. When the room reports all ready, OnAllReady charges the entry fee,
 * applies the tier's second point value, stores level and mode, and loads the gameplay scene.
 */
using DG.Tweening;
using Newtonsoft.Json;
using System;
using SkyForce;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Photon;
using UnityEngine.SocialPlatforms;

[Singleton("Pvp/PVP_Matching1vs1")]
public class PVP_Matching1vs1 : SingletonUICanvasAutoClose<PVP_Matching1vs1>
{
    [SerializeField] private Button exitButton;
    [SerializeField] private Text countDown;
    [SerializeField] private GameObject clock;
    [SerializeField] public Text roomName;
    [SerializeField] private Text winPointText;
    [SerializeField] private Text loosePointText;    

    /// <summary>
    /// Fetched again on each OnEnableCanvas; every event handler and bot timer acts on it.
    /// </summary>
    private ClientRoom clientRoom;

    [SerializeField] private PVPCard playerCard;
    [SerializeField] private PVPCard opponentCard;

    public static System.Action onExitButtonClick;

    [SerializeField] private Text tip;

    private Tweener tweenerClock;
    private IDisposable countDownObservable;
    private IDisposable botTimerObservable;

    /// <summary>
    /// Static so it outlives this screen; OnAllReady stores AddPvpPoint's return value here.
    /// </summary>
    public static IntProfile tempPvpPoint = new IntProfile(0);

    void Start()
    {
        // Android back and the exit button share one handler.
        OnBackAndroid = OnExitButtonClick;
        Helper.AddListenerWithSound(exitButton, OnExitButtonClick);
        // A zero scale hides the number until a countdown grows it.
        countDown.transform.DOScale(Vector3.zero, 0);
    }

    /// <summary>
    /// Disposes both the countdown and the bot timer before notifying listeners, so neither sends
    /// ready nor adds a bot after the player leaves.
    /// </summary>
    private void OnExitButtonClick()
    {
        countDown.text = string.Empty;

        if (countDownObservable != null)
        {
            countDownObservable.Dispose();
            countDownObservable = null;
        }
        if (botTimerObservable != null)
        {
            botTimerObservable.Dispose();
            botTimerObservable = null;
        }
        if (onExitButtonClick != null)
        {
            onExitButtonClick();
        }
    }

    public void _runWaitingEffect()
    {
        // The null check stops a second endless rotation from stacking on the clock;
        // _stopWaitingEffect clears the field so the spin can start again.
        if (tweenerClock == null)
        {
            tweenerClock = clock.transform.DORotate(new Vector3(0, 0, -360), 1, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1).Play();
        }
    }

    public void _stopWaitingEffect()
    {
        tweenerClock.Kill();
        tweenerClock = null;

        // After the spin stops, pulses the clock up to 1.5, then settles it at 1.2 over 0.5 s in
        // total.
        Tweener t1 = clock.transform.DOScale( 1.5f, 0.25f).SetEase(Ease.OutSine);
        Tweener t2 = clock.transform.DOScale(1.2f, 0.25f).SetEase(Ease.InSine);
        var sq = DOTween.Sequence();
        sq.Append(t1).Append(t2).Play();
    }

    /// <summary>
    /// Shows 3, then a one-second interval raises count. Ticks 1 and 2 shrink and regrow the label
    /// to show 2 and 1. Tick 3 shows 0, disposes the interval and calls OnDoneCountDown.
    /// </summary>
    private void StartCountDown()
    {
        _stopWaitingEffect();
        int count = 0;
        countDown.text = "" + (3 - count);
        // A zero-duration DOScale completes at once, so the label pops in from nothing.
        countDown.transform.DOScale(Vector3.zero, 0).SetEase(Ease.OutSine).OnComplete(() =>
        {
            countDown.text = "" + (3 - count);
            countDown.transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.InSine);
        });

        countDownObservable = Observable.Interval(TimeSpan.FromSeconds(1)).Subscribe(i =>
        {
             count++;
            if (count == 3)
            {
                countDown.text = "" + (3 - count);
                if (countDownObservable != null)
                {
                    countDownObservable.Dispose();
                    countDownObservable = null;
                }

                OnDoneCountDown();
            }
            else
            {
                countDown.transform.DOScale(Vector3.zero, 0.15f).SetEase(Ease.OutSine).OnComplete(() =>
                {
                    countDown.text = "" + (3 - count);
                    countDown.transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.InSine);
                });
            }
        });
    }

    /// <summary>
    /// Stops the interval before it reaches OnDoneCountDown and restarts the waiting clock;
    /// OnPlayerExit uses this.
    /// </summary>
    public void CancelCountDown()
    {
        _runWaitingEffect();
        countDown.text = string.Empty;

        if (countDownObservable != null)
        {
            countDownObservable.Dispose();
            countDownObservable = null;
        }
    }

    private void OnDoneCountDown()
    {
        // Exit is disabled before ready is sent; OnCancelReady or the next OnEnableCanvas turns it
        // back on. A failed internet check returns without sending ready.
        exitButton.interactable = false;

        if (Singleton<PVPControler>.Instance != null 
            && Singleton<PVPControler>.Instance.checkInternet() == false)
        {
            return;
        }

        // With two slots, the master client takes level and mode from the fake opponent's
        // levelInfo when slot 1 is a FakePhotonPlayer, or otherwise from the local current ship
        // level. Non-master clients send -1 for both values.
        if (PhotonNetwork.isMasterClient)
        {
            if (clientRoom.PlayerManager.SIZE == 2)
            {
                if (clientRoom.PlayerManager.GetPhotonPlayer(1) is FakePhotonPlayer)
                {
                    FakePhotonPlayer fake = (FakePhotonPlayer) clientRoom.PlayerManager.GetPhotonPlayer(1);
                    clientRoom.sendReady(fake.levelInfo.level, fake.levelInfo.mode);
                }
                else
                {
                    Helper.Level_Mode levelmod = Helper.GetLevelMode(Helper.GetCurrentLevelShip());
                    clientRoom.sendReady(levelmod.level, (byte)levelmod.mode);
                }
            }
        }
        else
        {
            clientRoom.sendReady(-1,-1);
        }
    }
	
	 public override void OnEnableCanvas()
    {
        base.OnEnableCanvas();

        Singleton<SoundManager>.Instance.PlayMusic("Scene ChooseMap", true);

        // Rank below 6 reads pLessTG3, and rank 6 or above reads pGreTEG3. Index 0 fills the
        // add-point label and index 1 the loss label, both as absolute values; gold's loss uses
        // lb_subPoint and diamond's uses lb_points.
        if (PVPRoomInfo.typeMoney == TypeMoney.Gold)
        {
            if ((int)Singleton<GameManager>.Instance.profileUser.GetCurrentRank() < 6)
            {
                winPointText.text = string.Format(LocalizePvp.lb_addPoint, Math.Abs(ServerConfig.PvpConfig.p1vs1Gold.pLessTG3[0]));
                loosePointText.text = string.Format(LocalizePvp.lb_subPoint, Math.Abs(ServerConfig.PvpConfig.p1vs1Gold.pLessTG3[1]));
            }
            else
            {
                winPointText.text = string.Format(LocalizePvp.lb_addPoint, Math.Abs(ServerConfig.PvpConfig.p1vs1Gold.pGreTEG3[0]));
                loosePointText.text = string.Format(LocalizePvp.lb_subPoint, Math.Abs(ServerConfig.PvpConfig.p1vs1Gold.pGreTEG3[1]));
            }
        }
        else
        {
            if ((int)Singleton<GameManager>.Instance.profileUser.GetCurrentRank() < 6)
            {
                winPointText.text = string.Format(LocalizePvp.lb_addPoint, Math.Abs(ServerConfig.PvpConfig.p1vs1Diamond.pLessTG3[0]));
                loosePointText.text = string.Format(LocalizePvp.lb_points, Math.Abs(ServerConfig.PvpConfig.p1vs1Diamond.pLessTG3[1]));
            }
            else
            {
                winPointText.text = string.Format(LocalizePvp.lb_addPoint, Math.Abs(ServerConfig.PvpConfig.p1vs1Diamond.pGreTEG3[0]));
                loosePointText.text = string.Format(LocalizePvp.lb_points, Math.Abs(ServerConfig.PvpConfig.p1vs1Diamond.pGreTEG3[1]));
            }
        }

        // Assigning rather than adding the handlers replaces whatever the room held before.
        clientRoom = ClientRoom.getCurrentRoom();
        clientRoom.PvpOnPlayerJoin = OnPlayerJoin;
        clientRoom.PvpOnPlayerExit = OnPlayerExit;
        clientRoom.PvpOnAllReady = OnAllReady;
        clientRoom.PvpOnCancelReady = OnCancelReady;

        PlayerInfo info = clientRoom.PlayerManager.GetPlayerInfo(0);
        playerCard.ShowNoEffect(info);

        // The room's "random" custom property hides the room name; otherwise the name is shown.
        if ((bool)PhotonNetwork.room.customProperties["random"])
        {
            roomName.gameObject.SetActive(false);
        }
        else
        {
            roomName.gameObject.SetActive(true);
            roomName.text = PhotonNetwork.room.Name;
        }

        PlayerInfo opponentInfo = clientRoom.PlayerManager.GetPlayerInfo(1);
        // An occupied slot 1 means the opponent was already there. Its card is shown through a
        // zero-second UniRx timer bound to opponentCard by AddTo, and the countdown starts at
        // once.
        if (opponentInfo.photonPlayer != null)
        {
            Debug.Log("FULL");
            Debug.Log("Opponent Info: " + JsonConvert.SerializeObject(opponentInfo));
            Observable.Timer(TimeSpan.FromSeconds(0)).Subscribe(i =>
            {
                opponentCard.ShowNoEffect(opponentInfo);
            }).AddTo(opponentCard);

            StartCountDown();
        }
        else
        {
            _runWaitingEffect();
            opponentCard.HideNoEffect();
            countDown.text = string.Empty;

            // A random room with no opponent gets a bot timer. The player's first PVP match clears
            // the first-time flag and, after 0.05–3 s, adds a bot with win rate 0; later matches
            // go through SetTimerBot.
            if ((bool)PhotonNetwork.room.CustomProperties["random"])
            {
                if (Singleton<GameManager>.Instance.profileUser.IsFirstTimePlayPvp())
                {
                    Singleton<GameManager>.Instance.profileUser.SetFirstTimePlayPvp(false);
                    float timer = UnityEngine.Random.Range(0.05f, 3f);
                    botTimerObservable = Observable.Timer(TimeSpan.FromSeconds(timer)).Subscribe(i =>
                    {
                        FirstTimePlay();
                    }).AddTo(this);
                }
                else
                {
                    SetTimerBot();
                }
            }
        }
        // Re-enabled on every show, because OnDoneCountDown disables it.
        exitButton.interactable = true;

        Helper.randomTipPvp(tip);
    }

    /// <summary>
    /// Turns off both cards' lights before the base disable runs.
    /// </summary>
    public override void OnDisableCanvas()
    {
        playerCard.playerInfo.ActiveLight(false);
        opponentCard.playerInfo.ActiveLight(false);
        base.OnDisableCanvas();
    }

    /// <summary>
    /// After a random 0.05–3 s delay, locks the room. If the room is still not full,
    /// Helper.DecideFunc with probFake picks either EnableFake1vs1, whose second callback falls
    /// back to a bot, or a bot directly. Each bot gets a random win rate from
    /// Helper.randomWinrateBot.
    /// </summary>
    private void SetTimerBot()
    {
        float timer = UnityEngine.Random.Range(0.05f, 3f);
        botTimerObservable = Observable.Timer(TimeSpan.FromSeconds(timer)).Subscribe(i =>
        {
            clientRoom.LockRoom();

            if (!clientRoom.IsFull())
            {
                bool fakeOpp = Helper.DecideFunc(ServerConfig.PvpConfig.probFake);

                if (fakeOpp)
                {
                    clientRoom.EnableFake1vs1(() => {

                    }, () =>
                    {
                        clientRoom.EnableBot1vs1();

                        clientRoom.PlayerManager.browseAllBotPlayer((playerInfo)=> {
                            float winrate = Helper.randomWinrateBot();
                            ((BotPhotonPlayer)playerInfo.photonPlayer).setWinRate(winrate);
                        });
                    });
                }
                else
                {
                    clientRoom.EnableBot1vs1();

                    clientRoom.PlayerManager.browseAllBotPlayer((playerInfo) => {
                        float winrate = Helper.randomWinrateBot();
                        ((BotPhotonPlayer)playerInfo.photonPlayer).setWinRate(winrate);
                    });
                }
            }
        });
    }

    /// <summary>
    /// The first-time bot gets a win rate of 0, unlike the random win rate in SetTimerBot.
    /// </summary>
    private void FirstTimePlay()
    {
        clientRoom.EnableBot1vs1();
        clientRoom.PlayerManager.browseAllBotPlayer((playerInfo) => {
            ((BotPhotonPlayer)playerInfo.photonPlayer).setWinRate(0f);
        });
    }

    #region OnEvent
    /// <summary>
    /// Deducts the entry fee PVPRoomInfo.n from diamonds or coins, then adds index 1 of the rank
    /// tier's points and keeps the result in tempPvpPoint. Level, mode and PVP_1vs1 are saved
    /// before the gameplay scene loads and data syncs to the cloud.
    /// </summary>
    private void OnAllReady(int level, int mode)
    {
        Singleton<GameManager>.Instance.profileUser.IncreasePvpTotalTurn();
        if (PVPRoomInfo.typeMoney == TypeMoney.Diamond)
        {
            Singleton<GameManager>.Instance.profileUser.AddDiamond(-PVPRoomInfo.n, Analytics.MONEY_PVP, false);

            if ((int)Singleton<GameManager>.Instance.profileUser.GetCurrentRank() >= 6)
            {
                tempPvpPoint.Value = Singleton<GameManager>.Instance.profileUser.AddPvpPoint(ServerConfig.PvpConfig.p1vs1Diamond.pGreTEG3[1]);
            }
            else
            {
                tempPvpPoint.Value = Singleton<GameManager>.Instance.profileUser.AddPvpPoint(ServerConfig.PvpConfig.p1vs1Diamond.pLessTG3[1]);
            }
        }
        else
        {
            Singleton<GameManager>.Instance.profileUser.AddCoin(-PVPRoomInfo.n, Analytics.MONEY_PVP, false);

            if ((int)Singleton<GameManager>.Instance.profileUser.GetCurrentRank() >= 6)
            {
                tempPvpPoint.Value = Singleton<GameManager>.Instance.profileUser.AddPvpPoint(ServerConfig.PvpConfig.p1vs1Gold.pGreTEG3[1]);
            }
            else
            {
                tempPvpPoint.Value = Singleton<GameManager>.Instance.profileUser.AddPvpPoint(ServerConfig.PvpConfig.p1vs1Gold.pLessTG3[1]);
            }
        }

        Singleton<GameManager>.Instance.profileUser.SetCurrentLevelSelect(level);
        Singleton<GameManager>.Instance.profileUser.SetCurrentModeSelect(mode);
        Singleton<GameManager>.Instance.profileUser.SetModeSelect(GameMode.PVP_1vs1);
        Singleton<LoadingManager>.Instance.LoadLevelAsync((int)SceneGame.Scene_GamePlay);
        PlayfabHelper.SyncDataToCloud();
    }

    private void OnCancelReady()
    {
        exitButton.interactable = true;
    }
  

    /// <summary>
    /// Shows the joined player's card. Once the room is full, locks it so no third player can join,
    /// and starts the countdown.
    /// </summary>
    private void OnPlayerJoin(int pos)
    {
        PlayerInfo info = clientRoom.PlayerManager.GetPlayerInfo(pos);
        opponentCard.Show(info);

        if (clientRoom.PlayerManager.IsFull())
        {
            clientRoom.LockRoom();
            StartCountDown();
        }
    }

    /// <summary>
    /// Unlocks the room so another player can join, cancels the countdown, hides the card and goes
    /// back to the spinning clock.
    /// </summary>
    private void OnPlayerExit(int pos)
    {
        clientRoom.UnlockRoom();
        CancelCountDown();
        opponentCard.Hide();
        countDown.text = string.Empty;
        _runWaitingEffect();
    }
    #endregion
}
