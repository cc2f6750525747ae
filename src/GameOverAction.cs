/*
 * Ends a play session according to the selected game mode. On entering the game-over state it
 * dispatches to a per-mode handler that shows victory or failure panels, may show an interstitial
 * ad or a sale popup based on a remote-config flag, grants campaign level rewards and aircraft,
 * reports PvP results to the room and server, and for endless mode moves on to the next level
 * instead. While the state is active, OnUpdate keeps the ship finishing its move and, after a
 * victory, keeps enemies and the map running. Victory panels are delayed 1.5 seconds through
 * coroutines started on the GameController.
 */
using Common.FSM;
using UnityEngine;
using System.Collections;
using SkyForce;
using I2.Loc;
using DG.Tweening;
using System.Collections.Generic;
using System;
using UnityEngine.Events;
using PlayFab.ClientModels;
using PlayFab;

public class GameOverAction : FSMAction
{
	private GameController gameController;

	public GameOverAction(FSMState owner) : base(owner) { }

	public void Init(GameController _gameController)
	{
		gameController = _gameController;
	}

	/// <summary>
	/// Clears the background-stop flag that FSMController.ChangeState set, so the map can keep
	/// scrolling on the game-over screen.
	/// </summary>
	public override void OnEnter()
	{
		DebugCustom.LogEditor("GameOverAction");
		Singleton<GameController>.Instance.mapController.isStopBG = false;
		base.OnEnter();
		GameMode gameModeSelect = Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect();
		// Any mode without a case, including future ones, falls back to the campaign handling.
		switch (gameModeSelect)
		{
			case GameMode.Campain:
				ModeCampain();
				break;
			case GameMode.PVP_1vs1:
			case GameMode.PVP_1vs3:
			case GameMode.PVP_War:
				ModePvP();
				break;
			case GameMode.Endless:
				OnModeEndless();
				break;
			case GameMode.BossMode:
				OnModeBoss();
				break;
			case GameMode.EventHalloween:
				OnModeHalloween();
				break;
			default:
				ModeCampain(); break;
		}
	}

	/// <summary>
	/// MoveFinished runs every frame whether the player won or lost; enemies and map update only on
	/// victory.
	/// </summary>
	public override void OnUpdate()
	{
		base.OnUpdate();
		gameController.shipController.MoveFinished();
		if (gameController.isVictory)
		{
			gameController.UpdateEnemy();
			gameController.mapController.UpdateMap();
		}
	}

	public override void OnExit()
	{
		base.OnExit();
	}

	/// <summary>
	/// Rewards are granted right away, while the victory panel appears 1.5 seconds later through
	/// the coroutine.
	/// </summary>
	private void ModeCampain()
	{
		if (gameController.isVictory)
		{
			Singleton<GameManager>.Instance.isNoBack = true;
			gameController.StartCoroutine(ShowVictoryPanel());
			SetRewardPassLevel();
		}
		else
		{
			ShowMissionFaildPanel();
		}
	}

	private void OnModeBoss()
	{
		if (gameController.isVictory)
		{
			gameController.StartCoroutine(ShowVictoryModeBoss());
		}
		else
		{
			ShowMissionFaildPanel();
		}
	}

