/*
 * Tracks a fixed number of match slots, each a PlayerInfo, and the constructor seats the local
 * Photon player in slot 0. Players join the first empty slot and are found by Photon ID as they
 * move through PlayerState values. Their scores and HP re-rank every slot through calculateOrder.
 * EndGame also stops FakePhotonPlayer and BotPhotonPlayer opponents, and the Check methods decide
 * when a match can start, end or replay.
 */
using System;
using System.Collections.Generic;

public class PvP_PlayerManager
{
	public static int DISCONNECTED_SCORE = -2;
	public static int FAIL_SCORE = -1;
	private PlayerInfo[] players;
	/// <summary>
	/// numberPlayer must be at least 1, because slot 0 is filled right away; pos records each
	/// slot's own index.
	/// </summary>
	public PvP_PlayerManager(int numberPlayer)
	{
		this.players = new PlayerInfo[numberPlayer];
		for (int i = 0; i < this.players.Length; i++)
		{
			this.players[i] = new PlayerInfo();
			this.players[i].pos = i;
		}
		this.players[0].photonPlayer = PhotonNetwork.player;
	}
	public int SIZE
	{
		get
		{
			return this.players.Length;
		}
	}
	public void ResetForNewGame()
	{
		for (int i = 0; i < this.players.Length; i++)
		{
			this.players[i].ResetForNewGame();
		}
	}
	/// <summary>
	/// Compares by reference, unlike GetPos(int), which compares Photon IDs.
	/// </summary>
	public int GetPos(PhotonPlayer player)
	{
		for (int i = 0; i < this.players.Length; i++)
		{
			if (this.players[i].photonPlayer == player)
			{
				return i;
			}
		}
		return -1;
	}
	public int GetPos(int ID)
	{
		for (int i = 0; i < this.players.Length; i++)
		{
			if (this.players[i].photonPlayer != null && this.players[i].photonPlayer.ID == ID)
			{
				return i;
			}
		}
		return -1;
	}
	/// <summary>
	/// There is no bounds check, so a pos outside 0..SIZE-1 throws IndexOutOfRangeException.
	/// </summary>
	public PlayerInfo GetPlayerInfo(int pos)
	{
		return this.players[pos];
	}
	public PlayerInfo GetPlayerInfoByID(int Id)
	{
		int pos = this.GetPos(Id);
		if (pos != -1)
		{
			return this.players[pos];
		}
		return null;
	}
	/// <summary>
	/// Returns the live array, so changes made by callers affect the manager.
	/// </summary>
	public PlayerInfo[] GetPlayerInfos()
	{
		return this.players;
	}
	public PhotonPlayer GetPhotonPlayer(int pos)
	{
		return this.players[pos].photonPlayer;
	}
	/// <summary>
	/// Scans in slot order and takes the first empty slot, returning its index. A player already
	/// seated in an earlier slot returns -1, and so does a full room.
	/// </summary>
	public int AddPlayers(PhotonPlayer newPlayer)
	{
		for (int i = 0; i < this.players.Length; i++)
		{
			if (this.players[i].photonPlayer == null)
			{
				this.players[i].photonPlayer = newPlayer;
				this.players[i].state = PlayerState.CONNECTED;
				this.players[i].score = 0;
				return i;
			}
			if (this.players[i].photonPlayer.ID == newPlayer.ID)
			{
				return -1;
			}
		}
		return -1;
	}
	/// <summary>
	/// Starts at slot 1, so the local player is never removed. The freed slot gets score -2, which
	/// ranks below a fail (-1) and below active players in calculateOrder.
	/// </summary>
	public int RemovePlayer(PhotonPlayer player)
	{
		for (int i = 1; i < this.players.Length; i++)
		{
			if (this.players[i].photonPlayer != null && this.players[i].photonPlayer.ID == player.ID)
			{
				this.players[i].photonPlayer = null;
				this.players[i].score = PvP_PlayerManager.DISCONNECTED_SCORE;
				this.players[i].state = PlayerState.EXITED;
				this.calculateOrder();
				return i;
			}
		}
		return -1;
	}
	public void SetState(int ID, PlayerState state)
	{
		int posPlayerById = this.getPosPlayerById(ID);
		if (posPlayerById != -1)
		{
			this.players[posPlayerById].state = state;
		}
	}
	public void SetStateLocalPlayer(PlayerState state)
	{
		this.players[0].state = state;
	}
	/// <summary>
	/// A player who is not seated reports EXITED.
	/// </summary>
	public PlayerState GetState(int ID)
	{
		int posPlayerById = this.getPosPlayerById(ID);
		if (posPlayerById != -1)
		{
			return this.players[posPlayerById].state;
		}
		return PlayerState.EXITED;
	}
	public PlayerState GetStateLocalPlayer()
	{
		return this.players[0].state;
	}
	public bool IsFull()
	{
		for (int i = 0; i < this.players.Length; i++)
		{
			if (this.players[i].photonPlayer == null)
			{
				return false;
			}
		}
		return true;
	}
	public bool CheckFullAndAllReady()
	{
		for (int i = 0; i < this.players.Length; i++)
		{
			if (this.players[i].photonPlayer == null || this.players[i].state != PlayerState.READY)
			{
				return false;
			}
		}
		return true;
	}
	/// <summary>
	/// Empty slots are skipped, so a player who left does not block the end.
	/// </summary>
	public bool CheckAllEndGameOrExit()
	{
		for (int i = 0; i < this.players.Length; i++)
		{
			if (this.players[i].photonPlayer != null)
			{
				if (this.players[i].state != PlayerState.ENDGAME)
				{
					return false;
				}
			}
		}
		return true;
	}
	/// <summary>
	/// Checks every slot, including empty ones, so a slot whose player left (state EXITED) keeps
	/// this false.
	/// </summary>
	public bool CheckAllWannaReplay()
	{
		for (int i = 0; i < this.players.Length; i++)
		{
			if (this.players[i].state != PlayerState.WANNA_REPLAY)
			{
				return false;
			}
		}
		return true;
	}
	/// <summary>
	/// True when every seated player other than the local one has ended with FAIL_SCORE. The local
	/// player is excused only while PLAYING or ENDGAME; otherwise it too must have failed. Empty
	/// slots are skipped.
	/// </summary>
	public bool CheckAllFailOrExitButMe()
	{
		for (int i = 0; i < this.players.Length; i++)
		{
			if (this.players[i].photonPlayer != null)
			{
				if (!this.players[i].photonPlayer.IsLocal || (this.players[i].state != PlayerState.PLAYING && this.players[i].state != PlayerState.ENDGAME))
				{
					if (this.players[i].state != PlayerState.ENDGAME || this.players[i].score != PlayerInfo.FAIL_SCORE)
					{
						return false;
					}
				}
			}
		}
		return true;
	}
	public int SetScore(int id, int score)
	{
		int posPlayerById = this.getPosPlayerById(id);
		if (posPlayerById == -1)
		{
			return -1;
		}
		if (this.players[posPlayerById] == null)
		{
			return -1;
		}
		// Only PLAYING players take updates, so score events that arrive after EndGame are ignored
		// and return -1.
		if (this.players[posPlayerById].state == PlayerState.PLAYING)
		{
			this.players[posPlayerById].score = score;
			this.calculateOrder();
			return posPlayerById;
		}
		return -1;
	}
	public int SetHp(int id, float hp)
	{
		int posPlayerById = this.getPosPlayerById(id);
		if (posPlayerById == -1)
		{
			return -1;
		}
		if (this.players[posPlayerById].state == PlayerState.PLAYING)
		{
			this.players[posPlayerById].hp = hp;
			this.calculateOrder();
			return posPlayerById;
		}
		return -1;
	}
	public int EndGame(int id, int score)
	{
		int posPlayerById = this.getPosPlayerById(id);
		if (posPlayerById == -1)
		{
			return -1;
		}

		// When the final score is not positive, tempScore keeps the last running score. For
		// example, a fail at running score 120 sets score to -1 and tempScore to 120.
		if (this.players[posPlayerById].state == PlayerState.PLAYING)
		{
			// neu score > 0 => nguoi choi da choi xong
			// neu score == FAIL_SCORE -1 => nguoi choi bi fail
			if (score > 0)
				players[posPlayerById].tempScore = score;
			else
				players[posPlayerById].tempScore = players[posPlayerById].score;
			this.players[posPlayerById].score = score;
			this.players[posPlayerById].state = PlayerState.ENDGAME;
			// GetType equality matches only these exact classes, not their subclasses.
			if (this.players[posPlayerById].photonPlayer != null && this.players[posPlayerById].photonPlayer.GetType() == typeof(FakePhotonPlayer))
			{
				((FakePhotonPlayer)this.players[posPlayerById].photonPlayer).Stop();
			}
			if (this.players[posPlayerById].photonPlayer != null && this.players[posPlayerById].photonPlayer.GetType() == typeof(BotPhotonPlayer))
			{
				((BotPhotonPlayer)this.players[posPlayerById].photonPlayer).Stop();
			}
			this.calculateOrder();
			return posPlayerById;
		}
		return -1;
	}
	private PhotonPlayer getPhotonPlayerById(byte ID)
	{
		for (byte b = 0; b < this.players.Length; b += 1)
		{
			if (this.players[(int)b].photonPlayer != null && this.players[(int)b].photonPlayer.ID == (int)ID)
			{
				return this.players[(int)b].photonPlayer;
			}
		}
		return null;
	}
	private int getPosPlayerById(int ID)
	{
		for (byte b = 0; b < this.players.Length; b += 1)
		{
			if (this.players[(int)b].photonPlayer != null && this.players[(int)b].photonPlayer.ID == ID)
			{
				return (int)b;
			}
		}
		return -1;
	}
	public void setAllPlaying()
	{
		for (int i = 0; i < this.players.Length; i++)
		{
			if (this.players[i].photonPlayer != null)
			{
				this.players[i].state = PlayerState.PLAYING;
			}
		}
	}
	public void setAllConnected()
	{
		for (int i = 0; i < this.players.Length; i++)
		{
			if (this.players[i].photonPlayer != null)
			{
				this.players[i].state = PlayerState.CONNECTED;
			}
		}
	}
	/// <summary>
	/// A player's order is the number of players ranked above it: higher score first, then higher
	/// luckyScore, then lower slot index. This gives orders 0 to SIZE-1 with no repeats. For
	/// example, scores 50, 80, 50 with equal luckyScore give orders 1, 0, 2. Empty slots are ranked
	/// too, with whatever score they hold.
	/// </summary>
	public void calculateOrder()
	{
		for (int i = 0; i < this.players.Length; i++)
		{
			int num = 0;
			for (int j = 0; j < this.players.Length; j++)
			{
				if (this.players[i].score < this.players[j].score || (this.players[i].score == this.players[j].score && this.players[i].luckyScore < this.players[j].luckyScore) || (this.players[i].score == this.players[j].score && this.players[i].luckyScore == this.players[j].luckyScore && i > j))
				{
					num++;
				}
			}
			this.players[i].order = num;
		}
	}
	private int getOrder(int pos)
	{
		return this.players[pos].order;
	}
	/// <summary>
	/// Returns the first slot holding that order, or null if none does. Before calculateOrder runs,
	/// every order is 0.
	/// </summary>
	public PlayerInfo getPlayerByOrder(int order)
	{
		for (int i = 0; i < this.SIZE; i++)
		{
			if (this.players[i].order == order)
			{
				return this.players[i];
			}
		}
		return null;
	}
	public int getNumberPlayerMissing()
	{
		return this.SIZE - this.getNumberPlayer();
	}
	public int getNumberPlayer()
	{
		int num = 0;
		for (int i = 0; i < this.SIZE; i++)
		{
			if (this.players[i].photonPlayer != null)
			{
				num++;
			}
		}
		return num;
	}
	public void browserAllFakePlayer(Action<PlayerInfo> func)
	{
		for (int i = 0; i < this.SIZE; i++)
		{
			if (this.players[i].photonPlayer != null && this.players[i].photonPlayer.GetType() == typeof(FakePhotonPlayer))
			{
				func(this.players[i]);
			}
		}
	}
	public void browseAllBotPlayer(Action<PlayerInfo> func)
	{
		for (int i = 0; i < this.SIZE; i++)
		{
			if (this.players[i].photonPlayer != null && this.players[i].photonPlayer.GetType() == typeof(BotPhotonPlayer))
			{
				func(this.players[i]);
			}
		}
	}
	public void browseAllFakeOrBotPlayer(Action<PlayerInfo> func)
	{
		for (int i = 0; i < this.SIZE; i++)
		{
			if (this.players[i].photonPlayer != null && (this.players[i].photonPlayer.GetType() == typeof(BotPhotonPlayer) || this.players[i].photonPlayer.GetType() == typeof(FakePhotonPlayer)))
			{
				func(this.players[i]);
			}
		}
	}
	public List<PlayerInfo> getTop()
	{
		List<PlayerInfo> list = new List<PlayerInfo>();
		int highestScore = this.getHighestScore();
		for (int i = 0; i < this.SIZE; i++)
		{
			if (this.players[i].score == highestScore)
			{
				list.Add(this.players[i]);
			}
		}
		return list;
	}
	/// <summary>
	/// Starts from 0, so negative scores (fail -1, disconnected -2) never count as highest. When
	/// every score is 0 or below, getTop returns each slot whose score is exactly 0.
	/// </summary>
	public int getHighestScore()
	{
		int num = 0;
		for (int i = 0; i < this.SIZE; i++)
		{
			if (this.players[i].score > num)
			{
				num = this.players[i].score;
			}
		}
		return num;
	}
	public bool IsBot(int pos)
	{
		return this.players[pos].photonPlayer != null && this.players[pos].photonPlayer.GetType() == typeof(BotPhotonPlayer);
	}
	public bool IsFake(int pos)
	{
		return this.players[pos].photonPlayer != null && this.players[pos].photonPlayer.GetType() == typeof(FakePhotonPlayer);
	}
	public bool IsBotOrFake(int pos)
	{
		return this.IsBot(pos) || this.IsFake(pos);
	}
	/// <summary>
	/// Positive when pos1 is ahead. It uses raw scores, so a failed or disconnected player counts
	/// as -1 or -2.
	/// </summary>
	public int GetDeltaScore(int pos1, int pos2)
	{
		return this.players[pos1].score - this.players[pos2].score;
	}
	/// <summary>
	/// Uses this class's FAIL_SCORE, which equals PlayerInfo.FAIL_SCORE at -1.
	/// </summary>
	public bool IsFailed(int pos)
	{
		return this.players[pos].score == PvP_PlayerManager.FAIL_SCORE;
	}
}
