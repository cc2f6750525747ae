/*
 * Keeps one networked match room for a Photon player-versus-player mode and relays gameplay events
 * between clients and opponents that are simulated on this client. A static entry point creates a
 * persistent "__pvp__" object that holds a PhotonView and this component. The component then
 * joins, creates or randomly matches a room and reports the result through a stored success or
 * failure callback. Player slots, scores and states live in a PvP_PlayerManager, while roomState
 * moves from INITED through CONNECTING, CONNECTED, PLAYING and ENDGAME, or to EXITED on leave.
 * Outgoing updates go out as RPCs that every client applies in matching handlers, and local bot or
 * fake opponents are fed the same events directly.
 */
using System;
using UnityEngine;
using System.Collections;
using DG.Tweening;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using SkyForce;
using System.Collections.Generic;
using System.Linq;
using UniRx;

/// <summary>
/// Only one instance may exist at a time; the static methods and getCurrentRoom reach it through
/// the instance field, and the Photon callbacks below drive its state.
/// </summary>
public class ClientRoom : Photon.PunBehaviour
{
	/// <summary>
	/// Set in Awake and cleared when the room object is destroyed after leaving or disconnecting,
	/// so getCurrentRoom returns null between rooms.
	/// </summary>
	private static ClientRoom instance;

	/// <summary>
	/// Most handlers check this state first and ignore events that arrive in the wrong phase; for
	/// example, score RPCs are dropped outside PLAYING.
	/// </summary>
	public ClientRoomState roomState;

	//room properties
	private byte numberPlayers;
	/// <summary>
	/// Kept from the connect call so that the random-join fallback in OnPhotonRandomJoinFailed can
	/// create a room with the same size and properties.
	/// </summary>
	private Hashtable roomProperties;
	private string[] lobbyProperties;
	/// <summary>
	/// Success fires from OnJoinedRoom; failure fires from create failures, named-join failures and
	/// a disconnect while still CONNECTING.
	/// </summary>
	private Action connectSucessCallback;
	private Action connectFailedCallback;
	/// <summary>
	/// Stored by LeaveRoom and run by OnLeftRoom after the component has been destroyed.
	/// </summary>
	private Action leftRoomCallback;

	//player properties
	private int level;
	/// <summary>
	/// level and mode hold the last non-negative values received in a ready message, and
	/// PvpOnAllReady reports them.
	/// </summary>
	private int mode;
	
	/// <summary>
	/// Holds the rematch and fake-opponent timers; OnDisable clears it, which cancels every timer
	/// still pending.
	/// </summary>
	public CompositeDisposable disposables;
    PvP_PlayerManager _playerManager;

    public ClientRoom()
    {
        
    }

	//-------------------------Callback properties-------------------------------
	public Action PvpOnDisconnect{ get; set; }
	/// <summary>
	/// Slot-based events pass the index the player manager gives a player; slot 0 is the local
	/// player, as the local fail and shield events show.
	/// </summary>
	public Action<int> PvpOnPlayerJoin{ get; set;}
	public Action<int> PvpOnPlayerExit{ get; set;}
	public Action<byte ,int> PvpOnScoreChange{ get; set;}
	public Action<byte,float> PvpOnHpChange{ get; set;}
	public Action<byte,int> PvpOnEatItem{ get; set;}
	public Action<byte, int> PVPOnUpdateShieldInfo { get; set; }
	public Action<byte> PvpOnDisableShield{ get; set;}
	public Action<int, int> PvpOnAllReady{ get; set;}
	//cancel: khi đang chờ vào game 1 thằng dis thì cần thông báo cho thằng còn lại
	public Action PvpOnCancelReady { get; set; }
	public Action PvpOnAllEndGame{ get; set;}
	public Action<byte> PvpOnPlayerFail { get; set; }

	public Action PvpOnReceiveLuckyMoney { get; set; }

	public Action PVPOnOtherWantRematch { get; set; }
	public Action PVPOnAllWannaRematch { get; set; }
	public Action PVPOnOtherExitRematch { get; set; }

	

	/// <summary>
	/// Throws if a room component already exists, so a new room can only be made after the previous
	/// one has cleared instance. DontDestroyOnLoad keeps the room alive across scene loads.
	/// </summary>
	public void Awake(){
		if (instance != null) {
			throw new ExecutionEngineException ("ClientRoom already exist");
		}
		disposables = new CompositeDisposable ();

		instance = this;
		roomState = ClientRoomState.INITED;
		DontDestroyOnLoad (this);
	}

	public static ClientRoom getCurrentRoom(){
		return instance;
	}

	/// <summary>
	/// Destroys any room object and leaves the joined Photon room without waiting for or reporting
	/// the result.
	/// </summary>
	public static void cleanClientRoomIfNeeded(){
		GameObject pvp = GameObject.Find ("__pvp__");
		Destroy (pvp);

		if (PhotonNetwork.inRoom) {
			PhotonNetwork.LeaveRoom (true);
		} else {
		}
	}

	/// <summary>
	/// When no room object exists, one is built with a PhotonView fixed at view ID 1, so RPCs sent
	/// from any client reach the ClientRoom on the others. AddComponent runs Awake at once, which
	/// sets instance before joinRandom starts. When a room object already exists, it is destroyed,
	/// the room is left and failedCallback runs without a null check, so the caller gets null and
	/// must try again.
	/// </summary>
	public static ClientRoom joinRandomRoom(byte numberPlayers, Hashtable roomProperties, string[] lobbyProperties, Action successCallback,Action failedCallback){
		GameObject pvp = GameObject.Find ("__pvp__");
		if (pvp == null) {
			pvp = new GameObject ();
			pvp.name = "__pvp__";
			pvp.AddComponent<PhotonView> ();
			PhotonView view = pvp.GetComponent<PhotonView> ();
			view.viewID = 1;

			pvp.AddComponent<ClientRoom> ();

			ClientRoom clientRoom = pvp.GetComponent<ClientRoom> ();
			clientRoom.joinRandom (numberPlayers, roomProperties, lobbyProperties, successCallback, failedCallback);
			return clientRoom;
		}
		Destroy (pvp);
		failedCallback ();
        if (PhotonNetwork.inRoom)
        {
            PhotonNetwork.LeaveRoom(true);
        }
        else
        {
        }
		return null;
	}

	//nếu không ai muốn đấu thì đấu với bot
	public static ClientRoom joinRandomRoom_Bot(byte numberPlayers, Hashtable roomProperties, string[] lobbyProperties, Action successCallback,Action failedCallback){
		// Uses the same build-or-reject steps as joinRandomRoom, but the new component creates a
		// one-seat room for play against a bot.
		GameObject pvp = GameObject.Find ("__pvp__");
		if (pvp == null) {
			pvp = new GameObject ();
			pvp.name = "__pvp__";
			pvp.AddComponent<PhotonView> ();
			PhotonView view = pvp.GetComponent<PhotonView> ();
			view.viewID = 1;

			pvp.AddComponent<ClientRoom> ();

			ClientRoom clientRoom = pvp.GetComponent<ClientRoom> ();
			clientRoom.joinRandom_Bot (numberPlayers, roomProperties, lobbyProperties, successCallback, failedCallback);
			return clientRoom;
		}
		Destroy (pvp);
		failedCallback ();
        if (PhotonNetwork.inRoom)
        {
            PhotonNetwork.LeaveRoom(true);
        }
        else
        {
        }
		return null;
	}