	private void ModePvP()
	{
		// Hides any open OK/Cancel popup before the PvP result is processed.
		SingletonUICanvas<OkCancelPopup>.Instance.Show(false, false);
		if (gameController.isVictory)
		{
			// Extra play info is saved only in a two-player room where player index 1 scored more
			// than 100.
			if (ClientRoom.getCurrentRoom().PlayerManager.SIZE == 2 && ClientRoom.getCurrentRoom().PlayerManager.GetPlayerInfo(1).score > 100)
			{
				var dataLevelComplete = Singleton<GameController>.Instance.dataLevelComplete;
				PlayfabHelper.SavePlayInfoF(dataLevelComplete, res => { if (res.FunctionResult != null && (bool)res.FunctionResult) { } }, error => { });
			}
			if (HackHelper.HackType == HackHelper.HACK_AlwaysWin)
			{
				ClientRoom.getCurrentRoom().EndGame(100000);
			}
			else if (HackHelper.HackType == HackHelper.HACK_AlwaysLoose)
			{
				ClientRoom.getCurrentRoom().EndGame(10);
			}
			else if (HackHelper.HackType == HackHelper.HACK_Draw)
			{
				ClientRoom.getCurrentRoom().EndGame(ClientRoom.getCurrentRoom().PlayerManager.GetPlayerInfo(1).score);
			}
			else
			{
				// The normal path ends the room with the local score.
				ClientRoom.getCurrentRoom().EndGame(Singleton<GameController>.Instance.data.score.Value);
			}
		}
		else
		{
			LevelInfo dataLevelFaild = Singleton<GameController>.Instance.dataLevelComplete;
			dataLevelFaild.eFailed = new EventFailed();
			// Stores play time rounded to two decimals, for example 12.3456 becomes Round(1234.56)
			// = 1235, then 12.35.
			dataLevelFaild.eFailed.t = Mathf.Round(Singleton<GameController>.Instance.data.pvpTimePlay * 100f) / 100f;
			
			PlayfabHelper.SavePlayInfoF(dataLevelFaild, res => { if (res.FunctionResult != null && (bool)res.FunctionResult) { } }, error => { });
			ClientRoom.getCurrentRoom().Fail();
		}
	}

	private void OnModeEndless()
	{
		if (gameController.isVictory)
		{
			// Changes state from inside GameOver's OnEnter, so an endless victory moves straight
			// on to loading the next level without showing a panel.
			gameController.fsmController.ChangeState(GameState.MiddleChangeLevelModeEndless);
		}
		else
		{
			ShowMissionFaildPanel();
		}
	}

	/// <summary>
	/// Waits 1.5 seconds, then handles ads, then any aircraft reward, and finally shows the victory
	/// panel.
	/// </summary>
	private IEnumerator ShowVictoryPanel()
	{
		yield return new WaitForSeconds(1.5f);
		string logFirebaseRemoteKey = "show_popupsale_lose";
		RocketRemoteConfig.ConfigModel remoteConfigShowSale = RocketRemoteConfig.GetConfig(logFirebaseRemoteKey);
		// The key is shared with the failure path: when it is true, victories skip the ad step and
		// the failure panel uses the lose interstitial instead.
		if (remoteConfigShowSale.BooleanValue == false)
		{
			EndgameAction action = EndgameAction.Nope;
			if (Singleton<GameController>.Instance.CheckShowAds())
			{
				action = Singleton<AdmobAds>.Instance.ShowInterstitial();
			}

			// Only a Sale result has a follow-up; Nope and Ads need nothing further here.
			switch (action)
			{
				case EndgameAction.Nope:
					break;
				case EndgameAction.Ads:
					break;
				case EndgameAction.Sale:
					ShowPopupSale();
					break;
			}
		}

		int idAir = IdReceiveAircraft();
		// The test is greater than zero, so both the -1 "none" result and ship index 0 are
		// skipped.
		if (idAir > 0)
		{
			gameController.uiController.OpenPopUpRecieveShipPvP((TypeAircraft)((byte)idAir));
			Singleton<GameManager>.Instance.profileUser.AddAircraft((TypeAircraft)((byte)idAir));
		}
		gameController.uiController.ShowVictoryPanel(true);
	}

