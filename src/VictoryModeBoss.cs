/*
 * Runs the boss-mode victory screen. Each time the screen is shown, SetupInfor stores the best
 * score, credits the run's coins, hands out gifts and advances the boss level. It also starts two
 * delayed coroutines: the score counter begins after 1 second, and a coin move animation starts
 * after 1.5 seconds. Update steps the score and coin labels toward their targets while their flags
 * are set. The coin counter restarts whenever an item-move-finish, share-success or doubled-coin
 * event arrives. Listeners are registered in Start and removed in OnDestroy, and each navigation
 * button reloads scene 1 with a different lobby mode.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

public class VictoryModeBoss : UICanvas
{
	[SerializeField]
	private Button btnNext;

	[SerializeField]
	private GameObject objDisableBtnNext;

	[SerializeField]
	private Button btnHome;

	[SerializeField]
	private Button btnSelectLevel;

	[SerializeField]
	private Button btnX2Coin;

	[SerializeField]
	private Button btnShareFb;

	[SerializeField]
	private Button btnRank;

	[SerializeField]
	private Text txtBestScore;

	[SerializeField]
	private Text txtCurrentScore;

	[SerializeField]
	private Text txtCurrentCoin;

	[SerializeField]
	private List<ElementGiftBossMode> listElementGift;

	[SerializeField]
	private Transform transRewardCoin;

	public GameObject objDisableX2Coin;

	public GameObject objDisableFeedShare;

	/// <summary>
	/// Divisor for the per-frame counter step. For example, a score of 400 gives a step of 50, so
	/// the label fills in 8 frames.
	/// </summary>
	private int ratio = 8;

	/// <summary>
	/// Displayed coin value. It starts at the run's coin total, so the counter only visibly climbs
	/// after data.coin grows, as it does on a share reward.
	/// </summary>
	private int tmpCoin;

	private int countScore;

	private int amountScore;

	private int amountCoin;

	private bool isStartAniScore;

	private bool isStartAniCoin;

	public Transform transCoin;

	private int nextLevel;

	[SerializeField]
	private GameObject objNotiUpgrade;

	private void Start()
	{
		btnNext.onClick.AddListener(OnClickBtnNext);
		btnHome.onClick.AddListener(OnClickBtnHome);
		btnSelectLevel.onClick.AddListener(OnClickBtnSelectLevel);
		btnX2Coin.onClick.AddListener(OnClickX2Coin);
		btnShareFb.onClick.AddListener(OnClickBtnFeedShare);
		btnRank.onClick.AddListener(OnClickBtnRank);
		EventManager.Instance.AddListener<EventShareSuccess>(FeedShareSuccess);
		EventManager.Instance.AddListener<EventAniItemMoveFinish>(PlayAniMoveFinish);
		EventManager.Instance.AddListener<EventX2CoinSuccess>(X2CoinVideoSuccess);
	}

	public override void OnEnableCanvas()
	{
		base.OnEnableCanvas();
	}

	private void OnDestroy()
	{
		EventManager.Instance.RemoveListener<EventShareSuccess>(FeedShareSuccess);
		EventManager.Instance.RemoveListener<EventAniItemMoveFinish>(PlayAniMoveFinish);
		EventManager.Instance.RemoveListener<EventX2CoinSuccess>(X2CoinVideoSuccess);
	}

	public override void Show(bool _isShown, bool isShowAnimation = false)
	{
		base.Show(_isShown, isShowAnimation);
		if (_isShown)
		{
			SetupInfor();
		}
	}

	protected override void Update()
	{
		ShowAniScore();
		ShowAniCoin();
	}

	private void SetupInfor()
	{
		int bestScore = Singleton<PlayerDataManager>.Instance.GetBestScore((byte)Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect());
		// Keeps whichever is larger, the stored best or this run's score, before saving it back.
		bestScore = ((bestScore > Singleton<GameController>.Instance.data.score.Value) ? bestScore : Singleton<GameController>.Instance.data.score.Value);
		Singleton<PlayerDataManager>.Instance.SaveBestScore((byte)Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect(), bestScore);
		txtBestScore.text = bestScore.ToString();
		txtCurrentScore.text = "0";
		txtCurrentCoin.text = string.Format("+{0}", Singleton<GameController>.Instance.data.coin);
		tmpCoin = Singleton<GameController>.Instance.data.coin;
		// Credits the run's coins to the profile once each time the screen is shown.
		Singleton<GameManager>.Instance.profileUser.AddCoin(Singleton<GameController>.Instance.data.coin, Analytics.LEVEL_WIN_MODE_BOSS);
		SetupGift();
		StartCoroutine(SetStartAniScore(true));
		StartCoroutine(RunAniCoin());
		CheckBtnNextLvl();
		// The doubling button is enabled only when interstitial slot 5 is already loaded.
		if (AlroRex.Sdk.Services.Manager.SdkManager.Instance.AdsManager.IsInterstitialLoaded(5))
		{
			objDisableX2Coin.SetActive(false);
		}
		else
		{
			objDisableX2Coin.SetActive(true);
		}
		if (Helper.IsShowNotiUpgradeShip())
		{
			objNotiUpgrade.SetActive(true);
		}
		else
		{
			objNotiUpgrade.SetActive(false);
		}
	}

	private void CheckBtnNextLvl()
	{
		int indexLevelBossSelect = Singleton<GameManager>.Instance.modeBossController.GetIndexLevelBossSelect(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect());
		// The next boss is the entry after the current one in valueIdBoss.
		indexLevelBossSelect++;
		if (indexLevelBossSelect < Singleton<GameManager>.Instance.modeBossController.valueIdBoss.Length)
		{
			nextLevel = Singleton<GameManager>.Instance.modeBossController.valueIdBoss[indexLevelBossSelect];
			int levelBoss = Singleton<PlayerDataManager>.Instance.GetLevelBoss(nextLevel);
			// A stored level below 0 counts as locked, and 3 or more counts as maxed. Next is
			// offered only for a boss that is unlocked and not maxed.
			bool isUnlocked = levelBoss >= 0;
			bool isMaxLevel = levelBoss >= 3;
			if (isUnlocked && !isMaxLevel)
			{
				objDisableBtnNext.SetActive(false);
				btnNext.gameObject.SetActive(true);
			}
			else
			{
				objDisableBtnNext.SetActive(true);
				btnNext.gameObject.SetActive(false);
			}
		}
		else
		{
			objDisableBtnNext.SetActive(true);
			btnNext.gameObject.SetActive(false);
		}
	}

	private void ShowAniScore()
	{
		if (isStartAniScore)
		{
			countScore += amountScore;
			// Clamps overshoot to the exact score. With a score of 10 and a step of 1, the label
			// reaches 10 on the tenth frame and the counter stops.
			if (countScore >= Singleton<GameController>.Instance.data.score.Value)
			{
				countScore = Singleton<GameController>.Instance.data.score.Value;
				isStartAniScore = false;
			}
			txtCurrentScore.text = countScore.ToString();
		}
	}

	private void ShowAniCoin()
	{
		if (isStartAniCoin)
		{
			// Example: coins are 100 and a share adds 50, so the target is 150 and the step is
			// 150/8=18. The label then shows 118, 136 and finally clamps at 150.
			tmpCoin += amountCoin;
			if (tmpCoin >= Singleton<GameController>.Instance.data.coin)
			{
				tmpCoin = Singleton<GameController>.Instance.data.coin;
				isStartAniCoin = false;
			}
			txtCurrentCoin.text = string.Format("+{0}", tmpCoin);
		}
	}

	public IEnumerator SetStartAniScore(bool isStart)
	{
		yield return new WaitForSeconds(1f);
		// The step is computed after the delay. Mathf.Max keeps it at least 1, so small scores
		// such as 5 still finish.
		amountScore = Mathf.Max(1, Singleton<GameController>.Instance.data.score.Value / ratio);
		isStartAniScore = isStart;
	}

	private void SetStartAniCoin(bool isStart)
	{
		// The step is recomputed from the current data.coin, so it reflects any coins added before
		// the counter restarts.
		amountCoin = Mathf.Max(1, Singleton<GameController>.Instance.data.coin / ratio);
		isStartAniCoin = isStart;
	}

	private void SetupGift()
	{
		// The gifts are set up with the level from before the increment, and then level+1 is
		// stored for this boss.
		int levelBoss = Singleton<PlayerDataManager>.Instance.GetLevelBoss(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect());
		for (int i = 0; i < listElementGift.Count; i++)
		{
			listElementGift[i].Setup(levelBoss);
			listElementGift[i].SaveGift();
		}
		levelBoss++;
		Singleton<PlayerDataManager>.Instance.SetLevelBoss(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), levelBoss);
	}

	private void OnClickBtnNext()
	{
		Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
		Singleton<GameManager>.Instance.typeModeLobby = TypeModeLobby.ChooseMode;
		Singleton<GameManager>.Instance.profileUser.SetCurrentLevelSelect(nextLevel);
		Singleton<LoadingManager>.Instance.LoadLevelAsync(1);
	}

	private void OnClickBtnHome()
	{
		Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
		Singleton<GameManager>.Instance.typeModeLobby = TypeModeLobby.UpgradeShip;
		Singleton<LoadingManager>.Instance.LoadLevelAsync(1);
		Singleton<GameManager>.Instance.tutorialController.ShowTutorial(false);
	}

	private void OnClickBtnSelectLevel()
	{
		Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
		Singleton<GameManager>.Instance.typeModeLobby = TypeModeLobby.ChooseLevel;
		Singleton<LoadingManager>.Instance.LoadLevelAsync(1);
	}

	private void OnClickBtnRank()
	{
		Context.ShowLeaderBoard();
	}

	private void OnClickX2Coin()
	{
		Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
		// Activates objDisableX2Coin as soon as the ad is requested. Only the reward event
		// restarts the coin counter.
		objDisableX2Coin.SetActive(true);
		// Marks the pending reward type so that GameController.OnAdReward knows which reward the
		// ad callback is for.
		Singleton<GameController>.Instance.typeRewardVideoIngame = TypeRewardVideoIngame.X2_Coin;
		AlroRex.Sdk.Services.Manager.SdkManager.Instance.AdsManager.ShowInterstitial(5, null, null, null, Singleton<GameController>.Instance.OnAdReward);
	}

	private void OnClickBtnFeedShare()
	{
		Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
		Singleton<GameManager>.Instance.facebookController.FeedShare();
	}

	private void FeedShareSuccess(EventShareSuccess data)
	{
		objDisableFeedShare.SetActive(true);
		btnShareFb.gameObject.SetActive(false);
		// Raises both the session total, which is the counter's target, and the profile balance by
		// the share reward.
		Singleton<GameController>.Instance.data.coin += Singleton<GameManager>.Instance.dataPlayer.rewardCoinShare;
		Singleton<GameManager>.Instance.profileUser.AddCoin(Singleton<GameManager>.Instance.dataPlayer.rewardCoinShare, "share_win");
		SetStartAniCoin(true);
	}

	private void X2CoinVideoSuccess(EventX2CoinSuccess data)
	{
		// Only restarts the counter toward data.coin; the doubling itself is not applied here.
		SetStartAniCoin(true);
	}

	private void PlayAniMoveFinish(EventAniItemMoveFinish data)
	{
		PlayAnimationScale(transCoin.gameObject);
	}

	private void PlayAnimationScale(GameObject obj)
	{
		SetStartAniCoin(true);
		// Pulses the coin icon to 1.2x over 0.1 seconds, then shrinks it back to normal size over
		// 0.05 seconds.
		obj.transform.DOScale(new Vector3(1.2f, 1.2f, 1f), 0.1f).OnComplete(delegate
		{
			DG.Tweening.ShortcutExtensions.DOScale(obj.transform, Vector3.one, 0.05f);
		});
	}

	private IEnumerator RunAniCoin()
	{
		// Waits 1.5 seconds, so the coin move starts after the 1-second score delay.
		yield return new WaitForSeconds(1.5f);
		StartCoroutine(Helper.RunAniMoveItem(TypeMoveItem.Coin, transRewardCoin.position, transCoin.position));
	}
}