	/// <summary>
	/// Uses the same build-or-reject steps, then starts createRoom with the given name.
	/// </summary>
	public static ClientRoom createRoomWithName(string name,byte numberPlayers, Hashtable roomProperties, string[] lobbyProperties, Action successCallback,Action failedCallback){
        GameObject pvp = GameObject.Find("__pvp__");
        if (pvp == null)
        {
            pvp = new GameObject();
            pvp.name = "__pvp__";
            pvp.AddComponent<PhotonView>();
            PhotonView view = pvp.GetComponent<PhotonView>();
            view.viewID = 1;

            pvp.AddComponent<ClientRoom>();

            ClientRoom clientRoom = pvp.GetComponent<ClientRoom>();
            clientRoom.createRoom(name, numberPlayers, roomProperties, lobbyProperties, successCallback, failedCallback);
            return clientRoom;
        }
        Destroy(pvp);
        failedCallback();
        if (PhotonNetwork.inRoom)
        {
            PhotonNetwork.LeaveRoom(true);
        }
        else
        {
        }
        return null;
    }

	/// <summary>
	/// Uses the same build-or-reject steps, then starts joinRoom; here numberPlayers only sizes the
	/// player manager, because the room's creator set its size.
	/// </summary>
	public static ClientRoom joinRoomWithName(string name,byte numberPlayers, Hashtable roomProperties, string[] lobbyProperties, Action successCallback,Action failedCallback){
        GameObject pvp = GameObject.Find("__pvp__");
        if (pvp == null)
        {
            pvp = new GameObject();
            pvp.name = "__pvp__";
            pvp.AddComponent<PhotonView>();
            PhotonView view = pvp.GetComponent<PhotonView>();
            view.viewID = 1;

            pvp.AddComponent<ClientRoom>();

            ClientRoom clientRoom = pvp.GetComponent<ClientRoom>();
            clientRoom.joinRoom(name, numberPlayers, roomProperties, lobbyProperties, successCallback, failedCallback);
            return clientRoom;
        }
        Destroy(pvp);
        failedCallback();
        if (PhotonNetwork.inRoom)
        {
            PhotonNetwork.LeaveRoom(true);
        }
        else
        {
        }
        return null;
    }

	public PvP_PlayerManager PlayerManager {
		get {
			return _playerManager;
		}
	}

	//join random room
    static byte JOIN_RANDOM = 0, JOIN_WITH_NAME = 1, CREATE_WITH_NAME = 2;
    /// <summary>
    /// Records which connect path ran, so the shared Photon failure callbacks can tell a random
    /// join, whose failure falls back to creating a room, from a named create or join, whose
    /// failure is reported.
    /// </summary>
    byte _action;
	void joinRandom(byte numberPlayers, Hashtable roomProperties, string[] lobbyProperties, Action successCallback,Action failedCallback){
        _action = JOIN_RANDOM;
		// Acts only from INITED. In any other state nothing is sent. When Photon is not connected,
		// nothing is sent either and the state stays CONNECTING.
		if (roomState == ClientRoomState.INITED) {
			this.numberPlayers = numberPlayers;
			this.roomProperties = roomProperties;
			this.lobbyProperties = lobbyProperties;
			_playerManager = new PvP_PlayerManager (numberPlayers);

			connectSucessCallback = successCallback;
			connectFailedCallback = failedCallback;

			roomState = ClientRoomState.CONNECTING;

			if (PhotonNetwork.connected) {
				// Only keys listed in lobbyProperties are sent as expected properties, since only
				// lobby-listed properties take part in matchmaking.
				Hashtable roomWithCustomProperties = new Hashtable ();
                foreach (var key in roomProperties.Keys)
                {
                    if (lobbyProperties.Contains(key))
                    {
						roomWithCustomProperties [key] = roomProperties [key];
                    }
                }
				TypedLobby typedLobby = new TypedLobby ();
				typedLobby.Type = LobbyType.SqlLobby;
				typedLobby.Name = "a";

				int currentLevel = Helper.GetCurrentLevelShip ();
				int delta = ServerConfig.PvpConfig.deltaLevelShip;

				// Matches rooms whose lobby property C0 lies within delta of the player's ship
				// level. With level 10 and delta 2 the filter reads "C0 BETWEEN 8 AND 12", and SQL
				// BETWEEN includes both bounds.
				string sqlLobbyFilter = "C0 BETWEEN " + (currentLevel - delta) + " AND " + (currentLevel + delta);
				// FillRoom fills existing rooms first to group players quickly; finding no match
				// leads to OnPhotonRandomJoinFailed.
				PhotonNetwork.JoinRandomRoom (roomWithCustomProperties, numberPlayers, MatchmakingMode.FillRoom, typedLobby, sqlLobbyFilter, null);

			} else {
			}
		} else {
		}
	}
    void joinRandom_Bot(byte numberPlayers, Hashtable roomProperties, string[] lobbyProperties, Action successCallback, Action failedCallback)
    {
        // Tags the attempt as JOIN_RANDOM so a join failure is ignored as for random joins, but it
        // creates a room straight away instead of searching.
        _action = JOIN_RANDOM;
        if (roomState == ClientRoomState.INITED)
        {
            this.numberPlayers = numberPlayers;
            this.roomProperties = roomProperties;
            this.lobbyProperties = lobbyProperties;
            _playerManager = new PvP_PlayerManager(numberPlayers);

            connectSucessCallback = successCallback;
            connectFailedCallback = failedCallback;

            roomState = ClientRoomState.CONNECTING;
            if (PhotonNetwork.connected)
            {
                RoomOptions options = new RoomOptions();
                // One seat means the room is full with only the local player, so no one else can
                // join; the opponent is added locally later.
                options.MaxPlayers = 1;
                options.CustomRoomProperties = roomProperties;
                options.CustomRoomPropertiesForLobby = lobbyProperties;
                TypedLobby typedLobby = new TypedLobby();
                typedLobby.Type = LobbyType.SqlLobby;
                typedLobby.Name = "bot";
                // A null name lets the server assign one.
                PhotonNetwork.CreateRoom(null, options, typedLobby);
            }
            else
            {
            }
        }
        else
        {
        }
    }

	//create room with name
	void createRoom(string name,byte numberPlayers, Hashtable roomProperties, string[] lobbyProperties, Action successCallback,Action failedCallback){
        // Creates a named room sized to numberPlayers in the default lobby; a name clash or other
        // refusal arrives in OnPhotonCreateRoomFailed.
        _action = CREATE_WITH_NAME;
		if (roomState == ClientRoomState.INITED) {
			this.numberPlayers = numberPlayers;
			this.roomProperties = roomProperties;
			this.lobbyProperties = lobbyProperties;
			_playerManager = new PvP_PlayerManager (numberPlayers);

			connectSucessCallback = successCallback;
			connectFailedCallback = failedCallback;

			roomState = ClientRoomState.CONNECTING;
			if (PhotonNetwork.connected) {
				RoomOptions roomOption = new RoomOptions ();
				roomOption.MaxPlayers = numberPlayers;
				roomOption.CustomRoomProperties = roomProperties;
				roomOption.CustomRoomPropertiesForLobby = lobbyProperties;

				PhotonNetwork.CreateRoom (name, roomOption, TypedLobby.Default);
			} else {
			}
		} else {
		}
	}

