/*
 * A player whose score, HP, item and shield updates come from time-stamped events recorded in a
 * LevelInfo, not from live play. The constructor clamps the ship level near the local player's and
 * fills the CustomProperties that PlayerInfo later reads. StartGame schedules one timer per
 * recorded event, and each timer pushes its value into the ClientRoom under this player's ID. Stop
 * disposes every pending timer and sets isStop, so callbacks already in flight do nothing. The
 * fail timer calls Stop itself.
 */
using PlayFab.ClientModels;
using SkyForce;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
public class FakePhotonPlayer : PhotonPlayer
{
	private ClientRoom clientRoom;
	public LevelInfo levelInfo;
	private int nShield;
	private CompositeDisposable disposables;
	private bool isStop;
	public bool HasShieldInfo
	{
		get
		{
			return this.levelInfo.eShield != null;
		}
	}
	public FakePhotonPlayer(ClientRoom clientRoom, int id, string name, LevelInfo levelInfo) : base(false, id, name)
	{
		this.levelInfo = levelInfo;
		this.clientRoom = clientRoom;
		// Keeps levelShip within two levels of the local ship. With the current level at 10, a
		// recorded 15 becomes 12 and a recorded 5 becomes 8; the clamped value is written back
		// into the shared LevelInfo.
		if (levelInfo.levelShip > Helper.GetCurrentLevelShip() + 2)
		{
			levelInfo.levelShip = Helper.GetCurrentLevelShip() + 2;
		}
		if (levelInfo.levelShip < Helper.GetCurrentLevelShip() - 2)
		{
			levelInfo.levelShip = Helper.GetCurrentLevelShip() - 2;
		}
		if (!Helper.IsOwnedPvPShip(4) && levelInfo.shipType == TypeAircraft.PH90)
		{
			levelInfo.shipType = TypeAircraft.DarkBatAircraft;
		}
		// avatar is a random index into the pooled avatar list. When the recorded URL is empty,
		// already starts with "avatar", or equals the local profile's GetAvaFbLink value, the URL
		// falls back to "avatar" plus that index, such as "avatar3".
		this.CustomProperties["avatar"] = UnityEngine.Random.Range(0, GameManager.Instance.objectPooler.listAvatar.Count);
		if (string.IsNullOrEmpty(levelInfo.avatarUrl) || levelInfo.avatarUrl.StartsWith("avatar") || levelInfo.avatarUrl == GameManager.Instance.profileUser.GetAvaFbLink())
		{
			this.CustomProperties["avatarUrl"] = "avatar" + this.CustomProperties["avatar"];
		}
		else
		{
			this.CustomProperties["avatarUrl"] = levelInfo.avatarUrl;
		}
		this.CustomProperties["rank"] = levelInfo.pvpRank;
		this.CustomProperties["winRate"] = levelInfo.winRate;
		this.CustomProperties["shipType"] = levelInfo.shipType;
		this.CustomProperties["shipLevel"] = levelInfo.levelShip;
		this.CustomProperties["countryCode"] = levelInfo.countryCode;
		this.CustomProperties["skin"] = levelInfo.skin;
		this.disposables = new CompositeDisposable();
	}
	public void StartGame()
	{
		this.isStop = false;
		this.nShield = 0;
		// Each event gets its own timer measured from this call, so every t is an offset in
		// seconds from StartGame, not a gap from the previous event.
		this.levelInfo.eScore.ToObservable<EventScore>().Subscribe(delegate(EventScore eScore)
		{
			Observable.Timer(TimeSpan.FromSeconds((double)eScore.t)).Subscribe(delegate(long l)
			{
				if (!this.isStop)
				{
					this.clientRoom._updateScore(eScore.s, this.ID);
				}
			}).AddTo(this.disposables);
		});
		this.levelInfo.eHP.ToObservable<EventHP>().Subscribe(delegate(EventHP eHp)
		{
			Observable.Timer(TimeSpan.FromSeconds((double)eHp.t)).Subscribe(delegate(long l)
			{
				if (!this.isStop)
				{
					this.clientRoom._updateHp(eHp.h, this.ID);
				}
			}).AddTo(this.disposables);
		});
		this.levelInfo.eItem.ToObservable<EventItem>().Subscribe(delegate(EventItem eItem)
		{
			Observable.Timer(TimeSpan.FromSeconds((double)eItem.t)).Subscribe(delegate(long l)
			{
				if (!this.isStop)
				{
					this.clientRoom._updateItem(eItem.i, this.ID);
					// Item 3, when there is no recorded shield list, adds a shield for a random 5
					// to 10 seconds. nShield counts overlapping pickups and is floored at zero
					// when one expires.
					if ((byte)eItem.i == 3 && !this.HasShieldInfo)
					{
						this.nShield++;
						this.clientRoom._updateShieldInfo(this.nShield, this.ID);
						Observable.Timer(TimeSpan.FromSeconds((double)UnityEngine.Random.Range(5f, 10f))).Subscribe(delegate(long i)
						{
							this.nShield--;
							if (this.nShield < 0)
							{
								this.nShield = 0;
							}
							this.clientRoom._updateShieldInfo(this.nShield, this.ID);
						}).AddTo(this.disposables);
					}
				}
			}).AddTo(this.disposables);
		});
		if (this.levelInfo.eShield != null)
		{
			this.levelInfo.eShield.ToObservable<EventShield>().Subscribe(delegate(EventShield eShield)
			{
				Observable.Timer(TimeSpan.FromSeconds((double)eShield.t)).Subscribe(delegate(long l)
				{
					if (!this.isStop)
					{
						this.clientRoom._updateShieldInfo(eShield.i, this.ID);
					}
				}).AddTo(this.disposables);
			});
		}
		if (this.levelInfo.eFailed != null)
		{
			// Fires _Fail and then Stop, which cancels every later event still pending.
			Observable.Timer(TimeSpan.FromSeconds((double)this.levelInfo.eFailed.t)).Subscribe(delegate(long l)
			{
				if (!this.isStop)
				{
					this.clientRoom._Fail(this.ID);
					this.Stop();
				}
			}).AddTo(this.disposables);
		}
	}
	public void Stop()
	{
		// Clear disposes the pending timers but leaves the collection usable, so StartGame can
		// schedule again.
		this.disposables.Clear();
		this.isStop = true;
	}
}
