/*
 * Shows another player's profile from a leaderboard entry and that player's synced data. Show
 * opens the popup and, after a 0.01 s timer, stores the entry and data fields before calling the
 * update methods that read them. Those methods fill the name, point type, rank, stars, campaign,
 * win rate, avatar, flag, ship list, strongest ship with its passive skills, and the six equipped
 * devices. Start keeps the light image rotating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Firebase.Analytics;
using Newtonsoft.Json;
using PlayFab.ClientModels;
using SkyForce;
using UniRx;
using UnityEngine;
using UnityEngine.UI;


[Singleton("Pvp/PVP_ProfilePopup")]
public class PVP_ProfilePopup : SingletonUIPopupAutoClose<PVP_ProfilePopup>
{
	/// <summary>
	/// Both spritePoint and strPoint are indexed by (int)TypeRank, so each needs an element for
	/// every rank type passed to Show.
	/// </summary>
	public Sprite[] spritePoint;

	public string[] strPoint;

	[SerializeField]
	private FlagLoader flagLoader;

	[SerializeField]
	private Text Name;
	[SerializeField]
	private Image Avatar;
	[SerializeField]
	private Image RankImg;
	[SerializeField]
	private Text Rank;
	[SerializeField]
	private Text WinRate;
	[SerializeField]
	private Image imgPvpPoint;
	[SerializeField]
	private Text txtPvpPoint;
	[SerializeField]
	private Text PvpPoint;
	[SerializeField]
	private Text Star;
	[SerializeField]
	private Text Campaign;
	[SerializeField]
	private Button ExitButton;

	[SerializeField]
	private List<ElementShipProfile> listShip;

	[SerializeField]
	private ElementShipProfile bestShip;

	[SerializeField]
	private List<ElementDevice> listCellEquipDevice;

	[SerializeField]
	private Text NPassiveSkill;

	[SerializeField]
	private Image[] PassiveSkillGameObj;
	[SerializeField]
	private Image[] PassiveSkillImg;
	[SerializeField]
	private Image[] PassiveSkillGrayImg;

	[SerializeField]
	private Image light;

	[SerializeField]
	private GameObject arrowShip;

	DataSyncClient data;
	PlayerLeaderboardEntry entry;

	private void Awake()
	{
		base.Awake();
		ExitButton.onClick.AddListener(() => Show(false));
	}

	private void Start()
	{
		// One turn every 12 seconds, forever; FastBeyond360 makes the full -360 actually rotate.
		light.rectTransform.DORotate(new Vector3(0, 0, -360), 12, RotateMode.FastBeyond360)
			.SetEase(Ease.Linear)
			.SetLoops(-1);
	}

	public void Show(PlayerLeaderboardEntry entry, DataSyncClient data, TypeRank typeRank)
	{
		base.Show(true);

		Observable.Timer(TimeSpan.FromSeconds(0.01))
			.Subscribe(l =>
			{
				imgPvpPoint.sprite = spritePoint[(int)typeRank];
				imgPvpPoint.SetNativeSize();
				txtPvpPoint.text = Localization.Get(strPoint[(int)typeRank]);

				// These must be assigned before the update calls below, which read the fields
				// rather than parameters.
				this.entry = entry;
				this.data = data;

				Name.text = entry.DisplayName;
				PvpPoint.text = String.Empty + entry.StatValue;

				// The PVP board converts StatValue to a rank label and sprite; other boards show
				// the 1-based position, so Position 0 reads "1".
				if (typeRank == TypeRank.PVP)
				{
					PVPRank pvpRank = Helper.GetRank(entry.StatValue);
					Rank.text = PVPRankHelper.getRankTxt(pvpRank) + " " + PVPRankHelper.getLevelRankTxt(pvpRank);
					RankImg.sprite = Singleton<PvpSprite>.Instance.rankSprites[(int)pvpRank];
					RankImg.gameObject.SetActive(true);
				}
				else
				{
					Rank.text = (entry.Position + 1).ToString();
					RankImg.gameObject.SetActive(false);
				}

				Star.text = String.Empty + data.GetStar();
				// Shows levelReached minus one, e.g. 5 becomes 4.
				Campaign.text = String.Empty + (data.levelReached - 1);

				double winRate = 0;

				// Guards division by zero; 7 wins of 12 turns gives 700 / 12.0 = 58.33, rounded to
				// 58.
				if (data.pvpTotalTurn != 0)
				{
					winRate = Math.Round(100 * data.pvpWinTurn / (double)data.pvpTotalTurn);
				}

				WinRate.text = String.Empty + winRate + "%";

				updateAvatar();
				updateRankImg();

				updateFlag();
				updateShips();
				updateBestShip();

				updateDevices();
			});
	}

	private void updateDevices()
	{
		// Six fixed device slots; an empty string clears the slot, any other string is
		// JSON-deserialized into BaseInfoDevice.
		for (int i = 0; i < 6; ++i)
		{
			string str = String.Empty;
			if (data.dataDeviceEquipped != null)
			{
				str = data.dataDeviceEquipped[i];
			}
			else
			{
				Debug.Log("Null device");
			}
			if (str == String.Empty)
			{
				listCellEquipDevice[i].SetInfo(null, false);
			}
			else
			{
				BaseInfoDevice info = JsonConvert.DeserializeObject<BaseInfoDevice>(str);
				listCellEquipDevice[i].SetInfo(info);
			}
		}
	}

	private void updateShips()
	{
		// All ship cells are hidden, then one is shown per synced ship in order; more than six
		// ships turns on the arrow.
		for (int i = 0; i < listShip.Count; ++i)
		{
			listShip[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < data.dataShipSync.Length; ++i)
		{
			int typeShip = data.dataShipSync[i].typeShip;
			int levelUpGradeShip = data.dataShipSync[i].levelUpGradeShip;

			int rareEv = 0;
			// Without rareEvoleShip the rarity is derived from type and upgrade level; otherwise
			// it is read by ship type.
			if (data.rareEvoleShip == null)
			{
				//truong hop data user (data profileUser)
				rareEv = Helper.GetRareOldVersion(typeShip, levelUpGradeShip);
			}
			else
			{
				rareEv = data.rareEvoleShip[typeShip];
			}
			listShip[i].SetLayout(rareEv, typeShip, levelUpGradeShip, data.dataShipSync[i].skin);
			listShip[i].gameObject.SetActive(true);

		}

		if (data.dataShipSync.Length > 6)
		{
			arrowShip.SetActive(true);
		}
		else
		{
			arrowShip.SetActive(false);
		}
	}

	private void updateBestShip()
	{
		//Tim ship mạnh nhất
		int index = 0;
		// Picks the highest levelUpGradeShip among ships whose type is below listShip.Count; >=
		// lets later ships win ties, so levels 3, 5, 5 pick index 2, and index stays 0 if none
		// qualify.
		int maxLevel = 0;
		for (int i = 0; i < data.dataShipSync.Length; ++i)
		{
			DataShipSync dataShip = data.dataShipSync[i];
			if (dataShip.typeShip < listShip.Count && dataShip.levelUpGradeShip >= maxLevel)
			{
				index = i;
				maxLevel = dataShip.levelUpGradeShip;
			}
		}

		//Hien thi ship mạnh nhất
		DataShipSync ship = data.dataShipSync[index];

		int rareEv = 0;
		if (data.rareEvoleShip == null)
		{
			//truong hop data user (data profileUser)
			rareEv = Helper.GetRareOldVersion(ship.typeShip, maxLevel);
		}
		else
		{
			rareEv = data.rareEvoleShip[ship.typeShip];
		}

		bestShip.SetLayout(rareEv, ship.typeShip, maxLevel, ship.skin);

		for (int i = 0; i < PassiveSkillGameObj.Length; ++i)
		{
			PassiveSkillGameObj[i].gameObject.SetActive(false);
		}

		// Each passive skill type in this ship's dictionary is used as an index; out-of-range
		// types are skipped, and skills above level 0 show in colour and raise the count, the rest
		// show gray.
		Dictionary<TypeSkillPassive, InfoPassiveSkill> dict = Singleton<GameManager>.Instance.dataLevelPlayer.dictSkillPassiveShip[(TypeAircraft)ship.typeShip];
		int n = 0;
		if (dict != null)
		{
			TypeSkillPassive[] lstType = dict.Keys.ToArray<TypeSkillPassive>();

			for (int i = 0; i < lstType.Length; ++i)
			{
				int type = (int)lstType[i];
				if (type >= ship.levelUpGradeSkill.Length) continue;
				if (type >= PassiveSkillGameObj.Length) continue;
				if (type >= ship.levelUpGradeSkill.Length) continue;
				PassiveSkillGameObj[type].gameObject.SetActive(true);

				if (ship.levelUpGradeSkill[type] > 0)
				{
					n++;
					PassiveSkillImg[type].gameObject.SetActive(true);
					PassiveSkillGrayImg[type].gameObject.SetActive(false);
				}
				else
				{
					PassiveSkillImg[type].gameObject.SetActive(false);
					PassiveSkillGrayImg[type].gameObject.SetActive(true);
				}
			}
		}
		else
		{
			Debug.Log("Type ship not exist");
		}

		NPassiveSkill.text = String.Empty + n;
	}

	private void updateAvatar()
	{
		// "avatarN" URLs take N after the six-letter prefix: -1 shows the local user's avatar,
		// other indexes wrap modulo the pool size; other URLs load through SpriteLoader.
		if (entry.Profile == null || string.IsNullOrEmpty(entry.Profile.AvatarUrl)) return;
		if (entry.Profile.AvatarUrl.StartsWith("avatar"))
		{
			int index = int.Parse(entry.Profile.AvatarUrl
				.Substring(6));
			if (index == -1)
			{
				Singleton<GameManager>.Instance.profileUser.GetAvatar(spr => Avatar.sprite = spr);
			}
			else
			{
				List<Sprite> spritesAvatar = Singleton<GameManager>.Instance.objectPooler.listAvatar;
				Avatar.sprite = spritesAvatar[index % spritesAvatar.Count];
			}
		}
		else
		{
			SpriteLoader.GetSprite(entry.Profile.AvatarUrl, spr => Avatar.sprite = spr);
		}
	}

	private void updateRankImg()
	{
	}

	void updateFlag()
	{
		string code = String.Empty;
		try
		{
			// Any failure reading the first location, such as a null profile or empty list, falls
			// back to "unknown".
			code = entry.Profile.Locations[0].CountryCode.ToString().ToLower();
		}
		catch (Exception)
		{
			code = "unknown";
		}
		flagLoader.LoadFlag(code);
	}
}