	//join room with name
	void joinRoom(string name,byte numberPlayers, Hashtable roomProperties, string[] lobbyProperties,Action successCallback,Action failedCallback){
        // Joins by name only; a missing or full room is reported through OnPhotonJoinRoomFailed,
        // which calls the failure callback on this path.
        _action = JOIN_WITH_NAME;
		if (roomState == ClientRoomState.INITED) {
			this.numberPlayers = numberPlayers;
			this.roomProperties = roomProperties;
			this.lobbyProperties = lobbyProperties;
			_playerManager = new PvP_PlayerManager (numberPlayers);

			connectSucessCallback = successCallback;
			connectFailedCallback = failedCallback;

			roomState = ClientRoomState.CONNECTING;
			if (PhotonNetwork.connected) {
				PhotonNetwork.JoinRoom (name);
			} else {
			}
		} else {
		}
	}
	
	
	//----------------------------Photon Callback----------------------
	public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
	{
		// When no room matches, the client creates one in the same SQL lobby with its own
		// properties so that later searches can find it. This acts only while CONNECTING, which
		// also guards the call from OnJoinedLobby; codeAndMsg is never read, so null is accepted.
		if(roomState == ClientRoomState.CONNECTING){
			RoomOptions roomOption = new RoomOptions ();
			roomOption.MaxPlayers = numberPlayers;
			roomOption.CustomRoomProperties = roomProperties;
            roomOption.CustomRoomPropertiesForLobby = lobbyProperties;
			TypedLobby typedLobby = new TypedLobby ();
			typedLobby.Type = LobbyType.SqlLobby;
			typedLobby.Name = "a";

			PhotonNetwork.CreateRoom (null, roomOption, typedLobby);
		}
	}
	
	public override void OnPhotonJoinRoomFailed(object[] codeAndMsg)
	{
        // Random-join paths ignore this failure. Every other path reports it through the failure
        // callback, which must then be set.
        if(_action == JOIN_RANDOM)
        {
            
        }
        else
        {
            connectFailedCallback();
        }
    }
    public override void OnJoinedLobby()
    {
        // For random joins, reaching the lobby goes straight to creating a room instead of
        // searching.
        if (_action == JOIN_RANDOM)
        {
            OnPhotonRandomJoinFailed(null);
        }
    }
    public override void OnPhotonCreateRoomFailed (object[] codeAndMsg)
	{
		// Create failures are reported on every path, including the random-join fallback and the
		// bot room.
		connectFailedCallback ();
	}
	
	public override void OnJoinedRoom()
	{
		// Only the first join of a connect attempt is processed; a join in any later state does
		// nothing.
		if(roomState == ClientRoomState.CONNECTING){
			_playerManager.SetStateLocalPlayer (PlayerState.CONNECTED);
			roomState = ClientRoomState.CONNECTED;
			// Registers the players already present and skips the local one. Indices at or past
			// numberPlayers are skipped: with numberPlayers 2 and three listed players, the third
			// entry is not added.
			for(int i = 0;i < PhotonNetwork.playerList.Length;i++){
				if(i < numberPlayers && !PhotonNetwork.playerList[i].IsLocal){
					_playerManager.AddPlayers (PhotonNetwork.playerList [i]);
				}
			}
			if(connectSucessCallback != null){
				connectSucessCallback ();
			}
        }
	}
	
	private void OnDisconnectedFromPhoton()
	{
		// Destroy is deferred to the end of the frame, so the rest of this handler still runs, and
		// clearing instance lets a new room be built. A disconnect during connecting counts as a
		// connect failure; any later disconnect goes to PvpOnDisconnect.
		Destroy (this);
		Destroy (this.gameObject);
        instance = null;
        if (roomState == ClientRoomState.CONNECTING){
			if(connectFailedCallback != null){
				connectFailedCallback ();
			}
		}else{
			if(PvpOnDisconnect != null){
				PvpOnDisconnect ();
			}
		}
	}
	
	public void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
	{
		// New players are accepted only in CONNECTED, so arrivals during or after a game are
		// ignored. Bots and fake opponents are added through this same method, and -1 from
		// AddPlayers means no slot was given and nothing is reported.
		if(roomState == ClientRoomState.CONNECTED){
			//----------------
			int pos = _playerManager.AddPlayers(newPlayer);
			if(pos != -1){
				if(PvpOnPlayerJoin != null)
				{
					PvpOnPlayerJoin(pos);
				}
			}
			//----------------
		}
	}
	
	public void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
	{
		//---------------
		int pos = _playerManager.RemovePlayer(otherPlayer);
        if (pos != -1){
			if(PvpOnPlayerExit != null){
				PvpOnPlayerExit(pos);
			}
            
			// Before play, a departure cancels readiness. The local player is told if it had
			// readied, and every remaining player is set back to CONNECTED so all must ready
			// again.
			if(roomState == ClientRoomState.CONNECTED){
                if (_playerManager.GetStateLocalPlayer() == PlayerState.READY){
					if(PvpOnCancelReady != null){
						PvpOnCancelReady ();
					}
				}

                _playerManager.setAllConnected();
            }else if(roomState == ClientRoomState.PLAYING){
				if(_playerManager.CheckAllFailOrExitButMe()){
                    PlayerInfo info = PlayerManager.GetPlayerInfo(0);
					PlayerManager.EndGame(info.photonPlayer.ID,info.score);
					roomState = ClientRoomState.ENDGAME;
					
					PvpOnAllEndGame ();
				}
				
			}else if(roomState == ClientRoomState.ENDGAME){

				// After a match, the remaining player is told that the other quit the rematch,
				// unless the local player has itself exited.
				if(PlayerManager.GetState(PhotonNetwork.player.ID) != PlayerState.EXITED){
					if(PVPOnOtherExitRematch != null)
					{
						PVPOnOtherExitRematch ();
					}
				}
			}
		}else{
		}
	}
	
	public bool IsFull(){
		return _playerManager.IsFull ();
	}

    //----------------------------Gameplay----------------------
    public void updateScore(int score)
	{
		if(roomState == ClientRoomState.PLAYING){

			// The old score is read before the RPC because PhotonTargets.All runs the local
			// handler immediately, which would overwrite slot 0 first. With an old score of 120
			// and a new one of 150, every bot receives a delta of 30.
			int tempScore = PlayerManager.GetPlayerInfo (0).score;
			int deltaScore = score - tempScore;
			
			// Sends the absolute score, not the delta, so receivers overwrite the stored value
			// rather than add to it.
			photonView.RPC ("_updateScore", PhotonTargets.All, score, PhotonNetwork.player.ID);

			//update bot
			PlayerManager.browseAllBotPlayer ((info) => {
				((BotPhotonPlayer)info.photonPlayer).OnUpdateScore(info, deltaScore);
			});

		}
    }
	
	[PunRPC]
	public void _updateScore(int score, int ID)
	{
		if(roomState == ClientRoomState.PLAYING){
			// SetScore gives the sender's slot, or -1 when the sender has none, in which case the
			// event is dropped.
			int pos = _playerManager.SetScore(ID,score);
			if(pos != -1){
				if(PvpOnScoreChange != null){
					PvpOnScoreChange((byte)pos,score);
				}
			}else{
			}
		}
        
    }

	public void updateHp(float hp){
		if(roomState == ClientRoomState.PLAYING){
			// As in updateScore, the delta is taken before the RPC updates slot 0; a drop from 80
			// to 65 passes -15 to each bot.
			float deltaHp = hp - PlayerManager.GetPlayerInfo (0).hp;

			photonView.RPC ("_updateHp", PhotonTargets.All, hp, PhotonNetwork.player.ID);

			//update bot
			PlayerManager.browseAllBotPlayer ((info) => {
				((BotPhotonPlayer)info.photonPlayer).OnHpChange(info, deltaHp);
			});

		}
	}
	
	[PunRPC]
	public void _updateHp(float hp, int ID)
	{
		if(roomState == ClientRoomState.PLAYING){
			
			int pos = _playerManager.SetHp(ID,hp);
			if(pos != -1){
				if(PvpOnHpChange != null){
					PvpOnHpChange((byte)pos,hp);
				}
			}else{
			}
		}
	}

