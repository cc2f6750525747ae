/*
 * Prepares the boss-mode start screen. On each show, Init fills in the boss number, resets the
 * reward, booster and mode elements, and reads the zone's energy cost. Play checks the player's
 * energy against that cost, switches the game mode to BossMode, starts loading scene 2 and deducts
 * the energy. spentEnergy is the shared value between Init and Play, so Play charges whatever the
 * last Init read.
 */
using System.Collections.Generic;
using DG.Tweening;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

public class PreStartModeBoss : UICanvas
{
	private int zone;

	/// <summary>
	/// Energy cost read by Init for the current zone and charged by OnClickBtnPlay.
	/// </summary>
	private int spentEnergy;

	private int energySpend = 10;

	public List<ElementGiftBossMode> listElementGift;

	public List<ElementBoosterModeBoss> listElementBoosters;

	public List<ElementSelectMode> listElementSelectModes;

	public UILocalize txtUnlockMode;

	public Button btnPlay;

	[SerializeField]
	private Button btnBack;

	[SerializeField]
	private Text txtCountEnergy;

	[SerializeField]
	private Text txtLevelBoss;

	protected override void Awake()
	{
		base.Awake();
	}

	private void Start()
	{
		btnPlay.onClick.AddListener(OnClickBtnPlay);
		btnBack.onClick.AddListener(OnClickClose);
	}

	public override void Show(bool _isShown, bool isShowAnimation = false)
	{
		base.Show(_isShown, isShowAnimation);
		if (isShow)
		{
			Init();
		}
	}

	public void SetUpReward(int _currentMode)
	{
		for (int i = 0; i < listElementGift.Count; i++)
		{
			listElementGift[i].Setup(_currentMode);
		}
	}

	public void HideSellected()
	{
		for (int i = 0; i < listElementSelectModes.Count; i++)
		{
			listElementSelectModes[i].Selected(false);
		}
	}

	/// <summary>
	/// Re-runs on every show, so the Play button and the unlock text are restored even if something
	/// hid or showed them before.
	/// </summary>
	private void Init()
	{
		btnPlay.gameObject.SetActive(true);
		txtUnlockMode.gameObject.SetActive(false);
		zone = Helper.currentZoneIgnoreStar();
		int levelBoss = Singleton<PlayerDataManager>.Instance.GetLevelBoss(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect());
		// The boss number is the 1-based position of the selected level in valueIdBoss: a match at
		// index 2 shows "3". With no match, the previous text stays.
		for (int i = 0; i < Singleton<GameManager>.Instance.modeBossController.valueIdBoss.Length; i++)
		{
			if (Singleton<GameManager>.Instance.modeBossController.valueIdBoss[i] == Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect())
			{
				txtLevelBoss.text = (i + 1).ToString();
				break;
			}
		}
		// Gift elements get the boss level looked up for the selected level, not the boss number
		// shown above.
		for (int j = 0; j < listElementGift.Count; j++)
		{
			listElementGift[j].Setup(levelBoss);
		}
		for (int k = 0; k < listElementBoosters.Count; k++)
		{
			listElementBoosters[k].Setup();
		}
		for (int l = 0; l < listElementSelectModes.Count; l++)
		{
			listElementSelectModes[l].Setup();
		}
		spentEnergy = Singleton<GameManager>.Instance.dataPlayer.GetEnegryModeBoss(zone);
		txtCountEnergy.text = spentEnergy.ToString();
	}

	public void OnClickClose()
	{
		Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
		Singleton<UIMainMenuController>.Instance.ShowPreStartModeBoss(false);
	}

	/// <summary>
	/// Returns early when energy is below the cost. Otherwise the mode is set before the async
	/// scene load starts, and energy is deducted right after starting it.
	/// </summary>
	private void OnClickBtnPlay()
	{
		Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
		if (Singleton<GameManager>.Instance.profileUser.GetEnergy() < spentEnergy)
		{
			Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Energy);
			return;
		}
		Singleton<GameManager>.Instance.profileUser.SetModeSelect(GameMode.BossMode);
		Singleton<LoadingManager>.Instance.LoadLevelAsync(2, false, false);
		Singleton<GameManager>.Instance.profileUser.AddEnergy(-spentEnergy, false);
		Analytics.LogBossMode();
	}
}