	/// <summary>
	/// Opens one of three fixed IAP packs, or else a random eligible pack from the shop list; any
	/// exception is caught and dropped, so the caller's panel still shows.
	/// </summary>
	void ShowPopupSale()
	{
		try
		{
			Analytics.LogShow_Popup_Sale_Gameover();
			SaleEndgame addIndex = Singleton<AdmobAds>.Instance.ShowPopupSale();
			if (addIndex == SaleEndgame.StarterPack)
			{
				// The fixed packs are looked up through listPack, while the random branch below
				// passes a raw shop-list index to ShowPack.
				gameController.uiController.ShowPack(Singleton<GameManager>.Instance.listPack[IdPackIap.Starter_Pack]);
			}
			else if (addIndex == SaleEndgame.Supplypack)
			{
				gameController.uiController.ShowPack(Singleton<GameManager>.Instance.listPack[IdPackIap.Supply_pack]);
			}
			else if (addIndex == SaleEndgame.PremiumPack)
			{
				gameController.uiController.ShowPack(Singleton<GameManager>.Instance.listPack[IdPackIap.Premium_Pack]);
			}
			else
			{
				// value pack index of list pack current in menu win level
				List<int> listPackShow = new List<int>();
				int indexPack = 0;
				for (int i = 0; i < Singleton<GameManager>.Instance.dataShopPack.listDataShopPack.Count; i++)
				{
					// Eligible means not yet purchased, not one of the three fixed packs, and
					// passing both Helper visibility checks.
					if (
						Singleton<PlayerDataManager>.Instance.GetPurchaseSuccessPack((int)Singleton<GameManager>.Instance.dataShopPack.listDataShopPack[i].typePack) == false
						&& Singleton<GameManager>.Instance.dataShopPack.listDataShopPack[i].typePack != IdPackIap.Supply_pack
						&& Singleton<GameManager>.Instance.dataShopPack.listDataShopPack[i].typePack != IdPackIap.Starter_Pack
						&& Singleton<GameManager>.Instance.dataShopPack.listDataShopPack[i].typePack != IdPackIap.Premium_Pack
						&& Helper.isShowPack(Singleton<GameManager>.Instance.dataShopPack.listDataShopPack[i].typePack)
						&& Helper.isShowPackCanBuyNow(Singleton<GameManager>.Instance.dataShopPack.listDataShopPack[i].typePack))
					{
						int index = i;
						listPackShow.Add(index);
					}
				}
				if (listPackShow.Count > 0)
				{
					// The integer Random.Range excludes the upper bound, so with 3 eligible packs
					// indexPack is 0, 1 or 2.
					indexPack = UnityEngine.Random.Range(0, listPackShow.Count);
					gameController.uiController.ShowPack(listPackShow[indexPack]);
				}
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Same ad and sale flow as the campaign victory, without the aircraft reward, and it opens the
	/// boss-mode victory panel.
	/// </summary>
	private IEnumerator ShowVictoryModeBoss()
	{
		yield return new WaitForSeconds(1.5f);
		string logFirebaseRemoteKey = "show_popupsale_lose";
		RocketRemoteConfig.ConfigModel remoteConfigShowSale = RocketRemoteConfig.GetConfig(logFirebaseRemoteKey);
		if (remoteConfigShowSale.BooleanValue == false)
		{
			EndgameAction action = EndgameAction.Nope;
			if (Singleton<GameController>.Instance.CheckShowAds())
			{
				action = Singleton<AdmobAds>.Instance.ShowInterstitial();
			}

			switch (action)
			{
				case EndgameAction.Nope:
					break;
				case EndgameAction.Ads:
					break;
				case EndgameAction.Sale:
					ShowPopupSale();
					break;
			}
		}

		gameController.uiController.ShowVictoryModeBoss(true);
	}

	/// <summary>
	/// Unlike the victory coroutines, this runs at once with no delay; the remote flag chooses
	/// between the lose and the regular interstitial.
	/// </summary>
	private void ShowMissionFaildPanel()
	{
		string logFirebaseRemoteKey = "show_popupsale_lose";
		RocketRemoteConfig.ConfigModel remoteConfigShowSale = RocketRemoteConfig.GetConfig(logFirebaseRemoteKey);
		if (remoteConfigShowSale.BooleanValue == true)
		{
			EndgameAction action = EndgameAction.Nope;
			if (Singleton<GameController>.Instance.CheckShowAds())
			{
				action = Singleton<AdmobAds>.Instance.ShowInterstitialLose();
			}

			switch (action)
			{
				case EndgameAction.Nope:
					break;
				case EndgameAction.Ads:
					break;
				case EndgameAction.Sale:
					ShowPopupSale();
					break;
				default:
					break;
			}

		}
		else
		{
			EndgameAction action = EndgameAction.Nope;
			if (Singleton<GameController>.Instance.CheckShowAds())
			{
				action = Singleton<AdmobAds>.Instance.ShowInterstitial();
			}

			switch (action)
			{
				case EndgameAction.Nope:
					break;
				case EndgameAction.Ads:
					break;
				case EndgameAction.Sale:
					ShowPopupSale();
					break;
				default:
					break;
			}
		}
		gameController.uiController.ShowMissionFaildPanel(true);
	}

	/// <summary>
	/// Only levels 1, 2, 5, 7 and 14 grant anything; any other level passes through with no effect.
	/// </summary>
	private void SetRewardPassLevel()
	{
		int levelPass = Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect();
		switch (levelPass)
		{
			case 1:
				Singleton<PlayerDataManager>.Instance.SetConditionToUnlockShip(1, true);
				Singleton<GameManager>.Instance.tutorialController.SetDoneTutorial(TypeTutorial.TutorialCompleteLevl1);
				break;
			case 2:
				Singleton<GameManager>.Instance.profileUser.AddAE(TypeAE.SixGun);
				Singleton<GameManager>.Instance.tutorialController.SetDoneTutorial(TypeTutorial.TutCompleteLevl2);
				break;
			case 5:
				Singleton<GameManager>.Instance.profileUser.AddSE(TypeSE.Fly);
				break;
			case 7:
				Singleton<PlayerDataManager>.Instance.SetConditionUnlockAE(1, true);
				Singleton<PlayerDataManager>.Instance.SetConditionToUnlockShip(2, true);
				Singleton<PlayerDataManager>.Instance.SetConditionToUnlockSE(1, true);
				Singleton<PlayerDataManager>.Instance.SetConditionToUnlockSatellite(1, true);
				break;
			case 14:
				Singleton<PlayerDataManager>.Instance.SetConditionUnlockAE(2, true);
				Singleton<PlayerDataManager>.Instance.SetConditionToUnlockShip(3, true);
				Singleton<PlayerDataManager>.Instance.SetConditionToUnlockSE(2, true);
				Singleton<PlayerDataManager>.Instance.SetConditionToUnlockSatellite(2, true);
				break;
		}

	}

	/// <summary>
	/// Returns the first ship index whose unlock level equals the current level and whose upgrade
	/// level is 0 or less, or -1 when there is none.
	/// </summary>
	private int IdReceiveAircraft()
	{
		int level = Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect();
		for (int i = 0; i < Singleton<GameManager>.Instance.profileUser.totalShip; i++)
		{
			if (level == Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[i].levelUnlock
				&& Singleton<PlayerDataManager>.Instance.GetCurrentLevelShipUpgrade(i) <= 0)
			{
				// The five listed aircraft are granted only when the current mode select is 1;
				// otherwise the break resumes the scan with the next ship.
				switch ((byte)i)
				{
					case (byte)TypeAircraft.EagleAircraft:
					case (byte)TypeAircraft.HawkT2:
					case (byte)TypeAircraft.DarkBatAircraft:
					case (byte)TypeAircraft.Tr15:
					case (byte)TypeAircraft.H370:
						if (Singleton<GameManager>.Instance.profileUser.GetCurrentModeSelect() == 1)
						{
							return i;
						}
						break;
					default:
						// Any other matching ship is returned at once, for example ship 4 with
						// levelUnlock 7 on level 7 with upgrade 0 returns 4.
						return i;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Resets the lobby type, saves the pumpkin count on both outcomes, then loads level 1, after
	/// 1.5 seconds on victory and immediately on loss.
	/// </summary>
	private void OnModeHalloween()
	{
		Singleton<GameManager>.Instance.typeModeLobby = SkyForce.TypeModeLobby.None;
		if (gameController.isVictory)
		{
			gameController.uiController.topUIPanel.UpdateUiPumpkin(Singleton<GameManager>.Instance.dataPlayer.pumpkinBonus, true);
		}
		Singleton<GameManager>.Instance.profileUser.SetNumberPumpkin(gameController.numberPumpkin);
		if (gameController.isVictory)
		{
			Helper.StartActionNotUseCorutines(() =>
			{
				Singleton<LoadingManager>.Instance.LoadLevelAsync(1, true);
			}, 1.5f);
		}
		else
		{
			Singleton<LoadingManager>.Instance.LoadLevelAsync(1, true);

		}
	}


}