	public void updateShieldInfo(int n)
	{
		if (roomState == ClientRoomState.PLAYING)
		{
			// Sends the count as given; each receiver looks up the sender's slot and reports it
			// with the count.
			photonView.RPC("_updateShieldInfo", PhotonTargets.All, n, PhotonNetwork.player.ID);
		}
	}

	[PunRPC]
	public void _updateShieldInfo(int n, int ID)
	{
		if (roomState == ClientRoomState.PLAYING)
		{
			int pos = _playerManager.GetPos(ID);
			PVPOnUpdateShieldInfo(((byte)pos), n);
		}
	}

	public void updateItem(int idItem){
		if(roomState == ClientRoomState.PLAYING){

			// Bots are told the id of the item the local player picked up.
			photonView.RPC ("_updateItem", PhotonTargets.All, idItem, PhotonNetwork.player.ID);

			//update bot
			PlayerManager.browseAllBotPlayer ((info) => {
				((BotPhotonPlayer)info.photonPlayer).OnUpdateItem(idItem);
			});
		}
	}
	
	[PunRPC]
	public void _updateItem(int idItem, int ID){
		if(roomState == ClientRoomState.PLAYING){
			// Unlike score and hp, items change no stored state; the sender's slot is only looked
			// up for the event.
			int pos = _playerManager.GetPos (ID);
			if(pos != -1){
				if(PvpOnEatItem != null){
					PvpOnEatItem((byte)pos, idItem);
				}
			}else{
			}
		}
	}
	
	public void disableShield(){
		// Acts on this client only, with no RPC: it sets Photon's background timeout to 10 seconds
		// and reports slot 0 to PvpOnDisableShield.
		PhotonNetwork.BackgroundTimeout = 10;
		PvpOnDisableShield ((byte)0);
	}
	
	public void sendReady(int level, int mode)
	{
		// The first ready is accepted only while the room is CONNECTED and the local player has
		// not yet readied, so a second press sends nothing.
		if(roomState == ClientRoomState.CONNECTED && _playerManager.GetStateLocalPlayer() == PlayerState.CONNECTED){
			photonView.RPC ("_sendReady", PhotonTargets.All, PhotonNetwork.player.ID, level, mode);

			//gui cho bot
			_playerManager.browseAllFakeOrBotPlayer ((player) => {
				_sendReady(player.photonPlayer.ID, -1, -1);
			});

		}else if(roomState == ClientRoomState.ENDGAME){
			// After a match, the ready is broadcast only once every player wants a replay.
			if(_playerManager.CheckAllWannaReplay()){
                photonView.RPC("_sendReady", PhotonTargets.All, PhotonNetwork.player.ID, level, mode);
            }
		}
        
    }
	
	[PunRPC]
	public void _sendReady(int ID, int level,int mode)
	{
		// IDs without a slot are ignored.
		int pos = _playerManager.GetPos (ID);
		if(pos != -1){
			//------------
			if(level != -1){
				this.level = level;
			}
			if(mode != -1){
				this.mode = mode;
			}
			
			// A CONNECTED player becomes READY. When the room is full and everyone is ready, all
			// players move to playing and the match starts; ResetForNewGame and the tracking type
			// run only when PvpOnAllReady is set.
			if(_playerManager.GetState(ID) == PlayerState.CONNECTED){
				_playerManager.SetState(ID, PlayerState.READY);
				if(_playerManager.CheckFullAndAllReady()){
					_playerManager.setAllPlaying();
					roomState = ClientRoomState.PLAYING;
					if(PvpOnAllReady != null){
						ResetForNewGame ();
						PvpOnAllReady(this.level,this.mode);

						// A player manager SIZE of 1 is recorded as one-versus-one; any other size
						// is recorded as one-versus-three.
						if(PlayerManager.SIZE == 1)
						{
							PvpTracking.getCurrentTrackInfo ().type = PvpTypePlay.PVP1vs1;
									}
						else
						{
							PvpTracking.getCurrentTrackInfo ().type = PvpTypePlay.PVP1vs3;
						}


					}
					
				}
			}else if(roomState == ClientRoomState.ENDGAME){
				// In ENDGAME, a ready from a player not in CONNECTED restarts the match at once,
				// with no full-and-ready check.
				_playerManager.setAllPlaying();
				roomState = ClientRoomState.PLAYING;
				if(PvpOnAllReady != null){
					ResetForNewGame ();
					PvpOnAllReady(this.level,this.mode);

					if (PlayerManager.SIZE == 1) {
						PvpTracking.getCurrentTrackInfo ().type = PvpTypePlay.PVP1vs1;
					} else {
						PvpTracking.getCurrentTrackInfo ().type = PvpTypePlay.PVP1vs3;
					}
				}
			}
		}
	}
	
	//----------------------------
	public void Fail(){
		// Failing is accepted only during play. The local player gets FAIL_SCORE and this client
		// moves to ENDGAME at once, even if others are still playing, so later _EndGame messages
		// are ignored here.
		if(roomState == ClientRoomState.PLAYING){
            PlayerManager.EndGame(PhotonNetwork.player.ID, PvP_PlayerManager.FAIL_SCORE);
			roomState = ClientRoomState.ENDGAME;
			// Sent to others only, because the local effects are applied directly above.
			photonView.RPC ("_Fail", PhotonTargets.Others, PhotonNetwork.player.ID);
			
			if(PvpOnPlayerFail != null){
				PvpOnPlayerFail ((byte)0);
			}
			
			PvpOnAllEndGame ();

			// In a two-slot match against a fake or a bot in slot 1, that opponent is stopped and
			// marked ENDGAME, then a timer decides whether it asks for a rematch.
			if (PlayerManager.SIZE == 2 && PlayerManager.IsFake (1)) {
				((FakePhotonPlayer)PlayerManager.GetPhotonPlayer (1)).Stop ();
				PlayerManager.SetState (PlayerManager.GetPhotonPlayer (1).ID, PlayerState.ENDGAME);

				SetTimerFakeRematch1vs1 ();
			} else if (PlayerManager.SIZE == 2 && PlayerManager.IsBot (1)) {
				((BotPhotonPlayer)PlayerManager.GetPhotonPlayer (1)).Stop ();
				PlayerManager.SetState (PlayerManager.GetPhotonPlayer (1).ID, PlayerState.ENDGAME);

				SetTimerBotRematch1vs1 ();
			}
		}
	}
	
	[PunRPC]
	public void _Fail(int ID)
	{
		// Records the sender's fail in any room state, then reports its slot.
		PlayerManager.EndGame(ID,PlayerInfo.FAIL_SCORE);
		if (PvpOnPlayerFail != null) {
			PvpOnPlayerFail ((byte)PlayerManager.GetPos (ID));
		}
		
		if (roomState == ClientRoomState.PLAYING) {
			// If only the local player remains in play, it is ended with its current score, as in
			// the disconnect case.
			if (_playerManager.CheckAllFailOrExitButMe ()) {
				//có 1 người chưa fail + exit
				//tìm người đó và kết thúc
				PlayerInfo info = PlayerManager.GetPlayerInfo (0);
				PlayerManager.EndGame(info.photonPlayer.ID,info.score);
				roomState = ClientRoomState.ENDGAME;
				
				PvpOnAllEndGame ();

				if (PlayerManager.SIZE == 2 && PlayerManager.IsFake (1)) {
					SetTimerFakeRematch1vs1 ();
				} else if (PlayerManager.SIZE == 2  && PlayerManager.IsBot (1)) {
					SetTimerBotRematch1vs1 ();
				}
			}
			
		}
	}
	
