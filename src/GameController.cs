/*
 * Runs one gameplay scene. Awake builds the state machine and initialises the ingame data. Start
 * loads the level prefab for the selected game mode, spawns the player ship, starts the FSM and
 * initialises pools, items, bomb skill, UI and combo, plus PvP opponents when needed. Each frame
 * Update ticks the game FSM and handles the Escape key. Enemies are kept in listEnemy and returned
 * to per-type pools; RemoveEnemy declares victory once the last wave has ended and no living enemy
 * remains. Revive counts, reward-video results and end-of-game music are handled too, with state
 * shared through the GameManager and PlayerDataManager singletons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SkyForce;
using UnityEngine;

[Singleton("GameController", false)]
public class GameController : Singleton<GameController>
{
	/// <summary>
	/// When true, pressing Escape on the victory or mission-failed panels no longer loads the lobby
	/// scene (see BackAndroid).
	/// </summary>
	public bool noBackHome;

	public PlayerSupport prefabsPlayerSupport;

	/// <summary>
	/// Enemies in play. Removed entries go back to poolController.enemy indexed by their typeEnemy.
	/// After the last wave, an empty list (or one with only dead enemies) means victory.
	/// </summary>
	public List<EnemyController> listEnemy;

	public IngameData data;

	/// <summary>
	/// Filled through AddBattleBreakMove and updated in UpdateEnemy. InitModeEndless deactivates
	/// these objects but does not pool them.
	/// </summary>
	private List<BattleBreakeMove> listBattleBreakMove;

	public PlayerInput playerInput;

	public MapController mapController;

	public PoolController poolController;

	public ItemController itemController;

	public UIController uiController;

	public SkillBombController skillBomb;

	[SerializeField]
	private GameObject warningBoss;

	[SerializeField]
	private SpriteRenderer sprWarningBoss;

	[SerializeField]
	private GameObject hitDamage;

	[SerializeField]
	private GameObject alertShield;

	/// <summary>
	/// Seconds of accumulated frame time between forced collections in ClearGC.
	/// </summary>
	private float timeCheckGC = 30f;

	public int numberEnemyInvisibleMaxSpawn = 6;

	public ComboController comboController;

	public Camera mainCam;

	public BGMapController bgMapController;

	private int numberCoinCollect;

	private int score;

	public TypeMode mode;

	/// <summary>
	/// Guard so Reset runs InitInfo(true) at most once for this controller.
	/// </summary>
	private bool isRest;

	private float tmpTimeGC;

	public LevelInfo dataLevelComplete;

	/// <summary>
	/// Losses recorded for the selected level, read in Start and mapped to a multiplier by
	/// GetHpBonus.
	/// </summary>
	private int numLose;

	private static Action<PlayerInfo> cfn;

	private static Action<PlayerInfo> cfo;

	public bool isActionIngame { get; set; }

	public FSMController fsmController { get; set; }

	public ShipController shipController { get; set; }

	public List<int> listIdShipOwned { get; set; }

	public int numberEnemyInvisibleInScene { get; set; }

	public bool isVictory { get; set; }

	public LevelController levelController { get; set; }

	/// <summary>
	/// Revives used this run. Rivive increments it, SetupStart zeroes it, and an endless save-point
	/// continuation restores it from saved data.
	/// </summary>
	public int numberBackup { get; set; }

	public bool isWatchVideoFirst { get; set; }

	public bool isDisableVideo { get; set; }

	public bool isReviveByDiamond { get; set; }

	public bool isCallback { get; set; }

	public PlayerSupport playerSupport { get; set; }

	public TypeRewardVideoIngame typeRewardVideoIngame { get; set; }

	public bool isReceiveInput { get; set; }

	public int numberPumpkin { get; set; }

	/// <summary>
	/// The FSM and data must exist before Start, which starts the FSM and spawns the ship through
	/// data.GetAircraft.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		isActionIngame = false;
		fsmController = new FSMController();
		fsmController.InitFSM(this);
		data.Init();
		Analytics.SetUserProperty("current_level", Singleton<PlayerDataManager>.Instance.GetLevelReached().ToString());
	}

	private void LogAnalyticMode()
	{
		// Game modes without a case here, such as PVP_War, log no scene name.
		switch (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect())
		{
		case GameMode.BossMode:
			Analytics.LogSceneName("Boss_Mode");
			break;
		case GameMode.TryShip:
			Analytics.LogSceneName("Try_Ship");
			break;
		case GameMode.Endless:
			Analytics.LogSceneName("Endless");
			break;
		case GameMode.EventHalloween:
			Analytics.LogSceneName("Event_Halloween");
			break;
		case GameMode.PVP_1vs1:
			Analytics.LogSceneName("PVP_1vs1");
			break;
		case GameMode.PVP_1vs3:
			Analytics.LogSceneName("PVP_1vs3");
			break;
		case GameMode.Campain:
			Analytics.LogSceneName("Campaign");
			break;
		}
	}

	/// <summary>
	/// 0 losses gives 1, 1 loss gives 0.8, and any other count gives 0.6. For example, numLose = 3
	/// falls to the default case and returns 0.6.
	/// </summary>
	public float GetHpBonus()
	{
		switch (numLose)
		{
		case 0:
			return 1f;
		case 1:
			return 0.8f;
		default:
			return 0.6f;
		}
	}

	private void Start()
	{
		// Start drops any leftover back-button actions before raising StackCleared.
		Singleton<GameManager>.Instance.m_objectCloseStack.Clear();
		numLose = Singleton<PlayerDataManager>.Instance.GetNumLose(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect());
		this.PostEvent(EventID.StackCleared);
		listEnemy = new List<EnemyController>();
		listIdShipOwned = new List<int>();
		listBattleBreakMove = new List<BattleBreakeMove>();
		poolController.Init();
		// The ship must be spawned here before the FSM starts. InitModePVP below also reads
		// shipController.CurrentLevel, so it depends on this spawn.
		InitLevel();
		InitPlayer();
		fsmController.GameFSM.Start(1);
		itemController.Init();
		Singleton<SoundManager>.Instance.PlayMusicGamePlay();
		// listIdShipOwned is created above; SetIdPlayerOwned only appends to it.
		SetIdPlayerOwned();
		typeRewardVideoIngame = TypeRewardVideoIngame.None;
		skillBomb.Init(this);
		SetScaleHitDamege();
		SetScaleAlertShield();
		if (Singleton<GameManager>.Instance.profileUser.IsPlayingPvp())
		{
			InitModePVP();
			if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.PVP_1vs1)
			{
				Analytics.LogPlayPvP_1vs1();
			}
			if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.PVP_1vs3)
			{
				Analytics.LogPlayPvP_1vs3();
			}
			if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.PVP_War)
			{
				Analytics.LogPlayPvP_War();
			}
		}
		uiController.Init();
		comboController.Init(this);
		Singleton<GameManager>.Instance.isShowRateGame = false;
		isReceiveInput = true;
		numberPumpkin = 0;
		LogAnalyticMode();
	}

	/// <summary>
	/// Boss mode loads "LevelBoss/LevelBoss_" plus the level number (level 3 gives
	/// "LevelBoss/LevelBoss_3"). Halloween loads one fixed level and forces Easy mode. Every other
	/// mode goes through GetLevel.
	/// </summary>
	private void InitLevel()
	{
		if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.BossMode)
		{
			levelController = Resources.Load<LevelController>("LevelBoss/LevelBoss_" + Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect());
			mode = (TypeMode)Singleton<GameManager>.Instance.profileUser.GetCurrentModeSelect();
		}
		else if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.EventHalloween)
		{
			LoadLevelHalloween();
		}
		else
		{
			GetLevel();
			mode = (TypeMode)Singleton<GameManager>.Instance.profileUser.GetCurrentModeSelect();
		}
	}

	/// <summary>
	/// Remote config flags can swap in a different prefab folder for levels 1–14 (DesignerA) or
	/// 29–34 (DesignerB). For example, level 30 with show_NewLevel on is outside 1–14, so it loads
	/// "LevelMap_DesignerB/Level_30". Resources.Load returns null when no asset exists at the path.
	/// </summary>
	public void GetLevel()
	{
		if (RocketRemoteConfig.GetConfig("show_NewLevel_DesignerA").BooleanValue && Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect() >= 1 && Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect() <= 14)
		{
			levelController = Resources.Load<LevelController>("LevelMap_DesignerA/Level_" + Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect());
		}
		else if (RocketRemoteConfig.GetConfig("show_NewLevel").BooleanValue && Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect() >= 29 && Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect() <= 34)
		{
			levelController = Resources.Load<LevelController>("LevelMap_DesignerB/Level_" + Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect());
		}
		else
		{
			levelController = Resources.Load<LevelController>("LevelMap/Level_" + Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect());
		}
	}

	private void LoadLevelHalloween()
	{
		levelController = Resources.Load<LevelController>("LevelHalloween/LevelHalloween");
		mode = TypeMode.Easy;
	}

	/// <summary>
	/// Restarts endless play in place. Live enemies go back to their pools, break-move objects are
	/// hidden, the level prefab is reloaded, and isVictory is cleared so RemoveEnemy can end the
	/// next round.
	/// </summary>
	public void InitModeEndless()
	{
		Singleton<GameManager>.Instance.m_objectCloseStack.Clear();
		levelController = null;
		for (int i = 0; i < listEnemy.Count; i++)
		{
			listEnemy[i].gameObject.SetActive(false);
			poolController.enemy[(int)listEnemy[i].typeEnemy].Store(listEnemy[i]);
		}
		for (int j = 0; j < listBattleBreakMove.Count; j++)
		{
			listBattleBreakMove[j].gameObject.SetActive(false);
		}
		listEnemy.Clear();
		listBattleBreakMove.Clear();
		levelController = Resources.Load<LevelController>("LevelMap/Level_" + Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect());
		mode = (TypeMode)Singleton<GameManager>.Instance.profileUser.GetCurrentModeSelect();
		mapController.SetupDataEndless();
		isVictory = false;
		bgMapController.InitMapIngame();
	}

	/// <summary>
	/// Records the local player's ship, level, rank, win rate, country and skin in
	/// dataLevelComplete. Each fake and bot player in the current room is then told to start.
	/// </summary>
	private void InitModePVP()
	{
		int currentPlayerSelect = Singleton<GameManager>.Instance.profileUser.GetCurrentPlayerSelect();
		dataLevelComplete = new LevelInfo();
		dataLevelComplete.shipType = (TypeAircraft)currentPlayerSelect;
		dataLevelComplete.levelShip = shipController.CurrentLevel;
		dataLevelComplete.level = Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect();
		dataLevelComplete.mode = Singleton<GameManager>.Instance.profileUser.GetCurrentModeSelect();
		dataLevelComplete.version = 14;
		dataLevelComplete.name = Singleton<GameManager>.Instance.profileUser.username;
		dataLevelComplete.pvpRank = Singleton<GameManager>.Instance.profileUser.GetCurrentRank();
		dataLevelComplete.winRate = Singleton<GameManager>.Instance.profileUser.GetWinRate();
		dataLevelComplete.countryCode = PlayfabHelper.CountryCode;
		dataLevelComplete.skin = Singleton<PlayerDataManager>.Instance.GetSkinShip(currentPlayerSelect);
		// Each fake player's photonPlayer is cast to FakePhotonPlayer, and each bot below to
		// BotPhotonPlayer, before StartGame is called.
		ClientRoom.getCurrentRoom().PlayerManager.browserAllFakePlayer(delegate(PlayerInfo player)
		{
			((FakePhotonPlayer)player.photonPlayer).StartGame();
		});
		ClientRoom.getCurrentRoom().PlayerManager.browseAllBotPlayer(delegate(PlayerInfo player)
		{
			((BotPhotonPlayer)player.photonPlayer).StartGame();
		});
	}

	private void Update()
	{
		fsmController.GameFSM.Update();
		BackAndroid();
	}

	/// <summary>
	/// Adds each frame's deltaTime and forces a collection once 30 seconds have built up. At 60 fps
	/// that is about 1800 frames; the timer then restarts from 0.
	/// </summary>
	private void ClearGC()
	{
		tmpTimeGC += Time.deltaTime;
		if (tmpTimeGC >= timeCheckGC)
		{
			GC.Collect();
			tmpTimeGC = 0f;
		}
	}

	/// <summary>
	/// Picks the ship id by mode. TryShip uses the trial ship, PVP_War uses the lobby's ship, and
	/// other modes use the selected or, with isBackup, the backup ship. InitInfor always runs on
	/// the new shipController.
	/// </summary>
	public void InitPlayer(bool isBackup = false)
	{
		switch (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect())
		{
		case GameMode.Endless:
			InitPlayerEndless(isBackup);
			break;
		case GameMode.TryShip:
			SpawnPlayer(Singleton<GameManager>.Instance.profileUser.GetPlayerTrial());
			break;
		case GameMode.PVP_War:
			SpawnPlayer(War_Lobby.currentShipType);
			break;
		default:
			SpawnPlayer((!isBackup) ? Singleton<GameManager>.Instance.profileUser.GetCurrentPlayerSelect() : Singleton<GameManager>.Instance.profileUser.GetPlayerBackup());
			break;
		}
		shipController.InitInfor();
	}

	/// <summary>
	/// When continuing an endless save point that has a stored backup ship, that ship is spawned
	/// and saved as the player backup, and isCallback is set.
	/// </summary>
	private void InitPlayerEndless(bool isBackup)
	{
		if (Singleton<GameManager>.Instance.endlessModeController.isContinusSavePointEndless)
		{
			if (Singleton<PlayerDataManager>.Instance.IsBackupEndless())
			{
				isCallback = true;
				int idShipBackupEndless = Singleton<PlayerDataManager>.Instance.GetIdShipBackupEndless();
				Singleton<GameManager>.Instance.profileUser.SavePlayerBackup(idShipBackupEndless);
				SpawnPlayer(idShipBackupEndless);
			}
			else
			{
				SpawnPlayer(Singleton<GameManager>.Instance.profileUser.GetCurrentPlayerSelect());
			}
		}
		else
		{
			SpawnPlayer((!isBackup) ? Singleton<GameManager>.Instance.profileUser.GetCurrentPlayerSelect() : Singleton<GameManager>.Instance.profileUser.GetPlayerBackup());
		}
	}

	/// <summary>
	/// Hides any previous support unit. A new one is instantiated only if the selected level is in
	/// levelPlayerSupport, and the break keeps it to one per call.
	/// </summary>
	public void InitPlayerSupport()
	{
		if (playerSupport != null)
		{
			playerSupport.gameObject.SetActive(false);
		}
		for (int i = 0; i < Singleton<GameManager>.Instance.dataPlayer.levelPlayerSupport.Count; i++)
		{
			if (Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect() == Singleton<GameManager>.Instance.dataPlayer.levelPlayerSupport[i])
			{
				Vector3 position = shipController.transform.position;
				playerSupport = UnityEngine.Object.Instantiate(prefabsPlayerSupport);
				break;
			}
		}
	}

	private void SpawnPlayer(int type)
	{
		// The ship spawns 5 units below the bottom-side anchor, at z 0.
		Vector3 position = Singleton<GameManager>.Instance.tranSideBottom.position;
		position.y -= 5f;
		position.z = 0f;
		shipController = UnityEngine.Object.Instantiate(data.GetAircraft((TypeAircraft)type), position, Quaternion.identity);
	}

	public void Win()
	{
		fsmController.ChangeState(GameState.PreGameOver);
	}

	public void UpdateEnemy()
	{
		// Null entries, which include destroyed Unity objects, are skipped rather than removed.
		for (int i = 0; i < listEnemy.Count; i++)
		{
			if (!(listEnemy[i] == null))
			{
				listEnemy[i].DamagePerSecond();
				listEnemy[i].UpdateEnemy(Vector3.zero);
			}
		}
		for (int j = 0; j < listBattleBreakMove.Count; j++)
		{
			if (!(listBattleBreakMove[j] == null))
			{
				listBattleBreakMove[j].UpdateEnemy();
			}
		}
	}

	/// <summary>
	/// With isDisable false, the enemy stays in listEnemy but the victory check still runs.
	/// isVictory stops the win coroutine from being started twice.
	/// </summary>
	public void RemoveEnemy(EnemyController enemy, bool isDisable = true)
	{
		if (isDisable)
		{
			enemy.gameObject.SetActive(false);
			poolController.enemy[(int)enemy.typeEnemy].Store(enemy);
			listEnemy.Remove(enemy);
		}
		if (isVictory)
		{
			return;
		}
		if (mapController.isWaveEnd)
		{
			if (listEnemy.Count == 0)
			{
				isVictory = true;
				if (!Singleton<GameManager>.Instance.profileUser.IsPlayingPvp())
				{
					uiController.topUIPanel.ShowNotiVictory();
				}
				StartCoroutine(SetBeforShowWin());
			}
			else
			{
				for (int i = 0; i < listEnemy.Count; i++)
				{
					// A single living enemy defers victory to a later removal.
					if (!listEnemy[i].isDie)
					{
						return;
					}
				}
				isVictory = true;
				if (!Singleton<GameManager>.Instance.profileUser.IsPlayingPvp())
				{
					uiController.topUIPanel.ShowNotiVictory();
				}
				StartCoroutine(SetBeforShowWin());
			}
		}
	}

	private IEnumerator SetBeforShowWin()
	{
		// Leaves 3 seconds for the victory notice before the FSM moves to PreGameOver.
		yield return new WaitForSeconds(3f);
		fsmController.ChangeState(GameState.PreGameOver);
	}

	public void RemoveFX(FX fx, TypeEffectExploision effectType)
	{
		fx.gameObject.SetActive(false);
		poolController.fx[(int)effectType].Store(fx);
	}

	public void Reset()
	{
		if (!isRest)
		{
			isRest = true;
			InitInfo(true);
		}
	}

	/// <summary>
	/// When continuing an endless save point without a reset, the saved revive count is restored,
	/// and any revives already used disable the video revive. All other cases reset through
	/// SetupStart.
	/// </summary>
	public void InitInfo(bool isReset = false)
	{
		if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.Endless)
		{
			if (Singleton<GameManager>.Instance.endlessModeController.isContinusSavePointEndless && !isReset)
			{
				isVictory = false;
				numberBackup = Singleton<PlayerDataManager>.Instance.GetNumberBackupEndless();
				if (numberBackup > 0)
				{
					isDisableVideo = true;
				}
			}
			else
			{
				SetupStart();
			}
		}
		else
		{
			SetupStart();
		}
	}

	private void SetupStart()
	{
		isVictory = false;
		numberBackup = 0;
		isDisableVideo = false;
		isWatchVideoFirst = false;
		if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.Endless)
		{
			// Clears the saved endless count too, so a later continuation does not bring back
			// revives from an earlier run.
			Singleton<PlayerDataManager>.Instance.SetNumberBackupEndless(0);
		}
	}

	public float PercentPlayerCompleteZone()
	{
		// Wave 5 of 10 gives 50, and wave 10 of 10 gives 100, which is capped to 98. Float
		// division by a wave count of 0 gives infinity or NaN, and both also return 98.
		float num = (float)mapController.GetWaveCurrent() * 100f / (float)mapController.GetWaveCount();
		return (!(num < 98f)) ? 98f : num;
	}

	/// <summary>
	/// Checks aircraft indices from 0 up to the number of TypeAircraft names minus one. Any index
	/// with an upgrade level above 0 counts as owned. The current ship is then removed, so the list
	/// holds only possible backup ships.
	/// </summary>
	private void SetIdPlayerOwned()
	{
		int num = Enum.GetNames(typeof(TypeAircraft)).Length;
		for (int i = 0; i < num; i++)
		{
			int currentLevelShipUpgrade = Singleton<PlayerDataManager>.Instance.GetCurrentLevelShipUpgrade(i);
			if (currentLevelShipUpgrade > 0)
			{
				listIdShipOwned.Add(i);
			}
		}
		listIdShipOwned.Remove(Singleton<GameManager>.Instance.profileUser.GetCurrentPlayerSelect());
	}

	public bool IsCallBackup()
	{
		// True when at least one owned ship other than the current one exists.
		return (listIdShipOwned.Count <= 0) ? false : true;
	}

	public void AddBattleBreakMove(BattleBreakeMove battle)
	{
		listBattleBreakMove.Add(battle);
	}

	public void RemoveBattleBreakMove(BattleBreakeMove battle)
	{
		listBattleBreakMove.Remove(battle);
	}

	/// <summary>
	/// Zero or negative rewards are ignored. The outcome depends on typeRewardVideoIngame, and None
	/// or any other value does nothing.
	/// </summary>
	public void OnAdReward(int reward)
	{
		if (reward <= 0)
		{
			return;
		}
		switch (typeRewardVideoIngame)
		{
		case TypeRewardVideoIngame.X2_Coin:
			Analytics.LogClickVideo(Analytics.video_endgame);
			X2Coin();
			break;
		case TypeRewardVideoIngame.Rivive:
			Analytics.LogClickVideo(Analytics.video_respawn);
			Rivive();
			break;
		}
	}

	/// <summary>
	/// Marks the video revive as used, counts the revive (persisted in endless), hides both backup
	/// panels and moves the FSM to PrepareRevive.
	/// </summary>
	public void Rivive()
	{
		isReviveByDiamond = false;
		isDisableVideo = true;
		numberBackup++;
		if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.Endless)
		{
			Singleton<PlayerDataManager>.Instance.SetNumberBackupEndless(numberBackup);
		}
		uiController.ShowNeedBackupPanel(false);
		uiController.ShowNeedBackupPercentPanel(false);
		fsmController.ChangeState(GameState.PrepareRevive);
		Analytics.LogVideoRespawn();
	}

	private void X2Coin()
	{
		// The profile is credited with the run's coins once more, then data.coin is doubled. For
		// example, 120 coins credits 120 more and data.coin becomes 240.
		Singleton<GameManager>.Instance.profileUser.AddCoin(data.coin, "video");
		data.coin += data.coin;
		EventManager.Instance.Raise(new EventX2CoinSuccess());
	}

	/// <summary>
	/// Escape is handled in this order. isNoBack blocks everything. Otherwise the top close-stack
	/// action is invoked; the pop and push leave the stack unchanged. Next, an open end panel loads
	/// scene 1 in ChooseLevel lobby mode. Failing that, outside PvP, the in-game state is paused.
	/// </summary>
	private void BackAndroid()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (Singleton<GameManager>.Instance.isNoBack)
			{
				return;
			}
			if (Singleton<GameManager>.Instance.m_objectCloseStack.Count > 0)
			{
				Action action = Singleton<GameManager>.Instance.m_objectCloseStack.Pop();
				Singleton<GameManager>.Instance.m_objectCloseStack.Push(action);
				action();
			}
			else if (!noBackHome && (uiController.victoryPanel.isShow || uiController.missionFaildPanel.isShow || (uiController.victoryModeBoss != null && uiController.victoryModeBoss.isShow)))
			{
				Singleton<GameManager>.Instance.typeModeLobby = TypeModeLobby.ChooseLevel;
				Singleton<LoadingManager>.Instance.LoadLevelAsync(1, false);
			}
			else if (!Singleton<GameManager>.Instance.profileUser.IsPlayingPvp() && fsmController.GameFSM.currentState == fsmController.inGameState)
			{
				fsmController.ChangeState(GameState.PauseGame);
			}
		}
	}

	/// <summary>
	/// Boss mode always shows the warning. Other modes show it only for levels in levelsBoss, and
	/// the break stops a second coroutine from starting.
	/// </summary>
	public void CheckWarningBoss()
	{
		if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.BossMode)
		{
			StartCoroutine(waitActiveWaring());
			return;
		}
		for (int i = 0; i < Singleton<GameManager>.Instance.dataPlayer.levelsBoss.Count; i++)
		{
			if (Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect() == Singleton<GameManager>.Instance.dataPlayer.levelsBoss[i])
			{
				StartCoroutine(waitActiveWaring());
				break;
			}
		}
	}

	private IEnumerator waitActiveWaring()
	{
		yield return new WaitForSeconds(0.3f);
		warningBoss.SetActive(true);
		Singleton<SoundManager>.Instance.PlaySpecialSound("warning", true);
		Singleton<SoundManager>.Instance.PlayFxSoundItem("Warning");
	}

	/// <summary>
	/// World height is twice the orthographic size, and width is height times screen aspect. The
	/// multiply happens before the divide, so there is no integer division. With orthoSize 5 at
	/// 1080x1920, that is 10 by 5.625 units, and a 1024x2048 sprite at 100 ppu scales to about
	/// 0.549 by 0.488. The warning banner is then made screen-wide, keeping its aspect ratio.
	/// </summary>
	private void SetScaleHitDamege()
	{
		float num = Camera.main.orthographicSize * 2f;
		float num2 = num * Screen.width / Screen.height;
		Sprite sprite = hitDamage.GetComponent<SpriteRenderer>().sprite;
		float num3 = sprite.textureRect.width / sprite.pixelsPerUnit;
		float num4 = sprite.textureRect.height / sprite.pixelsPerUnit;
		hitDamage.transform.localScale = new Vector3(num2 / num3, num / num4);
		Vector2 vector = sprWarningBoss.size;
		Vector2 size = new Vector2(1f, vector.y / vector.x) * num2;
		sprWarningBoss.size = size;
	}

	/// <summary>
	/// Uses the same full-screen fit as SetScaleHitDamege for the alert shield and also resizes the
	/// warning banner again.
	/// </summary>
	private void SetScaleAlertShield()
	{
		float num = Camera.main.orthographicSize * 2f;
		float num2 = num * Screen.width / Screen.height;
		Sprite sprite = alertShield.GetComponent<SpriteRenderer>().sprite;
		float num3 = sprite.textureRect.width / sprite.pixelsPerUnit;
		float num4 = sprite.textureRect.height / sprite.pixelsPerUnit;
		alertShield.transform.localScale = new Vector3(num2 / num3, num / num4);
		Vector2 vector = sprWarningBoss.size;
		Vector2 size = new Vector2(1f, vector.y / vector.x) * num2;
		sprWarningBoss.size = size;
	}

	public void ActiveHitDamage()
	{
		// Activation is skipped when already active, so repeated hits do not call SetActive again.
		if (!hitDamage.activeSelf)
		{
			hitDamage.SetActive(true);
		}
	}

	public void ActiveAlertShield()
	{
		if (!alertShield.activeSelf)
		{
			alertShield.SetActive(true);
		}
	}

	/// <summary>
	/// Only acts when pausing and never in PvP. Endless saves score, coins, bombs and shields
	/// unless the game is already in game over, and an in-game state is switched to PauseGame.
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
		if (!pause)
		{
			return;
		}
		if (Singleton<GameManager>.Instance.profileUser.IsPlayingPvp())
		{
			return;
		}
		if (fsmController.GameFSM.currentState != fsmController.gameOverState && Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.Endless)
		{
			Singleton<GameManager>.Instance.endlessModeController.SetModeEndlessWhenPause(data.score.Value, data.coin, data.numBomb, data.numShield);
		}
		if (fsmController.GameFSM.currentState == fsmController.inGameState)
		{
			fsmController.ChangeState(GameState.PauseGame);
		}
	}

	public bool CheckShowAds()
	{
		// The comparison is strict: with lvl_show_Ads at 5, level 6 shows ads and level 5 does
		// not.
		if (Singleton<PlayerDataManager>.Instance.GetLevelReached() > RocketRemoteConfig.GetConfig("lvl_show_Ads").LongValue)
		{
			return true;
		}
		return false;
	}

	public void GameOver()
	{
		// Endless plays lose music only when not victorious and never plays win music. Other modes
		// choose win or lose by isVictory.
		if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.Endless)
		{
			if (!isVictory)
			{
				Singleton<SoundManager>.Instance.PlayMusic("lose", true);
			}
		}
		else if (isVictory)
		{
			Singleton<SoundManager>.Instance.PlayMusic("win", true);
		}
		else
		{
			Singleton<SoundManager>.Instance.PlayMusic("lose", true);
		}
		fsmController.ChangeState(GameState.GameOver);
	}

	public void AddCoin(int coinBonus)
	{
		data.coin += coinBonus;
	}

	public void AddPathSqawnEnemy(InfoWave path)
	{
	}

	public void DestroyPath()
	{
	}
}
