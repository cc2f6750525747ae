/*
 * Drives the 1-vs-3 PvP matching screen. When the canvas is enabled it fills the place-reward
 * labels from server config and binds the ClientRoom callbacks. It then shows the four player
 * cards and either spins a waiting clock or starts a three-second countdown if the room is already
 * full. Joins and exits reported by ClientRoom start or cancel that countdown, and in random rooms
 * a bot timer locks the room and fills it with fake players. When the countdown ends readiness is
 * sent, and OnAllReady charges the entry fee, applies points and loads the match scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Photon;
using SkyForce;

[Singleton("Pvp/PVP_Matching1vs3")]
public class PVP_Matching1vs3 : SingletonUICanvasAutoClose<PVP_Matching1vs3>
{
	[SerializeField]
	private Button exitButton;
	[SerializeField]
	private Text countDown;
	[SerializeField]
	private GameObject clock;

	[SerializeField]
	public Text roomName;

	[SerializeField]
	private Text No1PointTxt;
	[SerializeField]
	private Text No2PointTxt;
	[SerializeField]
	private Text No3PointTxt;
	[SerializeField]
	private Text No4PointTxt;

	/// <summary>
	/// Set in OnEnableCanvas; the join, exit and countdown handlers all read it, so the canvas must
	/// be enabled before any of them runs.
	/// </summary>
	private ClientRoom clientRoom;

	/// <summary>
	/// Slot 0 holds the room master and slots 1 to 3 the opponents, matching the PlayerManager
	/// positions passed to OnPlayerJoin and OnPlayerExit.
	/// </summary>
	[SerializeField]
	private PVPCard[] cards;

	/// <summary>
	/// Invoked only after both timers are disposed, so listeners never see a countdown or bot fill
	/// still pending.
	/// </summary>
	public static Action onExitButtonClick;

	[SerializeField]
	private Text tip;

	/// <summary>
	/// Null means the clock is not spinning; _runWaitingEffect relies on this so a second call
	/// never stacks another endless rotation.
	/// </summary>
	private Tweener tweenerClock = null;
	private IDisposable countDownObservable = null;
	private IDisposable botTimerObservable = null;

	/// <summary>
	/// Static so the value AddPvpPoint returns in OnAllReady survives the scene load that follows.
	/// </summary>
	public static int tempPvpPoint = 0;

	// Use this for initialization
	private void Start()
	{
        OnBackAndroid = OnExitButtonClick;
		exitButton.AddListenerWithSound(OnExitButtonClick);
		// Zero-duration scale to zero hides the label until the countdown pops it in.
		countDown.transform.DOScale(Vector3.zero, 0f);
	}

	private void OnExitButtonClick()
	{
		countDown.text = String.Empty;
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
		
		if(onExitButtonClick !=null)
        {
			onExitButtonClick.Invoke();
        }
	}

	public void _runWaitingEffect()
	{
		if (tweenerClock == null)
		{
			// Adds -360 degrees on Z every second with linear ease and infinite loops (-1), giving
			// a steady clockwise spin.
			tweenerClock = clock.transform.DORotate(new Vector3(0, 0, -360), 1f, RotateMode.LocalAxisAdd)
				.SetEase(Ease.Linear)
				.SetLoops(-1)
				.Play<Tweener>();
		}
	}

	public void _stopWaitingEffect()
	{
		// Kill(false) stops the spin where it is; clearing the field lets _runWaitingEffect start
		// a fresh spin later.
		tweenerClock.Kill(false);
		tweenerClock = null;

		Tweener scale1 = clock.transform.DOScale(1.5f, 0.25f).SetEase(Ease.OutSine);
		Tweener scale2 = clock.transform.DOScale(1.2f, 0.25f).SetEase(Ease.InSine);

		// The sequence runs the pulse to 1.5 and the settle to 1.2 one after the other, 0.25 s
		// each, instead of letting both scale tweens fight.
		Sequence seq = DOTween.Sequence();

		seq.Append(scale1).Append(scale2).Play<Sequence>();
	}

	private void StartCountDown()
	{
		_stopWaitingEffect();

		// i counts elapsed seconds and the label shows 3 - i, so it reads 3, 2, 1 and finally 0
		// when i reaches 3.
		int i = 0;
		countDown.text = String.Empty + (3 - i);

		countDown.transform.DOScale(Vector3.zero, 0f).SetEase(Ease.OutSine).OnComplete
			(() =>
				{
					countDown.text = String.Empty + (3 - i);
					countDown.transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.InSine);
				});

		// Each one-second tick raises i; on the third tick the subscription disposes itself and
		// calls OnDoneCountDown, otherwise the label shrinks over 0.15 s, takes the new number and
		// grows back.
		countDownObservable = Observable.Interval(TimeSpan.FromSeconds(1f))
			.Subscribe((l) =>
				{
					i++;
					if (i == 3)
					{
						countDown.text = String.Empty + (3 - i);
						if (countDownObservable != null)
						{
							countDownObservable.Dispose();
							countDownObservable = null;
						}
						OnDoneCountDown();
					}
					else
					{
						countDown.transform.DOScale(Vector3.zero, 0.15f).SetEase(Ease.OutSine).OnComplete
							(() =>
							 {
								 countDown.text = String.Empty + (3 - i);
								 countDown.transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.InSine);
							 });
					}
				});
	}

	private void CancelCountDown()
	{
		// Restarting the clock and disposing the subscription here stops the ticks before they can
		// reach OnDoneCountDown.
		_runWaitingEffect();

		countDown.text = String.Empty;
		if (countDownObservable != null)
		{
			countDownObservable.Dispose();
			countDownObservable = null;
		}
	}

	private void OnDoneCountDown()
	{
		// Stays disabled until OnCancelReady; on a failed internet check the method returns with
		// the button still disabled and nothing sent.
		exitButton.interactable = false;
		if (Singleton<PVPControler>.Instance != null)
		{
			if (!Singleton<PVPControler>.Instance.checkInternet())
				return;
		}

		// The master chooses level and mode: from the bot's levelInfo when slot 1 is a
		// FakePhotonPlayer, otherwise from the current ship's level.
		if (PhotonNetwork.isMasterClient)
		{
			if (clientRoom.PlayerManager.SIZE == 2)
			{
				if (clientRoom.PlayerManager.GetPhotonPlayer(1) is FakePhotonPlayer)
				{
					FakePhotonPlayer player = (FakePhotonPlayer)clientRoom.PlayerManager.GetPhotonPlayer(1);
					clientRoom.sendReady(player.levelInfo.level, player.levelInfo.mode);
				}
				else
				{
					Helper.Level_Mode level_mode = Helper.GetLevelMode(Helper.GetCurrentLevelShip());
					clientRoom.sendReady(level_mode.level, (byte)level_mode.mode);
				}
			}
			else
			{
				if (clientRoom.PlayerManager.GetPhotonPlayer(1) is FakePhotonPlayer)
				{
					FakePhotonPlayer player = (FakePhotonPlayer)clientRoom.PlayerManager.GetPhotonPlayer(1);
					clientRoom.sendReady(player.levelInfo.level, player.levelInfo.mode);
				}
				else
				{
					Helper.Level_Mode level_mode = Helper.GetLevelMode(Helper.GetCurrentLevelShip());
					clientRoom.sendReady(level_mode.level, (byte)level_mode.mode);
				}
			}
		}
		else
		{
			// Non-master clients send -1 for both values, leaving the choice to the master.
			clientRoom.sendReady(-1, -1);
		}
	}

	public override void OnEnableCanvas()
	{
		base.OnEnableCanvas();
		Singleton<SoundManager>.Instance.PlayMusic("Scene ChooseMap", true);

		// Places 1 to 4 use indexes 0 to 3; the table is picked by currency and by whether the
		// rank is below Star, and Math.Abs strips the sign so the format string alone shows gain
		// or loss.
		if (PVPRoomInfo.typeMoney == TypeMoney.Gold)
		{
			if (Singleton<GameManager>.Instance.profileUser.GetCurrentRank() < PVPRank.Star)
			{
				No1PointTxt.text = string.Format(LocalizePvp.lb_addPoint, Math.Abs(ServerConfig.PvpConfig.p1vs3Gold.pLessTG3[0]));
				No2PointTxt.text = string.Format(LocalizePvp.lb_addPoint, Math.Abs(ServerConfig.PvpConfig.p1vs3Gold.pLessTG3[1]));
				No3PointTxt.text = string.Format(LocalizePvp.lb_subPoint, Math.Abs(ServerConfig.PvpConfig.p1vs3Gold.pLessTG3[2]));
				No4PointTxt.text = string.Format(LocalizePvp.lb_subPoint, Math.Abs(ServerConfig.PvpConfig.p1vs3Gold.pLessTG3[3]));
			}
			else
			{
				No1PointTxt.text = string.Format(LocalizePvp.lb_addPoint, Math.Abs(ServerConfig.PvpConfig.p1vs3Gold.pGreTEG3[0]));
				No2PointTxt.text = string.Format(LocalizePvp.lb_addPoint, Math.Abs(ServerConfig.PvpConfig.p1vs3Gold.pGreTEG3[1]));
				No3PointTxt.text = string.Format(LocalizePvp.lb_subPoint, Math.Abs(ServerConfig.PvpConfig.p1vs3Gold.pGreTEG3[2]));
				No4PointTxt.text = string.Format(LocalizePvp.lb_subPoint, Math.Abs(ServerConfig.PvpConfig.p1vs3Gold.pGreTEG3[3]));
			}
		}
		else
		{
			if (Singleton<GameManager>.Instance.profileUser.GetCurrentRank() < PVPRank.Star)
			{
				No1PointTxt.text = string.Format(LocalizePvp.lb_addPoint, Math.Abs(ServerConfig.PvpConfig.p1vs3Diamond.pLessTG3[0]));
				No2PointTxt.text = string.Format(LocalizePvp.lb_addPoint, Math.Abs(ServerConfig.PvpConfig.p1vs3Diamond.pLessTG3[1]));
				No3PointTxt.text = string.Format(LocalizePvp.lb_points, Math.Abs(ServerConfig.PvpConfig.p1vs3Diamond.pLessTG3[2]));
				No4PointTxt.text = string.Format(LocalizePvp.lb_points, Math.Abs(ServerConfig.PvpConfig.p1vs3Diamond.pLessTG3[3]));
			}

			else
			{
				No1PointTxt.text = string.Format(LocalizePvp.lb_addPoint, Math.Abs(ServerConfig.PvpConfig.p1vs3Diamond.pGreTEG3[0]));
				No2PointTxt.text = string.Format(LocalizePvp.lb_addPoint, Math.Abs(ServerConfig.PvpConfig.p1vs3Diamond.pGreTEG3[1]));
				No3PointTxt.text = string.Format(LocalizePvp.lb_points, Math.Abs(ServerConfig.PvpConfig.p1vs3Diamond.pGreTEG3[2]));
				No4PointTxt.text = string.Format(LocalizePvp.lb_points, Math.Abs(ServerConfig.PvpConfig.p1vs3Diamond.pGreTEG3[3]));
			}
		}

		// Callbacks are assigned, not added, so enabling the canvas again replaces them instead of
		// stacking handlers.
		clientRoom = ClientRoom.getCurrentRoom();
		clientRoom.PvpOnPlayerJoin = OnPlayerJoin;
		clientRoom.PvpOnPlayerExit = OnPlayerExit;
		clientRoom.PvpOnAllReady = OnAllReady;
		clientRoom.PvpOnCancelReady = OnCancelReady;

		PlayerInfo master = clientRoom.PlayerManager.GetPlayerInfo(0);
		cards[0].ShowNoEffect(master);

		//Master cua room hien tai
		if ((bool)PhotonNetwork.room.customProperties["random"])
		{
			// Random rooms hide the name; other rooms show the Photon room name.
			roomName.gameObject.SetActive(false);
		}
		else
		{
			roomName.gameObject.SetActive(true);
			roomName.text = PhotonNetwork.room.Name;
		}

		//Doi thu
		for (int i = 1; i <= 3; ++i)
		{
			// Opponent slots 1 to 3 are filled only where a Photon player is present; empty slots
			// are hidden.
			PlayerInfo opponentInfo = clientRoom.PlayerManager.GetPlayerInfo(i);
			PVPCard opponentCard = cards[i];
			if (opponentInfo.photonPlayer != null)
			{
				Debug.Log("FULL");

				Debug.Log("Opponent Info: " + Newtonsoft.Json.JsonConvert.SerializeObject(opponentInfo));

				// A zero-second timer defers the card display to a later frame, and AddTo drops
				// the subscription if the card is destroyed first.
				Observable.Timer(TimeSpan.FromSeconds(0))
					.Subscribe((l) =>
						{
							opponentCard.ShowNoEffect(opponentInfo);
						})
					.AddTo(opponentCard);
			}
			else
			{
				opponentCard.HideNoEffect();
			}
		}

		//Run waiting opponent;

		exitButton.interactable = true;
		// A room that is not yet full spins the clock (plus the bot timer in random rooms); a full
		// room goes straight to the countdown.
		if (!ClientRoom.getCurrentRoom().IsFull())
		{
			_runWaitingEffect();
			countDown.text = String.Empty;

			if ((bool)PhotonNetwork.room.CustomProperties["random"])
			{
				SetTimerBot();
			}
		}
		else
		{
			StartCountDown();
		}


		Helper.randomTipPvp(tip);
	}

	public override void OnDisableCanvas()
	{
		// Each card's light is switched off before the base class disables the canvas.
		for (int i = 0; i < cards.Length; i++)
		{
			cards[i].playerInfo.ActiveLight(false);
		}
		base.OnDisableCanvas();
	}

	private void SetTimerBot()
	{
		// After a random 0.05 to 3 s delay the room is locked against new joins, and any seats
		// still empty are filled with fake players.
		float time = UnityEngine.Random.Range(0.05f, 3f);
		botTimerObservable = Observable.Timer(TimeSpan.FromSeconds(time))
			.Subscribe((i) =>
				{
					clientRoom.LockRoom();
					if (!clientRoom.IsFull())
					{
						clientRoom.EnableFake1vs3(() => { });
					}
				});
	}

	private void OnAllReady(int level, int mode)
	{
		// Counts the turn, deducts PVPRoomInfo.n in the room's currency and applies the index-3
		// point value up front, storing the new total in tempPvpPoint.
		Singleton<GameManager>.Instance.profileUser.IncreasePvpTotalTurn();

		if (PVPRoomInfo.typeMoney == TypeMoney.Diamond)
		{
			Singleton<GameManager>.Instance.profileUser.AddDiamond(-PVPRoomInfo.n, Analytics.MONEY_PVP);
			if (Singleton<GameManager>.Instance.profileUser.GetCurrentRank() < PVPRank.Star)
			{
				tempPvpPoint = Singleton<GameManager>.Instance.profileUser.AddPvpPoint(ServerConfig.PvpConfig.p1vs3Diamond.pLessTG3[3]);
			}
			else
			{
				tempPvpPoint = Singleton<GameManager>.Instance.profileUser.AddPvpPoint(ServerConfig.PvpConfig.p1vs3Diamond.pGreTEG3[3]);
			}
		}
		else
		{
			Singleton<GameManager>.Instance.profileUser.AddCoin(-PVPRoomInfo.n, Analytics.MONEY_PVP);
			if (Singleton<GameManager>.Instance.profileUser.GetCurrentRank() < PVPRank.Star)
			{
				tempPvpPoint = Singleton<GameManager>.Instance.profileUser.AddPvpPoint(ServerConfig.PvpConfig.p1vs3Gold.pLessTG3[3]);
			}
			else
			{
				tempPvpPoint = Singleton<GameManager>.Instance.profileUser.AddPvpPoint(ServerConfig.PvpConfig.p1vs3Gold.pGreTEG3[3]);
			}
		}


		Singleton<GameManager>.Instance.profileUser.SetCurrentLevelSelect(level);
		Singleton<GameManager>.Instance.profileUser.SetCurrentModeSelect(mode);
		Singleton<GameManager>.Instance.profileUser.SetModeSelect(GameMode.PVP_1vs3);
		// Stores the chosen level, mode and PVP_1vs3 game mode before loading build scene 2, then
		// syncs the profile to the cloud.
		Singleton<LoadingManager>.Instance.LoadLevelAsync(2);

		PlayfabHelper.SyncDataToCloud();
	}

	private void OnCancelReady()
	{
		exitButton.interactable = true;
	}

	private void OnPlayerJoin(int pos)
	{
		PlayerInfo info = clientRoom.PlayerManager.GetPlayerInfo(pos);
		cards[pos].Show(info);

		// The last join locks the room and starts the countdown.
		if (clientRoom.PlayerManager.IsFull())
		{
			clientRoom.LockRoom();
			StartCountDown();
		}
	}

	private void OnPlayerExit(int pos)
	{
		// Unlocking lets a replacement join; the countdown is cancelled and the leaver's card
		// hidden.
		clientRoom.UnlockRoom();

		CancelCountDown();
		cards[pos].Hide();

		countDown.text = String.Empty;

		// CancelCountDown already restarted the spin, so the null guard makes this call a no-op.
		_runWaitingEffect();
	}
}