	public void EndGame(int score)
	{
		// With type 0, the local score is broadcast and each local bot or fake is ended with its
		// own score.
		if (HackHelper.Draw1vs3Type == 0) {
			
			photonView.RPC ("_EndGame", PhotonTargets.All, score,PhotonNetwork.player.ID);

			//gui cho bot
			PlayerManager.browseAllFakeOrBotPlayer ((player) => {
				_EndGame (player.score, player.photonPlayer.ID);
			});
		}
		else if(PlayerManager.SIZE == 4){
            if (HackHelper.Draw1vs3Type == HackHelper.Draw1vs3_2)
            {
               
                for (int i = 0; i < PlayerManager.SIZE; i++)
                {
                    var player = PlayerManager.GetPlayerInfo(i);
                    if(i <= 1)
                    {
                        _EndGame(7000, player.photonPlayer.ID);
                    }
                    else
                    {
                        _EndGame(player.score, player.photonPlayer.ID);
                    }
                }
            }
            else if (HackHelper.Draw1vs3Type == HackHelper.Draw1vs3_3)
            {
                for (int i = 0; i < PlayerManager.SIZE; i++)
                {
                    var player = PlayerManager.GetPlayerInfo(i);
                    if (i <= 2)
                    {
                        _EndGame(7000, player.photonPlayer.ID);
                    }
                    else
                    {
                        _EndGame(player.score, player.photonPlayer.ID);
                    }
                }
            }
            else if (HackHelper.Draw1vs3Type == HackHelper.Draw1vs3_4)
            {
                for (int i = 0; i < PlayerManager.SIZE; i++)
                {
                    var player = PlayerManager.GetPlayerInfo(i);
                    if (i <= 3)
                    {
                        _EndGame(7000, player.photonPlayer.ID);
                    }
                    else
                    {
                        _EndGame(player.score, player.photonPlayer.ID);
                    }
                }
            }



        }

    }
	
	[PunRPC]
	public void _EndGame(int score,int ID)
	{
		// End reports are taken only during play. Once every player has ended or exited, the room
		// moves to ENDGAME and PvpOnAllEndGame fires.
		if(roomState == ClientRoomState.PLAYING){
			_playerManager.EndGame(ID,score);
			if (_playerManager.CheckAllEndGameOrExit ()) {
				roomState = ClientRoomState.ENDGAME;
				
				PvpOnAllEndGame ();
			}
		}
	}

	public void SetTimerFakeRematch1vs1 ()
	{
		// After a random delay the fake opponent decides whether to replay, with a chance taken
		// from GetDeltaScore for slots 1 and 0 and from whether the local player already asked. If
		// the room has left ENDGAME by then, nothing happens.
		float t = Helper.randomTimeBotDecide ();
		Observable.Timer (TimeSpan.FromSeconds (t)).Subscribe ((i) => {
			if(roomState == ClientRoomState.ENDGAME){
				int deltaScore = PlayerManager.GetDeltaScore(1,0);
				bool isLocalPlayerWannaReplay = IsLocalPlayerWannaReplay();
				double replayProbability = Helper.GetReplayProbability(deltaScore, isLocalPlayerWannaReplay);
				bool isReplay = Helper.DecideFunc(replayProbability);
				if (isReplay) {
					// A replay first loads fresh competitor data for the fake; if that load fails,
					// the fake leaves instead.
					LoadLevelInfo (FakeRematch1vs1, FakeOrBotExit1vs1, null);
				} else {
					FakeOrBotExit1vs1 ();
				}
			}
		}).AddTo (disposables);
	}

	public void SetTimerBotRematch1vs1 ()
	{
		float t = Helper.randomTimeBotDecide ();
		Observable.Timer (TimeSpan.FromSeconds (t)).Subscribe ((i) => {
			if(roomState == ClientRoomState.ENDGAME){
				int deltaScore = PlayerManager.GetDeltaScore(1,0);
				bool isLocalPlayerWannaReplay = IsLocalPlayerWannaReplay();
				double replayProbability = Helper.GetReplayProbability(deltaScore, isLocalPlayerWannaReplay);
				bool isReplay = Helper.DecideFunc(replayProbability);
				if (isReplay) {
					//replay
					if (PlayerManager.SIZE == 2) {
						// The bot gets a new win rate before the rematch, then is marked as
						// wanting a replay by a direct call, since it exists only on this client.
						var botAsPlayer = PlayerManager.GetPhotonPlayer (1);
						((BotPhotonPlayer)botAsPlayer).setWinRate (Helper.randomWinrateBot (), 0.8f);

						if(roomState == ClientRoomState.ENDGAME){
							if(PlayerManager.GetState(botAsPlayer.ID) == PlayerState.ENDGAME){
								_Rematch (botAsPlayer.ID);
							}
						}
					}

					// If the match has not restarted when the waiting timer fires, the bot leaves.
					SetTimerWaitingRematch1Vs1 ();
				} else {
					//exit
					FakeOrBotExit1vs1 ();
				}
			}
		}).AddTo (disposables);
	}
	

	public void Rematch()
	{
		// Works only in two-slot rooms and only from ENDGAME with the local player in ENDGAME, so
		// repeated calls send one request.
		if(PlayerManager.SIZE == 2){
			if(roomState == ClientRoomState.ENDGAME){
				if(PlayerManager.GetState(PhotonNetwork.player.ID) == PlayerState.ENDGAME){
					PlayerManager.SetState(PhotonNetwork.player.ID, PlayerState.WANNA_REPLAY);
					photonView.RPC ("_Rematch", PhotonTargets.Others, PhotonNetwork.player.ID);
					// If the opponent asked first, this call completes the pair and the new game
					// is set up here; otherwise _Rematch on the other client completes it.
					if(PlayerManager.CheckAllWannaReplay()){
						if(PVPOnAllWannaRematch != null){
							PVPOnAllWannaRematch();
						}
						ResetForNewGame ();
					}
				}
			}
		}
	}

	public void FakeRematch1vs1 (LevelInfo levelInfo)
	{
		if(PlayerManager.SIZE == 2){
			// The cast requires slot 1 to hold a FakePhotonPlayer, whose competitor data is
			// replaced before it asks for the rematch.
			var fakePlayerAsPlayer = PlayerManager.GetPhotonPlayer(1);
			((FakePhotonPlayer)fakePlayerAsPlayer).levelInfo = levelInfo;
			if(roomState == ClientRoomState.ENDGAME){
				if(PlayerManager.GetState(fakePlayerAsPlayer.ID) == PlayerState.ENDGAME){
					_Rematch (fakePlayerAsPlayer.ID);
					SetTimerWaitingRematch1Vs1 ();
				}
			}
		}
	}

	public void FakeOrBotExit1vs1 ()
	{
		if(PlayerManager.SIZE == 2){
			var fakePlayerAsPlayer = PlayerManager.GetPhotonPlayer(1);
			if(fakePlayerAsPlayer != null){
				if(roomState == ClientRoomState.ENDGAME){
					// Only an opponent in ENDGAME or WANNA_REPLAY leaves. It goes through the
					// normal disconnect handler, so slot removal and exit callbacks match a real
					// player leaving.
					if(PlayerManager.GetState(fakePlayerAsPlayer.ID) == PlayerState.ENDGAME ||
						PlayerManager.GetState(fakePlayerAsPlayer.ID) == PlayerState.WANNA_REPLAY){
						OnPhotonPlayerDisconnected(fakePlayerAsPlayer);
					}
				}
			}
		}
	}

