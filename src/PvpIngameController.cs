/*
 * Runs the client side of a PvP match: it wires a live room's event callbacks to the in-game UI,
 * settles stakes, PvP points, medals and tracking results when the match ends, and drives quick
 * play, rematch, disconnect and app-pause handling. Start calls InitPvp, which takes the current
 * ClientRoom, starts a 0.2-second reachability poll and assigns the room's delegates according to
 * whether it holds 2 or 4 players. The stake is charged and loss points are provisionally added in
 * onAllReady, and the end-game handlers first undo those points before recomputing the real
 * outcome, so the two must stay paired. The isQuickPlay flag is shared between QuickPlay,
 * OnJoinedLobby and the rematch handlers, and async carries the preloaded scene from
 * onAllWantToRematch to onAllReady.
 */
using System;
using DG.Tweening;
using Sirenix.Serialization.Utilities;
using SkyForce;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PvpIngameController : Singleton<PvpIngameController>
{
	/// <summary>
	/// Room in use, filled by InitPvp from ClientRoom.getCurrentRoom(); null when the scene starts
	/// without a room, and every handler below except SendScore uses it without a null check.
	/// </summary>
	public ClientRoom clientRoom;

	/// <summary>
	/// Subscription of the reachability poll; null whenever no poll is running, which lets
	/// StopCheckInternet be called any number of times.
	/// </summary>
	private IDisposable checkInternetObservable;

	/// <summary>
	/// Set by QuickPlay and consumed by OnJoinedLobby; while it is set, rematch offers and exits
	/// from the other side are ignored.
	/// </summary>
	private bool isQuickPlay;

	/// <summary>
	/// Scene load started by onAllWantToRematch with activation held back; onAllReady releases it,
	/// so onAllReady needs this to be assigned first.
	/// </summary>
	private AsyncOperation async;

	/// <summary>
	/// Wall-clock time taken when the app is paused mid-game; compared on resume to decide between
	/// catching up and disconnecting.
	/// </summary>
	private DateTime pauseTime;

	private void Start()
	{
		// InitPvp runs first so the room delegates are in place before the result screens can call
		// back into this controller.
		InitPvp();
		// The result screens expose static Action fields, so each assignment replaces any handler
		// a previous controller left there.
		PVP_Result1vs1.backButtonClick = new Action(Back);
		PVP_Result1vs1.quickPlayButtonClick = new Action(QuickPlay);
		PVP_Result1vs1.rematchButtonClick = new Action(Rematch);
		PVP_Result1vs3.backButtonClick = new Action(Back);
		PVP_Result1vs3.quickPlayButtonClick = new Action(QuickPlay);
		War_Result.backButtonClick = new Action(Back);
	}

	private void StartCheckInternet()
	{
		// Polls every 0.2 seconds; the first poll that finds no reachability disconnects Photon,
		// shows the disconnect popup via onDisconnect and disposes itself so the popup is raised
		// only once.
		checkInternetObservable = Observable.Interval(TimeSpan.FromSeconds(0.2)).Subscribe(delegate(long i)
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				PhotonNetwork.Disconnect();
				onDisconnect();
				StopCheckInternet();
			}
		});
	}

	private void StopCheckInternet()
	{
		if (checkInternetObservable != null)
		{
			checkInternetObservable.Dispose();
			checkInternetObservable = null;
		}
	}

	private void OnDisable()
	{
		// Ends the poll when the component is disabled so its callback never touches a destroyed
		// controller.
		StopCheckInternet();
	}

	private void Back()
	{
		// The lobby mode is chosen before leaving so the scene at build index 1 opens on the War
		// screen or the PvP lobby to match the mode just played.
		if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.PVP_War)
		{
			Singleton<GameManager>.Instance.typeModeLobby = TypeModeLobby.PVPWar;
		}
		else
		{
			Singleton<GameManager>.Instance.typeModeLobby = TypeModeLobby.PVPLobby;
		}
		if (ClientRoom.getCurrentRoom() != null)
		{
			// With a room, the scene load waits for the leave callback; without one it loads at
			// once.
			ClientRoom.getCurrentRoom().LeaveRoom(delegate
			{
				Singleton<LoadingManager>.Instance.LoadLevelAsync(1, false, false);
			});
		}
		else
		{
			Singleton<LoadingManager>.Instance.LoadLevelAsync(1, false, false);
		}
	}

	private void QuickPlay()
	{
		// Nothing happens unless the balance covers the stake; CheckEnoughMoney shows its own
		// popup on failure.
		if (CheckEnoughMoney(PVPRoomInfo.n, PVPRoomInfo.typeMoney))
		{
			isQuickPlay = true;
			if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.PVP_1vs1)
			{
				QuickPlay1vs1();
			}
			else
			{
				QuickPlay1vs3();
			}
		}
	}

	private void QuickPlay1vs1()
	{
		// The rematch button is disabled first so the player cannot ask for a rematch in the room
		// being left.
		if (SingletonUICanvas<PVP_Result1vs1>.Instantiated)
		{
			SingletonUICanvas<PVP_Result1vs1>.Instance.DisableRematch();
		}
		if (ClientRoom.getCurrentRoom() != null)
		{
			SingletonUICanvas<WaitingCanvas>.Instance.Show(LocalizePvp.leaving_room);
			// Online, the leave callback only updates the waiting text; the join itself waits for
			// the next OnJoinedLobby, which Photon's classic API delivers as a MonoBehaviour
			// message, and isQuickPlay stays set so that call performs it. Offline there is no
			// lobby, so OnJoinedLobby is called directly.
			clientRoom.LeaveRoom(delegate
			{
				SingletonUICanvas<WaitingCanvas>.Instance.Show(LocalizePvp.joining_other_room);
				if (PhotonNetwork.offlineMode)
				{
					OnJoinedLobby();
				}
			});
			return;
		}
		SingletonUICanvas<WaitingCanvas>.Instance.Show(LocalizePvp.joining_other_room);
		isQuickPlay = true;
		// Already in a lobby or offline, no lobby event will arrive, so the join starts
		// immediately.
		if (PhotonNetwork.insideLobby)
		{
			OnJoinedLobby();
		}
		else if (PhotonNetwork.offlineMode)
		{
			OnJoinedLobby();
		}
	}

	private void QuickPlay1vs3()
	{
		// Same sequence as QuickPlay1vs1 without disabling the 1vs1 rematch button; the room size
		// is picked later in OnJoinedLobby from the selected game mode.
		if (ClientRoom.getCurrentRoom() != null)
		{
			SingletonUICanvas<WaitingCanvas>.Instance.Show(LocalizePvp.leaving_room);
			clientRoom.LeaveRoom(delegate
			{
				SingletonUICanvas<WaitingCanvas>.Instance.Show(LocalizePvp.joining_other_room);
				if (PhotonNetwork.offlineMode)
				{
					OnJoinedLobby();
				}
			});
			return;
		}
		SingletonUICanvas<WaitingCanvas>.Instance.Show(LocalizePvp.joining_other_room);
		isQuickPlay = true;
		if (PhotonNetwork.insideLobby)
		{
			OnJoinedLobby();
		}
		else if (PhotonNetwork.offlineMode)
		{
			OnJoinedLobby();
		}
	}

	private void OnJoinedLobby()
	{
		// Room size is 2 for PVP_1vs1 and 4 for any other mode; it also decides which matching
		// canvas opens.
		byte num = ((Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.PVP_1vs1) ? ((byte)2) : ((byte)4));
		// Lobby joins that quick play did not start are ignored, and the flag is cleared before
		// joining so a second lobby event cannot start a second join.
		if (!isQuickPlay)
		{
			return;
		}
		isQuickPlay = false;
		if (PhotonNetwork.offlineMode)
		{
			// Offline matching goes through the bot variant with the same room and lobby
			// properties; both variants show the matching canvas on success and a retry popup on
			// failure.
			ClientRoom.joinRandomRoom_Bot(num, Helper.RoomProperties(PVPRoomInfo.typeMoney, PVPRoomInfo.n, true, Helper.GetCurrentLevelShip()), Helper.LobbyProperties, delegate
			{
				SingletonUICanvas<WaitingCanvas>.Instance.Show(false);
				if (num == 2)
				{
					SingletonUICanvas<PVP_Matching1vs1>.Instance.Show(true);
					// Sorting order 11 lifts the matching canvas above the result screens still
					// open from the finished match.
					SingletonUICanvas<PVP_Matching1vs1>.Instance.GetComponent<Canvas>().sortingOrder = 11;
					// The exit handler is set again on each join, replacing the previous static
					// one; it leaves the room, stops music and returns to the PvP lobby at build
					// index 1.
					PVP_Matching1vs1.onExitButtonClick = delegate
					{
						SingletonUICanvas<WaitingCanvas>.Instance.Show(LocalizePvp.leaving_room);
						ClientRoom.getCurrentRoom().LeaveRoom(delegate
						{
							Singleton<SoundManager>.Instance.StopMusic();
							Singleton<GameManager>.Instance.typeModeLobby = TypeModeLobby.PVPLobby;
							Singleton<LoadingManager>.Instance.LoadLevelAsync(1, false, false);
						});
					};
				}
				else if (num == 4)
				{
					SingletonUICanvas<PVP_Matching1vs3>.Instance.Show(true);
					SingletonUICanvas<PVP_Matching1vs3>.Instance.GetComponent<Canvas>().sortingOrder = 11;
					PVP_Matching1vs3.onExitButtonClick = delegate
					{
						SingletonUICanvas<WaitingCanvas>.Instance.Show(LocalizePvp.leaving_room);
						ClientRoom.getCurrentRoom().LeaveRoom(delegate
						{
							Singleton<SoundManager>.Instance.StopMusic();
							Singleton<GameManager>.Instance.typeModeLobby = TypeModeLobby.PVPLobby;
							Singleton<LoadingManager>.Instance.LoadLevelAsync(1, false, false);
						});
					};
				}
			}, delegate
			{
				SingletonUICanvas<WaitingCanvas>.Instance.Show(false);
				SingletonUICanvas<Popup>.Instance.Show(LocalizePvp.cannot_join_room, LocalizePvp.cannot_join_room_try_again, true);
			});
			return;
		}
		// Online path, identical to the offline one except for the join call.
		ClientRoom.joinRandomRoom(num, Helper.RoomProperties(PVPRoomInfo.typeMoney, PVPRoomInfo.n, true, Helper.GetCurrentLevelShip()), Helper.LobbyProperties, delegate
		{
			SingletonUICanvas<WaitingCanvas>.Instance.Show(false);
			if (num == 2)
			{
				SingletonUICanvas<PVP_Matching1vs1>.Instance.Show(true);
				SingletonUICanvas<PVP_Matching1vs1>.Instance.GetComponent<Canvas>().sortingOrder = 11;
				PVP_Matching1vs1.onExitButtonClick = delegate
				{
					SingletonUICanvas<WaitingCanvas>.Instance.Show(LocalizePvp.leaving_room);
					ClientRoom.getCurrentRoom().LeaveRoom(delegate
					{
						Singleton<SoundManager>.Instance.StopMusic();
						Singleton<GameManager>.Instance.typeModeLobby = TypeModeLobby.PVPLobby;
						Singleton<LoadingManager>.Instance.LoadLevelAsync(1, false, false);
					});
				};
			}
			else if (num == 4)
			{
				SingletonUICanvas<PVP_Matching1vs3>.Instance.Show(true);
				SingletonUICanvas<PVP_Matching1vs3>.Instance.GetComponent<Canvas>().sortingOrder = 11;
				PVP_Matching1vs3.onExitButtonClick = delegate
				{
					SingletonUICanvas<WaitingCanvas>.Instance.Show(LocalizePvp.leaving_room);
					ClientRoom.getCurrentRoom().LeaveRoom(delegate
					{
						Singleton<SoundManager>.Instance.StopMusic();
						Singleton<GameManager>.Instance.typeModeLobby = TypeModeLobby.PVPLobby;
						Singleton<LoadingManager>.Instance.LoadLevelAsync(1, false, false);
					});
				};
			}
		}, delegate
		{
			SingletonUICanvas<WaitingCanvas>.Instance.Show(false);
			SingletonUICanvas<Popup>.Instance.Show(LocalizePvp.cannot_join_room, LocalizePvp.cannot_join_room_try_again, true);
		});
	}

	private void Rematch()
	{
		// The stake is checked before anything is sent, so a player who cannot pay never signals a
		// rematch.
		if (!CheckEnoughMoney(PVPRoomInfo.n, PVPRoomInfo.typeMoney))
		{
			return;
		}
		Singleton<SoundManager>.Instance.StopMusic();
		if (SingletonUICanvas<PVP_Result1vs1>.Instantiated)
		{
			SingletonUICanvas<PVP_Result1vs1>.Instance.DisableRematch();
		}
		// Sends the rematch request, then shows a waiting popup naming the player at index 1, the
		// opponent in a 2-player room.
		clientRoom.Rematch();
		SingletonUICanvas<PVP_RematchPopup>.Instance.ShowWaitingOther(clientRoom.PlayerManager.GetPlayerInfo(1).name, PVPRoomInfo.typeMoney, PVPRoomInfo.n);
		PVP_RematchPopup.leaveButtonClick = new Action(OnLeaveRematch);
	}

	/// <summary>
	/// Shared leave handler for all rematch popups: closes the popup and, if still in a room,
	/// leaves it and only hides the waiting canvas, so the player stays on the result screen.
	/// </summary>
	private void OnLeaveRematch()
	{
		SingletonUICanvas<PVP_RematchPopup>.Instance.Show(false);
		if (ClientRoom.getCurrentRoom() != null)
		{
			SingletonUICanvas<WaitingCanvas>.Instance.Show(LocalizePvp.leaving_room);
			ClientRoom.getCurrentRoom().LeaveRoom(delegate
			{
				SingletonUICanvas<WaitingCanvas>.Instance.Hide();
			});
		}
		else
		{
			SingletonUICanvas<PVP_RematchPopup>.Instance.Show(false);
		}
	}

	/// <summary>
	/// Returns true only when the balance of the given currency is at least n; equality passes
	/// because the test is strict. For example, 300 coins against n = 500 shows the not-enough-coin
	/// popup and returns false. Any currency other than Gold or Diamond logs an error and fails.
	/// </summary>
	private bool CheckEnoughMoney(int n, TypeMoney type)
	{
		if (type == TypeMoney.Gold)
		{
			if (Singleton<GameManager>.Instance.profileUser.GetCoin() < n)
			{
				SingletonUICanvas<Popup>.Instance.Show(LocalizePvp.not_enough_resource, LocalizePvp.not_enough_coin_to_bet, true);
				return false;
			}
		}
		else if (type == TypeMoney.Diamond)
		{
			if (Singleton<GameManager>.Instance.profileUser.GetDiamond() < n)
			{
				SingletonUICanvas<Popup>.Instance.Show(LocalizePvp.not_enough_resource, LocalizePvp.not_enough_diamond_to_bet, true);
				return false;
			}
		}
		else
		{
			Debug.LogError("Error");
			return false;
		}
		return true;
	}

	private void InitPvp()
	{
		// Without a room nothing is wired and no reachability poll starts, so the scene runs as a
		// plain game.
		clientRoom = ClientRoom.getCurrentRoom();
		if (!(clientRoom == null))
		{
			StartCheckInternet();
			// Room size selects the UI: 2 players use the 1vs1 canvas, 4 use the per-player panel;
			// other sizes leave the delegates unset.
			if (clientRoom.PlayerManager.SIZE == 2)
			{
				InitPvp1vs1();
			}
			else if (clientRoom.PlayerManager.SIZE == 4)
			{
				InitPvp1vs3();
			}
		}
	}

	private void InitPvp1vs1()
	{
		// Wiring is skipped entirely if the 1vs1 canvas instance is null.
		if (!(SingletonUICanvas<PVP_CanvasIngame1vs1>.Instance == null))
		{
			SingletonUICanvas<PVP_CanvasIngame1vs1>.Instance.Show(true);
			clientRoom.PvpOnDisconnect = new Action(onDisconnect);
			clientRoom.PvpOnPlayerExit = new Action<int>(onPlayerExit);
			clientRoom.PvpOnAllEndGame = new Action(onAllEndGame);
			clientRoom.PvpOnPlayerFail = new Action<byte>(onPlayerFail);
			// Score, HP, item and shield events go straight to the canvas methods; StopListenPVPUI
			// later swaps these four out.
			clientRoom.PvpOnScoreChange = new Action<byte, int>(SingletonUICanvas<PVP_CanvasIngame1vs1>.Instance.OnScoreChange);
			clientRoom.PvpOnHpChange = new Action<byte, float>(SingletonUICanvas<PVP_CanvasIngame1vs1>.Instance.OnHpChange);
			clientRoom.PvpOnEatItem = new Action<byte, int>(SingletonUICanvas<PVP_CanvasIngame1vs1>.Instance.OnEatItem);
			clientRoom.PvpOnDisableShield = new Action<byte>(SingletonUICanvas<PVP_CanvasIngame1vs1>.Instance.OnDisableShield);
			clientRoom.PVPOnUpdateShieldInfo = new Action<byte, int>(SingletonUICanvas<PVP_CanvasIngame1vs1>.Instance.OnUpdateShieldInfo);
			clientRoom.PvpOnReceiveLuckyMoney = new Action(onReceiveLuckyMoney);
			clientRoom.PVPOnOtherWantRematch = new Action(onOtherWantToRematch);
			clientRoom.PVPOnAllWannaRematch = new Action(onAllWantToRematch);
			clientRoom.PVPOnOtherExitRematch = new Action(onOtherExitRematch);
			clientRoom.PvpOnAllReady = new Action<int, int>(onAllReady);
			// The exit handler is registered three ways: on the close stack, on the top panel's
			// exit callback and on the canvas's own exit button.
			Singleton<GameManager>.Instance.m_objectCloseStack.Push(new Action(OnExitButtonClick));
			Singleton<GameController>.Instance.uiController.topUIPanel.SetExitClickCallback(OnExitButtonClick);
			SingletonUICanvas<PVP_CanvasIngame1vs1>.Instance.exitButton.onClick.AddListener(OnExitButtonClick);
		}
	}

	private void InitPvp1vs3()
	{
		// The 1vs1 canvas and both of its player views are hidden so only the 4-player panel
		// shows.
		SingletonUICanvas<PVP_CanvasIngame1vs1>.Instance.Show(false);
		SingletonUICanvas<PVP_CanvasIngame1vs1>.Instance.player.gameObject.SetActive(false);
		SingletonUICanvas<PVP_CanvasIngame1vs1>.Instance.opponent.gameObject.SetActive(false);
		ShowUIPvp1vs3();
		clientRoom.PvpOnDisconnect = new Action(onDisconnect);
		clientRoom.PvpOnPlayerExit = new Action<int>(onPlayerExit);
		clientRoom.PvpOnAllEndGame = new Action(onAllEndGame);
		clientRoom.PvpOnPlayerFail = new Action<byte>(onPlayerFail);
		clientRoom.PvpOnScoreChange = new Action<byte, int>(SingletonUICanvas<PVP_UIPlayer>.Instance.OnScoreChange);
		clientRoom.PvpOnHpChange = new Action<byte, float>(SingletonUICanvas<PVP_UIPlayer>.Instance.OnHpChange);
		clientRoom.PvpOnEatItem = new Action<byte, int>(SingletonUICanvas<PVP_UIPlayer>.Instance.OnEatItem);
		clientRoom.PvpOnDisableShield = new Action<byte>(SingletonUICanvas<PVP_UIPlayer>.Instance.OnDisableShield);
		// Shield info has no display in this layout, so it gets an empty delegate rather than
		// being left unset.
		clientRoom.PVPOnUpdateShieldInfo = delegate
		{
		};
		clientRoom.PvpOnReceiveLuckyMoney = new Action(onReceiveLuckyMoney);
		clientRoom.PVPOnOtherWantRematch = new Action(onOtherWantToRematch);
		clientRoom.PVPOnAllWannaRematch = new Action(onAllWantToRematch);
		clientRoom.PVPOnOtherExitRematch = new Action(onOtherExitRematch);
		clientRoom.PvpOnAllReady = new Action<int, int>(onAllReady);
		Singleton<GameManager>.Instance.m_objectCloseStack.Push(new Action(OnExitButtonClick));
		// Unlike the 1vs1 setup, no listener is added to a canvas exit button here.
		Singleton<GameController>.Instance.uiController.topUIPanel.SetExitClickCallback(OnExitButtonClick);
	}

	/// <summary>
	/// Replaces the four gameplay UI delegates with log-only ones so score, HP, item and shield
	/// events arriving after the match has ended no longer change the in-game UI.
	/// </summary>
	private void StopListenPVPUI()
	{
		clientRoom.PvpOnScoreChange = delegate
		{
			DebugCustom.LogErrorEditor("SCORE CHANGE");
		};
		clientRoom.PvpOnHpChange = delegate
		{
			DebugCustom.LogErrorEditor("HP CHANGE");
		};
		clientRoom.PvpOnEatItem = delegate
		{
			DebugCustom.LogErrorEditor("EAT ITEM");
		};
		clientRoom.PvpOnDisableShield = delegate
		{
			DebugCustom.LogErrorEditor("DISABLE SHIELD");
		};
	}

	private void OnExitButtonClick()
	{
		// Input stays off while the confirm popup is open; both the confirm and cancel branches
		// turn it back on.
		Singleton<GameController>.Instance.isReceiveInput = false;
		SingletonUICanvas<OkCancelPopup>.Instance.ShowPopup(LocalizePvp.are_you_sure, LocalizePvp.exit_game_and_fail, delegate
		{
			// Leaving counts as an EXIT result in tracking before the room is left.
			PvpTracking.getCurrentTrackInfo().result = PvpEndGameResult.EXIT;
			PvpTracking.SaveCurrentTrackInfo();
			Singleton<GameController>.Instance.isReceiveInput = true;
			SingletonUICanvas<WaitingCanvas>.Instance.Show(LocalizePvp.leaving_room);
			// The leave callback is empty and the scene load at build index 1 starts right after,
			// without waiting for the leave to finish.
			clientRoom.LeaveRoom(delegate
			{
			});
			if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.PVP_War)
			{
				Singleton<GameManager>.Instance.typeModeLobby = TypeModeLobby.PVPWar;
			}
			else
			{
				Singleton<GameManager>.Instance.typeModeLobby = TypeModeLobby.PVPLobby;
			}
			Singleton<LoadingManager>.Instance.LoadLevelAsync(1, false, false);
			Helper.UpdateWinRateAndRank();
		}, delegate
		{
			Singleton<GameController>.Instance.isReceiveInput = true;
			// The handler is pushed back onto the close stack so it is there again after the popup
			// is cancelled.
			Singleton<GameManager>.Instance.m_objectCloseStack.Push(new Action(OnExitButtonClick));
		});
	}

	private void ShowUIPvp1vs3()
	{
		SingletonUICanvas<PVP_UIPlayer>.Instance.Show(true);
	}

	private void HideUIPvp1vs3()
	{
		SingletonUICanvas<PVP_UIPlayer>.Instance.Show(false);
	}

	/// <summary>
	/// Public entry for gameplay code to report the local score; ignored when there is no room.
	/// </summary>
	public void SendScore(int score)
	{
		if (clientRoom != null)
		{
			clientRoom.updateScore(score);
		}
	}

	private void onOtherWantToRematch()
	{
		// Offers are ignored during quick play and in War mode, which has no rematch.
		if (!isQuickPlay && Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() != GameMode.PVP_War)
		{
			if (SingletonUICanvas<PVP_Result1vs1>.Instantiated)
			{
				SingletonUICanvas<PVP_Result1vs1>.Instance.DisableRematch();
			}
			SingletonUICanvas<PVP_RematchPopup>.Instance.ShowOtherPlayerWantRematch(clientRoom.PlayerManager.GetPlayerInfo(1).name, PVPRoomInfo.typeMoney, PVPRoomInfo.n);
			PVP_RematchPopup.leaveButtonClick = new Action(OnLeaveRematch);
			// Agreeing checks the stake again and then sends this side's own rematch request.
			PVP_RematchPopup.agreeButtonClick = delegate
			{
				if (CheckEnoughMoney(PVPRoomInfo.n, PVPRoomInfo.typeMoney))
				{
					ClientRoom.getCurrentRoom().Rematch();
				}
			};
		}
	}

	private void onAllWantToRematch()
	{
		SingletonUICanvas<PVP_RematchPopup>.Instance.Show(false);
		SingletonUICanvas<WaitingCanvas>.Instance.Show(LocalizePvp.loading);
		// The gameplay scene loads in the background with activation held back; Unity stops
		// reported progress at 0.9 in that state, so the 0.8 threshold is reachable.
		async = SceneManager.LoadSceneAsync("GamePlay");
		async.allowSceneActivation = false;
		bool readySent = false;
		IDisposable disposable = null;
		disposable = async.AsAsyncOperationObservable(new UniRx.Progress<float>(delegate(float f)
		{
			// readySent makes the ready message go out once even though progress is reported many
			// times.
			if (f >= 0.8f && !readySent)
			{
				readySent = true;
				// With a fake opponent, the level and mode come from that fake player; otherwise
				// the master client picks them from the current ship level and the other client
				// sends -1, -1.
				if (clientRoom.PlayerManager.IsFake(1))
				{
					FakePhotonPlayer fakePhotonPlayer = (FakePhotonPlayer)clientRoom.PlayerManager.GetPhotonPlayer(1);
					clientRoom.sendReady(fakePhotonPlayer.levelInfo.level, fakePhotonPlayer.levelInfo.mode);
				}
				else if (PhotonNetwork.isMasterClient)
				{
					Helper.Level_Mode levelMode = Helper.GetLevelMode(Helper.GetCurrentLevelShip());
					ClientRoom.getCurrentRoom().sendReady(levelMode.level, (byte)levelMode.mode);
					clientRoom.sendReady(levelMode.level, (byte)levelMode.mode);
				}
				else
				{
					clientRoom.sendReady(-1, -1);
				}
				// The subscription is disposed once ready is sent, so later progress reports are
				// not handled.
				disposable.Dispose();
			}
		})).Subscribe();
	}

	private void onOtherExitRematch()
	{
		if (!isQuickPlay && Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() != GameMode.PVP_War)
		{
			if (SingletonUICanvas<PVP_Result1vs1>.Instantiated)
			{
				SingletonUICanvas<PVP_Result1vs1>.Instance.DisableRematch();
			}
			SingletonUICanvas<PVP_RematchPopup>.Instance.ShowOtherExit(clientRoom.PlayerManager.GetPlayerInfo(1).name);
			PVP_RematchPopup.leaveButtonClick = new Action(OnLeaveRematch);
		}
	}

	private void onAllReady(int level, int mode)
	{
		// Room size selects between the 1vs1 and 1vs3 point tables, indexed [1] and [3]
		// respectively.
		if (ClientRoom.getCurrentRoom().PlayerManager.SIZE == 2)
		{
			// The stake is charged here, at match start, before the result is known.
			Singleton<GameManager>.Instance.profileUser.IncreasePvpTotalTurn();
			if (PVPRoomInfo.typeMoney == TypeMoney.Diamond)
			{
				Singleton<GameManager>.Instance.profileUser.AddDiamond(-PVPRoomInfo.n, Analytics.MONEY_PVP, false);
				if (Singleton<GameManager>.Instance.profileUser.GetCurrentRank() >= PVPRank.Sapphire_1)
				{
					// Loss points are added provisionally and the return value is stored; the
					// end-game handlers subtract this stored value first, so if the match never
					// reaches the end-game handlers the provisional loss stays on the profile.
					PVP_Matching1vs1.tempPvpPoint.Value = Singleton<GameManager>.Instance.profileUser.AddPvpPoint(ServerConfig.PvpConfig.p1vs1Diamond.pGreTEG3[1]);
				}
				else
				{
					PVP_Matching1vs1.tempPvpPoint.Value = Singleton<GameManager>.Instance.profileUser.AddPvpPoint(ServerConfig.PvpConfig.p1vs1Diamond.pLessTG3[1]);
				}
			}
			else
			{
				Singleton<GameManager>.Instance.profileUser.AddCoin(-PVPRoomInfo.n, Analytics.MONEY_PVP, false);
				if (Singleton<GameManager>.Instance.profileUser.GetCurrentRank() >= PVPRank.Sapphire_1)
				{
					PVP_Matching1vs1.tempPvpPoint.Value = Singleton<GameManager>.Instance.profileUser.AddPvpPoint(ServerConfig.PvpConfig.p1vs1Gold.pGreTEG3[1]);
				}
				else
				{
					PVP_Matching1vs1.tempPvpPoint.Value = Singleton<GameManager>.Instance.profileUser.AddPvpPoint(ServerConfig.PvpConfig.p1vs1Gold.pLessTG3[1]);
				}
			}
		}
		else if (ClientRoom.getCurrentRoom().PlayerManager.SIZE == 4)
		{
			Singleton<GameManager>.Instance.profileUser.IncreasePvpTotalTurn();
			if (PVPRoomInfo.typeMoney == TypeMoney.Diamond)
			{
				Singleton<GameManager>.Instance.profileUser.AddDiamond(-PVPRoomInfo.n, Analytics.MONEY_PVP, false);
				if (Singleton<GameManager>.Instance.profileUser.GetCurrentRank() >= PVPRank.Sapphire_1)
				{
					// In the 4-player case the stored value is a plain field rather than a
					// reactive Value.
					PVP_Matching1vs3.tempPvpPoint = Singleton<GameManager>.Instance.profileUser.AddPvpPoint(ServerConfig.PvpConfig.p1vs3Diamond.pGreTEG3[3]);
				}
				else
				{
					PVP_Matching1vs3.tempPvpPoint = Singleton<GameManager>.Instance.profileUser.AddPvpPoint(ServerConfig.PvpConfig.p1vs3Diamond.pLessTG3[3]);
				}
			}
			else
			{
				Singleton<GameManager>.Instance.profileUser.AddCoin(-PVPRoomInfo.n, Analytics.MONEY_PVP, false);
				if (Singleton<GameManager>.Instance.profileUser.GetCurrentRank() >= PVPRank.Sapphire_1)
				{
					PVP_Matching1vs3.tempPvpPoint = Singleton<GameManager>.Instance.profileUser.AddPvpPoint(ServerConfig.PvpConfig.p1vs3Gold.pGreTEG3[3]);
				}
				else
				{
					PVP_Matching1vs3.tempPvpPoint = Singleton<GameManager>.Instance.profileUser.AddPvpPoint(ServerConfig.PvpConfig.p1vs3Gold.pLessTG3[3]);
				}
			}
		}
		// The agreed level and mode are stored before the held-back scene is activated so the new
		// scene reads them.
		Singleton<GameManager>.Instance.profileUser.SetCurrentLevelSelect(level);
		Singleton<GameManager>.Instance.profileUser.SetCurrentModeSelect(mode);
		async.allowSceneActivation = true;
		PlayfabHelper.SyncDataToCloud();
	}

	private void onPlayerFail(byte pos)
	{
		// Only 4-player rooms show per-player failure; in 1vs1 a failure is handled at end of
		// game.
		if (clientRoom.PlayerManager.SIZE == 4)
		{
			onPlayerFail1vs3(pos);
		}
	}

	private void onPlayerFail1vs3(byte pos)
	{
		SingletonUICanvas<PVP_UIPlayer>.Instance.OnPlayerFailed(pos);
	}

	private void onDisconnect()
	{
		// Any waiting text is replaced by the disconnect popup.
		SingletonUICanvas<WaitingCanvas>.Instance.Show(false);
		SingletonUICanvas<Popup>.Instance.Show(LocalizePvp.disconnected, LocalizePvp.disconnected_try_again, true);
		// Every bot and fake opponent is stopped so it no longer acts after the connection is
		// gone.
		clientRoom.PlayerManager.browseAllBotPlayer(delegate(PlayerInfo info)
		{
			((BotPhotonPlayer)info.photonPlayer).Stop();
		});
		clientRoom.PlayerManager.browserAllFakePlayer(delegate(PlayerInfo info)
		{
			((FakePhotonPlayer)info.photonPlayer).Stop();
		});
		// Gameplay is frozen with time scale 0 until the popup is closed; closing it restores
		// scale 1 and loads MainMenu with the lobby mode set to ChooseLevel.
		Helper.SetTimeScale(0f);
		SingletonUICanvas<Popup>.Instance.SetOnHide(delegate
		{
			Helper.SetTimeScale(1f);
			SingletonUICanvas<WaitingCanvas>.Instance.Show(LocalizePvp.leaving_room);
			Singleton<GameManager>.Instance.typeModeLobby = TypeModeLobby.ChooseLevel;
			AsyncOperation asyncOperation2 = SceneManager.LoadSceneAsync("MainMenu");
			asyncOperation2.allowSceneActivation = true;
		});
		if (SingletonUICanvas<PVP_RematchPopup>.Instantiated)
		{
			SingletonUICanvas<PVP_RematchPopup>.Instance.Show(false);
		}
		// DISCONNECT is recorded only if the 1vs1 result screen is not showing, so a finished
		// match keeps its result.
		if (!isShowResult())
		{
			PvpTracking.getCurrentTrackInfo().result = PvpEndGameResult.DISCONNECT;
			PvpTracking.SaveCurrentTrackInfo();
		}
	}

	/// <summary>
	/// True only when the 1vs1 result canvas exists and is showing.
	/// </summary>
	private bool isShowResult()
	{
		if (!SingletonUICanvas<PVP_Result1vs1>.Instantiated || !SingletonUICanvas<PVP_Result1vs1>.Instance.isShow)
		{
			return false;
		}
		return true;
	}

	private void onPlayerExit(int pos)
	{
	}

	private void onAllEndGame()
	{
		// Time scale is reset first in case a pause catch-up or the disconnect freeze left it
		// changed.
		Time.timeScale = 1f;
		SingletonUICanvas<WaitingCanvas>.Instance.Show(false);
		StopListenPVPUI();
		// If the game state machine is not in state 7, it is switched to GameOver with the victory
		// notice shown and isVictory set.
		if (Singleton<GameController>.Instance.fsmController.GameFSM.GetCurrentState() != 7)
		{
			Singleton<GameController>.Instance.uiController.topUIPanel.ShowNotiVictory();
			Singleton<GameController>.Instance.isVictory = true;
			Singleton<GameController>.Instance.fsmController.ChangeState(GameState.GameOver);
		}
		DebugCustom.LogEditor("ALL ENDGAME - - - - - - - - - -");
		// Two-player rooms branch on mode; a 2-player room in a mode other than PVP_1vs1 or
		// PVP_War gets no result.
		if (clientRoom.PlayerManager.SIZE == 2)
		{
			if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.PVP_1vs1)
			{
				OnAllEndGame1vs1();
			}
			else if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.PVP_War)
			{
				OnAllEndGameWar();
			}
		}
		else if (clientRoom.PlayerManager.SIZE == 4)
		{
			OnAllEndGame1vs3();
		}
	}

	private void OnAllEndGame1vs1()
	{
		// Undoes the provisional loss points from onAllReady before the real outcome is applied.
		Singleton<GameManager>.Instance.profileUser.AddPvpPoint(-PVP_Matching1vs1.tempPvpPoint.Value);
		// When DoLuckyScoreIfNeeded returns true, this method settles nothing more.
		if (clientRoom.DoLuckyScoreIfNeeded())
		{
			return;
		}
		// Index 0 is the local player. On a local failure the loss points for index [1] are added
		// back, so the final change equals the provisional one.
		if (clientRoom.PlayerManager.IsFailed(0))
		{
			DebugCustom.LogEditor("Player Failed");
			if (PVPRoomInfo.typeMoney == TypeMoney.Gold)
			{
				if (Singleton<GameManager>.Instance.profileUser.GetCurrentRank() < PVPRank.Sapphire_1)
				{
					Singleton<GameManager>.Instance.profileUser.AddPvpPoint(ServerConfig.PvpConfig.p1vs1Gold.pLessTG3[1]);
				}
				else
				{
					Singleton<GameManager>.Instance.profileUser.AddPvpPoint(ServerConfig.PvpConfig.p1vs1Gold.pGreTEG3[1]);
				}
				PlayfabHelper.UpdatePvpPoint(Singleton<GameManager>.Instance.profileUser.GetPvpPoint(), null, null);
			}
			else
			{
				if (Singleton<GameManager>.Instance.profileUser.GetCurrentRank() < PVPRank.Sapphire_1)
				{
					Singleton<GameManager>.Instance.profileUser.AddPvpPoint(ServerConfig.PvpConfig.p1vs1Diamond.pLessTG3[1]);
				}
				else
				{
					Singleton<GameManager>.Instance.profileUser.AddPvpPoint(ServerConfig.PvpConfig.p1vs1Diamond.pGreTEG3[1]);
				}
				PlayfabHelper.UpdatePvpPoint(Singleton<GameManager>.Instance.profileUser.GetPvpPoint(), null, null);
			}
			// The result screen opens only when the skull animation finishes; tracking is saved
			// right away.
			SingletonUICanvas<PVP_CanvasIngame1vs1>.Instance.player.runSkullAnim(delegate
			{
				SingletonUICanvas<PVP_Result1vs1>.Instance.ShowFail(false);
			});
			PvpTracking.getCurrentTrackInfo().result = PvpEndGameResult.FAIL_HP;
			PvpTracking.SaveCurrentTrackInfo();
			PlayfabHelper.SyncDataToCloud();
			return;
		}
		if (clientRoom.PlayerManager.IsFailed(1))
		{
			// Opponent failure still computes the normal result, so scores decide the awards as
			// usual.
			SingletonUICanvas<PVP_CanvasIngame1vs1>.Instance.opponent.runSkullAnim(delegate
			{
				PVPResult1vs1Data d = CalculateResult1vs1Data();
				ShowResult1vs1(d);
				PlayfabHelper.SyncDataToCloud();
			});
			PvpTracking.getCurrentTrackInfo().result = PvpEndGameResult.WIN_HP;
			PvpTracking.SaveCurrentTrackInfo();
			return;
		}
		// Neither failed: scores decide. ShowResult1vs1 writes the tracking result again, so its
		// value is the one saved last.
		PVPResult1vs1Data pVPResult1vs1Data = CalculateResult1vs1Data();
		if (pVPResult1vs1Data.isPlayerWin)
		{
			PvpTracking.getCurrentTrackInfo().result = PvpEndGameResult.WIN_NORMAL;
			PvpTracking.SaveCurrentTrackInfo();
		}
		else
		{
			PvpTracking.getCurrentTrackInfo().result = PvpEndGameResult.FAIL_NORMAL;
			PvpTracking.SaveCurrentTrackInfo();
		}
		ShowResult1vs1(pVPResult1vs1Data);
		PlayfabHelper.SyncDataToCloud();
	}

	private void OnAllEndGameWar()
	{
		// War has no stake or provisional points, so there is nothing to undo before checking the
		// lucky score.
		if (clientRoom.DoLuckyScoreIfNeeded())
		{
			return;
		}
		if (clientRoom.PlayerManager.IsFailed(0))
		{
			SingletonUICanvas<PVP_CanvasIngame1vs1>.Instance.player.runSkullAnim(delegate
			{
				SingletonUICanvas<War_Result>.Instance.ShowFail();
			});
			PvpTracking.getCurrentTrackInfo().result = PvpEndGameResult.FAIL_HP;
			PvpTracking.SaveCurrentTrackInfo();
		}
		else if (clientRoom.PlayerManager.IsFailed(1))
		{
			SingletonUICanvas<PVP_CanvasIngame1vs1>.Instance.opponent.runSkullAnim(delegate
			{
				PVPWarResultData d = CalculatePVPWarResultData();
				ShowResultWar(d);
			});
			PvpTracking.getCurrentTrackInfo().result = PvpEndGameResult.WIN_HP;
			PvpTracking.SaveCurrentTrackInfo();
		}
		else
		{
			PVPWarResultData pVPWarResultData = CalculatePVPWarResultData();
			if (pVPWarResultData.isPlayerWin)
			{
				PvpTracking.getCurrentTrackInfo().result = PvpEndGameResult.WIN_NORMAL;
				PvpTracking.SaveCurrentTrackInfo();
			}
			else
			{
				PvpTracking.getCurrentTrackInfo().result = PvpEndGameResult.FAIL_NORMAL;
				PvpTracking.SaveCurrentTrackInfo();
			}
			ShowResultWar(pVPWarResultData);
		}
	}

	private void OnAllEndGame1vs3()
	{
		// Same undo as in 1vs1, using the 4-player stored value.
		Singleton<GameManager>.Instance.profileUser.AddPvpPoint(-PVP_Matching1vs3.tempPvpPoint);
		// Unlike 1vs1, a local failure is handled before the lucky-score check; the loss points at
		// index [3] are re-added.
		if (clientRoom.PlayerManager.IsFailed(0))
		{
			if (PVPRoomInfo.typeMoney == TypeMoney.Gold)
			{
				if (Singleton<GameManager>.Instance.profileUser.GetCurrentRank() < PVPRank.Sapphire_1)
				{
					Singleton<GameManager>.Instance.profileUser.AddPvpPoint(ServerConfig.PvpConfig.p1vs3Gold.pLessTG3[3]);
				}
				else
				{
					Singleton<GameManager>.Instance.profileUser.AddPvpPoint(ServerConfig.PvpConfig.p1vs3Gold.pGreTEG3[3]);
				}
				PlayfabHelper.UpdatePvpPoint(Singleton<GameManager>.Instance.profileUser.GetPvpPoint(), null, null);
			}
			else
			{
				if (Singleton<GameManager>.Instance.profileUser.GetCurrentRank() < PVPRank.Sapphire_1)
				{
					Singleton<GameManager>.Instance.profileUser.AddPvpPoint(ServerConfig.PvpConfig.p1vs3Diamond.pLessTG3[3]);
				}
				else
				{
					Singleton<GameManager>.Instance.profileUser.AddPvpPoint(ServerConfig.PvpConfig.p1vs3Diamond.pGreTEG3[3]);
				}
				PlayfabHelper.UpdatePvpPoint(Singleton<GameManager>.Instance.profileUser.GetPvpPoint(), null, null);
			}
			// The failure screen comes from the 1vs1 result canvas, called with true.
			SingletonUICanvas<PVP_Result1vs1>.Instance.ShowFail(true);
			PvpTracking.getCurrentTrackInfo().result = PvpEndGameResult.FAIL_HP;
			PvpTracking.SaveCurrentTrackInfo();
			PlayfabHelper.SyncDataToCloud();
		}
		else if (!clientRoom.DoLuckyScoreIfNeeded())
		{
			PVPResult1vs3Data data = CalculateResult1vs3Data();
			ShowResult1vs3(data);
			PlayfabHelper.SyncDataToCloud();
		}
	}

	/// <summary>
	/// Writes the tracking result from the win flag and whether playerLuckyScore is zero, replacing
	/// any result the caller saved, then shows the result screen.
	/// </summary>
	private void ShowResult1vs1(PVPResult1vs1Data data)
	{
		if (data.isPlayerWin)
		{
			if (data.playerLuckyScore != 0)
			{
				PvpTracking.getCurrentTrackInfo().result = PvpEndGameResult.WIN_NORMAL;
				PvpTracking.SaveCurrentTrackInfo();
			}
			else
			{
				PvpTracking.getCurrentTrackInfo().result = PvpEndGameResult.WIN_LUCKYCARD;
				PvpTracking.SaveCurrentTrackInfo();
			}
		}
		else if (data.playerLuckyScore != 0)
		{
			PvpTracking.getCurrentTrackInfo().result = PvpEndGameResult.FAIL_NORMAL;
			PvpTracking.SaveCurrentTrackInfo();
		}
		else
		{
			PvpTracking.getCurrentTrackInfo().result = PvpEndGameResult.FAIL_LUCKYCARD;
			PvpTracking.SaveCurrentTrackInfo();
		}
		SingletonUICanvas<PVP_Result1vs1>.Instance.ShowNormal(data);
		// A rank reward opens the rank-up popup, which calls SessionManager.CheckReset itself when
		// claimed; otherwise CheckReset runs now.
		if (data.isRankReward)
		{
			OnRankReward(data.rankOld);
		}
		else
		{
			SessionManager.CheckReset(null);
		}
		// Against a fake or bot opponent, a timer is set for that opponent's rematch response,
		// since no real player will answer.
		if (clientRoom.PlayerManager.SIZE == 2 && clientRoom.PlayerManager.IsFake(1))
		{
			clientRoom.SetTimerFakeRematch1vs1();
		}
		else if (clientRoom.PlayerManager.SIZE == 2 && clientRoom.PlayerManager.IsBot(1))
		{
			clientRoom.SetTimerBotRematch1vs1();
		}
	}

	/// <summary>
	/// Same tracking choice as ShowResult1vs1, but shows the War result screen with no rank reward
	/// or rematch timer.
	/// </summary>
	private void ShowResultWar(PVPWarResultData data)
	{
		if (data.isPlayerWin)
		{
			if (data.playerLuckyScore != 0)
			{
				PvpTracking.getCurrentTrackInfo().result = PvpEndGameResult.WIN_NORMAL;
				PvpTracking.SaveCurrentTrackInfo();
			}
			else
			{
				PvpTracking.getCurrentTrackInfo().result = PvpEndGameResult.WIN_LUCKYCARD;
				PvpTracking.SaveCurrentTrackInfo();
			}
		}
		else if (data.playerLuckyScore != 0)
		{
			PvpTracking.getCurrentTrackInfo().result = PvpEndGameResult.FAIL_NORMAL;
			PvpTracking.SaveCurrentTrackInfo();
		}
		else
		{
			PvpTracking.getCurrentTrackInfo().result = PvpEndGameResult.FAIL_LUCKYCARD;
			PvpTracking.SaveCurrentTrackInfo();
		}
		SingletonUICanvas<War_Result>.Instance.ShowNormal(data);
	}

	private void ShowResult1vs3(PVPResult1vs3Data data)
	{
		SingletonUICanvas<PVP_Result1vs3>.Instance.ShowResult(data);
		if (data.isRankReward)
		{
			OnRankReward(data.rankOld);
		}
		else
		{
			SessionManager.CheckReset(null);
		}
	}

	/// <summary>
	/// Recording rankOld as received makes the reward check in the Calculate methods, which needs
	/// the received rank to be below the old rank, fail for that rank afterwards.
	/// </summary>
	private void OnRankReward(PVPRank rankOld)
	{
		Singleton<GameManager>.Instance.profileUser.SetPvpReceivedGiftRank(rankOld);
		SingletonUICanvas<PVP_RankUp>.Instance.SetRank(rankOld, false);
		SingletonUICanvas<PVP_RankUp>.Instance.Show(true);
		// The claim handler is static and replaced on each reward.
		PVP_RankUp.claimAction = delegate
		{
			SingletonUICanvas<PVP_RankUp>.Instance.Show(false);
			SessionManager.CheckReset(null);
		};
	}

	/// <summary>
	/// Builds the 1vs1 result and applies it to the profile: money, PvP points, medal and win
	/// count. Because it changes the profile, it must run exactly once per match.
	/// </summary>
	private PVPResult1vs1Data CalculateResult1vs1Data()
	{
		PVPResult1vs1Data pVPResult1vs1Data = new PVPResult1vs1Data();
		PlayerInfo playerInfo = clientRoom.PlayerManager.GetPlayerInfo(0);
		PlayerInfo playerInfo2 = clientRoom.PlayerManager.GetPlayerInfo(1);
		pVPResult1vs1Data.playerInfo = playerInfo;
		pVPResult1vs1Data.opponentInfo = playerInfo2;
		pVPResult1vs1Data.playerScore = playerInfo.score;
		pVPResult1vs1Data.opponentScore = playerInfo2.score;
		pVPResult1vs1Data.playerLuckyScore = playerInfo.luckyScore;
		pVPResult1vs1Data.opponentLuckeyScore = playerInfo2.luckyScore;
		pVPResult1vs1Data.typeMoney = PVPRoomInfo.typeMoney;
		// Higher score wins; on equal scores the higher luckyScore wins, and a full tie is a loss.
		// For example, 1200 against 1200 with lucky scores 3 and 5 is a loss.
		if (playerInfo.score > playerInfo2.score || (playerInfo.score == playerInfo2.score && playerInfo.luckyScore > playerInfo2.luckyScore))
		{
			pVPResult1vs1Data.isPlayerWin = true;
			Singleton<GameManager>.Instance.profileUser.IncreasePvpWinTurn();
			// Rank is read before points are added, so it is the old rank used for the reward
			// check below.
			PVPRank currentRank = Singleton<GameManager>.Instance.profileUser.GetCurrentRank();
			if (PVPRoomInfo.typeMoney == TypeMoney.Diamond)
			{
				// Twice n is credited because the stake was already taken in onAllReady; with n =
				// 100 that is -100 then +200, a net +100, which matches playerMoney.
				Singleton<GameManager>.Instance.profileUser.AddDiamond(2 * PVPRoomInfo.n, Analytics.MONEY_PVP, false);
				pVPResult1vs1Data.playerMoney = PVPRoomInfo.n;
				pVPResult1vs1Data.opponentMoney = -PVPRoomInfo.n;
				// On a win, the point tier follows the local player's rank; the winner gets entry
				// [0] and the opponent entry [1].
				if (Singleton<GameManager>.Instance.profileUser.GetCurrentRank() >= PVPRank.Sapphire_1)
				{
					pVPResult1vs1Data.opponentPvpPoint = ServerConfig.PvpConfig.p1vs1Diamond.pGreTEG3[1];
					pVPResult1vs1Data.playerPvpPoint = ServerConfig.PvpConfig.p1vs1Diamond.pGreTEG3[0];
					Singleton<GameManager>.Instance.profileUser.AddPvpPoint(ServerConfig.PvpConfig.p1vs1Diamond.pGreTEG3[0]);
					PlayfabHelper.UpdatePvpPoint(Singleton<GameManager>.Instance.profileUser.GetPvpPoint(), null, null);
				}
				else
				{
					pVPResult1vs1Data.opponentPvpPoint = ServerConfig.PvpConfig.p1vs1Diamond.pLessTG3[1];
					pVPResult1vs1Data.playerPvpPoint = ServerConfig.PvpConfig.p1vs1Diamond.pLessTG3[0];
					Singleton<GameManager>.Instance.profileUser.AddPvpPoint(ServerConfig.PvpConfig.p1vs1Diamond.pLessTG3[0]);
					PlayfabHelper.UpdatePvpPoint(Singleton<GameManager>.Instance.profileUser.GetPvpPoint(), null, null);
				}
			}
			else
			{
				Singleton<GameManager>.Instance.profileUser.AddCoin(2 * PVPRoomInfo.n, Analytics.MONEY_PVP, false);
				pVPResult1vs1Data.playerMoney = PVPRoomInfo.n;
				pVPResult1vs1Data.opponentMoney = -PVPRoomInfo.n;
				if (Singleton<GameManager>.Instance.profileUser.GetCurrentRank() >= PVPRank.Sapphire_1)
				{
					pVPResult1vs1Data.opponentPvpPoint = ServerConfig.PvpConfig.p1vs1Gold.pGreTEG3[1];
					pVPResult1vs1Data.playerPvpPoint = ServerConfig.PvpConfig.p1vs1Gold.pGreTEG3[0];
					Singleton<GameManager>.Instance.profileUser.AddPvpPoint(ServerConfig.PvpConfig.p1vs1Gold.pGreTEG3[0]);
					PlayfabHelper.UpdatePvpPoint(Singleton<GameManager>.Instance.profileUser.GetPvpPoint(), null, null);
				}
				else
				{
					pVPResult1vs1Data.opponentPvpPoint = ServerConfig.PvpConfig.p1vs1Gold.pLessTG3[1];
					pVPResult1vs1Data.playerPvpPoint = ServerConfig.PvpConfig.p1vs1Gold.pLessTG3[0];
					Singleton<GameManager>.Instance.profileUser.AddPvpPoint(ServerConfig.PvpConfig.p1vs1Gold.pLessTG3[0]);
					PlayfabHelper.UpdatePvpPoint(Singleton<GameManager>.Instance.profileUser.GetPvpPoint(), null, null);
				}
			}
			Singleton<GameManager>.Instance.profileUser.AddPvpMedal(1);
			pVPResult1vs1Data.playerMedal = 1;
			pVPResult1vs1Data.opponentMedal = 0;
			PVPRank currentRank2 = Singleton<GameManager>.Instance.profileUser.GetCurrentRank();
			pVPResult1vs1Data.rankOld = currentRank;
			pVPResult1vs1Data.rankNew = currentRank2;
			// A reward is due when the rank went up, or when the old rank is Diamond_1 and
			// GetPvpProgressNextRank returns -1, and only if the gift already received is for a
			// rank below the old one.
			if (currentRank2 > currentRank || (currentRank == PVPRank.Diamond_1 && Singleton<GameManager>.Instance.profileUser.GetPvpProgressNextRank() == -1))
			{
				pVPResult1vs1Data.isRankReward = Singleton<GameManager>.Instance.profileUser.GetPvpReceivedGiftRank() < currentRank;
			}
			else
			{
				pVPResult1vs1Data.isRankReward = false;
			}
			Singleton<SoundManager>.Instance.PlayMusic("win", true);
		}
		else
		{
			pVPResult1vs1Data.isPlayerWin = false;
			pVPResult1vs1Data.isRankReward = false;
			if (PVPRoomInfo.typeMoney == TypeMoney.Diamond)
			{
				// On a loss, the tier is chosen by the opponent's rank rather than the local one,
				// and the local player gets entry [1].
				if (playerInfo2.rank >= PVPRank.Sapphire_1)
				{
					pVPResult1vs1Data.opponentPvpPoint = ServerConfig.PvpConfig.p1vs1Diamond.pGreTEG3[0];
					pVPResult1vs1Data.playerPvpPoint = ServerConfig.PvpConfig.p1vs1Diamond.pGreTEG3[1];
					Singleton<GameManager>.Instance.profileUser.AddPvpPoint(ServerConfig.PvpConfig.p1vs1Diamond.pGreTEG3[1]);
					PlayfabHelper.UpdatePvpPoint(Singleton<GameManager>.Instance.profileUser.GetPvpPoint(), null, null);
				}
				else
				{
					pVPResult1vs1Data.opponentPvpPoint = ServerConfig.PvpConfig.p1vs1Diamond.pLessTG3[0];
					pVPResult1vs1Data.playerPvpPoint = ServerConfig.PvpConfig.p1vs1Diamond.pLessTG3[1];
					Singleton<GameManager>.Instance.profileUser.AddPvpPoint(ServerConfig.PvpConfig.p1vs1Diamond.pLessTG3[1]);
					PlayfabHelper.UpdatePvpPoint(Singleton<GameManager>.Instance.profileUser.GetPvpPoint(), null, null);
				}
			}
			else if (playerInfo2.rank >= PVPRank.Sapphire_1)
			{
				pVPResult1vs1Data.opponentPvpPoint = ServerConfig.PvpConfig.p1vs1Gold.pGreTEG3[0];
				pVPResult1vs1Data.playerPvpPoint = ServerConfig.PvpConfig.p1vs1Gold.pGreTEG3[1];
				Singleton<GameManager>.Instance.profileUser.AddPvpPoint(ServerConfig.PvpConfig.p1vs1Gold.pGreTEG3[1]);
				PlayfabHelper.UpdatePvpPoint(Singleton<GameManager>.Instance.profileUser.GetPvpPoint(), null, null);
			}
			else
			{
				pVPResult1vs1Data.opponentPvpPoint = ServerConfig.PvpConfig.p1vs1Gold.pLessTG3[0];
				pVPResult1vs1Data.playerPvpPoint = ServerConfig.PvpConfig.p1vs1Gold.pLessTG3[1];
				Singleton<GameManager>.Instance.profileUser.AddPvpPoint(ServerConfig.PvpConfig.p1vs1Gold.pLessTG3[1]);
				PlayfabHelper.UpdatePvpPoint(Singleton<GameManager>.Instance.profileUser.GetPvpPoint(), null, null);
			}
			// No money changes on a loss; the stake taken in onAllReady is the whole loss and is
			// only reported here.
			pVPResult1vs1Data.playerMedal = 0;
			pVPResult1vs1Data.opponentMedal = 1;
			pVPResult1vs1Data.opponentMoney = PVPRoomInfo.n;
			pVPResult1vs1Data.playerMoney = -PVPRoomInfo.n;
		}
		// The win rate and rank shown for the local player are refreshed after the profile
		// changes.
		Helper.UpdateWinRateAndRank();
		playerInfo.winRate = Singleton<GameManager>.Instance.profileUser.GetWinRate();
		playerInfo.rank = Singleton<GameManager>.Instance.profileUser.GetCurrentRank();
		return pVPResult1vs1Data;
	}

	/// <summary>
	/// Builds the War result with the same win rule as 1vs1; only a win changes the profile, adding
	/// the coin and medal configured for War_Lobby.currentZone.
	/// </summary>
	private PVPWarResultData CalculatePVPWarResultData()
	{
		PVPWarResultData pVPWarResultData = new PVPWarResultData();
		PlayerInfo playerInfo = clientRoom.PlayerManager.GetPlayerInfo(0);
		PlayerInfo playerInfo2 = clientRoom.PlayerManager.GetPlayerInfo(1);
		pVPWarResultData.playerInfo = playerInfo;
		pVPWarResultData.opponentInfo = playerInfo2;
		pVPWarResultData.playerScore = playerInfo.score;
		pVPWarResultData.opponentScore = playerInfo2.score;
		pVPWarResultData.playerLuckyScore = playerInfo.luckyScore;
		pVPWarResultData.opponentLuckeyScore = playerInfo2.luckyScore;
		if (playerInfo.score > playerInfo2.score || (playerInfo.score == playerInfo2.score && playerInfo.luckyScore > playerInfo2.luckyScore))
		{
			pVPWarResultData.isPlayerWin = true;
			pVPWarResultData.opponentCoin = 0;
			pVPWarResultData.opponentWarMedal = 0;
			pVPWarResultData.playerCoin = Helper.WarConfig.zones[War_Lobby.currentZone].coin;
			pVPWarResultData.playerWarMedal = Helper.WarConfig.zones[War_Lobby.currentZone].medal;
			Singleton<GameManager>.Instance.profileUser.AddCoin(pVPWarResultData.playerCoin, "WarWin", false);
			Singleton<GameManager>.Instance.profileUser.AddWarMedal(pVPWarResultData.playerWarMedal);
			Singleton<SoundManager>.Instance.PlayMusic("win", true);
		}
		else
		{
			pVPWarResultData.playerCoin = 0;
			pVPWarResultData.playerWarMedal = 0;
			pVPWarResultData.opponentCoin = Helper.WarConfig.zones[War_Lobby.currentZone].coin;
			pVPWarResultData.opponentWarMedal = Helper.WarConfig.zones[War_Lobby.currentZone].medal;
			pVPWarResultData.isPlayerWin = false;
		}
		return pVPWarResultData;
	}

	private PVPResult1vs3Data CalculateResult1vs3Data()
	{
		PVPResult1vs3Data pVPResult1vs3Data = new PVPResult1vs3Data();
		// calculateOrder must run first; it fills each player's order, which indexes the payouts,
		// the point tables and the result items.
		clientRoom.PlayerManager.calculateOrder();
		PlayerInfo[] playerInfos = clientRoom.PlayerManager.GetPlayerInfos();
		PVPRank pVPRank = Singleton<GameManager>.Instance.profileUser.GetCurrentRank();
		// Exactly four player infos are read, with index 0 being the local player.
		for (int i = 0; i < 4; i++)
		{
			PlayerInfo playerInfo = playerInfos[i];
			PVPResult1vs3ItemData pVPResult1vs3ItemData = new PVPResult1vs3ItemData();
			pVPResult1vs3ItemData.typeMoney = PVPRoomInfo.typeMoney;
			pVPResult1vs3ItemData.isMe = ((i == 0) ? true : false);
			pVPResult1vs3ItemData.score = playerInfo.score;
			pVPResult1vs3ItemData.luckyScore = playerInfo.luckyScore;
			switch (playerInfo.order)
			{
			case 0:
				pVPResult1vs3ItemData.medal = 1;
				// Orders 0 and 1 receive 1.5n and 0.5n, rounded by Math.Round, which rounds halves
				// to even: with n = 5, 7.5 becomes 8 and 2.5 becomes 2. Orders 2 and 3 lose n.
				pVPResult1vs3ItemData.money = (int)Math.Round(PVPRoomInfo.n * 1.5);
				if (pVPResult1vs3ItemData.isMe)
				{
					// The top two orders both count as a win for the local player.
					Singleton<GameManager>.Instance.profileUser.IncreasePvpWinTurn();
				}
				break;
			case 1:
				pVPResult1vs3ItemData.medal = 0;
				pVPResult1vs3ItemData.money = (int)Math.Round(PVPRoomInfo.n * 0.5);
				if (pVPResult1vs3ItemData.isMe)
				{
					Singleton<GameManager>.Instance.profileUser.IncreasePvpWinTurn();
				}
				break;
			case 2:
				pVPResult1vs3ItemData.medal = 0;
				pVPResult1vs3ItemData.money = -PVPRoomInfo.n;
				break;
			case 3:
				pVPResult1vs3ItemData.medal = 0;
				pVPResult1vs3ItemData.money = -PVPRoomInfo.n;
				break;
			}
			if (PVPRoomInfo.typeMoney == TypeMoney.Diamond)
			{
				// Each player's point tier follows that player's own rank.
				if (playerInfo.rank >= PVPRank.Sapphire_1)
				{
					pVPResult1vs3ItemData.pvpPoint = ServerConfig.PvpConfig.p1vs3Diamond.pGreTEG3[playerInfo.order];
				}
				else
				{
					pVPResult1vs3ItemData.pvpPoint = ServerConfig.PvpConfig.p1vs3Diamond.pLessTG3[playerInfo.order];
				}
			}
			else if (playerInfo.rank >= PVPRank.Sapphire_1)
			{
				pVPResult1vs3ItemData.pvpPoint = ServerConfig.PvpConfig.p1vs3Gold.pGreTEG3[playerInfo.order];
			}
			else
			{
				pVPResult1vs3ItemData.pvpPoint = ServerConfig.PvpConfig.p1vs3Gold.pLessTG3[playerInfo.order];
			}
			// A player whose score is FAIL_SCORE or DISCONNECTED_SCORE is treated as last whatever
			// order they got: no medal, minus n, and points from entry [3].
			if (playerInfo.score == PvP_PlayerManager.FAIL_SCORE || playerInfo.score == PvP_PlayerManager.DISCONNECTED_SCORE)
			{
				pVPResult1vs3ItemData.medal = 0;
				pVPResult1vs3ItemData.money = -PVPRoomInfo.n;
				if (PVPRoomInfo.typeMoney == TypeMoney.Diamond)
				{
					if (playerInfo.rank >= PVPRank.Sapphire_1)
					{
						pVPResult1vs3ItemData.pvpPoint = ServerConfig.PvpConfig.p1vs3Diamond.pGreTEG3[3];
					}
					else
					{
						pVPResult1vs3ItemData.pvpPoint = ServerConfig.PvpConfig.p1vs3Diamond.pLessTG3[3];
					}
				}
				else if (playerInfo.rank >= PVPRank.Sapphire_1)
				{
					pVPResult1vs3ItemData.pvpPoint = ServerConfig.PvpConfig.p1vs3Gold.pGreTEG3[3];
				}
				else
				{
					pVPResult1vs3ItemData.pvpPoint = ServerConfig.PvpConfig.p1vs3Gold.pLessTG3[3];
				}
			}
			// Items are placed by order, so items[0] is first place, not the local player.
			pVPResult1vs3Data.items[playerInfo.order] = pVPResult1vs3ItemData;
			pVPResult1vs3ItemData.playerInfo = playerInfo;
			// Only the local player's item changes the profile.
			if (!pVPResult1vs3ItemData.isMe)
			{
				continue;
			}
			Singleton<GameManager>.Instance.profileUser.AddPvpPoint(pVPResult1vs3ItemData.pvpPoint);
			Singleton<GameManager>.Instance.profileUser.AddPvpMedal(pVPResult1vs3ItemData.medal);
			if (pVPResult1vs3ItemData.typeMoney == TypeMoney.Gold)
			{
				// Positive payouts return the stake plus the winnings: with n = 100, first place
				// gets +250 after the -100 from onAllReady, a net +150, and second place a net
				// +50. Losing places get no credit, so the charged stake is their loss.
				if (pVPResult1vs3ItemData.money > 0)
				{
					Singleton<GameManager>.Instance.profileUser.AddCoin(pVPResult1vs3ItemData.money + PVPRoomInfo.n, Analytics.MONEY_PVP, false);
				}
			}
			else if (pVPResult1vs3ItemData.typeMoney == TypeMoney.Diamond && pVPResult1vs3ItemData.money > 0)
			{
				Singleton<GameManager>.Instance.profileUser.AddDiamond(pVPResult1vs3ItemData.money + PVPRoomInfo.n, Analytics.MONEY_PVP, false);
			}
		}
		Helper.UpdateWinRateAndRank();
		clientRoom.PlayerManager.GetPlayerInfo(0).winRate = Singleton<GameManager>.Instance.profileUser.GetWinRate();
		clientRoom.PlayerManager.GetPlayerInfo(0).rank = Singleton<GameManager>.Instance.profileUser.GetCurrentRank();
		PVPRank currentRank = Singleton<GameManager>.Instance.profileUser.GetCurrentRank();
		pVPResult1vs3Data.rankOld = pVPRank;
		pVPResult1vs3Data.rankNew = currentRank;
		// Same rank-reward rule as in the 1vs1 calculation, based on the rank taken before the
		// loop.
		if (currentRank > pVPRank || (pVPRank == PVPRank.Diamond_1 && Singleton<GameManager>.Instance.profileUser.GetPvpProgressNextRank() == -1))
		{
			pVPResult1vs3Data.isRankReward = Singleton<GameManager>.Instance.profileUser.GetPvpReceivedGiftRank() < pVPRank;
		}
		else
		{
			pVPResult1vs3Data.isRankReward = false;
		}
		return pVPResult1vs3Data;
	}

	private void onReceiveLuckyMoney()
	{
		// In 2-player rooms the card always opens, showing the local lucky score; after one second
		// to open and two more to view, the 1vs1 or War result is computed, with any mode other
		// than PVP_1vs1 treated as War.
		if (clientRoom.PlayerManager.SIZE == 2)
		{
			PlayerInfo playerInfo = clientRoom.PlayerManager.GetPlayerInfo(0);
			PlayerInfo playerInfo2 = clientRoom.PlayerManager.GetPlayerInfo(1);
			int luckyScore = playerInfo.luckyScore;
			SingletonUICanvas<PVP_LuckyCard>.Instance.Show(true);
			Observable.Timer(TimeSpan.FromSeconds(1.0)).Subscribe(delegate
			{
				SingletonUICanvas<PVP_LuckyCard>.Instance.openCard(luckyScore, delegate
				{
					// Timers tied with AddTo are disposed with this component, so they do not fire
					// after the scene is torn down.
					Observable.Timer(TimeSpan.FromSeconds(2.0)).Subscribe(delegate
					{
						SingletonUICanvas<PVP_LuckyCard>.Instance.Show(false);
						if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.PVP_1vs1)
						{
							PVPResult1vs1Data pVPResult1vs1Data = CalculateResult1vs1Data();
							if (pVPResult1vs1Data.isPlayerWin)
							{
								PvpTracking.getCurrentTrackInfo().result = PvpEndGameResult.WIN_LUCKYCARD;
								PvpTracking.SaveCurrentTrackInfo();
							}
							else
							{
								PvpTracking.getCurrentTrackInfo().result = PvpEndGameResult.FAIL_LUCKYCARD;
								PvpTracking.SaveCurrentTrackInfo();
							}
							ShowResult1vs1(pVPResult1vs1Data);
						}
						else
						{
							PVPWarResultData pVPWarResultData = CalculatePVPWarResultData();
							if (pVPWarResultData.isPlayerWin)
							{
								PvpTracking.getCurrentTrackInfo().result = PvpEndGameResult.WIN_LUCKYCARD;
								PvpTracking.SaveCurrentTrackInfo();
							}
							else
							{
								PvpTracking.getCurrentTrackInfo().result = PvpEndGameResult.FAIL_LUCKYCARD;
								PvpTracking.SaveCurrentTrackInfo();
							}
							ShowResultWar(pVPWarResultData);
						}
					}).AddTo(this);
				});
			});
			return;
		}
		if (clientRoom.PlayerManager.SIZE == 4)
		{
			PlayerInfo playerInfo3 = clientRoom.PlayerManager.GetPlayerInfo(0);
			int luckyScore2 = playerInfo3.luckyScore;
			// In 4-player rooms the card appears only when the local lucky score is non-zero;
			// otherwise the result shows at once.
			if (luckyScore2 != 0)
			{
				SingletonUICanvas<PVP_LuckyCard>.Instance.Show(true);
				Observable.Timer(TimeSpan.FromSeconds(1.0)).Subscribe(delegate
				{
					SingletonUICanvas<PVP_LuckyCard>.Instance.openCard(luckyScore2, delegate
					{
						Observable.Timer(TimeSpan.FromSeconds(2.0)).Subscribe(delegate
						{
							SingletonUICanvas<PVP_LuckyCard>.Instance.Show(false);
							PVPResult1vs3Data data = CalculateResult1vs3Data();
							ShowResult1vs3(data);
						}).AddTo(this);
					});
				});
				return;
			}
			PVPResult1vs3Data data2 = CalculateResult1vs3Data();
			ShowResult1vs3(data2);
		}
	}

	/// <summary>
	/// Unity calls this with true when the app goes to the background and false when it returns;
	/// nothing happens without a room.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus)
	{
		if (!(ClientRoom.getCurrentRoom() == null))
		{
			if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.PVP_1vs1)
			{
				OnAppPause1vs1(pauseStatus);
			}
			else if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.PVP_1vs3)
			{
				OnAppPause1vs3(pauseStatus);
			}
			else if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.PVP_War)
			{
			}
		}
	}

	private void OnAppPauseWar(bool pauseStatus)
	{
		if (pauseStatus)
		{
			if (SingletonUICanvas<PVP_Matching1vs1>.Instantiated && SingletonUICanvas<PVP_Matching1vs1>.Instance.isShow)
			{
				if (ClientRoom.getCurrentRoom() != null)
				{
					SingletonUICanvas<PVP_Matching1vs1>.Instance.Show(false);
					ClientRoom.cleanClientRoomIfNeeded();
					Back();
				}
			}
			else if (!SingletonUICanvas<War_Result>.Instantiated || !SingletonUICanvas<War_Result>.Instance.isShow)
			{
				pauseTime = DateTime.Now;
			}
		}
		else if ((!SingletonUICanvas<PVP_Matching1vs1>.Instantiated || !SingletonUICanvas<PVP_Matching1vs1>.Instance.isShow) && (!SingletonUICanvas<War_Result>.Instantiated || !SingletonUICanvas<War_Result>.Instance.isShow))
		{
			double totalSeconds = (DateTime.Now - pauseTime).TotalSeconds;
			if (totalSeconds < 0.0 || totalSeconds > 10.0)
			{
				PhotonNetwork.Disconnect();
				return;
			}
			Time.timeScale = (float)totalSeconds + 1f;
			Observable.Timer(TimeSpan.FromSeconds((float)totalSeconds + 1f)).Subscribe(delegate
			{
				Time.timeScale = 1f;
			}).AddTo(this);
		}
	}

	private void OnAppPause1vs1(bool pauseStatus)
	{
		// Pausing while matching abandons the match and returns to the lobby through Back. Pausing
		// mid-game records the time, except while the result or rank-up screen is open.
		if (pauseStatus)
		{
			if (SingletonUICanvas<PVP_Matching1vs1>.Instantiated && SingletonUICanvas<PVP_Matching1vs1>.Instance.isShow)
			{
				if (ClientRoom.getCurrentRoom() != null)
				{
					SingletonUICanvas<PVP_Matching1vs1>.Instance.Show(false);
					ClientRoom.cleanClientRoomIfNeeded();
					Back();
				}
			}
			else if ((!SingletonUICanvas<PVP_Result1vs1>.Instantiated || !SingletonUICanvas<PVP_Result1vs1>.Instance.isShow) && (!SingletonUICanvas<PVP_RankUp>.Instantiated || !SingletonUICanvas<PVP_RankUp>.Instance.isShow))
			{
				pauseTime = DateTime.Now;
			}
		}
		else
		{
			// Resuming on the matching, result or rank-up screen needs no catch-up.
			if ((SingletonUICanvas<PVP_Matching1vs1>.Instantiated && SingletonUICanvas<PVP_Matching1vs1>.Instance.isShow) || (SingletonUICanvas<PVP_Result1vs1>.Instantiated && SingletonUICanvas<PVP_Result1vs1>.Instance.isShow) || (SingletonUICanvas<PVP_RankUp>.Instantiated && SingletonUICanvas<PVP_RankUp>.Instance.isShow))
			{
				return;
			}
			double totalSeconds = (DateTime.Now - pauseTime).TotalSeconds;
			// A gap outside 0 to 10 seconds disconnects; this includes a clock moved backwards,
			// and a pauseTime that was never set still holds DateTime's default and so always
			// exceeds 10 seconds.
			if (totalSeconds < 0.0 || totalSeconds > 10.0)
			{
				PhotonNetwork.Disconnect();
				return;
			}
			// Time scale is raised to the elapsed seconds plus one until a timer of the same
			// length resets it; for example, a 4-second pause gives scale 5 and a 5-second timer.
			Time.timeScale = (float)totalSeconds + 1f;
			Observable.Timer(TimeSpan.FromSeconds((float)totalSeconds + 1f)).Subscribe(delegate
			{
				Time.timeScale = 1f;
			}).AddTo(this);
		}
	}

	/// <summary>
	/// Same pause handling as OnAppPause1vs1, checking the 1vs3 matching and result screens
	/// instead.
	/// </summary>
	private void OnAppPause1vs3(bool pauseStatus)
	{
		if (pauseStatus)
		{
			if (SingletonUICanvas<PVP_Matching1vs3>.Instantiated && SingletonUICanvas<PVP_Matching1vs3>.Instance.isShow)
			{
				if (ClientRoom.getCurrentRoom() != null)
				{
					SingletonUICanvas<PVP_Matching1vs3>.Instance.Show(false);
					ClientRoom.cleanClientRoomIfNeeded();
					Back();
				}
			}
			else if ((!SingletonUICanvas<PVP_Result1vs3>.Instantiated || !SingletonUICanvas<PVP_Result1vs3>.Instance.isShow) && (!SingletonUICanvas<PVP_RankUp>.Instantiated || !SingletonUICanvas<PVP_RankUp>.Instance.isShow))
			{
				pauseTime = DateTime.Now;
			}
		}
		else
		{
			if ((SingletonUICanvas<PVP_Matching1vs3>.Instantiated && SingletonUICanvas<PVP_Matching1vs3>.Instance.isShow) || (SingletonUICanvas<PVP_Result1vs3>.Instantiated && SingletonUICanvas<PVP_Result1vs3>.Instance.isShow) || (SingletonUICanvas<PVP_RankUp>.Instantiated && SingletonUICanvas<PVP_RankUp>.Instance.isShow))
			{
				return;
			}
			double totalSeconds = (DateTime.Now - pauseTime).TotalSeconds;
			if (totalSeconds < 0.0 || totalSeconds > 10.0)
			{
				PhotonNetwork.Disconnect();
				return;
			}
			Time.timeScale = (float)totalSeconds + 1f;
			Observable.Timer(TimeSpan.FromSeconds((float)totalSeconds + 1f)).Subscribe(delegate
			{
				Time.timeScale = 1f;
			}).AddTo(this);
		}
	}
}
