/*
 * Fakes a networked opponent: the constructor fills custom properties with a random avatar, rank,
 * ship and country, and each On* handler schedules a UniRx timer that reports a score, item,
 * shield count or hp for this ID through ClientRoom. Every timer joins one CompositeDisposable, so
 * Stop cancels whatever is still pending. setWinRate sets how often score gains are copied,
 * doubled or dropped.
 */
using System;
using DarkTonic.MasterAudio;
using SkyForce;
using UniRx;
using UnityEngine;
using Random = UnityEngine.Random;


public class BotPhotonPlayer : PhotonPlayer
{
	private ClientRoom clientRoom;
	private float winRate = 0;
    private float k1 = 0.8f, k2 = 0.9f;
	private CompositeDisposable disposables;
	private int nShield;

	public BotPhotonPlayer(ClientRoom clientRoom, int id, string name, PVPRank pvpRank, float winRate, TypeAircraft shipType, int levelShip, string countryCode) : base(false, id, name)
	{
		this.clientRoom = clientRoom;
		// Integer Random.Range excludes its upper bound, so the index always fits listAvatar.
		this.CustomProperties["avatar"] = Random.Range(0, Singleton<GameManager>.Instance.objectPooler.listAvatar.Count);
		CustomProperties["avatarUrl"] = "avatar" + CustomProperties["avatar"];
		CustomProperties["rank"] = pvpRank;
		CustomProperties["winRate"] = winRate;
		CustomProperties["shipType"] = shipType;
        if (levelShip < 1)
            levelShip = 1;
        CustomProperties["shipLevel"] = levelShip;
		CustomProperties["countryCode"] = countryCode;
		CustomProperties["skin"] = 0;
		disposables = new CompositeDisposable();
	}

    public void setWinRate(float winRate, float k1 = 0.8f) {
		this.winRate = winRate;
        this.k1 = k1;
        // k2 lies between k1 and 1 in proportion to winRate: k1 0.8 and winRate 0.5 give 0.9,
        // while winRate 0 makes k2 equal k1, so gains are never doubled.
        k2 = this.k1 + winRate * (1 - this.k1);
    }

	public void StartGame()
	{
		nShield = 0;
	}

	public void OnUpdateScore(PlayerInfo me, int deltaScore)
	{
        // For gains under 20, a roll below k1 copies the gain, a roll below k2 doubles it, and any
        // other roll drops it; larger gains are always copied after 0.15 s. me.score is read when
        // the timer fires.
        if (deltaScore < 20)
        {
            float f = Random.Range(0f, 1f);
            if (f < k1)
            {
                Observable.Timer(TimeSpan.FromSeconds(Random.Range(0.02f, 2f))).Subscribe(delegate
                {
                    clientRoom._updateScore(me.score + deltaScore, ID);
                }).AddTo(disposables);
            }
            else if (f < k2)
            {
                Observable.Timer(TimeSpan.FromSeconds(Random.Range(0.02f, 2f))).Subscribe(delegate
                {
                    clientRoom._updateScore(me.score + 2 * deltaScore, ID);
                }).AddTo(disposables);
            }
            else
            {
            }
        }
        else
        {
            Observable.Timer(TimeSpan.FromSeconds(0.15f)).Subscribe(delegate
            {
                clientRoom._updateScore(me.score + deltaScore, ID);
            }).AddTo(disposables);
        }
    }

	public void OnUpdateItem(int idItem)
	{
		// Integer Random.Range(1, 5) gives a whole delay of 1 to 4 seconds.
		Observable.Timer(TimeSpan.FromSeconds(Random.Range(1, 5))).Subscribe(delegate
		{
			clientRoom._updateItem(idItem, ID);
			if (idItem == (int)TypeItem.Shield)
			{
				nShield++;
				clientRoom._updateShieldInfo(nShield, ID);
				Observable.Timer(TimeSpan.FromSeconds(Random.Range(5f, 10f))).Subscribe(_ =>
				{
					nShield--;
					if (nShield < 0)
					{
						nShield = 0;
					}
					clientRoom._updateShieldInfo(nShield, ID);
				}).AddTo(disposables);
			}
		}).AddTo(disposables);
	}

	public void OnHpChange(PlayerInfo me, float hpChange)
	{
		// Integer Random.Range(1, 2) always returns 1, so the delay is one second.
		Observable.Timer(TimeSpan.FromSeconds(Random.Range(1, 2))).Subscribe(delegate
		{
			var newHp = me.hp;
			if (hpChange < 0)
			{
				// Damage is halved, healing is applied in full, and the result is capped at 1; hp
				// 0.3 taking -0.8 gives -0.1, which becomes 0.2.
				newHp += hpChange / 2;
			}
			else
			{
				newHp += hpChange;
			}
            if (newHp > 1)
            {
                newHp = 1;
            }
            if (newHp < 0)
            {
                newHp = 0.2f;
            }
			clientRoom._updateHp(newHp, ID);
		}).AddTo(disposables);
	}

	public void Stop()
	{
		disposables.Clear();
	}
}