	void SetTimerWaitingRematch1Vs1 ()
	{
		// Gives a rematch a random time to start; if the room is still in ENDGAME when the timer
		// fires, the simulated opponent leaves.
		float t = Helper.randomTimeWaitingRematch ();
		Observable.Timer (TimeSpan.FromSeconds (t)).Subscribe ((i) => {
			if(roomState == ClientRoomState.ENDGAME){
				FakeOrBotExit1vs1 ();
			}
		}).AddTo (disposables);
	}
	
	[PunRPC]
	void _Rematch(int ID){
		// Only a player still in ENDGAME can ask, so a repeated request is ignored once that
		// player is WANNA_REPLAY.
		if(roomState == ClientRoomState.ENDGAME){
			if(PlayerManager.GetState(ID) == PlayerState.ENDGAME){
				PlayerManager.SetState(ID, PlayerState.WANNA_REPLAY);
				if(PlayerManager.CheckAllWannaReplay()){
					if(PVPOnAllWannaRematch != null){
						PVPOnAllWannaRematch();
					}
					ResetForNewGame ();
				}else{
					if(PVPOnOtherWantRematch != null)
					{
						PVPOnOtherWantRematch();
					}

				}
			}
		}
	}

	public void ResetForNewGame(){
		PlayerManager.ResetForNewGame ();
	}

//	if có người lucky money
	public bool DoLuckyScoreIfNeeded()
	{
		// A single top player means there is no tie and the method returns false. Any other count,
		// including zero, returns true on every client.
		List<PlayerInfo> tops = PlayerManager.getTop ();
		if(tops.Count == 1) {
            return false;
		} else {
			// Only the master client draws the numbers, so every client receives the same set
			// through the RPC instead of rolling its own.
			if (PhotonNetwork.isMasterClient) {
				createLuckyMoney (tops);
                int[] Ids = new int[tops.Count];
                int[] LuckyScores = new int[tops.Count];
                for (int i = 0; i < tops.Count; i++)
                {
                    Ids[i] = tops[i].photonPlayer.ID;
                    LuckyScores[i] = tops[i].luckyScore;
                }

                photonView.RPC ("_DoLuckyMoney", PhotonTargets.All,
					tops.Count,
					Ids, LuckyScores);
			}
            return true;
		}
	}

	//Create lucky money (if needed)
	void createLuckyMoney (List<PlayerInfo> tops){
		// Rerolls every top player until all values differ. Random.Range with float bounds
		// includes both ends, so rounding gives 1 to 100, and 99.6 rounds to 100. The loop ends
		// only after a roll with no repeats.
		while (hasSameLuckyMoney (tops)) {
			for (int i = 0; i < tops.Count; i++) {
				tops [i].luckyScore = Mathf.RoundToInt (UnityEngine.Random.Range (1, 99.99f));
			}
		}
	}

	bool hasSameLuckyMoney(List<PlayerInfo> tops)
	{
		// Compares each pair once; two players both holding 57 give true.
		for (int i = 0; i < tops.Count; i++) {
			for (int j = i + 1; j < tops.Count; j++) {
				if (tops [i].luckyScore == tops [j].luckyScore) {
					return true;
				}
			}
		}
		return false;
	}

	[PunRPC]
	private void _DoLuckyMoney(int n,
        int[] Ids,int[] LuckyScores
    )
	{
		// n must not exceed either array's length, and each ID must already have a slot.
		for (int i = 0; i < n; i++) {
			PlayerManager.GetPlayerInfoByID (Ids[i]).luckyScore = LuckyScores[i];
		}
		if(PvpOnReceiveLuckyMoney != null){
			PvpOnReceiveLuckyMoney ();
		}
	}

	//------------------------Leave room-------------------
	public void LeaveRoom (Action callback)
	{
		// Stops every local bot and fake first, so none keeps sending events after the leave.
		PlayerManager.browseAllBotPlayer ((info) => {
			((BotPhotonPlayer)info.photonPlayer).Stop();
		});

		PlayerManager.browserAllFakePlayer((info) => {
			((FakePhotonPlayer)info.photonPlayer).Stop();
		});
		// Moving to EXITED makes pending timers, which all check for ENDGAME, do nothing when they
		// fire.
		PlayerManager.SetState(0, PlayerState.EXITED);
		leftRoomCallback = callback;
		roomState = ClientRoomState.EXITED;

		// Completion arrives in OnLeftRoom, which runs the stored callback.
		PhotonNetwork.LeaveRoom(true);

	}

	/// <summary>
	/// Clears instance so a new room can be built; the stored callback runs 0.1 seconds later.
	/// </summary>
	public void OnLeftRoom(){
		Destroy (this);
		Destroy (this.gameObject);
		instance = null;
		// Not added to disposables: the Destroy above runs OnDisable, whose Clear would cancel the timer and the callback would never run.
		Observable.Timer (TimeSpan.FromSeconds (.1)).Subscribe ((i) => {
			if(leftRoomCallback != null){
				leftRoomCallback.Invoke();
			}
		});
	}

    public void LockRoom(){

    }
    public void UnlockRoom()
    {

    }


    /// <summary>
    /// Hides and closes the room and cuts its size to one, so no other player can find or join it;
    /// without a room it returns at once.
    /// </summary>
    public void LockRoom_Old ()
	{
        if (PhotonNetwork.room == null)
        {
            return;
        }
        PhotonNetwork.room.IsVisible = false; 
		PhotonNetwork.room.IsOpen = false;
		PhotonNetwork.room.MaxPlayers = 1;
	}

	/// <summary>
	/// Reopens the room with its size restored to the player manager's SIZE.
	/// </summary>
	public void UnlockRoom_Old ()
	{
        if (PhotonNetwork.room == null)
        {
            return;
        }
        PhotonNetwork.room.IsVisible = true; 
		PhotonNetwork.room.IsOpen = true;
		PhotonNetwork.room.MaxPlayers = PlayerManager.SIZE;
	}
    

	//----------------------[BOT]------------------------
	public void EnableBot1vs1 ()
	{
		// War mode builds the bot from the lobby's ship and level; other modes use the current
		// ship level.
		if(Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.PVP_War){
			EnableBot1vs1_War();
		}else{
			EnableBot1vs1_Default();
		}
	}

	public void EnableBot1vs1_War ()
	{
        if (PhotonNetwork.room == null)
        {
            return;
        }
        LockRoom();
		PVPRank rank = PVPRank.Bronze_3;
		// The bot flies the same ship type as the local lobby selection.
		TypeAircraft shipType = (TypeAircraft)(byte)War_Lobby.currentShipType;
		// Integer Random.Range excludes its upper bound, so the offset is -2 to 1. At level 10 the
		// bot gets 8 to 11, then is clamped to at least 2 and at most that ship type's maximum.
		int levelShip = War_Lobby.currentLevelShip + UnityEngine.Random.Range (-2, 2);
		if (levelShip < 2) {
			levelShip = 2;
		}
		//kiem tra maxLevelShip
		if (levelShip > Helper.GetMaxLevelShip((byte)shipType)) {
			levelShip = Helper.GetMaxLevelShip ((byte)shipType);
		}
		LoadLevelInfo ((levelInfo) => {
			//----------------------------
			string name = levelInfo.name;
			// Server names that are empty, start with "id" or match the local username are
			// replaced with a generated one.
			if (!isNameValid (name)) {
				name = GetName ();
			}

			BotPhotonPlayer bot = new BotPhotonPlayer (
				this,
				-2,
                name,
                levelInfo.pvpRank,
				levelInfo.winRate,
				shipType,
				levelShip,
				levelInfo.countryCode);
			// The bot uses ID -2, and real Photon actor numbers are positive, so it cannot clash
			// with a real player.
			OnPhotonPlayerConnected (bot);
		//---------------------------------
		}, () => {
			//------------------------------
			string country = CountryCodeGenerator.GetCountryCode();
			// If loading fails, the bot gets random stats. total is 2 to 100, and win runs from
			// 20% up to below 60% of total, truncated; with total 50, win is 10 to 29, so the rate
			// is 0.2 to 0.58.
			int total = UnityEngine.Random.Range(2,100+1);
			int win = UnityEngine.Random.Range ((int)(.2f * total), (int)(.6f * total));
			float winrate = (float)win / (float)total;

			BotPhotonPlayer bot = new BotPhotonPlayer (
				this,
				-2,
				GetName (),
				rank,
				winrate,
				shipType,
				levelShip,
				country);
			OnPhotonPlayerConnected (bot);
			//---------------------
		});
	}

	public void EnableBot1vs1_Default ()
	{
        if (PhotonNetwork.room == null)
        {
            return;
        }
        LockRoom();
		Helper.Level_Mode levelMode = Helper.GetLevelMode (Helper.GetCurrentLevelShip ());
		PVPRank rank = PVPRank.Bronze_3;
		TypeAircraft shipType;

		// Mode 0 allows ship types 0 to 3; any other mode allows only 2 or 3.
		if (levelMode.mode == 0) {
			shipType = (TypeAircraft)(byte)UnityEngine.Random.Range (0, 4);
		} else {
			shipType = (TypeAircraft)(byte)UnityEngine.Random.Range (2, 4);
		}
		int levelShip = Helper.GetCurrentLevelShip () + UnityEngine.Random.Range (-2, 2);
		if (levelShip < 2) {
			levelShip = 2;
		}
		//kiem tra maxLevelShip
		if (levelShip > Helper.GetMaxLevelShip ((byte)shipType)) {
			levelShip = Helper.GetMaxLevelShip ((byte)shipType);
		}
		LoadLevelInfo ((levelInfo) => {
			//----------------------------
			string name = levelInfo.name;
			if (!isNameValid (name)) {
				name = GetName ();
			}

			// The closure reassigns the captured shipType, so type 0 in mode 0 and the
			// LarkAircraft type are swapped for 2 or 3 before the bot is built.
			if ((levelInfo.mode == 0 && (byte)shipType == 0) || shipType == TypeAircraft.LarkAircraft) {
				shipType = (TypeAircraft)(byte)UnityEngine.Random.Range (2, 4);
			}

			BotPhotonPlayer bot = new BotPhotonPlayer (
				this,
				-2,
				name,
				levelInfo.pvpRank,
				levelInfo.winRate,
				shipType,
				levelShip,
				levelInfo.countryCode);
			OnPhotonPlayerConnected (bot);
			//---------------------------------
		}, () => {
			//------------------------------
			string country = CountryCodeGenerator.GetCountryCode();
			int total = UnityEngine.Random.Range(2,100+1);
			int win = UnityEngine.Random.Range ((int)(.2f * total), (int)(.6f * total));
			float winrate = (float)win / (float)total;

			BotPhotonPlayer bot = new BotPhotonPlayer (
				this,
				-2,
				GetName (),
				rank,
				winrate,
				shipType,
				levelShip,
				country);
			OnPhotonPlayerConnected (bot);
			//---------------------
		});
	}

	public void EnableBot1vs3 ()
    {
        if (PhotonNetwork.room == null)
        {
            return;
        }
		// Adds a single bot, whose level cap comes from GetMaxLevelShip(-1) rather than a
		// ship-specific maximum.
		LockRoom ();
		Helper.Level_Mode levelMode = Helper.GetLevelMode (Helper.GetCurrentLevelShip ());
		PVPRank rank = PVPRank.Bronze_3;
		TypeAircraft shipType = (TypeAircraft)(byte)UnityEngine.Random.Range (0, 4);
		int levelShip = Helper.GetCurrentLevelShip () + UnityEngine.Random.Range (-2, 2);
		if (levelShip < 2) {
			levelShip = 2;
		}
		//kiem tra maxLevelShip
		if (levelShip > Helper.GetMaxLevelShip (-1)) {
			levelShip = Helper.GetMaxLevelShip (-1);
		}
		LoadLevelInfo ((levelInfo) => {
			//----------------------------
			string name = levelInfo.name;
			if (!isNameValid (name)) {
				name = GetName ();
			}
			BotPhotonPlayer bot = new BotPhotonPlayer (
				this,
				-2,
				name,
				levelInfo.pvpRank,
				levelInfo.winRate,
				shipType,
				levelShip,
				levelInfo.countryCode);
			OnPhotonPlayerConnected (bot);
			//---------------------------------
		}, () => {
			//------------------------------
			string country = CountryCodeGenerator.GetCountryCode();
			int total = UnityEngine.Random.Range(2,100+1);
			int win = UnityEngine.Random.Range ((int)(.2f * total), (int)(.6f * total));
			float winrate = (float)win / (float)total;

			BotPhotonPlayer bot = new BotPhotonPlayer (
				this,
				-2,
				GetName (),
				rank,
				winrate,
				shipType,
				levelShip,
				country);
			OnPhotonPlayerConnected (bot);
			//---------------------
		});
	}

	bool isNameValid(string playerName){
		if (string.IsNullOrEmpty (playerName)) {
			return false;
		}

		if (playerName.StartsWith ("id")) {
			return false;
		}

		if (playerName.Equals (Singleton<GameManager>.Instance.profileUser.username)) {
			return false;
		}

		return true;
	}

    /// <summary>
    /// Requests one competitor profile from the server for the current mode. The result goes to
    /// done, and an error response or an exception goes to err; when done is null, a success does
    /// nothing.
    /// </summary>
    public void LoadLevelInfo(Action<LevelInfo> done, Action err, Helper.Level_Mode levelMode = null)
    {
        if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.PVP_War)
        {
            int shipType = War_Lobby.currentShipType;
            int levelShip = War_Lobby.currentLevelShip;
            if (levelMode == null)
            {
                levelMode = Helper.GetLevelMode_War(levelShip, War_Lobby.currentZone);
            }


            // Streak checks run in this order and stop at the first match, so three straight wins
            // give +6, not 6+3+1. From level 8 with two wins but not three, the request asks for
            // level 11.
            if (PvpTracking.isWinNTime(3))
            {
                levelShip += 6;
            }
            else if (PvpTracking.isWinNTime(2))
            {
                levelShip += 3;
            }
            else if (PvpTracking.isWinNTime(1))
            {
                levelShip++;
            }
            else if (PvpTracking.isFailNTime(3))
            {
                levelShip -= 6;
            }
            else if (PvpTracking.isFailNTime(2))
            {
                levelShip -= 3;
            }
            else if (PvpTracking.isFailNTime(1))
            {
                levelShip--;
            }
            else
            {

            }
            
            PvpTracking.Log();

            // The lower clamp here is 1, while the bots use 2; the upper clamp is the ship's
            // maximum.
            if (levelShip < 1)
            {
                levelShip = 1;
            }

            if (levelShip > Helper.GetMaxLevelShip(shipType))
            {
                levelShip = Helper.GetMaxLevelShip(shipType);
            }

            BrivaNix.LoadWarCompetitorRequest request = new BrivaNix.LoadWarCompetitorRequest()
            {
                version = 14,
                level = levelMode.level,
                mode = (byte)levelMode.mode,
                levelShip = levelShip,
                shipType = shipType
            };

            BrivaNixAPI.LoadWarCompetitor(request, (response) =>
            {
                if (response.error == null)
                {
                    if (done != null)
                    {
                        // The returned profile's ship type is forced to the local war ship.
                        response.levelInfo.shipType = (TypeAircraft)(byte)War_Lobby.currentShipType;
                        done(response.levelInfo);
                    }
                }
                else
                {
                    if (err != null)
                    {
                        err();
                    }
                }
            }, (exception) =>
            {
                if (err != null)
                {
                    err();
                }
            });
        }
        else
        {
            // Outside war mode, the request uses the selected ship's upgrade level, adjusted by
            // the same streak rules, and sends no ship type.
            int shipType = Singleton<GameManager>.Instance.profileUser.GetCurrentPlayerSelect();
            int levelShip = Singleton<PlayerDataManager>.Instance.GetCurrentLevelShipUpgrade(shipType);
            if (levelMode == null)
            {
                levelMode = Helper.GetLevelMode(Helper.GetCurrentLevelShip());
            }


            if (PvpTracking.isWinNTime(3))
            {
                levelShip += 6;
            }
            else if (PvpTracking.isWinNTime(2))
            {
                levelShip += 3;
            }
            else if (PvpTracking.isWinNTime(1))
            {
                levelShip++;
            }
            else if (PvpTracking.isFailNTime(3))
            {
                levelShip -= 6;
            }
            else if (PvpTracking.isFailNTime(2))
            {
                levelShip -= 3;
            }
            else if (PvpTracking.isFailNTime(1))
            {
                levelShip--;
            }
            else
            {

            }

            PvpTracking.Log();

            if (levelShip < 1)
            {
                levelShip = 1;
            }

            if (levelShip > Helper.GetMaxLevelShip(shipType))
            {
                levelShip = Helper.GetMaxLevelShip(shipType);
            }

            BrivaNix.LoadPvpCompetitorRequest request = new BrivaNix.LoadPvpCompetitorRequest()
            {
                version = 14,
                level = levelMode.level,
                mode = (byte)levelMode.mode,
                levelShip = levelShip,
            };

            BrivaNixAPI.LoadPvpCompetitor(request, (response) =>
            {
                if (response.error == null)
                {
                    if (done != null)
                    {
                        done(response.levelInfo);
                    }
                }
                else
                {
                    if (err != null)
                    {
                        err();
                    }
                }
            }, (exception) =>
            {
                if (err != null)
                {
                    err();
                }
            });
        }
        
	}
   

	/// <summary>
	/// Acts only when exactly one slot is missing; otherwise neither callback runs. On a load
	/// failure, err is called directly.
	/// </summary>
	public void EnableFake1vs1(Action done, Action err){
        if (PhotonNetwork.room == null)
        {
            return;
        }
        LockRoom();
		int total = PlayerManager.getNumberPlayerMissing();

		if(total == 1){
			LoadLevelInfo ((levelInfo) => {
				string name = levelInfo.name;
				if (!isNameValid (name)) {
					name = GetName ();
					// When the name is replaced, the avatar URL is cleared with it.
					levelInfo.avatarUrl = null;
				}

				FakePhotonPlayer fakePlayer = new FakePhotonPlayer (this, -2, name, levelInfo);
				OnPhotonPlayerConnected (fakePlayer);
				if(done != null){
					done();
				}
			}, err);
		}else{
			
		}
	}

	/// <summary>
	/// Waits a random 0.2 to 5 seconds for each missing slot and loads a profile separately, so
	/// opponents appear at staggered times. IDs run -2, -3 and -4 for i = 0, 1 and 2, which keeps
	/// them distinct.
	/// </summary>
	public void EnableFake1vs3(Action done)
	{
        if (PhotonNetwork.room == null)
        {
            return;
        }
        LockRoom();
		int numberMissing = PlayerManager.getNumberPlayerMissing();
		Helper.Level_Mode levelMode = Helper.GetLevelMode (Helper.GetCurrentLevelShip ());

		// kHack is shared by all the callbacks and counts successful loads in completion order.
		// The first HackHelper.nFailed of them get hack_AddEventFailed with a value from 5 to 14.
		int kHack = 0;
		// Observable.Range emits every index at once; the staggering comes from the inner timers,
		// and both subscriptions are tied to disposables.
		Observable.Range(0, numberMissing).Subscribe((int i) => {
			//delay ngau nhien: 
			Observable.Timer (TimeSpan.FromSeconds (UnityEngine.Random.Range (.2f, 5f))).Subscribe ((long l) => {
				LoadLevelInfo ((levelInfo) => {
					kHack++;
					if(kHack <= HackHelper.nFailed){
						levelInfo.hack_AddEventFailed(UnityEngine.Random.Range(5,15));
					}

					string name = levelInfo.name;
					// A profile whose name is already in the room becomes a random-stat bot
					// instead, so a loaded name is not used twice.
					if (checkContainName(name)) {
						PVPRank rank = PVPRank.Bronze_3;
			            TypeAircraft shipType = (TypeAircraft)(byte)UnityEngine.Random.Range (0, 4);
			            
			            int levelShip = Helper.GetCurrentLevelShip () + UnityEngine.Random.Range (-2, 2);

						string country = CountryCodeGenerator.GetCountryCode();
						int total = UnityEngine.Random.Range(2,100+1);
						int win = UnityEngine.Random.Range ((int)(.2f * total), (int)(.6f * total));
						float winrate = (float)win / (float)total;

			            BotPhotonPlayer bot = new BotPhotonPlayer (
							this,
							-2 - i,
							GetName (),
			                rank,
			                winrate,
			                shipType,
			                levelShip,
			                country);
						OnPhotonPlayerConnected (bot);
					} else {
						if (!isNameValid (name)) {
							name = GetName ();
							levelInfo.avatarUrl = null;
						}

						FakePhotonPlayer fakePlayer = new FakePhotonPlayer (this, -2 - i, name, levelInfo);
						OnPhotonPlayerConnected (fakePlayer);
						// done runs once for each fake added, not once for the batch; bots added
						// here do not trigger it.
						if(done != null){
							done();
						}
					}
				}, () => {
					PVPRank rank = PVPRank.Bronze_3;
					TypeAircraft shipType = (TypeAircraft)(byte)UnityEngine.Random.Range (0, 4);

					int levelShip = Helper.GetCurrentLevelShip () + UnityEngine.Random.Range (-2, 2);

					string country = CountryCodeGenerator.GetCountryCode();
					int total = UnityEngine.Random.Range(2,100+1);
					int win = UnityEngine.Random.Range ((int)(.2f * total), (int)(.6f * total));
					float winrate = (float)win / (float)total;

					BotPhotonPlayer bot = new BotPhotonPlayer (
						this,
						-2 - i,
						GetName (),
						rank,
						winrate,
						shipType,
						levelShip,
						country);
					OnPhotonPlayerConnected (bot);
				}, levelMode);
			}).AddTo (disposables);
		}).AddTo (disposables);
	}

	/// <summary>
	/// Compares the name against every slot, the local player included.
	/// </summary>
	bool checkContainName(string name){
		for (int i = 0; i < PlayerManager.SIZE; i++) {
			PlayerInfo info = PlayerManager.GetPlayerInfo (i);
			if (info.name == name) {
				return true;
			}
		}
		return false;
	}

	string GetName(){
		return NameGenerator.GetName ();
	}

	public bool IsLocalPlayerWannaReplay ()
	{
		return PlayerManager.GetStateLocalPlayer () == PlayerState.WANNA_REPLAY;
	}

	/// <summary>
	/// Also runs when Destroy removes the component, so leaving or disconnecting cancels pending
	/// timers.
	/// </summary>
	void OnDisable ()
	{
		disposables.Clear ();
	}
}
